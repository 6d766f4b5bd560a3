// Stand-in for Unity (UnityEngine), not the engine: objects, components, transforms, the frame
// loop and the small services the game's scripts call, with only the members they use. It lets the
// scripts run; it draws nothing and plays no sound. The example drives it frame by frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool destroyed => false;

        /// <summary>
        /// As in Unity, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null ? b.destroyed : b is null && a.destroyed);

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Takes effect at the end of the frame in which the delay runs out.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            ((GameObject)obj).m_destroyAt = Time.time + t;
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            ((obj as Component)?.gameObject ?? (GameObject)obj).m_kept = true;
        }

        /// <summary>
        /// Copies a GameObject with its children and components; references inside the copy point
        /// at the copy's own parts. A prefab is kept inactive, out of play; its copy is active.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, map);
            // Unlike Unity, which gives the copy the original's active state, every copy here is
            // set active, even one made from an inactive object.
            copy.m_active = true;
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object n))
                            f.SetValue(c, n);
            return copy;
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name) { layer = src.layer, tag = src.tag, m_active = src.m_active };
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            go.transform.m_parent = parent;
            parent?.m_children.Add(go.transform);
            map[src] = go;
            foreach (Component c in src.m_components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone shares every field that is not a Unity Object, so a list or
                // array in the copy is the same instance as in the original, unlike Unity, which
                // copies serialized fields.
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = go;
                go.m_components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in src.transform.m_children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> s_all = new List<GameObject>();
        internal List<Component> m_components = new List<Component>();
        internal bool m_active = true, m_kept, m_destroyed;
        internal float m_destroyAt = -1f;
        public int layer;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            s_all.Add(this);
        }

        internal override bool destroyed => m_destroyed;

        public bool activeSelf => m_active;

        public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is called, unlike Unity. A script
        /// switched on here for the first time gets its Awake and Start in the next Engine.Frame.
        /// </summary>
        public void SetActive(bool value) { m_active = value; }

        public bool CompareTag(string value) => tag == value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            m_components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class => m_components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Calls the named method, private ones too, on every script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is skipped silently, unlike Unity, whose default
            // SendMessage reports an error when nothing receives it.
            foreach (MonoBehaviour b in m_components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value);
        }

        internal void DestroyNow()
        {
            m_destroyed = true;
            s_all.Remove(this);
            transform.m_parent?.m_children.Remove(transform);
            foreach (Transform child in transform.m_children.ToList())
                child.gameObject.DestroyNow();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal override bool destroyed => gameObject.m_destroyed;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool m_started;

        internal void Call(string method, object value)
        {
            if (!s_methods.TryGetValue((GetType(), method), out MethodInfo m))
                s_methods[(GetType(), method)] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    /// <summary>
    /// Position and rotation follow the parent; scale is kept but not applied to children.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        public Transform parent => m_parent;

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.position + m_parent.rotation * localPosition;
            set => localPosition = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
        }

        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        /// <summary>
        /// Keeps the world position and rotation.
        /// </summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            position = pos;
            rotation = rot;
        }
    }

    /// <summary>
    /// The frame loop, which the example calls: Awake and Start once for each new live script, the
    /// physics step, Update, then the destructions due and a scene load asked for.
    /// </summary>
    public static class Engine
    {
        public static void Frame()
        {
            List<MonoBehaviour> live = GameObject.s_all.Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            List<MonoBehaviour> fresh = live.Where(b => !b.m_started).ToList();
            // Awake goes only to enabled scripts, and in the same frame as Start; Unity also calls
            // Awake for a disabled script on an active object.
            fresh.ForEach(b => b.Call("Awake", null));
            fresh.ForEach(b => { b.m_started = true; b.Call("Start", null); });
            Physics2D.Step();
            foreach (MonoBehaviour b in live)
                if (!b.gameObject.m_destroyed && b.gameObject.activeInHierarchy && b.enabled)
                    b.Call("Update", null);
            Time.time += Time.deltaTime;
            foreach (GameObject go in GameObject.s_all.Where(g => g.m_destroyAt >= 0f && g.m_destroyAt <= Time.time).ToList())
                go.DestroyNow();
            SceneManager.LoadPending();
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public float magnitude => MathF.Sqrt(x * x + y * y);

        public void Normalize() { float m = magnitude; if (m > 0f) { x /= m; y /= m; } }

        public static float Angle(Vector2 a, Vector2 b) => MathF.Acos(Math.Clamp((a.x * b.x + a.y * b.y) / (a.magnitude * b.magnitude), -1f, 1f)) * 180f / MathF.PI;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 back => new Vector3(0f, 0f, -1f);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public void Normalize() { float m = magnitude; if (m > 0f) { x /= m; y /= m; z /= m; } }

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            axis.Normalize();
            float s = MathF.Sin(angle * MathF.PI / 360f);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(angle * MathF.PI / 360f));
        }

        /// <summary>
        /// Rotates about z, then x, then y, as Unity does.
        /// </summary>
        public static Quaternion Euler(Vector3 e) => AngleAxis(e.y, new Vector3(0f, 1f, 0f)) * AngleAxis(e.x, new Vector3(1f, 0f, 0f)) * AngleAxis(e.z, new Vector3(0f, 0f, 1f));

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float s = Dot(a, b) < 0f ? -t : t;
            Quaternion q = new Quaternion(a.x + (b.x * s - a.x * t), a.y + (b.y * s - a.y * t), a.z + (b.z * s - a.z * t), a.w + (b.w * s - a.w * t));
            float m = MathF.Sqrt(Dot(q, q));
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0f) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        /// <summary>
        /// Nearly equal rotations count as equal, as in Unity.
        /// </summary>
        public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;

        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();

        public static int Range(int min, int max) => s_random.Next(min, max);

        /// <summary>
        /// The maximum is never returned here, while Unity's float Range can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)s_random.NextDouble() * (max - min);

        public static float RandomRange(float min, float max) => Range(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at a sixtieth of a second, so 60 calls to Engine.Frame add one second to
        /// Time.time; in Unity deltaTime varies from frame to frame.
        /// </summary>
        public static float deltaTime = 1f / 60f;
        public static float time;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;

        /// <summary>
        /// The fullscreen flag is ignored.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    /// <summary>
    /// Mouse state, set by the player's part (the example) for one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseButtonUp;

        /// <summary>
        /// The button number is ignored, so every button reads the same flag, unlike Unity, which
        /// tracks each button on its own.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => mouseButtonUp;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Takes the first camera on any active object and ignores both the MainCamera tag and
        /// whether the camera is enabled, which Unity's Camera.main checks.
        /// </summary>
        public static Camera main => GameObject.s_all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// Orthographic; screen y runs up from the bottom.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize * 2f, w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * w, c.y + (p.y / Screen.height - 0.5f) * h, c.z + p.z);
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
        public float emissionRate, startLifetime;
        public bool isPlaying;

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        public string playedState;

        public void Play(string stateName) { playedState = stateName; }
    }

    public class AudioClip : Object { }

    /// <summary>
    /// Plays nothing: PlayOneShot records the clip, and isPlaying is only what is set.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) { played.Add(clip); }

        public void Stop() { isPlaying = false; }
    }

    /// <summary>
    /// Kept in the file that the variable PLAYERPREFS_FILE names, else PlayerPrefs.txt here.
    /// </summary>
    public static class PlayerPrefs
    {
        static string s_path;
        static Dictionary<string, int> s_values;

        static Dictionary<string, int> Values()
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";
            if (path != s_path)
            {
                s_path = path;
                s_values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
            }
            return s_values;
        }

        public static int GetInt(string key, int defaultValue) => Values().TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value) { Values()[key] = value; }

        public static void Save()
        {
            Dictionary<string, int> values = Values();
            File.WriteAllLines(s_path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>
    /// Text assets from the Resources folder shipped beside the build.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Only a .txt file is found and the result is always a TextAsset, so asking for any
            // other type gives null; Unity loads any asset type and reads text assets from other
            // extensions too.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
        }
    }
}
