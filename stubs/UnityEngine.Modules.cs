// Stand-in for Unity's engine modules (UnityEngine): time, mouse input, screen, an orthographic
// camera, the log, PlayerPrefs (kept in a JSON file), Resources, sprites, 2D bodies and colliders
// without a physics engine (the host moves bodies and delivers contacts), and audio sources that
// only record what they play.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        private static bool held, wasHeld, nextHeld;
        private static Vector3 nextPosition;

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => !held && wasHeld;

        /// <summary>Host: the left button's state and the pointer (screen pixels) from the next frame on.</summary>
        public static void SetMouse(bool pressed, Vector2 position)
        {
            nextHeld = pressed;
            nextPosition = position;
        }

        internal static void NextFrame()
        {
            wasHeld = held;
            held = nextHeld;
            mousePosition = nextPosition;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>An orthographic camera: orthographicSize is half the view's height in world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Host.SceneObjects().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault();

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3(c.x + (2f * p.x - 1f) * halfWidth, c.y + (2f * p.y - 1f) * orthographicSize, c.z + p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    /// <summary>Saved settings, kept in a file so that a later start reads what an earlier one saved.</summary>
    public static class PlayerPrefs
    {
        private static string filePath = "PlayerPrefs.json";
        private static Dictionary<string, string> data;

        /// <summary>Host: the file that holds the saved values.</summary>
        public static string FilePath
        {
            get => filePath;
            set { filePath = value; data = null; }
        }

        private static Dictionary<string, string> Data =>
            data ??= File.Exists(filePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath)) : new Dictionary<string, string>();

        private static void Save(string key, string value)
        {
            Data[key] = value;
            File.WriteAllText(filePath, JsonSerializer.Serialize(data));
        }

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out string v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
        public static void SetInt(string key, int value) => Save(key, "i:" + value);
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out string v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
        public static void SetString(string key, string value) => Save(key, "s:" + value);

        public static void DeleteAll()
        {
            Data.Clear();
            File.Delete(filePath);
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

        /// <summary>Host: makes an asset loadable under that path.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public float pixelsPerUnit;

        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { name = texture.name, rect = rect, pixelsPerUnit = pixelsPerUnit };
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>Holds a body's state; nothing integrates it but the host.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public Vector2 centerOfMass;
        public float gravityScale = 1f;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force * ((mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) / mass);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal virtual Vector2 Size => Vector2.zero;
        public Bounds bounds => new Bounds(transform.position + (Vector3)offset, (Vector3)Size);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 Size => size;

        /// <summary>As in Unity, a box added to an object with a sprite takes the sprite's size.</summary>
        internal override void OnAdded()
        {
            Sprite sprite = GetComponent<SpriteRenderer>()?.sprite;
            if (sprite != null)
                size = sprite.bounds.size;
        }
    }

    public class Collision2D
    {
        /// <summary>Host: a contact with that other collider.</summary>
        public Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    /// <summary>Plays nothing aloud: it keeps the clip and whether it is playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
