// Stand-in for the Unity runtime services the game calls: Time, Input, Debug, Application,
// PlayerPrefs (kept in a JSON file), Gizmos, and the plain renderer components.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static Stopwatch clock = Stopwatch.StartNew();

        public static float deltaTime;
        public static float time;

        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }
    }

    public enum KeyCode
    {
        H,
        M,
        Q,
        Escape
    }

    public static class Input
    {
        internal static HashSet<KeyCode> next = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void BeginFrame()
        {
            down = next;
            next = new HashSet<KeyCode>();
        }

        internal static void Clear()
        {
            down.Clear();
            next.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static bool hasQuit;

        /// <summary>
        /// Always reports Android, unlike Unity, which returns the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        /// <summary>
        /// Only logs the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }

        /// <summary>
        /// Unlike Unity, nothing exits; hasQuit is left set for the host to read.
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            hasQuit = true;
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedPath;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("INSATIA_PLAYERPREFS") ?? "PlayerPrefs.json"; }
        }

        static Store Current
        {
            get
            {
                string path = FilePath;
                if (path != loadedPath)
                {
                    loadedPath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Current.ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Current.ints[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Current.strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Current.strings[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Current.ints.ContainsKey(key) || Current.strings.ContainsKey(key);
        }

        public static void Save()
        {
            File.WriteAllText(loadedPath ?? FilePath, JsonSerializer.Serialize(Current));
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Gizmos
    {
        public static Color color;
        public static readonly List<(Vector3 from, Vector3 to)> drawnLines = new List<(Vector3 from, Vector3 to)>();

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            drawnLines.Add((from, to));
        }
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Texture2D texture;

        /// <summary>
        /// The pivot argument is ignored and not stored, unlike Unity, where it sets the sprite's
        /// pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;

        /// <summary>
        /// Always returns true, with no clip needed, where Unity returns false when there is no
        /// default animation to play.
        /// </summary>
        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
