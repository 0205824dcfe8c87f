// Stand-in for the Unity engine (UnityEngine): the host API (Engine) - frame loop, object registry, lifecycle calls,
// coroutines, destroy, Instantiate cloning, placeholders for scenes and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        public static string PrefsFolder = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(Directory.GetCurrentDirectory(), "prefs");
        public static bool Offline = Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1";
        public static bool QuitRequested;
        public static List<string> OpenedUrls = new List<string>();
        public static List<string> Log = new List<string>();
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string BundlesFolder = Path.Combine(AppContext.BaseDirectory, "Bundles");

        internal class Pending { public MonoBehaviour owner; public string method; public float time; public int frame; }

        internal static int building, frame;
        internal static double clock;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly Dictionary<string, Type[]> sceneTypes = new Dictionary<string, Type[]>(), prefabTypes = new Dictionary<string, Type[]>();
        internal static readonly Dictionary<string, GameObject> resourcePrefabs = new Dictionary<string, GameObject>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData loading;
        static readonly List<KeyValuePair<Type, Action<Component>>> setups = new List<KeyValuePair<Type, Action<Component>>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---- host API ----
        public static void Frame()
        {
            // Each frame advances a fixed 1/60 s, unlike Unity's measured time, so 60 frames are
            // exactly one second of Time.time.
            frame++;
            clock += 1.0 / 60;
            Time.deltaTime = 1f / 60;
            Time.time = (float)clock;
            // Because of this snapshot, a behaviour added during this frame gets its Start and
            // Update only on the next Frame.
            MonoBehaviour[] all = objects.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in all)
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    if (CallResult(b, "Start", null) is IEnumerator e) StartRoutine(b, e, "Start");
                }
            foreach (MonoBehaviour b in all) if (Runs(b) && b.started) Call(b, "Update");
            foreach (MonoBehaviour b in all) if (Runs(b) && b.started) Call(b, "LateUpdate");
            // Coroutines yielding null or WaitForSeconds resume after LateUpdate here, whereas
            // Unity resumes them between Update and LateUpdate.
            StepRoutines(false);
            foreach (Pending p in invokes.ToArray())
                if (p.frame <= frame && p.time <= Time.time + 1e-4f && invokes.Remove(p) && Object.Alive(p.owner))
                    CallResult(p.owner, p.method, null);
            StepRoutines(true);
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        public static void Run(float seconds)
        {
            // Seconds become whole frames, at least one: Run(0.5f) steps 30 frames, Run(0) steps
            // 1.
            int n = Math.Max(1, (int)Math.Round(seconds * 60));
            for (int i = 0; i < n; i++) Frame();
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds = 30)
        {
            double end = clock + maxSeconds;
            while (!done())
            {
                // The limit counts simulated time, so the default 30 allows 1800 frames; the 1e-6
                // slack absorbs rounding in the summed 1/60 steps.
                if (clock >= end - 1e-6) return false;
                Frame();
            }
            return true;
        }

        public static void Reset()
        {
            // Roots are destroyed first so their OnDisable and OnDestroy run; Setup callbacks and
            // cached method lookups are kept across Reset.
            foreach (GameObject g in objects.ToArray()) if (g.transform.parentT == null) DestroyNow(g);
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
            foreach (GameObject g in resourcePrefabs.Values) g.destroyed = true;
            objects.Clear(); routines.Clear(); invokes.Clear(); toDestroy.Clear();
            sceneTypes.Clear(); prefabTypes.Clear(); resourcePrefabs.Clear(); scenes.Clear();
            loading = null;
            building = frame = 0; clock = 0; Time.time = 0; Time.deltaTime = 0;
            QuitRequested = false; OpenedUrls.Clear(); Log.Clear();
            PlayerPrefs.Load();
        }

        public static void RegisterScene(string sceneName, params Type[] rootComponents) { sceneTypes[sceneName] = rootComponents; }
        public static void RegisterPrefab(string assetName, params Type[] components) { prefabTypes[assetName] = components; }
        public static void Setup<T>(Action<T> setup) where T : Component
        {
            setups.Add(new KeyValuePair<Type, Action<Component>>(typeof(T), c => setup((T)c)));
        }

        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            building++;
            string shortName = Path.GetFileNameWithoutExtension(name);
            GameObject g = new GameObject(shortName);
            Type[] reg;
            // Components registered under the full asset name or its extensionless name are added,
            // and an Animator is always present.
            if (prefabTypes.TryGetValue(name, out reg) || prefabTypes.TryGetValue(shortName, out reg)) components = components.Concat(reg).ToArray();
            foreach (Type t in components) if (g.GetComponent(t) == null) g.AddComponent(t);
            if (g.GetComponent<Animator>() == null) g.AddComponent<Animator>();
            FillAll(g, 0);
            building--;
            return g;
        }

        // ---- scenes ----
        // The active scene is the host's base scene, which is never unloaded: objects made at run time
        // belong to it (no SceneData); only what a scene's file holds belongs to that scene.
        internal static SceneData NewObjectScene() { return loading; }

        internal static void BuildScene(SceneData s)
        {
            loading = s;
            building++;
            GameObject root = new GameObject(s.name);
            foreach (Type t in sceneTypes[s.name]) if (root.GetComponent(t) == null) root.AddComponent(t);
            FillAll(root, 0);
            building--;
            loading = null;
            MakeLive(root);
        }

        // ---- placeholders ----
        static bool GameType(Type t) { return t.Assembly != typeof(Engine).Assembly; }

        static void FillAll(GameObject g, int depth)
        {
            // Placeholders nest at most three levels below the built object, while Setup callbacks
            // run on the components of every level.
            if (depth < 3) foreach (Component c in g.comps.ToArray()) if (GameType(c.GetType())) Fill(c, depth);
            foreach (Component c in g.comps.ToArray())
                foreach (KeyValuePair<Type, Action<Component>> s in setups.ToArray())
                    if (s.Key.IsInstanceOfType(c)) s.Value(c);
        }

        static void Fill(Component c, int depth)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                {
                    // Unity leaves an unassigned serialized reference null; here it gets a blank:
                    // a Sprite field named icon gets a 2x2 sprite named icon, and a component
                    // field gets a new child object carrying that component.
                    if (!typeof(Object).IsAssignableFrom(f.FieldType) || !Serialized(f) || Object.Alive((Object)f.GetValue(c))) continue;
                    Object v = Blank(f.FieldType, f.Name, c.transform, depth);
                    if (v != null) f.SetValue(c, v);
                }
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static Object Blank(Type type, string name, Transform parent, int depth)
        {
            if (type == typeof(Sprite)) return Sprite.Blank(name);
            if (type == typeof(Texture2D)) return new Texture2D(2, 2) { name = name };
            bool comp = typeof(Component).IsAssignableFrom(type) && type != typeof(Transform);
            if (type != typeof(GameObject) && type != typeof(Transform) && !comp)
            {
                if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
                Object asset = (Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            if (type.IsAbstract || type.ContainsGenericParameters || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
            GameObject g = new GameObject(name);
            g.transform.parent = parent;
            Component k = comp ? g.AddComponent(type) : null;
            if (g.GetComponent<Animator>() == null) g.AddComponent<Animator>();
            FillAll(g, depth + 1);
            return comp ? k : type == typeof(Transform) ? g.transform : (Object)g;
        }

        // ---- lifecycle ----
        static bool Runs(Behaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && !b.gameObject.asset && b.gameObject.activeInHierarchy;
        }

        internal static List<GameObject> Tree(GameObject g)
        {
            List<GameObject> list = new List<GameObject> { g };
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].transform.children.Select(t => t.gameObject));
            return list;
        }

        internal static List<GameObject> ActiveTree(GameObject g) { return Tree(g).Where(x => x.activeInHierarchy).ToList(); }

        internal static void Wake(Behaviour b)
        {
            GameObject g = b.gameObject;
            if (g.asset || b.destroyed || !g.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.isOn && !b.destroyed && g.activeInHierarchy) { b.isOn = true; Call(b, "OnEnable"); }
        }

        internal static void Activate(GameObject g)
        {
            foreach (GameObject x in Tree(g))
                foreach (Behaviour b in x.comps.OfType<Behaviour>().ToArray())
                    if (x.activeInHierarchy) Wake(b);
        }

        internal static void Deactivate(List<GameObject> wereActive)
        {
            foreach (GameObject x in wereActive)
            {
                foreach (Behaviour b in x.comps.OfType<Behaviour>().ToArray())
                    if (b.isOn && !x.activeInHierarchy) { b.isOn = false; Call(b, "OnDisable"); }
                if (!x.activeInHierarchy) foreach (Coroutine c in routines) if (c.owner.gameObject == (object)x) c.done = true;
            }
        }

        internal static void MakeLive(GameObject root)
        {
            foreach (GameObject x in Tree(root)) if (x.asset) { x.asset = false; objects.Add(x); }
            Activate(root);
        }

        // ---- calls by name ----
        static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            // The first method of that name with at most one parameter wins, searching from the
            // most derived type; a miss is cached as null too.
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static void Call(Behaviour b, string name) { CallResult(b, name, null); }

        internal static object CallResult(Component b, string name, object arg)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); return null; }
        }

        internal static bool CallByName(Component b, string name, object arg)
        {
            if (FindMethod(b.GetType(), name) == null) return false;
            CallResult(b, name, arg);
            return true;
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!Object.Alive(owner) || owner.gameObject.asset || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in routines) if (c.owner == (object)owner && c.methodName == methodName) c.done = true;
        }

        static void Step(Coroutine c)
        {
            object y;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                y = c.routine.Current;
            }
            catch (Exception e) { c.done = true; Debug.LogException(e); return; }
            // A routine resumes on the next frame by default; WaitForSeconds also waits for
            // Time.time, so at time 1.0 a 0.5 s wait resumes 30 frames later; WaitForEndOfFrame
            // resumes in this frame's end pass.
            c.frame = frame + 1; c.until = 0; c.atEnd = false; c.waitFor = null;
            if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
            else if (y is WaitForEndOfFrame) { c.atEnd = true; c.frame = frame; }
            else if (y is Coroutine k) c.waitFor = k;
            else if (y is IEnumerator n) c.waitFor = StartRoutine(c.owner, n, null);
        }

        static void StepRoutines(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done || c.atEnd != endOfFrame) continue;
                if (!Object.Alive(c.owner)) { c.done = true; continue; }
                if (c.waitFor != null ? c.waitFor.done : frame >= c.frame && Time.time + 1e-4f >= c.until) Step(c);
            }
            routines.RemoveAll(c => c.done);
        }

        // ---- destroy ----
        internal static void MarkDestroy(Object o)
        {
            if (Object.Alive(o) && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject g)
            {
                List<GameObject> tree = Tree(g);
                foreach (GameObject x in tree)
                    foreach (Behaviour b in x.comps.OfType<Behaviour>().ToArray())
                        if (b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
                foreach (GameObject x in tree)
                    foreach (Behaviour b in x.comps.OfType<Behaviour>().ToArray())
                        if (b.awoken) Call(b, "OnDestroy");
                foreach (GameObject x in tree)
                {
                    x.destroyed = true;
                    foreach (Component c in x.comps) c.destroyed = true;
                    objects.Remove(x);
                }
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                // Unity logs an error when a Transform is destroyed; here the call is silently
                // ignored.
                if (c is Transform) return;
                if (c is Behaviour b)
                {
                    if (b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.comps.Remove(c);
            }
            else o.destroyed = true;
            invokes.RemoveAll(p => !Object.Alive(p.owner));
            foreach (Coroutine r in routines) if (!Object.Alive(r.owner)) r.done = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            building++;
            GameObject copy = CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            // Second pass: each cloned component's fields are copied, with references into the
            // source tree pointed at their copies and other references kept.
            foreach (KeyValuePair<object, object> p in map.ToArray())
                if (p.Key is Component k && !(k is Transform)) CopyFields(k, (Component)p.Value, map);
            building--;
            MakeLive(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name);
            map[src] = g;
            map[src.transform] = g.transform;
            g.active = src.active; g.tag = src.tag;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            g.transform.localRotation = src.transform.localRotation;
            foreach (Component c in src.comps)
            {
                if (c is Transform) continue;
                Component k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.gameObject = g;
                g.comps.Add(k);
                map[c] = k;
                if (c is Behaviour b) ((Behaviour)k).enabled = b.enabled;
            }
            foreach (Transform t in src.transform.children)
            {
                GameObject ch = CloneTree(t.gameObject, map);
                ch.transform.parentT = g.transform;
                g.transform.children.Add(ch.transform);
            }
            return g;
        }

        static bool Copied(FieldInfo f)
        {
            return !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsDefined(typeof(NonSerializedAttribute)) && (!GameType(f.DeclaringType) || Serialized(f));
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                    if (Copied(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            // Arrays, lists and [Serializable] game classes are copied deeply; the map makes an
            // instance reached twice, or through a cycle, be copied only once.
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) l.Add(CopyValue(x, map));
                return l;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !map.ContainsKey(v))
            {
                object n = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            return map.TryGetValue(v, out object done) ? done : v;
        }
    }
}
