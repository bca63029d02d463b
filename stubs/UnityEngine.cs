// Stand-in for the Unity engine's core (UnityEngine), which can't run here: scene objects and
// components, Instantiate/Destroy, the frame loop (Start, Update, InvokeRepeating, coroutines on game
// time), Time, Resources, Application and Debug. Plain code of this project's own, written from what
// the game's scripts call; example/ plays the Unity player and drives Engine.Frame.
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
        public string name;
        internal bool destroyed;
        internal virtual bool Dead => destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.Dead;
        public static bool operator ==(Object a, Object b)
        {
            bool aa = a, bb = b;
            return aa && bb ? ReferenceEquals(a, b) : aa == bb;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : !this && o == null;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject original works here: a component fails the cast with
        /// InvalidCastException, while Unity clones the component's object and returns the new
        /// component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Clone((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>Removes the object at the end of this frame, or t seconds later.</summary>
        public static void Destroy(Object o, float t = 0)
        {
            if (o) Engine.doomed.Add((Time.time + t, o));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        /// <summary>Stand-in only: a prefab or Resources asset stays out of the scene.</summary>
        public bool prefab;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Engine.objects.Add(this);
            if (!types.Any(typeof(Transform).IsAssignableFrom)) AddComponent(typeof(Transform));
            foreach (Type t in types) AddComponent(t);
        }

        internal bool InScene => !Dead && !transform.root.gameObject.prefab;

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            components.Add(c);
            if (c is Transform tr) transform = tr;
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>An object of exactly this name in the scene, or null.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.InScene);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal override bool Dead => destroyed || gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// includeInactive is ignored: nothing here is inactive, so every component of the type in
        /// the subtree is returned.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            transform.Walk().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Timer { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });

        /// <summary>Runs the routine to its first yield now; the rest follows on game time.</summary>
        public void StartCoroutine(IEnumerator routine) =>
            Engine.Step(new Engine.Timer { owner = this, routine = routine });
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Stand-in only: the frame loop and the scene's bookkeeping, driven by the host.</summary>
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due, rate;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(float due, Object o)> doomed = new List<(float, Object)>();
        internal static List<Timer> invokes = new List<Timer>();
        internal static List<Timer> routines = new List<Timer>();
        /// <summary>Screenshots asked for in this frame, written at its end.</summary>
        internal static List<string> shots = new List<string>();
        internal static int frame, levelFrame;
        /// <summary>Set by Application.LoadLevel; the host builds that scene after the frame.</summary>
        public static string levelToLoad;

        /// <summary>A new, empty world: no objects, no assets, time 0.</summary>
        public static void Reset()
        {
            objects.Clear(); doomed.Clear(); invokes.Clear(); routines.Clear(); shots.Clear();
            Resources.assets.Clear();
            frame = levelFrame = 0;
            levelToLoad = null;
            Input.touches = new Touch[0];
            Input.keysDown.Clear();
        }

        /// <summary>Removes every scene object (prefabs stay) and restarts the level's time.</summary>
        public static void ClearScene()
        {
            foreach (GameObject o in objects.Where(o => o.InScene).ToList()) Kill(o);
            levelFrame = frame;
        }

        /// <summary>
        /// Only Start and Update are called by name; Unity also calls Awake, OnEnable, LateUpdate
        /// and others, none of which run here.
        /// </summary>
        public static void Frame()
        {
            frame++;
            List<MonoBehaviour> live = objects.Where(o => o.InScene)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live)
                if (b && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in live)
                if (b && b.enabled) Call(b, "Update");
            foreach (Timer t in invokes.ToList())
            {
                if (!t.owner) invokes.Remove(t);
                else if (t.due <= Time.time + 1e-4f) { t.due += t.rate; Call(t.owner, t.method); }
            }
            foreach (Timer t in routines.Where(t => t.due <= Time.time + 1e-4f).ToList())
            {
                routines.Remove(t);
                Step(t);
            }
            Physics.Step();
            foreach (var d in doomed.Where(d => d.due <= Time.time + 1e-4f).ToList())
            {
                doomed.Remove(d);
                Kill(d.o);
            }
            foreach (string shot in shots)
            {
                try { File.WriteAllBytes(shot, Convert.FromBase64String(
                    "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==")); }
                catch (IOException e) { Debug.Log(e); }
            }
            shots.Clear();
        }

        internal static void Step(Timer t)
        {
            if (!t.owner) return;
            try
            {
                if (!t.routine.MoveNext()) return;
            }
            catch (Exception e) { Debug.Log(e); return; }
            // Any yield but WaitForSeconds, a nested IEnumerator included, waits one frame here;
            // Unity runs a yielded IEnumerator as a nested coroutine first.
            t.due = Time.time + (t.routine.Current is WaitForSeconds w ? w.seconds : 1e-3f);
            routines.Add(t);
        }

        internal static void Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                args.Select(a => a.GetType()).ToArray());
            try { m?.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        static void Kill(Object o)
        {
            if (!o) return;
            o.destroyed = true;
            if (o is Component c) { c.gameObject.components.Remove(c); return; }
            var go = (GameObject)o;
            go.transform.Attach(null);
            foreach (Transform t in go.transform.Walk())
            {
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
        }

        /// <summary>
        /// Deep copy of an object, its children and components, like Unity's Instantiate: public
        /// fields are copied (arrays as copies), and a reference into the original points at its copy.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (!(pair.Key is Component from)) continue;
                foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object v = f.GetValue(from);
                    if (v is IDictionary) continue;
                    if (v is Object u && map.TryGetValue(u, out Object mapped)) v = mapped;
                    else if (v is Array a) v = a.Clone();
                    f.SetValue(pair.Value, v);
                }
            }
            return copy;
        }

        static GameObject Copy(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            var to = new GameObject(from.name, from.components.Select(c => c.GetType()).ToArray()) { tag = from.tag };
            map[from] = to;
            for (int i = 0; i < from.components.Count; i++) map[from.components[i]] = to.components[i];
            to.transform.Attach(parent);
            foreach (Transform child in from.transform.children) Copy(child.gameObject, to.transform, map);
            return to;
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/30 s per frame, so time is the frame count over 30; Unity's deltaTime follows
        /// the real frame time.
        /// </summary>
        public static float deltaTime => 1 / 30f;
        public static float time => Engine.frame / 30f;
        public static float timeSinceLevelLoad => (Engine.frame - Engine.levelFrame) / 30f;
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: the host registers an asset; a GameObject becomes a prefab.</summary>
        public static void Add(string name, Object asset)
        {
            if (asset is GameObject go) go.prefab = true;
            assets[name] = asset;
        }
        public static Object Load(string name) => assets.TryGetValue(name, out Object o) ? o : null;
        public static T Load<T>(string name) where T : Object => Load(name) as T;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath = "data";

        public static void LoadLevel(string name) => Engine.levelToLoad = name;

        /// <summary>
        /// No renderer here: a blank 1x1 PNG, written at the end of the frame. As on a phone, path is
        /// appended to persistentDataPath, even when it is absolute.
        /// </summary>
        public static void CaptureScreenshot(string path) => Engine.shots.Add(persistentDataPath + "/" + path);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>
        /// NextDouble never returns 1, while Unity's Random.value can.
        /// </summary>
        public static float value => (float)rng.NextDouble();
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Floor(float f) => MathF.Floor(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Max(float a, float b) => MathF.Max(a, b);
        public static float Min(float a, float b) => MathF.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
    }
}
