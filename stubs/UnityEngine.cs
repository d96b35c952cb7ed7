// Stand-in for the Unity engine (UnityEngine): only the members the scripts call. It keeps the
// object graph and runs the lifecycle the way the Unity player does; it renders, simulates and plays
// nothing. Frames are run by GameHost (stubs/GameHost.cs).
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
        string _name;
        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Engine.deferred++;
            GameObject copy;
            // Unity clones the object as it stands, but here the copy is rebuilt by running the
            // prefab's builder again. So only prefabs loaded through Resources, which carry a
            // factory, can be copied, and changes made to the loaded prefab do not reach the copy.
            try { copy = original.factory(); }
            finally { Engine.deferred--; }
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            Engine.Refresh(copy);
            return copy;
        }
        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.toDestroy.Add(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity accepts only root objects here and warns otherwise; this stub marks the root
            // above the object, so its whole hierarchy survives scene loads.
            go.transform.root.gameObject.keepOnLoad = true;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject root in Engine.roots.ToList())
                foreach (Transform t in root.transform.Walk())
                    if (t.gameObject.activeInHierarchy)
                        foreach (Component c in t.gameObject.components)
                            if (c is T found) return found;
            return null;
        }
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, keepOnLoad, isAsset;
        internal Func<GameObject> factory;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform, where Unity gives a plain Transform unless UI is
            // added.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public bool activeSelf => activeSelfValue;
        public bool active => activeInHierarchy;
        public bool activeInHierarchy =>
            !destroyed && !isAsset && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }
        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            Engine.Refresh(this);
            return c;
        }
        public void SendMessage(string methodName, object value)
        {
            // A missing receiver is passed over silently, where Unity reports an error by default.
            // The method is picked by name alone, as the first with at most one parameter, and not
            // by the argument type.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(mb, methodName, value);
        }
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject root in Engine.roots)
            {
                // Unity matches a name without a slash against active objects at any depth; here
                // the first segment must name an active root.
                if (root.name != parts[0] || !root.activeInHierarchy) continue;
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it calls neither OnEnable nor OnDisable as Unity does.
        /// Refresh also calls OnEnable whatever its value; only Frame's update loops check it.
        /// </summary>
        public bool enabled = true;
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            // World position is the sum of local offsets up the chain; unlike Unity, parent
            // rotation and scale are ignored.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            else if (!gameObject.destroyed) Engine.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            Engine.Refresh(gameObject);
        }
        public void SetAsLastSibling()
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Add(this);
        }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        /// <summary>
        /// Adds Euler angles component by component instead of composing rotations as Unity does.
        /// </summary>
        public void Rotate(Vector3 eulers) => localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> Walk()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform t in c.Walk()) yield return t;
        }
        internal string Path() => parent == null ? name : parent.Path() + "/" + name;
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax;
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;
        internal readonly List<Engine.Routine> routines = new List<Engine.Routine>();

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add((Time.time + time, this, methodName));

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.Find(GetType(), methodName).Invoke(this, null), methodName);
        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            // Starts even on an inactive object, where Unity refuses with an error.
            var r = new Engine.Routine { owner = this, body = routine, name = methodName };
            routines.Add(r);
            Engine.Step(r);
            return new Coroutine();
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Engine.Routine r in routines.Where(r => r.name == methodName)) r.done = true;
        }
    }

    public sealed class Coroutine { }
    public class YieldInstruction { }
    public class CustomYieldInstruction : IEnumerator
    {
        public virtual bool keepWaiting => false;
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        /// <summary>
        /// Counts the frame-driven Time.time rather than real elapsed time as Unity does.
        /// </summary>
        public WaitForSecondsRealtime(float time) { until = Time.time + time; }
        public override bool keepWaiting => Time.time < until - 0.0001f;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    /// <summary>The player loop: object registry, lifecycle calls, invokes, coroutines, scene loads.</summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public object waiting;
            public float until;
            public bool done;
        }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<(float time, MonoBehaviour owner, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        internal static int deferred;
        internal static string sceneToLoad;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Name of the scene built last.</summary>
        public static string activeScene;
        /// <summary>Exceptions thrown by scripts; logged and passed over, as the player does.</summary>
        public static List<Exception> errors = new List<Exception>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e);
        }

        /// <summary>Brings the lifecycle of an object and its children in line with its active state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (deferred > 0 || go.isAsset) return;
            bool active = go.activeInHierarchy;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                if (active && !mb.onEnabled && go.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable"); }
                if (!active && mb.onEnabled)
                {
                    mb.onEnabled = false;
                    foreach (Routine r in mb.routines) r.done = true;
                    Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static GameObject Build(Func<GameObject> builder)
        {
            deferred++;
            try { return builder(); }
            finally { deferred--; }
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>())
            {
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
        }

        static IEnumerable<MonoBehaviour> Live() =>
            behaviours.ToList().Where(mb => !mb.destroyed && mb.onEnabled && mb.enabled && mb.gameObject.activeInHierarchy);

        internal static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { r.done = true; return; }
            }
            catch (Exception e) { r.done = true; Report(e); return; }
            r.waiting = r.body.Current;
            if (r.waiting is WaitForSeconds w) r.until = Time.time + w.seconds;
        }

        static bool Ready(Routine r)
        {
            switch (r.waiting)
            {
                case WaitForSeconds _: return Time.time >= r.until - 0.0001f;
                case CustomYieldInstruction c: return !c.keepWaiting;
                default: return true;
            }
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Frame(float deltaTime)
        {
            // Unity runs FixedUpdate on its own fixed step, zero or more times a frame; here it
            // runs once per frame with a step equal to the frame length.
            Time.deltaTime = Time.fixedDeltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour mb in Live().Where(mb => !mb.started).ToList())
            {
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Live()) Call(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "Update");
            foreach (var inv in invokes.Where(i => i.time <= Time.time + 0.0001f).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                foreach (Routine r in mb.routines.ToList())
                    if (!r.done && !mb.destroyed && Ready(r)) Step(r);
                mb.routines.RemoveAll(r => r.done);
            }
            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "LateUpdate");
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c && !c.destroyed)
                {
                    // OnDisable is called for any awoken script, even one already disabled, where
                    // Unity calls it only for an enabled one.
                    if (c is MonoBehaviour mb && mb.awoken) { Call(mb, "OnDisable"); Call(mb, "OnDestroy"); }
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            behaviours.RemoveAll(mb => mb.destroyed);
            if (sceneToLoad == null) return;
            string scene = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject root in roots.ToList()) if (!root.keepOnLoad) DestroyNow(root);
            invokes.RemoveAll(i => i.owner.destroyed);
            activeScene = scene;
            int before = roots.Count;
            Build(() => { Scenes.BuildScene(scene); return null; });
            foreach (GameObject root in roots.Skip(before).ToList()) Refresh(root);
        }

        /// <summary>Calls OnApplicationQuit on every live script.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToList()) if (!mb.destroyed && mb.awoken) Call(mb, "OnApplicationQuit");
        }

        /// <summary>Drops every object and timer: a fresh player, as at a new launch.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToList()) DestroyNow(root);
            roots.Clear(); behaviours.Clear(); toDestroy.Clear(); invokes.Clear(); errors.Clear();
            sceneToLoad = null; activeScene = null;
            Time.time = 0;
            PlayerPrefs.Load();
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    /// <summary>Keeps the Euler angles it was made from; nothing rotates here.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0);
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default;
            string hex = htmlString.TrimStart('#');
            // Unity also parses the short #RGB and #RGBA forms and colour names, and needs the
            // leading '#' for hex. Here only six or eight hex digits parse, with or without '#'.
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out uint v)) return false;
            if (hex.Length == 6) v = v << 8 | 0xff;
            color = new Color((v >> 24 & 0xff) / 255f, (v >> 16 & 0xff) / 255f, (v >> 8 & 0xff) / 255f, (v & 0xff) / 255f);
            return true;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int RandomRange(int min, int max) => Range(min, max);
    }

    public static class Time
    {
        public static float time, deltaTime = 1 / 60f, fixedDeltaTime = 1 / 60f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Settings kept in a file under persistentDataPath, so they last between runs.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath => System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }
        static void Set(string key, string value)
        {
            values[key] = value;
            // Rewrites the whole file on every set, where Unity writes to disk on Save or quit.
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
        }
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() { values.Clear(); File.Delete(FilePath); }
        /// <summary>
        /// A stored string that is not a number makes int.Parse throw, where Unity's typed lookup
        /// returns the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            values.TryGetValue(key, out string v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>The folder STACKBALL_DATA names, else a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("STACKBALL_DATA");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "StackBall");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public enum ScreenOrientation { Portrait }
    public static class Screen { public static ScreenOrientation orientation; }
    public static class QualitySettings { public static int vSyncCount; }
    public static class Handheld { public static int vibrations; public static void Vibrate() => vibrations++; }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public TouchPhase phase; public Vector2 position; }
    /// <summary>Touch and pointer state, set by the host as the device would.</summary>
    public static class Input
    {
        public static int touchCount;
        public static Touch touch;
        public static Vector3 mousePosition;
        /// <summary>
        /// Returns the one stored touch for any index, where Unity gives one touch per index and
        /// throws when the index is out of range.
        /// </summary>
        public static Touch GetTouch(int index) => touch;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The same camera every time and never null, where Unity looks up a camera tagged
        /// MainCamera. ScreenToWorldPoint returns its input unchanged.
        /// </summary>
        public static Camera main { get; } = new Camera();
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public bool useGravity = true;
        /// <summary>
        /// Every mode adds force times the step to velocity, where Unity scales Force by mass and
        /// applies Impulse and VelocityChange without the step. Nothing here moves the body or
        /// applies gravity or drag.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force * Time.fixedDeltaTime;
    }
    public class Collider : Component { public bool isTrigger; }
    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public class Material
    {
        public Color color;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
    }
    public class Renderer : Component { public Material material = new Material(); }
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        public float volume = 1, pitch = 1;
        /// <summary>
        /// isPlaying stays true until Stop because no clip ever ends; PlayOneShot does nothing.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }
    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Nothing is downloaded here: done at once, with a blank texture.</summary>
    /// <summary>No network here: every download is done at once, without an error, as a blank texture.</summary>
    public class WWW : IDisposable
    {
        public WWW(string url) { texture = new Texture2D(1, 1) { name = url }; }
        public bool isDone => true;
        public string error => null;
        public Texture2D texture { get; private set; }
        /// <summary>Lets go of the downloaded data.</summary>
        public void Dispose() { texture = null; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (loaded.TryGetValue(key, out Object o)) return (T)o;
            if (typeof(T) == typeof(GameObject))
            {
                Func<GameObject> factory = () => Scenes.BuildPrefab(path);
                GameObject prefab = Engine.Build(factory);
                if (prefab == null) return null;
                prefab.isAsset = true;
                prefab.factory = factory;
                Engine.roots.Remove(prefab);
                o = prefab;
            }
            else if (typeof(T) == typeof(TextAsset))
            {
                string file = Directory.GetFiles(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path)),
                    System.IO.Path.GetFileName(path) + ".*").FirstOrDefault();
                if (file == null) return null;
                o = new TextAsset { text = File.ReadAllText(file), name = path };
            }
            else
            {
                // Any other type yields a new blank asset for any path, where Unity returns null
                // for a missing asset.
                o = (Object)Activator.CreateInstance(typeof(T));
                o.name = path;
            }
            loaded[key] = o;
            return (T)o;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
