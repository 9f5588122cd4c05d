// Stand-in for the Unity engine (not the engine): objects, components, transforms and behaviours, with
// destruction at the end of the frame and Instantiate cloning a whole hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        /// <summary>A destroyed object equals null, as in the engine.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => o != null;

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.destroys.Add((obj, Engine.now + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null);

        /// <summary>
        /// Unlike Unity, which treats rotation as a world rotation, this stub assigns it to
        /// localRotation. The position, by contrast, is treated as world.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Clone(original, parent, position);
            (copy as GameObject ?? (copy as Component).gameObject).transform.localRotation = rotation;
            return copy;
        }

        private static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            MapHierarchy(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                CopyFields(pair.Key, pair.Value, map);
                if (pair.Value is MonoBehaviour behaviour)
                {
                    Engine.behaviours.Add(behaviour);
                }
            }
            var copy = (GameObject)map[source];
            copy.name = source.name + "(Clone)";
            copy.transform.AttachTo(parent);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            if (!Engine.building && copy.activeInHierarchy)
            {
                Engine.Activate(copy);
            }
            return (T)map[original];
        }

        private static void MapHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            map[source] = new GameObject(null, false);
            foreach (Component c in source.components)
            {
                map[c] = (Object)Activator.CreateInstance(c.GetType(), true);
            }
            foreach (Transform child in source.transform.children)
            {
                MapHierarchy(child.gameObject, map);
            }
        }

        /// <summary>Copies every field not marked NonSerialized, pointing references into the cloned
        /// hierarchy at their clones.</summary>
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // This stub copies every instance field, private ones included, unless it is
                    // NonSerialized. Unity copies only public or [SerializeField] fields and
                    // leaves other private fields at their defaults.
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return (object)o != null && map.TryGetValue(o, out Object clone) ? clone : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate)
                && value.GetType().Assembly == typeof(Object).Assembly)
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        private Transform transformField;
        private bool active = true;
        public string tag = "Untagged";
        [NonSerialized] internal bool kept;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform)
            {
                // Every object in this stub gets a RectTransform, whereas Unity gives a plain
                // GameObject an ordinary Transform.
                transformField = new RectTransform();
                transformField.gameObjectField = this;
                components.Add(transformField);
                transformField.AttachTo(null);
            }
        }

        public Transform transform => transformField;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy && !Engine.building)
            {
                Engine.Activate(this);
            }
            else if (was && !value)
            {
                Engine.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObjectField = this;
            components.Add(c);
            if (c is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
                if (activeInHierarchy && !Engine.building)
                {
                    Engine.Activate(behaviour);
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CollectInChildren(found, includeInactive);
            }
        }

        /// <summary>Calls the named method on every behaviour of the object, as the app's native side
        /// does through the engine.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Engine.Call(b, methodName, value);
                }
            }
        }

        /// <summary>Finds an active object by name, or by a path such as "Canvas/draw".</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.transform;
                int i = path.Length - 1;
                while (i >= 0 && t != null && t.name == path[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField.transform;
        public string tag => gameObjectField.tag;

        public override string name
        {
            get => gameObjectField.name;
            set => gameObjectField.name = value;
        }

        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool live;
        [NonSerialized] internal bool started;

        /// <summary>
        /// Unity's StartCoroutine returns a Coroutine that can be passed to StopCoroutine, but this
        /// stub returns nothing.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, null, routine);

        public void StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            Engine.StartRoutine(this, methodName, routine);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Engine.Routine r in Engine.routines)
            {
                if (r.owner == this && r.name == methodName)
                {
                    r.dead = true;
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.now + time));
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        private Transform parentField;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => parentField;
        public Transform root => parentField == null ? this : parentField.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);

        /// <summary>World position: the parent's position plus its lossy scale times localPosition.</summary>
        public Vector3 position
        {
            // The parents' rotations are ignored here, unlike Unity, which rotates localPosition
            // by them. Only scale and offset are applied.
            get => parentField == null ? localPosition : parentField.position + Vector3.Scale(parentField.lossyScale, localPosition);
            set => localPosition = parentField == null ? value : Divide(value - parentField.position, parentField.lossyScale);
        }

        public Quaternion rotation
        {
            // This stub returns the local rotation, unlike Unity, where rotation combines the
            // rotations of all parents.
            get => localRotation;
            set => localRotation = value;
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Vector3 scale = lossyScale;
            AttachTo(newParent);
            position = world;
            localScale = newParent == null ? scale : Divide(scale, newParent.lossyScale);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = parentField == null ? Engine.roots : parentField.children;
            siblings.Remove(this);
            siblings.Insert(Math.Min(index, siblings.Count), this);
        }

        internal void AttachTo(Transform newParent)
        {
            (parentField == null ? Engine.roots : parentField.children).Remove(this);
            parentField = newParent;
            (newParent == null ? Engine.roots : newParent.children).Add(this);
        }

        private static Vector3 Divide(Vector3 v, Vector3 by) =>
            new Vector3(by.x == 0 ? 0 : v.x / by.x, by.y == 0 ? 0 : v.y / by.y, by.z == 0 ? 0 : v.z / by.z);
    }

    /// <summary>Every object's transform. Its rect is centred on its position and sized by sizeDelta.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
