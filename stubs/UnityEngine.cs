// A plain stand-in for the Unity engine, which can't run here: only the members that src/ calls,
// behaving the way the scripts rely on. The host (example, tests) builds objects in code and calls
// Host.Frame once per frame.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        internal virtual bool alive => !destroyed;

        // A destroyed or missing object tests false.
        public static implicit operator bool(Object o) => o is not null && o.alive;

        public static void Destroy(GameObject obj) => Host.doomed.Add(obj);

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Clone(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Refresh(copy);
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is MonoBehaviour b)
                    b.awoken = b.started = b.notified = false;
                copy.components.Add(k);
            }
            foreach (Transform child in original.transform)
                Clone(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Host.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T c)
                    return c;
            return default;
        }

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        // Calls the named method, of any access, on each behaviour of this object.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Host.Call(b, methodName, value == null ? new object[0] : new[] { value });
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal override bool alive => gameObject == null || !gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set { on = value; Host.Refresh(gameObject); }
        }

        public bool isActiveAndEnabled => on && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, notified;

        public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>The host's side of the engine: the world, the frame, and the messages it sends.</summary>
    public static class Host
    {
        class Routine { public MonoBehaviour owner; public IEnumerator body; public float wake; }

        static List<Routine> routines = new List<Routine>();
        internal static List<GameObject> doomed = new List<GameObject>();

        /// <summary>A new run: an empty world that starts in scene 0 of the given build list, and
        /// the saved PlayerPrefs read again.</summary>
        public static void Load(params string[] scenes)
        {
            PlayerPrefs.file = null;
            GameObject.all.Clear();
            routines.Clear();
            doomed.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            SceneManagement.SceneManager.scenes = scenes;
            SceneManagement.SceneManager.LoadScene(0);
        }

        /// <summary>One frame: Start, Update, coroutines, OnGUI, then the destroys.</summary>
        public static void Frame(float seconds = 0.02f)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live.Where(b => b.isActiveAndEnabled && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in live.Where(b => b.isActiveAndEnabled))
                Call(b, "Update");
            foreach (Routine r in routines.ToList())
                if (routines.Contains(r) && Time.time >= r.wake && !Step(r))
                    routines.Remove(r);
            GUI.drawn.Clear();
            foreach (MonoBehaviour b in Behaviours().Where(b => b.isActiveAndEnabled))
                Call(b, "OnGUI");
            Input.pressed.Clear();
            while (doomed.Count > 0)
            {
                GameObject g = doomed[0];
                doomed.RemoveAt(0);
                Kill(g);
            }
        }

        static List<MonoBehaviour> Behaviours() => GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static void Kill(GameObject g)
        {
            if (g.destroyed)
                return;
            g.destroyed = true;
            Refresh(g);
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                Call(b, "OnDestroy");
            foreach (Transform child in g.transform)
                Kill(child.gameObject);
            g.transform.parent?.children.Remove(g.transform);
            GameObject.all.Remove(g);
        }

        // Sends Awake, OnEnable and OnDisable to each behaviour whose active-and-enabled state
        // changed, children included.
        internal static void Refresh(GameObject g)
        {
            if (g == null)
                return;
            if (!g.activeInHierarchy)
                routines.RemoveAll(r => r.owner.gameObject == g);
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (g.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                bool on = b.isActiveAndEnabled;
                if (on != b.notified)
                {
                    b.notified = on;
                    Call(b, on ? "OnEnable" : "OnDisable");
                }
            }
            foreach (Transform child in g.transform)
                Refresh(child.gameObject);
        }

        internal static void Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // A coroutine runs to its first yield at once.
        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Step(r))
                routines.Add(r);
        }

        static bool Step(Routine r)
        {
            if (!r.body.MoveNext())
                return false;
            r.wake = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Host.Refresh(gameObject);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            float half = degrees * MathF.PI / 360f, s = MathF.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
        }

        // Z first, then X, then Y, as the engine applies Euler angles.
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public static Quaternion LookRotation(Vector3 forward) =>
            Euler(-MathF.Asin(forward.y / forward.magnitude) * 180 / MathF.PI, MathF.Atan2(forward.x, forward.z) * 180 / MathF.PI, 0);

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            Quaternion d = Inverse(from) * to;
            if (d.w < 0)
                d = new Quaternion(-d.x, -d.y, -d.z, -d.w);
            float angle = 2 * MathF.Acos(MathF.Min(d.w, 1)) * 180 / MathF.PI;
            if (angle <= maxDegreesDelta)
                return to;
            float s = MathF.Sqrt(1 - d.w * d.w);
            return from * AngleAxis(maxDegreesDelta, new Vector3(d.x / s, d.y / s, d.z / s));
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color red => new Color { r = 1, a = 1 };
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720, sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1, SystemSetting = -2;
    }

    public enum KeyCode { E }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>The host presses a key for the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class GUI
    {
        /// <summary>What the last OnGUI pass drew.</summary>
        public static readonly List<string> drawn = new List<string>();
        public static void Label(Rect position, string text) => drawn.Add(text);
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        // Each collider is taken as a sphere of radius 0.5 around its position; a ray that starts
        // inside one passes through it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction / direction.magnitude;
            foreach (Collider c in GameObject.all.SelectMany(g => g.components).OfType<Collider>().Where(c => c.isActiveAndEnabled))
            {
                Vector3 oc = c.transform.position - origin;
                float along = Vector3.Dot(oc, d), miss = oc.magnitude * oc.magnitude - along * along;
                if (oc.magnitude <= 0.5f || miss > 0.25f)
                    continue;
                float distance = along - MathF.Sqrt(0.25f - miss);
                if (distance >= 0 && distance <= maxDistance && (hitInfo.collider == null || distance < hitInfo.distance))
                    hitInfo = new RaycastHit { transform = c.transform, collider = c, distance = distance };
            }
            return hitInfo.collider != null;
        }
    }

    public static class Application
    {
        static string path = Directory.GetCurrentDirectory();

        /// <summary>A setting: the host points it at the save folder, which the engine makes.</summary>
        public static string persistentDataPath { get => path; set => path = Directory.CreateDirectory(value).FullName; }
    }

    /// <summary>Kept in a file under Application.persistentDataPath, so a new run reads them back.</summary>
    public static class PlayerPrefs
    {
        internal static string file;
        static Dictionary<string, string> prefs;
        static string Current => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Prefs
        {
            get
            {
                string path = Current;
                if (file != path)
                {
                    file = path;
                    prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetFloat(string key, float value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetInt(string key, int value) => Prefs[key] = value.ToString();
        public static void SetString(string key, string value) => Prefs[key] = value;

        public static void Save()
        {
            File.WriteAllText(Current, JsonSerializer.Serialize(Prefs));
        }
    }

    public class AudioSource : Behaviour { public float volume = 1; }
    public class Camera : Behaviour { }
    public class Canvas : Behaviour { public Camera worldCamera; public float planeDistance = 100; }
    public class Rigidbody : Component { public bool useGravity = true, isKinematic; }
    public class Collider : Behaviour { }
    public class CharacterController : Collider { }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public class Texture2D : Object
    {
        public int width, height;
        byte[] data = new byte[0];
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // The bytes are kept as given; a PNG's header gives the size.
        public bool LoadImage(byte[] bytes)
        {
            data = bytes;
            if (bytes.Length < 24)
                return false;
            width = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20));
            return true;
        }

        public byte[] EncodeToPNG() => data;
    }

    public class Sprite : Object
    {
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class InputField : Behaviour { public string text = ""; }
    public class Button : Behaviour { public bool interactable = true; }

    public class Image : Behaviour
    {
        public Sprite sprite;
        /// <summary>The size on screen, which SetNativeSize takes from the sprite.</summary>
        public Rect rect;
        public void SetNativeSize() => rect = sprite.rect;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { public double length; }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        public Camera targetCamera;
        public bool isPlaying { get; private set; }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }
        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>Loading a scene records it and builds nothing: the host builds what it needs.</summary>
    public static class SceneManager
    {
        internal static string[] scenes = { "Scene" };
        static int active;

        public static Scene GetActiveScene() => new Scene { name = scenes[active], buildIndex = active };

        public static void LoadScene(int sceneBuildIndex)
        {
            active = sceneBuildIndex;
            Debug.Log("Scene loaded: " + scenes[active]);
        }

        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(scenes, sceneName));
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { public bool isStopped; }
}
