// Stand-in for the rest of the engine (not the engine's code): input set by the host, player
// prefs kept in a file, the application, the console, sound, animation and rendering components
// that only keep their values (nothing is drawn), the camera, GUI buttons and WWW fetches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// These members take the default enum numbers 0 to 7. Unity's KeyCode uses other values, such
    /// as 32 for Space, so an int cast or a stored key code will not match Unity.
    /// </summary>
    public enum KeyCode { None, Space, W, A, S, D, Escape, Return }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static bool[] buttons = new bool[3], lastButtons = new bool[3];
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];

        /// <summary>Stand-in only: holds or releases a key.</summary>
        public static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }
        /// <summary>Stand-in only: holds or releases a mouse button.</summary>
        public static void SetMouseButton(int button, bool held) { buttons[button] = held; }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttons[button] && !lastButtons[button]; }
        public static bool GetMouseButtonUp(int button) { return !buttons[button] && lastButtons[button]; }

        internal static void EndFrame()
        {
            lastKeys = new HashSet<KeyCode>(keys);
            lastButtons = (bool[])buttons.Clone();
        }

        internal static void Reset()
        {
            keys.Clear(); lastKeys.Clear();
            buttons = new bool[3]; lastButtons = new bool[3];
            mousePosition = Vector3.zero;
            touches = new Touch[0];
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new List<string>();
            foreach (var pair in Values) lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
            File.WriteAllLines(FilePath, lines);
        }

        internal static void Unload() { values = null; }
    }

    public static class Application
    {
        static string id = "com.studioalpha.monstercity";
        /// <summary>The bundle identifier; the host sets it from its settings.</summary>
        public static string identifier { get { return id; } set { id = value; } }

        /// <summary>Where PlayerPrefs are saved: GAME_DATA_PATH, or a folder of the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), identifier) : env;
            }
        }

        /// <summary>Stand-in only: every URL passed to OpenURL.</summary>
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

        internal static void Reset() { openedURLs.Clear(); }
    }

    public static class Debug
    {
        /// <summary>True by default, as in the editor; the host may set it.</summary>
        public static bool isDebugBuild = true;

        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message)
        {
            EngineLoop.Errors.Add(message + "");
            Console.Error.WriteLine("Error: " + message);
        }
        public static void LogException(Exception e)
        {
            EngineLoop.Errors.Add(e.ToString());
            Console.Error.WriteLine(e);
        }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is always 1280 by 720 here. Unity reports the size of the real window or
        /// display.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>Stand-in only: every clip this source played, in order.</summary>
        [NonSerialized] public List<AudioClip> played = new List<AudioClip>();

        /// <summary>
        /// Unity sets isPlaying back to false when a non-looping clip ends. In this stub it stays
        /// true until Stop is called.
        /// </summary>
        public void Play() { isPlaying = clip != null; played.Add(clip); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip); }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        /// <summary>Parameters as set, triggers included (a set trigger holds true).</summary>
        [NonSerialized] public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public void SetTrigger(string name) { parameters[name] = true; }
    }

    public class Animation : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Unity sets isPlaying back to false once a non-looping system has finished. In this stub
        /// it stays true until Stop is called.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { RGB24, RGBA32, ARGB32 }

    public class Texture2D : Texture
    {
        public TextureFormat format;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat;
        }

        // Reads the size from a PNG or JPEG header; anything else leaves the engine's 8x8 "?" image.
        internal bool LoadImage(byte[] data)
        {
            width = height = 8;
            if (data == null) return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            for (int i = 2; data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;)
            {
                if (data[i] != 0xFF) break;
                byte marker = data[i + 1];
                int len = (data[i + 2] << 8) | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
                i += 2 + len;
            }
            return false;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float farClipPlane = 1000f;
        /// <summary>
        /// This is a plain field, so changing an element takes effect right away. Unity's property
        /// returns a copy, and the array has to be assigned back.
        /// </summary>
        public float[] layerCullDistances = new float[32];

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.SceneObjects())
                    if (go.activeInHierarchy && go.tag == "MainCamera")
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        /// <summary>As an orthographic camera: the ray starts on the screen point and looks forward.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unit = orthographicSize * 2f / Screen.height;
            Vector3 origin = transform.position + transform.right * (pos.x - Screen.width / 2f) * unit + transform.up * (pos.y - Screen.height / 2f) * unit;
            return new Ray(origin, transform.forward);
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;

        /// <summary>
        /// This returns true on the frame the left button goes down inside the rect. Unity's
        /// GUI.Button returns true when the press is released over the button.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            Vector3 m = Input.mousePosition;
            return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
        }
        public static void Label(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    /// <summary>Fetches http(s):// and file:// URLs for real, in the background.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> task;
        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(() => Fetch(url));
        }

        static async Task<byte[]> Fetch(string url)
        {
            var uri = new Uri(url);
            if (uri.IsFile) return File.ReadAllBytes(uri.LocalPath);
            using (HttpResponseMessage r = await client.GetAsync(uri))
            {
                r.EnsureSuccessStatusCode();
                return await r.Content.ReadAsByteArrayAsync();
            }
        }

        public bool isDone { get { return task.IsCompleted; } }
        public string error
        {
            get { return !task.IsCompleted ? null : task.IsFaulted ? task.Exception.GetBaseException().Message : null; }
        }
        public byte[] bytes { get { return task.IsCompleted && !task.IsFaulted ? task.Result : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }
        public void Dispose() { } // nothing native is held here, so there is nothing to free
    }
}
