// Stand-in for the Unity engine (host program), not the engine: scenes, assets, frames, life cycle, cloning, coroutines, triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What Unity does around the scripts. Frame order: Start for new behaviours, Update, Invokes, coroutines,
    /// Animators, OnFrame, Start for behaviours new since, triggers, then scene loads. Everything runs in creation order.
    /// </summary>
    public static class Host
    {
        public static event Action OnFrame;
        public static Action<string> Log = Console.WriteLine;
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal class Invocation { public MonoBehaviour owner; public string method; public double at; }

        const double Eps = 1e-4;
        /// <summary>
        /// Every frame advances exactly 0.02 s of unscaled time, unlike Unity, where frame length
        /// varies.
        /// </summary>
        const float dt = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<GameObject> built = new List<GameObject>();
        internal static int building;
        internal static bool inFrame;
        internal static double now;
        static int frameCount;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> mouseUp = new HashSet<int>();
        internal static string pendingScene;
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Collider2D a, Collider2D b)> pairs = new List<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>A registered GameObject leaves the scene: no life cycle, not found by Find*; Instantiate clones it.</summary>
        public static void RegisterAsset(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject go) foreach (GameObject g in Tree(go)) g.inScene = false;
        }

        /// <summary>Runs code that makes objects; their Awake/OnEnable run at the end, as after a scene is built.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            List<GameObject> list = built;
            built = new List<GameObject>();
            foreach (GameObject go in list) Activate(go);
        }

        /// <summary>Destroys the scene's objects and builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            // An unregistered scene name throws KeyNotFoundException here, while Unity logs an
            // error and stays in the current scene.
            Action build = scenes[name];
            pairs.Clear();
            foreach (GameObject go in objects.ToArray())
                if (go.inScene && !go.destroyed && go.transform._parent is null) Destroy(go);
            Application.loadedLevelName = name;
            Build(build);
        }

        public static void Frame()
        {
            inFrame = true;
            try
            {
                frameCount++;
                Time.unscaledDeltaTime = dt;
                Time.deltaTime = dt * Time.timeScale;
                now += Time.deltaTime;
                StartNew();
                var live = objects.Where(g => g.Live).SelectMany(g => g.components).OfType<Behaviour>().ToList();
                // Update is the only per-frame message; Frame sends no FixedUpdate or LateUpdate,
                // unlike Unity's loop.
                foreach (Behaviour b in live)
                    if (b is MonoBehaviour && b.on && b.started) Call(b, "Update");
                foreach (Invocation i in invokes.Where(i => i.at <= now + Eps).OrderBy(i => i.at).ToList())
                    if (invokes.Remove(i)) Invoke(i.owner, Method(i.owner.GetType(), i.method, 0), null);
                foreach (Coroutine r in routines.ToArray())
                    if (!r.done && r.frame != frameCount && Due(r)) Step(r);
                foreach (Behaviour b in live)
                    if (b is Animator a && a.on) a.Advance();
                OnFrame?.Invoke();
                StartNew();
                Triggers();
                foreach (AsyncOperation op in loads.ToArray())
                {
                    op.progress = 0.9f;
                    if (!op.allowSceneActivation) continue;
                    loads.Remove(op);
                    op.progress = 1;
                    op.isDone = true;
                    LoadScene(op.scene);
                }
                if (pendingScene != null)
                {
                    string s = pendingScene;
                    pendingScene = null;
                    LoadScene(s);
                }
            }
            finally
            {
                inFrame = false;
                keys.Clear();
                mouseUp.Clear();
            }
        }

        /// <summary>Start for the behaviours switched on since the last call, as Unity runs it before their first Update or trigger.</summary>
        static void StartNew()
        {
            foreach (Behaviour b in objects.Where(g => g.Live).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                if (b.on && !b.started) { b.started = true; Call(b, "Start"); }
        }

        /// <summary>Frames until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Ceiling(seconds / dt - 1e-3); i < n; i++) Frame();
        }

        public static void PressKey(KeyCode k) => keys.Add(k);
        public static void MouseUp(int button = 0) => mouseUp.Add(button);
        public static void Seed(int seed) => Random.rng = new System.Random(seed);

        /// <summary>For tests: unloads the scene, then drops every object, asset, scene, pref, timer and pending load; timeScale 1.</summary>
        public static void Reset()
        {
            // The scene unloads as on a scene change (OnDisable, OnDestroy), so no static event keeps a dropped object.
            foreach (GameObject go in objects.ToArray())
                if (go.inScene && !go.destroyed && go.transform._parent is null) Destroy(go);
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); assets.Clear(); scenes.Clear(); built.Clear(); building = 0;
            invokes.Clear(); routines.Clear(); pairs.Clear(); loads.Clear(); keys.Clear(); mouseUp.Clear();
            pendingScene = null;
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Time.deltaTime = Time.unscaledDeltaTime = 0.02f;
            now = 0;
            Application.loadedLevelName = "";
        }

        /// <summary>An enabled collider on an active object holding the point; the smallest one if several do.</summary>
        public static Collider2D ColliderAt(Vector2 worldPoint)
        {
            Collider2D best = null;
            foreach (Collider2D c in Colliders())
                if (Vector2.Distance(worldPoint, c.transform.position) <= c.radius && (best is null || c.radius < best.radius)) best = c;
            return best;
        }

        // ---- life cycle

        internal static void Activate(GameObject go)
        {
            if (building > 0) { built.Add(go); return; }
            if (!go.Live) return;
            foreach (Component c in go.components.ToArray()) if (c is Behaviour b) Wake(b);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Wake(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.Live) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (!b.enabled || b.on || !b.gameObject.Live) return;
            b.on = true;
            Call(b, "OnEnable");
            b.Switched(true);
        }

        internal static void Sleep(Behaviour b)
        {
            if (!b.on) return;
            b.on = false;
            Call(b, "OnDisable");
            b.Switched(false);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b) { Stop(b); Sleep(b); }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        static void Stop(Behaviour b)
        {
            foreach (Coroutine r in routines.ToArray())
                if (ReferenceEquals(r.owner, b)) { r.done = true; routines.Remove(r); }
            invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
        }

        internal static void Destroy(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is Component c && !(o is Transform))
            {
                if (c is Behaviour b)
                {
                    Stop(b);
                    Sleep(b);
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            if (!(o is GameObject go)) { o.destroyed = true; return; }
            Deactivate(go);
            List<GameObject> tree = Tree(go);
            foreach (GameObject g in tree)
                foreach (Component k in g.components.ToArray())
                    if (k is Behaviour b && b.awoken) Call(b, "OnDestroy");
            go.transform._parent?.children.Remove(go.transform);
            go.transform._parent = null;
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component k in g.components) k.destroyed = true;
                objects.Remove(g);
            }
        }

        static List<GameObject> Tree(GameObject go)
        {
            var list = new List<GameObject> { go };
            foreach (Transform child in go.transform.children) list.AddRange(Tree(child.gameObject));
            return list;
        }

        // ---- messages (private methods too; the most derived class that declares the name wins)

        internal static MethodInfo Method(Type t, string name, int argc)
        {
            if (methods.TryGetValue((t, name, argc), out MethodInfo m)) return m;
            for (Type x = t; m == null && x != typeof(MonoBehaviour) && x != null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(i => i.Name == name && i.GetParameters().Length == argc);
            return methods[(t, name, argc)] = m;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args) =>
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);

        /// <summary>A message to one MonoBehaviour; a method without parameters may take a message with one. An IEnumerator result runs as a coroutine.</summary>
        internal static void Call(Behaviour b, string name, object[] args = null)
        {
            if (!(b is MonoBehaviour mb)) return;
            MethodInfo m = Method(b.GetType(), name, args?.Length ?? 0) ?? (args != null ? Method(b.GetType(), name, 0) : null);
            if (Invoke(b, m, args) is IEnumerator e) mb.StartCoroutine(e);
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.Live)
            {
                // Unity shows this as an error; here it goes to Log like any other message.
                Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r;
        }

        static bool Due(Coroutine r)
        {
            switch (r.wait)
            {
                case WaitForSeconds _: return now + Eps >= r.until;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.done;
                // Any other yielded value, null included, resumes on the next frame, whereas Unity
                // resumes WaitForEndOfFrame later in the same frame and WaitForFixedUpdate after
                // physics.
                default: return true;
            }
        }

        /// <summary>Runs the routine to its next yield; a yielded IEnumerator runs nested.</summary>
        static void Step(Coroutine r)
        {
            r.frame = frameCount;
            while (r.stack.Count > 0 && !r.done)
            {
                IEnumerator e = r.stack.Peek();
                if (!e.MoveNext()) { r.stack.Pop(); continue; }
                if (e.Current is IEnumerator inner) { r.stack.Push(inner); continue; }
                r.wait = e.Current;
                if (r.wait is WaitForSeconds w) r.until = now + w.seconds;
                return;
            }
            r.done = true;
            routines.Remove(r);
        }

        // ---- triggers

        static List<Collider2D> Colliders() =>
            objects.Where(g => g.Live).SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.on).ToList();

        /// <summary>Circles that overlap, not on the same object or one inside the other's hierarchy.</summary>
        static void Triggers()
        {
            List<Collider2D> cols = Colliders();
            var overlaps = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Transform a = cols[i].transform, b = cols[j].transform;
                    // No Rigidbody2D is needed here, whereas Unity sends trigger messages only
                    // when one collider of the pair has a Rigidbody2D.
                    if (!a.IsChildOf(b) && !b.IsChildOf(a) && Vector2.Distance(a.position, b.position) < cols[i].radius + cols[j].radius)
                        overlaps.Add((cols[i], cols[j]));
                }
            var set = new HashSet<(Collider2D, Collider2D)>(overlaps);
            foreach (var p in pairs.ToArray()) if (!set.Contains(p)) Exit(p);
            // No OnTriggerStay2D is sent, while Unity sends it each physics step for as long as
            // the pair overlaps.
            foreach (var p in overlaps)
            {
                if (pairs.Contains(p) || !p.Item1.on || !p.Item2.on) continue;
                pairs.Add(p);
                p.Item1.gameObject.SendMessage("OnTriggerEnter2D", p.Item2);
                p.Item2.gameObject.SendMessage("OnTriggerEnter2D", p.Item1);
            }
        }

        static void Exit((Collider2D a, Collider2D b) p)
        {
            if (!pairs.Remove(p)) return;
            if (!p.a.gameObject.destroyed) p.a.gameObject.SendMessage("OnTriggerExit2D", p.b);
            if (!p.b.gameObject.destroyed) p.b.gameObject.SendMessage("OnTriggerExit2D", p.a);
        }

        internal static void ExitAll(Collider2D c)
        {
            foreach (var p in pairs.ToArray())
                if (ReferenceEquals(p.a, c) || ReferenceEquals(p.b, c)) Exit(p);
        }

        // ---- Instantiate

        /// <summary>
        /// Clones the hierarchy: a new instance of each component, public and [SerializeField] fields copied (all fields
        /// for engine components), references into the original's hierarchy pointed at the copy's.
        /// </summary>
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null) return original.Clone();
            var map = new Dictionary<object, object>();
            var comps = new List<(Component, Component)>();
            GameObject go = Copy(src, parent, map, comps);
            foreach ((Component from, Component to) in comps)
            {
                CopyFields(from, to, from.GetType(), map);
                if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
            }
            go.name = src.name + "(Clone)";
            if (position.HasValue)
            {
                go.transform.position = position.Value;
                go.transform.rotation = rotation;
            }
            Activate(go);
            return original is GameObject ? go : (Object)map[original];
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> comps)
        {
            var go = new GameObject(src.name) { tag = src.tag, active = src.active };
            if (src.transform.GetType() != typeof(Transform)) go.AddComponent(src.transform.GetType());
            Transform t = go.transform, s = src.transform;
            t.SetParent(parent, false);
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            map[src] = go;
            map[s] = t;
            foreach (Component c in src.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(n);
                map[c] = n;
                comps.Add((c, n));
            }
            foreach (Transform child in s.children.ToArray()) Copy(child.gameObject, t, map, comps);
            return go;
        }

        static void CopyFields(object from, object to, Type t, Dictionary<object, object> map)
        {
            for (; t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                // Any struct and any array or list is copied here, while Unity keeps only
                // primitives, enums, its own structs and [Serializable] ones, and no
                // multidimensional arrays or lists of lists.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (engine || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        /// <summary>The field types Unity keeps in a script: values, strings, engine objects, arrays and lists, [Serializable] classes.</summary>
        static bool Serializable(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || UserClass(t);

        static bool UserClass(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.FullName.StartsWith("System.");

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v is null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object c) ? c : o;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) l.Add(CopyValue(e, map));
                return l;
            }
            if (!UserClass(t)) return v;
            object n = Activator.CreateInstance(t, true);
            CopyFields(v, n, t, map);
            return n;
        }
    }
}
