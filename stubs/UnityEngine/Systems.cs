// Stand-in for the Unity engine: time, input, saved preferences, application, camera, rendering,
// sound, textures, social, web requests, analytics and the Android bridge. Nothing is drawn or
// played; what a player would see or hear is printed (and kept in Debug.reports).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time, unscaledDeltaTime, unscaledTime, timeScale = 1, fixedDeltaTime = 1f / 60;
    }

    public enum KeyCode { None, Escape, Space, Return, Backspace }

    public static class Input
    {
        static bool down, up, held;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        /// <summary>Host side: the mouse button goes down at a screen point for the next frame.</summary>
        public static void PressMouse(Vector3 at) { mousePosition = at; down = held = true; }
        public static void ReleaseMouse(Vector3 at) { mousePosition = at; up = true; held = false; }
        public static void PressKey(KeyCode key) { keys.Add(key); }
        internal static void EndFrame() { down = up = false; keys.Clear(); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        /// <summary>
        /// Only button 0 is tracked here, so buttons 1 and 2 always read false, unlike Unity, which
        /// reports the right and middle mouse buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
    }

    public static class Debug
    {
        /// <summary>Every line printed, for a host or test to read back.</summary>
        public static readonly List<string> reports = new List<string>();
        public static bool quiet;

        public static void Report(string kind, string text)
        {
            var line = "[" + kind + "] " + text;
            lock (reports) reports.Add(line);
            if (!quiet) Console.WriteLine(line);
        }
        public static void Log(object message) { Report("log", message + ""); }
        public static void LogWarning(object message) { Report("warning", message + ""); }
        public static void LogError(object message) { Report("error", message + ""); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values()
        {
            if (values != null && loadedFrom == FilePath) return values;
            loadedFrom = FilePath;
            values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                }
            return values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int fallback = 0) { return Values().TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : fallback; }
        public static string GetString(string key, string fallback = "") { return Values().TryGetValue(key, out var v) ? v : fallback; }
        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        /// <summary>
        /// Does nothing in this stub, because every Set already rewrites the whole file at once; in
        /// Unity, Save is what writes pending changes to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Application
    {
        public static bool isPlaying = true;
        /// <summary>Saved data lives here: the GAME_DATA_DIR setting, or a folder in the user's home.</summary>
        public static string persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "lane-runner");

        /// <summary>
        /// The link is only printed here, unlike Unity, which opens it in the browser or another
        /// app.
        /// </summary>
        public static void OpenURL(string url) { Debug.Report("url", url); }
        public static void Quit() { Engine.QuitRequested = true; Debug.Report("app", "quit"); }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public static Camera main
        {
            // With no camera tagged MainCamera, this stub falls back to any camera, unlike Unity,
            // which then gives null.
            get
            {
                var all = Object.FindObjectsOfType<Camera>();
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }
        // One world unit is one pixel, with the camera's position at the screen's centre.
        public Vector3 WorldToScreenPoint(Vector3 p) { return p - transform.position + new Vector3(Screen.width / 2f, Screen.height / 2f, 0); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p + transform.position - new Vector3(Screen.width / 2f, Screen.height / 2f, 0); }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Shader : Object
    {
        static readonly List<string> ids = new List<string>();
        public static int PropertyToID(string property)
        {
            if (!ids.Contains(property)) ids.Add(property);
            return ids.IndexOf(property);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<int, Vector4> vectors = new Dictionary<int, Vector4>();
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        public Material() { }
        public Material(string name) { this.name = name; }
        public void SetVector(int id, Vector4 v) { vectors[id] = v; }
        public Vector4 GetVector(int id) { return vectors.TryGetValue(id, out var v) ? v : default(Vector4); }
        public void SetColor(int id, Color c) { colors[id] = c; }
        public Color GetColor(int id) { return colors.TryGetValue(id, out var c) ? c : color; }
    }

    public class Renderer : Component
    {
        public Material material, sharedMaterial;
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, playOnAwake;
        public float pitch = 1, volume = 1;
        [NonSerialized] public bool isPlaying;
        public void Play()
        {
            isPlaying = true;
            if (!mute) Debug.Report("sound", clip != null ? clip.name : name);
        }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        [NonSerialized] public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] public string lastTrigger;
        [NonSerialized] public int lastState;
        public void SetTrigger(string trigger) { lastTrigger = trigger; }
        public void Play(int stateHash) { lastState = stateHash; }
        public static int StringToHash(string name) { return name.Aggregate(17, (h, c) => h * 31 + c); }
    }

    public enum TextureFormat { RGB24, RGBA32, ARGB32 }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipmap = false)
        {
            this.width = width; this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>Nothing is rendered here, so the screen reads as the main camera's background.</summary>
        public void ReadPixels(Rect source, int x, int y)
        {
            var cam = Camera.main;
            var bg = cam != null ? cam.backgroundColor : Color.black;
            for (int i = 0; i < pixels.Length; i++) pixels[i] = bg;
        }
        public void Apply() { }

        /// <summary>
        /// Only a PNG header is accepted and just its size is read, leaving the pixels empty; Unity
        /// decodes PNG and JPG data into real pixels.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            pixels = new Color[width * height];
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[y * width + x];
                    raw.WriteByte((byte)(Mathf.Clamp01(c.r) * 255)); raw.WriteByte((byte)(Mathf.Clamp01(c.g) * 255)); raw.WriteByte((byte)(Mathf.Clamp01(c.b) * 255));
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(BigEndian(data.Length));
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            s.Write(BigEndian((int)~crc));
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> done = () => true;
        public bool isDone { get { return done(); } }
    }

    /// <summary>A real HTTP GET; the coroutine that waits on it resumes once the answer is in.</summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> request;
        public string url;

        public WWW(string url)
        {
            this.url = url;
            request = Get(url);
        }

        /// <summary>An HTTP error status throws, unless <paramref name="status"/> takes the answer's status instead.</summary>
        internal static async Task<byte[]> Get(string url, Action<HttpResponseMessage> status = null)
        {
            using (var response = await client.GetAsync(url))
            {
                if (status == null) response.EnsureSuccessStatusCode(); else status(response);
                return await response.Content.ReadAsByteArrayAsync();
            }
        }

        /// <summary>
        /// Blocks the caller for up to ten seconds while the download finishes, unlike Unity, where
        /// isDone never waits.
        /// </summary>
        public bool isDone { get { try { request.Wait(TimeSpan.FromSeconds(10)); } catch (Exception) { } return request.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return !isDone ? null : request.IsFaulted ? request.Exception.GetBaseException().Message : null; } }
        public byte[] bytes { get { return error == null && isDone ? request.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get { var t = new Texture2D(2, 2); t.LoadImage(bytes); t.name = url; return t; }
        }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active;
        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }

    /// <summary>Android device stand-in: calls are printed, and nothing is installed.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        static string Show(object a)
        {
            var s = a + "";
            return s.Length > 60 ? "<" + s.Length + " chars>" : s;
        }
        void Print(string method, object[] args) { Debug.Report("android", className + "." + method + "(" + string.Join(", ", args.Select(Show)) + ")"); }

        public void Call(string method, params object[] args) { Print(method, args); }
        public T Call<T>(string method, params object[] args)
        {
            Print(method, args);
            if (method == "getLaunchIntentForPackage" || typeof(T) != typeof(AndroidJavaObject)) return default(T);
            return (T)(object)new AndroidJavaObject(method);
        }
        public void CallStatic(string method, params object[] args) { Print(method, args); }
        public T GetStatic<T>(string field) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(field) : default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string id, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data;
        public string text { get { return Encoding.UTF8.GetString(data ?? new byte[0]); } }
    }

    public class UnityWebRequest : IDisposable
    {
        public string url;
        public long responseCode;
        public DownloadHandler downloadHandler = new DownloadHandler();
        public string error;
        Task<byte[]> request;
        bool finished;

        public static UnityWebRequest Get(string url) { return new UnityWebRequest { url = url }; }

        /// <summary>True once the answer is in; waits for it, so the asking frame sees it done.</summary>
        public bool isDone
        {
            // Blocks on the request until its answer is in, unlike Unity, where isDone returns at
            // once and turns true in a later frame.
            get
            {
                if (finished || request == null) return finished;
                try { downloadHandler.data = request.Result; }
                catch (Exception e) { error = e.GetBaseException().Message; }
                return finished = true;
            }
        }
        public bool isNetworkError { get { return isDone && error != null && responseCode == 0; } }
        public bool isHttpError { get { return isDone && responseCode >= 400; } }

        public AsyncOperation Send()
        {
            request = WWW.Get(url, response =>
            {
                responseCode = (long)response.StatusCode;
                if (responseCode >= 400) error = "HTTP " + responseCode + " " + response.ReasonPhrase;
            });
            return new AsyncOperation { done = () => isDone };
        }
        public AsyncOperation SendWebRequest() { return Send(); }
        public void Dispose() { }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// The data argument is ignored and only the event name is printed, unlike Unity, which
        /// sends the event with its parameters.
        /// </summary>
        public static void CustomEvent(string name, IDictionary<string, object> data = null) { Debug.Report("analytics", name); }
    }
}
