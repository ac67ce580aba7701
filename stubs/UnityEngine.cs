// Stand-in for the Unity engine: only the members that src/, host/ and tests call. There is no
// renderer, physics or editor; host/ builds the scene in code and drives EngineLoop.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // Only GameObjects are destroyed by the code: deactivated, then dead with their children.
        public static void Destroy(Object obj)
        {
            // Destruction is immediate here and the argument is cast to GameObject, so a component
            // or texture throws InvalidCastException; Unity defers destruction to the end of the
            // frame and accepts any object.
            GameObject go = (GameObject)obj;
            go.SetActive(false);
            foreach (Transform child in go.transform.children.ToArray())
                Destroy(child.gameObject);
            foreach (Component component in go.components)
                component.destroyed = true;
            go.destroyed = true;
            EngineLoop.objects.Remove(go);
        }

        public static T[] FindObjectsOfType<T>()
        {
            return EngineLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (a?.destroyed ?? true) && (b?.destroyed ?? true);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Every object gets a RectTransform here, whereas in Unity a new GameObject gets a plain
        /// Transform unless a UI component adds a RectTransform.
        /// </summary>
        public readonly Transform transform = new RectTransform();

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            Attach(transform);
            EngineLoop.objects.Add(this);
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        // Sends Awake, OnEnable and OnDisable down the hierarchy as activity changes.
        internal void Refresh()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                behaviour.Refresh();
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Refresh();
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            (component as MonoBehaviour)?.Refresh();
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A plain 2D field that ignores the parent here, unlike Unity's Transform.position, a
        /// Vector3 world position that moves with the parent.
        /// </summary>
        public Vector2 position;
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            gameObject.Refresh();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        bool m_Enabled = true, m_Awoken, m_On;
        internal bool started;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; Refresh(); }
        }

        public bool isActiveAndEnabled { get { return m_On; } }

        internal void Refresh()
        {
            if (destroyed)
                return;
            if (gameObject.activeInHierarchy && !m_Awoken)
            {
                m_Awoken = true;
                Send("Awake");
            }
            bool on = gameObject.activeInHierarchy && m_Enabled;
            if (on != m_On)
            {
                m_On = on;
                Send(on ? "OnEnable" : "OnDisable");
            }
            if (!gameObject.activeInHierarchy)
                StopAllCoroutines();
        }

        // Messages are found by name on the type and its base types, at any access level.
        internal void Send(string message)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
            {
                for (Type type = GetType(); method == null && type != null; type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(GetType(), message)] = method;
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even on an inactive object, where Unity refuses with an error; as in Unity,
            // the routine runs to its first yield at once.
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            EngineLoop.coroutines.Add(coroutine);
            EngineLoop.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in EngineLoop.coroutines.Where(c => c.owner == this))
                coroutine.done = true;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done, endOfFrame;
        internal int frame;
        internal double wakeTime;
        internal Coroutine inner;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // No time scale here: real time is game time.
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds)
        {
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static double s_Time;
        static int s_Frame;
        static bool s_InUpdate;

        public static void Frame(float deltaTime)
        {
            s_Frame++;
            s_Time += deltaTime;
            Time.time = (float)s_Time;
            Time.deltaTime = deltaTime;
            s_InUpdate = true;
            List<MonoBehaviour> pending;
            while ((pending = Behaviours().Where(b => b.isActiveAndEnabled && !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in pending.Where(b => b.isActiveAndEnabled))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                if (behaviour.isActiveAndEnabled)
                    behaviour.Send("Update");
            }
            Resume(false);
            s_InUpdate = false;
            Resume(true);
            coroutines.RemoveAll(c => c.done);
        }

        // Destroys every object and sets the clock to 0: a fresh scene.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed)
                    Object.Destroy(go);
            }
            coroutines.Clear();
            s_Time = s_Frame = 0;
            Time.time = 0;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.endOfFrame == endOfFrame && s_Frame >= c.frame && s_Time >= c.wakeTime - 1e-4 && (c.inner == null || c.inner.done))
                    Step(c);
            }
        }

        // Runs a coroutine up to its next yield and notes what it waits for.
        internal static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            object wait = c.routine.Current;
            c.endOfFrame = wait is WaitForEndOfFrame;
            c.frame = c.endOfFrame && s_InUpdate ? s_Frame : s_Frame + 1;
            c.wakeTime = wait is WaitForSeconds seconds ? s_Time + seconds.seconds : 0;
            c.inner = wait as Coroutine;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public Vector2 normalized { get { return magnitude > 0 ? this / magnitude : zero; } }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return a + (b - a) * Mathf.Clamp01(t);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1})", x, y);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }
    }

    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();

        public static int Range(int min, int max) { return s_Random.Next(min, max); }
        /// <summary>
        /// Excludes max here, since NextDouble stays below 1; Unity's float Random.Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// A fixed value here; Unity returns the bundle identifier from the player settings.
        /// </summary>
        public static string identifier { get { return "com.example.arena"; } }

        public static void OpenURL(string url)
        {
            // Only writes the URL to the console; Unity hands it to the system to open.
            Console.WriteLine("Open URL: " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280x720 here, where Unity reports the actual screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    // Kept in a text file written on every set, so values survive a restart as on a device.
    public static class PlayerPrefs
    {
        static readonly string s_Path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt";
        static readonly Dictionary<string, string> s_Values = File.Exists(s_Path)
            ? File.ReadAllLines(s_Path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            // Parses whatever string is stored, so digits saved with SetString read as an int
            // here; Unity keeps int and string values apart and returns the default.
            return int.TryParse(GetString(key, null), out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return s_Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            s_Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            s_Values.Clear();
            Save();
        }

        static void Save()
        {
            File.WriteAllLines(s_Path, s_Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(colors, j * blockWidth, m_Pixels, (y + j) * width + x, blockWidth);
        }

        /// <summary>
        /// Does nothing here; Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public static class ScreenCapture
    {
        // No renderer draws here, so the capture is a blank screen-sized texture.
        public static Texture2D CaptureScreenshotAsTexture()
        {
            return new Texture2D(Screen.width, Screen.height);
        }
    }

    // A state runs from its start for one second per normalized time unit.
    public class Animator : Component
    {
        string m_State;
        float m_StartTime;

        /// <summary>
        /// layer is ignored here; in Unity it selects the animator layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            m_StartTime = Time.time - normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { state = m_State, normalizedTime = Time.time - m_StartTime };
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;

        public bool IsName(string name)
        {
            return name == state;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    public class SerializeField : Attribute
    {
    }
}
