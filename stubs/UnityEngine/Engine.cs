// Stand-in for the Unity engine (not the engine): the frame loop, coroutines, Invoke timers, deferred
// destruction and scene switches. The host and the tests run it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private const double Epsilon = 1e-4;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double now;
        internal static bool building;

        /// <summary>Advances the tweens; DG.Tweening hooks itself here.</summary>
        public static event Action tweenUpdate;

        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public int resumeFrame;
            public double resumeTime;
            public AsyncOperation operation;
            public bool dead;
        }

        /// <summary>One frame: time, Start, Update, coroutines, tweens, Invoke timers, destroys, then a
        /// pending scene switch and the grid layouts.</summary>
        public static void Frame()
        {
            // The step is fixed at one over the target frame rate, or one sixtieth when none is
            // set, so every frame lasts the same; Unity measures the real time since the last
            // frame.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            now += Time.deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b && b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // Only Start and Update run here; Unity also calls FixedUpdate and LateUpdate, which
            // this loop never calls.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b && b.live && b.started && b.enabled)
                {
                    Call(b, "Update");
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!r.dead && Time.frameCount >= r.resumeFrame && now + Epsilon >= r.resumeTime
                    && (r.operation == null || r.operation.isDone))
                {
                    Step(r);
                }
            }
            routines.RemoveAll(r => r.dead);
            tweenUpdate?.Invoke();
            foreach (var invoke in invokes.ToArray())
            {
                if (now + Epsilon >= invoke.due)
                {
                    invokes.Remove(invoke);
                    if (invoke.owner)
                    {
                        Call(invoke.owner, invoke.method);
                    }
                }
            }
            foreach (var destroy in destroys.ToArray())
            {
                if (now + Epsilon >= destroy.due)
                {
                    destroys.Remove(destroy);
                    DestroyNow(destroy.target);
                }
            }
            SceneManager.SwitchIfReady();
            foreach (GameObject go in AllObjects())
            {
                if (go.activeInHierarchy)
                {
                    go.GetComponent<UI.GridLayoutGroup>()?.Layout();
                }
            }
            Input.keysDown.Clear();
        }

        /// <summary>Runs a scene builder: Awake waits until the builder has set every field.</summary>
        public static void Build(Action builder)
        {
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            foreach (Transform root in roots.ToArray())
            {
                if (root.gameObject.activeSelf)
                {
                    Activate(root.gameObject);
                }
            }
        }

        /// <summary>Empties the world, for a test that starts afresh: objects, timers, scenes, time,
        /// the loaded PlayerPrefs, screen and input.</summary>
        public static void Reset()
        {
            foreach (Transform root in roots.ToArray())
            {
                DestroyNow(root.gameObject);
            }
            behaviours.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            SceneManager.Clear();
            now = 0;
            Time.frameCount = 0;
            Application.targetFrameRate = -1;
            PlayerPrefs.Unload();
            Screen.width = 1920;
            Screen.height = 1080;
            Input.mousePosition = Vector3.zero;
            Input.mouseButtonHeld = false;
            EventSystems.EventSystem.current.currentSelectedGameObject = null;
        }

        /// <summary>Every object of the world, depth first in hierarchy order.</summary>
        public static List<GameObject> AllObjects()
        {
            var all = new List<GameObject>();
            foreach (Transform root in roots)
            {
                AddTree(root, all);
            }
            return all;
        }

        private static void AddTree(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            foreach (Transform child in t.children)
            {
                AddTree(child, all);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Activate(b);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    Activate(child);
                }
            }
        }

        internal static void Activate(MonoBehaviour b)
        {
            // A disabled behaviour is left out here, Awake included, whereas Unity runs Awake on
            // the scripts of an active object even when they are disabled.
            if (b.live || !b.enabled)
            {
                return;
            }
            b.live = true;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.live)
            {
                Call(b, "OnEnable");
            }
        }

        /// <summary>Ends the coroutines of an object that leaves the hierarchy's active part.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                b.live = false;
            }
            foreach (Routine r in routines)
            {
                r.dead |= !r.owner.gameObject.activeInHierarchy;
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (!target)
            {
                return;
            }
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    DestroyNow(c);
                }
            }
            else if (target is Transform t)
            {
                (t.parent == null ? roots : t.parent.children).Remove(t);
            }
            else if (target is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.awoken)
                    {
                        Call(b, "OnDestroy");
                    }
                    behaviours.Remove(b);
                }
                c.gameObject.components.Remove(c);
            }
            target.destroyed = true;
        }

        internal static void StartRoutine(MonoBehaviour owner, string name, IEnumerator body)
        {
            var r = new Routine { owner = owner, name = name, body = body };
            routines.Add(r);
            Step(r);
        }

        private static void Step(Routine r)
        {
            bool more = false;
            if (r.owner && r.owner.gameObject.activeInHierarchy)
            {
                Guard(() => more = r.body.MoveNext());
            }
            if (!more)
            {
                r.dead = true;
                return;
            }
            object current = r.body.Current;
            r.resumeFrame = Time.frameCount + 1;
            r.resumeTime = current is WaitForSeconds wait ? now + wait.seconds : 0;
            r.operation = current as AsyncOperation;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        m => m.Name == name);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        internal static void Call(MonoBehaviour b, string method, object argument = null)
        {
            MethodInfo m = FindMethod(b.GetType(), method);
            if (m != null)
            {
                Guard(() => m.Invoke(b, m.GetParameters().Length == 1 ? new[] { argument } : null));
            }
        }

        /// <summary>As the engine does, an exception in a script is printed and the game goes on.</summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("[error] " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// There is no time scale in this stub, so the scaled and unscaled steps are always equal;
        /// in Unity they differ whenever Time.timeScale is not one.
        /// </summary>
        public static float unscaledDeltaTime => deltaTime;
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
        /// <summary>
        /// Fixed here, where Unity reads the version from the player settings.
        /// </summary>
        public static string version => "1.0";
        /// <summary>
        /// Always English here, where Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        internal string sceneName;
        internal bool done;

        public virtual bool isDone => done;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The scene builders, registered by the host under each scene's name.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        private static string active = "";

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded: no builder has that name");
            }
            var operation = new AsyncOperation { sceneName = sceneName };
            pending.Add(operation);
            return operation;
        }

        /// <summary>Destroys every root object not kept, then builds the scene whose load is allowed.</summary>
        internal static void SwitchIfReady()
        {
            AsyncOperation operation = pending.Find(p => p.allowSceneActivation);
            if (operation == null)
            {
                return;
            }
            pending.Clear();
            foreach (Transform root in Engine.roots.ToArray())
            {
                if (!root.gameObject.kept)
                {
                    Engine.DestroyNow(root.gameObject);
                }
            }
            active = operation.sceneName;
            Console.WriteLine("[scene] " + active);
            Engine.Build(builders[active]);
            operation.done = true;
        }

        internal static void Clear()
        {
            builders.Clear();
            pending.Clear();
            active = "";
        }
    }
}
