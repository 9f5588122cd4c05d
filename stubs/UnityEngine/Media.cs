// Stand-in for the Unity engine (not the engine): saved settings, the Resources folder, textures, the
// camera, screen, input, 2D hit tests, lines, particles that draw nothing, and sound that prints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Kept in one file under persistentDataPath, read at first use.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                        {
                            values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : pair.Value.GetString();
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        /// <summary>
        /// Nothing reaches the file until Save is called, whereas Unity also writes the prefs when
        /// the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        internal static void Unload() => values = null;
    }

    /// <summary>Files under the Resources folder beside the program, by path without extension: a PNG
    /// as Texture2D or Sprite, a WAV as AudioClip. The same file gives the same asset.</summary>
    public static class Resources
    {
        private static readonly Dictionary<(string, bool), Object> assets = new Dictionary<(string, bool), Object>();

        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, Path.GetDirectoryName(path));
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
            return files.Length == 0 ? null : Asset(files[0], typeof(T)) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(Root, path);
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
            Array.Sort(files, StringComparer.Ordinal);
            var found = new List<Object>();
            foreach (string file in files)
            {
                Object asset = Asset(file, systemTypeInstance);
                if (asset != null)
                {
                    found.Add(asset);
                }
            }
            return found.ToArray();
        }

        private static Object Asset(string file, Type type)
        {
            bool sprite = type == typeof(Sprite);
            if (!assets.TryGetValue((file, sprite), out Object asset))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (file.EndsWith(".wav") && type.IsAssignableFrom(typeof(AudioClip)))
                {
                    asset = new AudioClip { name = name };
                }
                else if (file.EndsWith(".png") && sprite)
                {
                    var texture = (Texture2D)Asset(file, typeof(Texture2D));
                    asset = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                }
                else if (file.EndsWith(".png") && type.IsAssignableFrom(typeof(Texture2D)))
                {
                    var texture = new Texture2D(1, 1) { name = name };
                    texture.LoadImage(File.ReadAllBytes(file));
                    asset = texture;
                }
                assets[(file, sprite)] = asset;
            }
            return asset;
        }
    }

    public class Texture : Object
    {
        internal byte[] pixels = new byte[0];

        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>RGBA bytes, bottom row first.</summary>
        internal void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new byte[w * h * 4];
        }

        internal static byte[] FlipRows(byte[] data, int w, int h)
        {
            var flipped = new byte[data.Length];
            for (int row = 0; row < h; row++)
            {
                Buffer.BlockCopy(data, row * w * 4, flipped, (h - 1 - row) * w * 4, w * 4);
            }
            return flipped;
        }
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        /// <summary>
        /// The format and mip chain are ignored: every texture here holds four bytes a pixel, so
        /// EncodeToPNG writes RGBA even for a texture made as RGB24.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        /// <summary>
        /// Coordinates outside the texture index past the array here, where Unity clamps or repeats
        /// them by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            int i = (y * width + x) * 4;
            return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
        }

        /// <summary>Takes the PNG's size; false when the bytes are no image.</summary>
        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            Resize(image.Width, image.Height);
            pixels = FlipRows(image.Data, width, height);
            return true;
        }

        public byte[] EncodeToPNG()
        {
            using (var stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(FlipRows(pixels, width, height), width, height,
                    StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        /// <summary>Copies the rect of RenderTexture.active to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                Buffer.BlockCopy(from.pixels, (((int)source.y + y) * from.width + (int)source.x) * 4,
                    pixels, ((destY + y) * width + destX) * 4, (int)source.width * 4);
            }
        }

        /// <summary>
        /// The pixels already sit in the managed array, so there is nothing to do, whereas Unity
        /// sends the changed pixels to the graphics card.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            Resize(width, height);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public RenderTexture targetTexture;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Engine.AllObjects().Find(go => go.activeInHierarchy && go.tag == "MainCamera")?.GetComponent<Camera>();

        /// <summary>The screen centre is the camera's x, y, one world unit a pixel; z is the camera's
        /// z plus the given z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(position.x - Screen.width / 2f + c.x, position.y - Screen.height / 2f + c.y, c.z + position.z);
        }

        /// <summary>No renderer is rebuilt: the target is filled with the background colour.</summary>
        public void Render()
        {
            if (targetTexture == null)
            {
                return;
            }
            byte[] p = targetTexture.pixels;
            for (int i = 0; i < p.Length; i += 4)
            {
                p[i] = (byte)Math.Round(backgroundColor.r * 255);
                p[i + 1] = (byte)Math.Round(backgroundColor.g * 255);
                p[i + 2] = (byte)Math.Round(backgroundColor.b * 255);
                p[i + 3] = (byte)Math.Round(backgroundColor.a * 255);
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, so the host and the tests can choose a size; in Unity the screen size is
        /// read-only and follows the window.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    /// <summary>The pointer and keys, set by the host.</summary>
    public static class Input
    {
        public static bool mouseButtonHeld;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>
        /// Only button 0 can ever read as held here, while Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseButtonHeld;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
        public Vector2 offset;

        /// <summary>Whether a world point lies in the box, scaled by the lossy scale.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position;
            return Math.Abs(point.x - c.x - offset.x * s.x) <= Math.Abs(size.x * s.x) / 2
                && Math.Abs(point.y - c.y - offset.y * s.y) <= Math.Abs(size.y * s.y) / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The topmost active box collider containing the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = new RaycastHit2D();
            foreach (GameObject go in Engine.AllObjects())
            {
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                if (box != null && box.isActiveAndEnabled && box.OverlapPoint(origin))
                {
                    hit.collider = box;
                }
            }
            return hit;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time)
        {
            this.color = color;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys;
        public GradientAlphaKey[] alphaKeys;
    }

    public class LineRenderer : Behaviour
    {
        private List<Vector3> points = new List<Vector3>();
        public float startWidth = 1;
        public float endWidth = 1;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public int sortingOrder;

        /// <summary>Growing keeps the points there are.</summary>
        public int positionCount
        {
            get => points.Count;
            set
            {
                while (points.Count < value)
                {
                    points.Add(Vector3.zero);
                }
                points.RemoveRange(value, points.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];

        /// <summary>A copy with a colour and an alpha key at each end; setting it sets the end colours.</summary>
        public Gradient colorGradient
        {
            get => new Gradient
            {
                colorKeys = new[] { new GradientColorKey(startColor, 0), new GradientColorKey(endColor, 1) },
                alphaKeys = new[] { new GradientAlphaKey(startColor.a, 0), new GradientAlphaKey(endColor.a, 1) }
            };
            // Only the first and last keys are read, so any keys in between are dropped, whereas
            // Unity keeps every key of the gradient.
            set
            {
                Color first = value.colorKeys[0].color;
                Color last = value.colorKeys[value.colorKeys.Length - 1].color;
                startColor = new Color(first.r, first.g, first.b, value.alphaKeys[0].alpha);
                endColor = new Color(last.r, last.g, last.b, value.alphaKeys[value.alphaKeys.Length - 1].alpha);
            }
        }
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear,
        StopEmitting
    }

    /// <summary>Draws nothing: it keeps whether it plays and the time it was simulated to.</summary>
    public class ParticleSystem : Component
    {
        private Color startColor = Color.white;
        private float simulationSpeed = 1;
        public bool useAutoRandomSeed = true;

        public bool isPlaying { get; private set; }
        public float time { get; private set; }
        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor
            {
                get => system.startColor;
                set => system.startColor = value;
            }

            /// <summary>
            /// Always false here and read-only, like simulationSpeed below; both can be set in
            /// Unity.
            /// </summary>
            public bool useUnscaledTime => false;
            public float simulationSpeed => system.simulationSpeed;
        }

        public void Play(bool withChildren = true) => ForEach(withChildren, p => p.isPlaying = true);

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            ForEach(withChildren, p =>
            {
                p.isPlaying = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
                {
                    p.time = 0;
                }
            });
        }

        /// <summary>
        /// Whether the system plays is left as it was, while Unity's Simulate leaves the system
        /// paused.
        /// </summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            ForEach(withChildren, p => p.time = (restart ? 0 : p.time) + t);
        }

        private void ForEach(bool withChildren, Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                action(p);
            }
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>The speaker's stand-in: each sound that starts prints a line.</summary>
    public class AudioSource : Behaviour
    {
        private AudioClip clipField;
        private bool playing;
        public bool loop;
        /// <summary>
        /// Nothing in this stub plays the clip when the object wakes, unlike Unity, which plays it
        /// when this is true.
        /// </summary>
        public bool playOnAwake = true;

        /// <summary>Another clip, or none, ends what plays.</summary>
        public AudioClip clip
        {
            get => clipField;
            set
            {
                playing &= value == clipField;
                clipField = value;
            }
        }

        public bool isPlaying => playing;

        public void Play()
        {
            if (clipField != null)
            {
                playing = true;
                Console.WriteLine("[audio] " + clipField.name + (loop ? " loop" : ""));
            }
        }

        /// <summary>
        /// Pause is the same as Stop here, since no play position is kept; in Unity, UnPause
        /// resumes from where Pause left off.
        /// </summary>
        public void Pause() => playing = false;
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[audio] " + clip.name);
    }
}
