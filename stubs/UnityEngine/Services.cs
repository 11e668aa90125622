// Stand-in for Unity's services: time, logging, the application, resources, assets, screen, GUI, audio and WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's engine services. Most of them hand back host settings or record calls in
    /// UnityHost lists instead of drawing, playing or opening anything. Assets load from files
    /// below the data path's Resources folder, and WWW fetches data on a worker task.
    /// </summary>
    public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional, Japanese, Korean, French, German, Spanish, Unknown }
    public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer, WindowsPlayer, OSXPlayer, WindowsEditor, OSXEditor }
    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public enum TextureFormat { ARGB32, RGBA32, RGB24 }
    public enum SpriteMeshType { FullRect, Tight }

    public static class Time
    {
        internal static double now;
        /// <summary>
        /// Unlike Unity, which measures each frame, every frame lasts exactly 1/30 s, so Time.time
        /// advances by that step.
        /// </summary>
        public static float deltaTime { get; internal set; } = 1f / 30f;
        public static float time => (float)now;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    public static class Application
    {
        public static string dataPath => UnityHost.DataPath;
        public static string persistentDataPath => UnityHost.PersistentDataPath;
        public static string streamingAssetsPath => UnityHost.StreamingAssetsPath;
        public static RuntimePlatform platform => UnityHost.Platform;
        public static SystemLanguage systemLanguage => UnityHost.SystemLanguage;
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        /// <summary>
        /// Nothing is opened, unlike Unity; the URL is only recorded.
        /// </summary>
        public static void OpenURL(string url) { UnityHost.OpenedUrls.Add(url); }
    }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int width => UnityHost.ScreenWidth;
        public static int height => UnityHost.ScreenHeight;
    }

    public class GUIStyle { public int fontSize; }

    public static class GUI
    {
        /// <summary>
        /// Nothing is drawn and position and style are ignored; only the text is recorded.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { UnityHost.GuiLabels.Add(text); }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        /// <summary>Reads width and height from a PNG header; false for other data.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unlike Unity, which also accepts JPEG and decodes the pixels, only a PNG header is
            // read, and only for its size.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight)
            => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        /// <summary>
        /// No sound plays and volume is ignored; the clip is only recorded.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { UnityHost.PlayedClips.Add(clip); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        /// <summary>
        /// Unity treats more extensions as text assets (such as .csv, .html, .htm, .yaml and .fnt);
        /// here only these four load as TextAsset.
        /// </summary>
        static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes" };

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>Reads a file below &lt;dataPath&gt;/Resources; null when none of the wanted kind is there.</summary>
        public static Object Load(string path, Type type)
        {
            var key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out var hit)) return hit;
            var dir = Path.GetDirectoryName(Path.Combine(Application.dataPath, "Resources", path));
            if (!Directory.Exists(dir)) return null;
            foreach (var file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f))
            {
                var ext = Path.GetExtension(file).ToLowerInvariant();
                Object asset = null;
                if (textExtensions.Contains(ext) && type.IsAssignableFrom(typeof(TextAsset)))
                    asset = new TextAsset { bytes = File.ReadAllBytes(file) };
                else if (ext == ".png" && type.IsAssignableFrom(typeof(Texture2D)))
                {
                    var texture = new Texture2D(0, 0);
                    texture.LoadImage(File.ReadAllBytes(file));
                    asset = texture;
                }
                else if (ext == ".prefab" && type.IsAssignableFrom(typeof(GameObject)))
                {
                    Engine.loadingAsset = true;
                    try { asset = LoadPrefab(XElement.Load(file)); }
                    finally { Engine.loadingAsset = false; }
                }
                if (asset == null) continue;
                asset.name = Path.GetFileName(path);
                return cache[key] = asset;
            }
            return null;
        }

        /// <summary>A prefab file: nested &lt;GameObject name&gt; elements holding &lt;Component type member="value"/&gt;.</summary>
        static GameObject LoadPrefab(XElement element)
        {
            var go = new GameObject((string)element.Attribute("name"));
            go.activeSelfField = (string)element.Attribute("active") != "false";
            foreach (var e in element.Elements())
            {
                if (e.Name == "GameObject") { LoadPrefab(e).transform.SetParent(go.transform); continue; }
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType((string)e.Attribute("type"))).First(t => t != null);
                object target = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
                foreach (var a in e.Attributes().Where(a => a.Name != "type")) SetMember(target, a.Name.LocalName, a.Value);
            }
            return go;
        }

        static void SetMember(object target, string name, string text)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Parse(f.FieldType, text)); return; }
                var p = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                if (p != null) { p.SetValue(target, Parse(p.PropertyType, text)); return; }
            }
            throw new ArgumentException("No member " + name + " on " + target.GetType());
        }

        static object Parse(Type type, string text)
        {
            var n = text.Split(',').Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0).ToArray();
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            if (typeof(Object).IsAssignableFrom(type)) return Load(text, type);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A GET of an http:// or file:// URL, done off the main thread.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://")) bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                    else
                    {
                        using var response = await client.GetAsync(url);
                        bytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e) { error = e.Message; }
                done = true;
            });
        }

        public string url { get; }
        public bool isDone => done;
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text => bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes);
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }
    }
}
