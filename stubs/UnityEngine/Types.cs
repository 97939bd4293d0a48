// Stand-in for the rest of the UnityEngine API that the scripts use: values (vectors, colours),
// textures and sprites, attributes, yield instructions, Debug, Input, Application, Resources,
// PlayerPrefs, Animator and AudioSource. Plain: nothing is drawn, animated or heard; components
// record what they are told so that the host's `show` and the tests can read it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        /// <summary>
        /// Only x and y are printed, with default number formatting, unlike Unity's
        /// Vector3.ToString, which includes z and rounds to fixed decimals.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        /// <summary>
        /// Components are compared exactly here, unlike Unity, whose Color equality allows a tiny
        /// tolerance.
        /// </summary>
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color && this == (Color)o; }
        public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public enum TextureFormat { ARGB32, RGBA32 }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        /// <summary>
        /// An array of any length is accepted here, unlike Unity, which throws when the array holds
        /// fewer than width * height colours.
        /// </summary>
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        /// <summary>
        /// Out-of-range coordinates index the flat array directly here, so they throw or read from
        /// another row, whereas Unity clamps or repeats them by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Sprite(string name, Texture2D texture) { this.name = name; this.texture = texture; }
    }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public class AudioClip : Object { }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state;
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { state = stateName; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        /// <summary>
        /// An unknown parameter name gives false without a warning here, unlike Unity, which logs
        /// that the parameter does not exist.
        /// </summary>
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public int timesPlayed;
        public void Play() { timesPlayed++; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
    }

    public static class Input
    {
        /// <summary>
        /// Any key name is accepted here, unlike Unity, which throws for a key name it doesn't
        /// know.
        /// </summary>
        public static bool GetKeyDown(string name) { return Engine.keys.Contains(name); }
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }

    public static class Application
    {
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) { Engine.LoadScene(name); }

        /// <summary>From the machine's UI culture: LANG=zh_CN.UTF-8 gives Chinese.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string culture = CultureInfo.CurrentUICulture.Name;
                if (culture == "zh-TW" || culture == "zh-HK" || culture.StartsWith("zh-Hant")) return SystemLanguage.ChineseTraditional;
                if (culture.StartsWith("zh")) return SystemLanguage.ChineseSimplified;
                return culture.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    public static class Resources
    {
        /// <summary>Each file of Resources/path beside the program, in name order, as a blank Sprite named after it.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)(Object)new Sprite(Path.GetFileNameWithoutExtension(f), new Texture2D(1, 1))).ToArray();
        }
    }

    /// <summary>Kept in Engine.PrefsFile, written on each change so that progress survives a restart.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(Engine.PrefsFile))
                        foreach (string[] kv in File.ReadAllLines(Engine.PrefsFile).Select(l => l.Split('\t')).Where(kv => kv.Length == 2))
                            values[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey("i" + key) || Values.ContainsKey("s" + key); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            return Values.TryGetValue("i" + key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue("s" + key, out v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value) { Set("i", key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set("s", key, value); }

        static void Set(string type, string key, string value)
        {
            Values.Remove("i" + key);
            Values.Remove("s" + key);
            Values[type + key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Values.Remove("i" + key);
            Values.Remove("s" + key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Engine.PrefsFile)));
            File.WriteAllLines(Engine.PrefsFile, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
        }
    }

    /// <summary>
    /// The bridge to the Android side (its ad SDK, toasts and billing), which is not here: each call
    /// is printed. A payment is answered as a billing service answers when nothing was paid: on the
    /// next frame, payFalse with the order id goes to the object named PayManager.
    /// </summary>
    public class AndroidJavaClass
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("[Android] " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
            if (methodName == "pay")
                Engine.Post(() =>
                {
                    GameObject payManager = GameObject.Find("PayManager");
                    if (payManager != null) payManager.SendMessage("payFalse", args[0].ToString());
                });
        }
    }
}
