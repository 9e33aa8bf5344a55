// Stand-in for the Unity engine (UnityEngine): values, time, input, logging, audio, animation,
// textures, IMGUI and the inspector attributes, with only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 here, while Unity reports the size of the actual screen or window.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class Application
    {
        /// <summary>The folder exists, as in Unity; the setting PERSISTENT_DATA_PATH points it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                return Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Game")).FullName;
            }
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Console.WriteLine(line);
            EngineHost.Log.Add(line);
        }

        /// <summary>
        /// Logged exactly as Log is, with no error level, while Unity records it as an error.
        /// </summary>
        public static void LogError(object message) { Log(message); }
        /// <summary>
        /// Only the type name and message are written, while Unity's log entry also carries the
        /// stack trace.
        /// </summary>
        public static void LogException(Exception exception) { Log(exception.GetType().Name + ": " + exception.Message); }
    }

    public class Coroutine { }
    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A wait that a coroutine runs as a nested enumerator until keepWaiting is false.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot argument is ignored and not kept, while Unity stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public enum TextureFormat { RGB24 = 3 }

    /// <summary>Blank pixels: ReadPixels reads nothing, EncodeToPNG gives a valid black PNG.</summary>
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(png, "IHDR", Int(width).Concat(Int(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal))
            {
                byte[] row = new byte[1 + 3 * width];
                for (int y = 0; y < height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte[] Int(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] body = type.Select(c => (byte)c).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            png.Write(Int(data.Length), 0, 4);
            png.Write(body, 0, body.Length);
            png.Write(Int((int)~crc), 0, 4);
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept and length, channels, frequency and stream are ignored, while
        /// Unity makes a clip with that many samples.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    /// <summary>PlayOneShot writes the clip's name to the log while the source is enabled.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (isActiveAndEnabled)
            {
                Debug.Log("Sound: " + clip.name);
            }
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class Collider2D : Behaviour { }
    public class ParticleSystem : Component { }

    /// <summary>
    /// Keeps its parameters and the triggers set; the host can give a trigger, or the clip that plays
    /// on enable (trigger null), events at a time, as animation clips do.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly List<Tuple<string, float, Action>> events = new List<Tuple<string, float, Action>>();

        /// <summary>The triggers set so far, in order (the host's view).</summary>
        public readonly List<string> Triggers = new List<string>();

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            Play(name);
        }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void AddEvent(string trigger, float time, Action action)
        {
            events.Add(Tuple.Create(trigger, time, action));
        }

        private void OnEnable() { Play(null); }

        private void Play(string trigger)
        {
            foreach (var e in events.Where(e => e.Item1 == trigger && gameObject.activeInHierarchy))
            {
                EngineHost.StartCoroutine(this, Fire(e.Item2, e.Item3));
            }
        }

        private static IEnumerator Fire(float time, Action action)
        {
            yield return new WaitForSeconds(time);
            action();
        }
    }

    public static class GUI
    {
        /// <summary>
        /// Starts as default(Color), all zeros, while Unity's GUI.color starts as white.
        /// </summary>
        public static Color color { get; set; }

        /// <summary>
        /// The position is ignored, so a click is matched by text alone and the first button drawn
        /// with the clicked text takes it. In Unity the click goes to the button under the mouse.
        /// </summary>
        public static bool Button(Rect position, string text) { return GUILayout.Button(text); }
        public static void Label(Rect position, string text) { GUILayout.Label(text); }
    }

    public static class GUILayout
    {
        public static bool Button(string text)
        {
            EngineHost.GuiDrawn.Add("[" + text + "]");
            if (EngineHost.GuiClick != text)
            {
                return false;
            }
            EngineHost.GuiClick = null;
            return true;
        }

        public static void Label(string text) { EngineHost.GuiDrawn.Add(text); }
    }
}
