// Stand-in for the Unity engine: the frame loop a host steps, with Time, Input, coroutines,
// simple sphere triggers and the reflection calls (Awake, Start, FixedUpdate, Update, ...) that
// Unity makes on the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the game headless in fixed frames that a host advances with Step or RunSeconds: each
    /// frame sends Start, FixedUpdate, trigger checks, Update, coroutine resumes, LateUpdate and
    /// OnGUI, then carries out pending Destroy calls. Unlike Unity, deltaTime is a fixed 0.02
    /// seconds times timeScale, realtimeSinceStartup grows by 0.02 per frame instead of following
    /// the clock, and FixedUpdate runs once per frame instead of as often as the fixed timestep
    /// needs.
    /// </summary>
    public static class Time
    {
        public const float frame = 0.02f;
        internal static double now, realNow;
        public static float timeScale = 1f;
        public static float deltaTime { get { return frame * timeScale; } }
        public static float unscaledDeltaTime { get { return frame; } }
        public static float time { get { return (float)now; } }
        public static float realtimeSinceStartup { get { return (float)realNow; } }
    }

    public static class Input
    {
        static readonly Dictionary<string, bool> held = new Dictionary<string, bool>(), before = new Dictionary<string, bool>();
        public static Vector3 acceleration;
        public static Vector3 mousePosition;

        /// <summary>The host sets a button (a finger on the screen is "Fire1").</summary>
        public static void SetButton(string name, bool down) { held[name] = down; }
        /// <summary>
        /// A button name that was never set reads as not held here, whereas Unity throws for a name
        /// not defined in the input settings.
        /// </summary>
        public static bool GetButton(string name) { return held.TryGetValue(name, out bool d) && d; }
        public static bool GetButtonDown(string name) { return GetButton(name) && !Before(name); }
        public static bool GetButtonUp(string name) { return !GetButton(name) && Before(name); }
        static bool Before(string name) { return before.TryGetValue(name, out bool d) && d; }
        internal static void EndFrame() { before.Clear(); foreach (var kv in held) before[kv.Key] = kv.Value; }
        internal static void Reset() { held.Clear(); before.Clear(); acceleration = mousePosition = Vector3.zero; }
    }

    /// <summary>The host's side of the engine: runs frames and resets the whole state.</summary>
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator body; public double resumeAt; public long frame; }
        static long frames;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void Reset()
        {
            objects.Clear(); routines.Clear(); doomed.Clear(); touching.Clear();
            Time.now = Time.realNow = 0; Time.timeScale = 1f;
            Input.Reset();
            Screen.width = 1920; Screen.height = 1080;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            UnityEngine.Advertisements.Advertisement.adsAvailable = true;
            GUI.click = null;
            PlayerPrefs.Reload();
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static List<GameObject> SceneObjects() { return objects.Where(o => o.inScene).ToList(); }

        public static void RunSeconds(float seconds) { for (int i = (int)Math.Round(seconds / Time.frame); i > 0; i--) Step(); }

        public static void Step()
        {
            Time.now += Time.deltaTime;
            Time.realNow += Time.frame;
            frames++;
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour b in live) if (!b.started && Alive(b)) { b.started = true; Send(b, "Start"); }
            if (Time.timeScale > 0f) Call(live, "FixedUpdate");
            Triggers();
            Call(live, "Update");
            foreach (Routine r in routines.ToArray())
                if (frames > r.frame && Time.now >= r.resumeAt - 1e-6) Resume(r);
            Call(live, "LateUpdate");
            GUI.buttons.Clear();
            Call(live, "OnGUI");
            GUI.click = null;
            Input.EndFrame();
            foreach (var d in doomed.ToArray())
                if (Time.now >= d.Value - 1e-6) { doomed.Remove(d); Remove(d.Key); }
        }

        static List<MonoBehaviour> Live()
        {
            return SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }
        static bool Alive(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy; }
        static void Call(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour b in live) if (b.started && Alive(b)) Send(b, message);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[(type, name, args)] = found;
        }

        /// <summary>Calls a message method on a MonoBehaviour, as Unity does, when it has one.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return;
            MethodInfo m = FindMethod(c.GetType(), message, args.Length);
            if (m == null) return;
            try { object r = m.Invoke(c, args); if (r is IEnumerator e) Engine.StartRoutine((MonoBehaviour)c, e); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>Sends a message to every script in the scene (OnApplicationPause, for one).</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Live()) Send(b, message, args);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Resume(r);
            return new Coroutine();
        }
        static void Resume(Routine r)
        {
            if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy || !r.body.MoveNext()) { routines.Remove(r); return; }
            r.frame = frames;
            // Any yielded value other than WaitForSeconds resumes on the next frame, so yielding a
            // nested coroutine or IEnumerator does not wait for it to finish as it would in Unity.
            r.resumeAt = r.body.Current is WaitForSeconds w ? Time.now + w.seconds : Time.now;
        }

        internal static void ScheduleDestroy(Object obj, float t) { doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + t)); }
        /// <summary>
        /// Removal sends no OnDisable or OnDestroy, which Unity calls when it destroys a script or
        /// its object.
        /// </summary>
        static void Remove(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
                if (!(go.transform.parent is null)) go.transform.parent.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        /// <summary>Copies an object with its children and components, as Instantiate does.</summary>
        internal static Object Clone(Object original, KeyValuePair<Vector3, Quaternion>? place)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (Component c in copy.components) Remap(c, map);
            if (place.HasValue) { copy.transform.localPosition = place.Value.Key; copy.transform.localRotation = place.Value.Value; }
            Awake(copy);
            return map[original];
        }
        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // Every field is copied shallowly, so a list or array field is shared by the
                // original and the clone, and non-serialized private fields keep their values,
                // whereas Unity's Instantiate copies only serialized fields, with their own
                // collections.
                var clone = (Component)MemberwiseCopy(c);
                if (clone is MonoBehaviour b) b.started = false;
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = Copy(child.gameObject, map);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
            }
            return copy;
        }
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object MemberwiseCopy(object o) { return memberwise.Invoke(o, null); }

        // References into the copied hierarchy point at the copies, as in Unity.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
        }
        static void Awake(GameObject go)
        {
            if (!go.inScene || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Send(c, "Awake");
            foreach (Transform child in go.transform.children.ToArray()) Awake(child.gameObject);
        }

        // Each enabled collider is a sphere around its object; a new overlap in which either is a
        // trigger sends OnTriggerEnter to both objects and to the objects holding their Rigidbody.
        static void Triggers()
        {
            var colliders = SceneObjects().Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Unlike Unity, neither collider needs a Rigidbody, shapes are ignored, and no
                    // OnTriggerStay or OnTriggerExit is sent.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.extent + b.extent) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Enter(a, b);
                    Enter(b, a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }
        static void Enter(Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed) return;
            self.gameObject.SendMessage("OnTriggerEnter", other);
            Rigidbody body = self.GetComponentInParent<Rigidbody>();
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage("OnTriggerEnter", other);
        }
    }
}
