// Stand-in for the Unity engine (UnityEngine): the built-in components and assets (camera, canvas, sound,
// lights, sprites, animation, particles, 2D physics, textures) and the application services (input, screen,
// PlayerPrefs, Resources, Debug). Each keeps the values the scripts give it; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts half a second here, while in Unity length is the clip's real duration.
        /// </summary>
        public float length = 0.5f;
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        /// <summary>
        /// Render does nothing in this stub, while Unity draws the camera's view into
        /// targetTexture.
        /// </summary>
        public void Render() { }
    }

    public class Canvas : Behaviour { }
    public class AudioListener : Behaviour { }
    public class Light : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        [NonSerialized] float playedAt = -1;

        public bool isPlaying { get { return clip && playedAt >= 0 && (loop || Time.time < playedAt + clip.length / Math.Max(pitch, 0.01f)); } }
        public void Play() { playedAt = Time.time; }
        public void Stop() { playedAt = -1; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public class AnimationState
    {
        public bool enabled;
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        [NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public string playing { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                // An unknown name gets a new state here, while Unity's indexer returns null.
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState();
                return s;
            }
        }

        public bool Play(string name)
        {
            // Unity's Play stops the other animations on the same layer, but this one leaves
            // earlier states enabled and always returns true.
            this[name].enabled = true;
            playing = name;
            return true;
        }

        public void Stop()
        {
            foreach (var s in states.Values) s.enabled = false;
            playing = null;
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        [NonSerialized] internal float startedAt;

        public bool isPlaying { get { return Time.time < startedAt + duration; } }
    }

    // 2D physics, plainly: a collider is a box of the given size around its object.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        internal void Box(out float x0, out float y0, out float x1, out float y1)
        {
            // The box ignores rotation and offset, unlike Unity's BoxCollider2D, which turns with
            // its object.
            Vector3 p = transform.position, s = transform.lossyScale;
            float w = Math.Abs(size.x * s.x) / 2, h = Math.Abs(size.y * s.y) / 2;
            x0 = p.x - w; x1 = p.x + w; y0 = p.y - h; y1 = p.y + h;
        }

        internal bool Overlaps(Collider2D o)
        {
            Box(out var ax0, out var ay0, out var ax1, out var ay1);
            o.Box(out var bx0, out var by0, out var bx1, out var by1);
            return ax0 <= bx1 && bx0 <= ax1 && ay0 <= by1 && by0 <= ay1;
        }

        // Where along the ray the box begins, or -1 when the ray misses it.
        internal float Cross(Vector2 origin, Vector2 dir)
        {
            Box(out var x0, out var y0, out var x1, out var y1);
            double near = 0, far = double.MaxValue;
            if (!Slab(origin.x, dir.x, x0, x1, ref near, ref far) || !Slab(origin.y, dir.y, y0, y1, ref near, ref far)) return -1;
            return (float)near;
        }

        static bool Slab(float o, float d, float lo, float hi, ref double near, ref double far)
        {
            if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
            double a = (lo - o) / d, b = (hi - o) / d;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            float m = direction.magnitude;
            if (m == 0) return new RaycastHit2D[0];
            var dir = direction * (1 / m);
            var hits = new List<RaycastHit2D>();
            // Every enabled collider on an active object is tested with no layer filter, while
            // Unity by default skips the Ignore Raycast layer.
            foreach (var c in Engine.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled))
            {
                float d = c.Cross(origin, dir);
                if (d >= 0) hits.Add(new RaycastHit2D { collider = c, distance = d });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public enum TextureFormat { RGB24 = 3 }

    public class RenderTexture : Object
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { name = "RenderTexture"; }
    }

    public class Texture2D : Object
    {
        readonly int width, height;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
        /// <summary>
        /// ReadPixels copies nothing, so EncodeToPNG always gives a black image of the texture's
        /// size.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public byte[] EncodeToPNG() { return Png.Blank(width, height); }
    }

    // The renderer draws nothing: a picture of it is a blank (black) PNG of the asked size.
    static class Png
    {
        internal static byte[] Blank(int width, int height)
        {
            var raw = new MemoryStream();
            var row = new byte[1 + width * 3];
            for (int y = 0; y < height; y++) raw.Write(row, 0, row.Length);
            var packed = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var head = new byte[13];
            Big(head, 0, width); Big(head, 4, height);
            head[8] = 8; head[9] = 2;
            Chunk(png, "IHDR", head);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Big(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte x in data)
            {
                c ^= x;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[4];
            Big(b, 0, data.Length);
            s.Write(b, 0, 4);
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body, 0, body.Length);
            Big(b, 0, (int)Crc(body));
            s.Write(b, 0, 4);
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.KeysDown.Contains(key.ToString().ToLowerInvariant()); }
        public static bool GetKeyDown(string name) { return Engine.KeysDown.Contains(name.ToLowerInvariant()); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10, Russian = 30, Unknown = 42 }

    public static class Application
    {
        static string persistent;

        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// The stub always reports a local network connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        // The device's language, from the system's culture (tests may set it).
        public static SystemLanguage systemLanguage { get; set; } =
            System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;

        // A folder under the user's home, as the engine's is; tests point it at a folder of their own.
        public static string persistentDataPath
        {
            get
            {
                if (persistent == null) persistent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Norravo", "Zombie Forest");
                Directory.CreateDirectory(persistent);
                return persistent;
            }
            set { persistent = value; }
        }

        // The game's data folder (the editor's Assets), with the screenshots folder it holds.
        public static string dataPath
        {
            get
            {
                string path = Path.Combine(persistentDataPath, "Assets");
                Directory.CreateDirectory(Path.Combine(path, "screenshots"));
                return path;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
        /// <summary>
        /// Quit only sets the flag that Program's read loop checks and prints a line, while Unity
        /// closes the application.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; Console.WriteLine("Application quit"); }

        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            // The stub writes a blank 16 by 16 PNG at once, not a picture of the screen.
            File.WriteAllBytes(path, Png.Blank(16, 16));
        }
    }

    // Kept in a file in persistentDataPath.
    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, string> Read()
        {
            var d = new Dictionary<string, string>();
            if (System.IO.File.Exists(File))
                foreach (var line in System.IO.File.ReadAllLines(File))
                {
                    int i = line.IndexOf('=');
                    if (i > 0) d[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                }
            return d;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Read().TryGetValue(key, out var v) ? v : defaultValue; }

        /// <summary>
        /// Each SetString rewrites the whole file straight away, while Unity keeps changes in
        /// memory until Save or quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            var d = Read();
            d[key] = value;
            System.IO.File.WriteAllLines(File, d.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
        }
    }

    // The game's art and sound are missing: a load gives a blank placeholder named after the path's last part.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            // A load here never fails and any path gives a new asset, while Unity returns null
            // when nothing is at the path.
            if (type == typeof(Object)) type = path.Contains("Sound") || path.Contains("Voices") ? typeof(AudioClip) : typeof(Sprite);
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            return asset;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
