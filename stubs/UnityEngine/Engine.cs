// Stand-in for the Unity engine's player loop (not Unity's code): what a host needs to load and play one scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;
        /// <summary>Runs each frame after the coroutines (tween stand-ins hang here).</summary>
        public static event Action AfterUpdate;
        /// <summary>Raised by BeginScene so stand-ins with static state start clean.</summary>
        public static event Action Resetting;

        /// <summary>Empties the scene and starts loading a new one: components added now wake in Play.</summary>
        public static void BeginScene()
        {
            foreach (var go in objects) Destroy(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear();
            Resources.registry.Clear();
            Time.Reset(); Input.Reset();
            Camera.main = null;
            if (Resetting != null) Resetting();
            loading = true;
        }

        /// <summary>Makes a built object a prefab: out of the scene, only a source for Instantiate.</summary>
        public static void Prefab(GameObject root)
        {
            foreach (var c in root.GetComponentsInChildren<Component>(true)) FillInspector(c);
            root._prefab = true;
            root.transform.Detach();
            var parts = root.GetComponentsInChildren<Component>(true);
            behaviours.RemoveAll(b => parts.Contains(b));
            objects.RemoveAll(o => parts.Contains(o.transform));
        }

        /// <summary>Ends loading: empty inspector references get blank objects, then every active object wakes.</summary>
        public static void Play()
        {
            foreach (var b in behaviours.ToArray()) FillInspector(b);
            loading = false;
            foreach (var go in objects.ToArray()) if (go.transform.parent == null && go.activeInHierarchy) Wake(go);
        }

        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(o => !o._destroyed && o.transform.parent == null).ToArray(); }
        }

        public static IEnumerable<T> FindAll<T>() where T : Component
        {
            return objects.Where(o => !o._destroyed).SelectMany(o => o.GetComponents<T>()).ToArray();
        }

        /// <summary>
        /// The loop itself calls only Awake, Start, Update and LateUpdate; unlike Unity's player
        /// loop, it never calls FixedUpdate, OnEnable, OnDisable or OnDestroy.
        /// </summary>
        public static void Frame()
        {
            Input.BeginFrame();
            foreach (var b in behaviours.ToArray())
                if (Runs(b) && !b._started) { b._started = true; Call(b, "Start"); }
            foreach (var b in behaviours.ToArray()) if (Runs(b) && b._started) Call(b, "Update");
            // Coroutines keep running while their object is inactive; Unity stops an object's
            // coroutines when it is deactivated.
            foreach (var c in coroutines.ToArray()) if (!c.atEndOfFrame && Ready(c)) Step(c);
            if (AfterUpdate != null) AfterUpdate();
            foreach (var b in behaviours.ToArray()) if (Runs(b) && b._started) Call(b, "LateUpdate");
            foreach (var c in coroutines.ToArray()) if (c.atEndOfFrame && !c.done) { c.atEndOfFrame = false; Step(c); }
            coroutines.RemoveAll(c => c.done || !c.owner);
            Time.EndFrame();
            Input.EndFrame();
        }

        static bool Runs(MonoBehaviour b) { return b && b._awoken && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb._awoken && !mb._destroyed) { mb._awoken = true; Call(mb, "Awake"); }
            foreach (var child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        public static object Call(object target, string method, params object[] args)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m != null) return m.Invoke(target, args);
            }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            if (c.done) return false;
            if (c.child != null) return c.child.done;
            if (c.resumeFrame > Time.frameCount) return false;
            return (c.realtime ? Time.realtimeSinceStartup : Time.time) >= c.until;
        }

        static void Step(Coroutine c)
        {
            c.child = null; c.until = 0; c.resumeFrame = 0;
            if (!c.routine.MoveNext()) { c.done = true; return; }
            object y = c.routine.Current;
            if (y is WaitForSeconds w) { c.until = Time.time + w.seconds; c.realtime = false; }
            else if (y is WaitForSecondsRealtime r) { c.until = Time.realtimeSinceStartup + r.seconds; c.realtime = true; }
            else if (y is WaitForEndOfFrame) c.atEndOfFrame = true;
            else if (y is Coroutine co) c.child = co;
            else if (y is IEnumerator e) c.child = StartCoroutine(c.owner, e);
            else c.resumeFrame = Time.frameCount + 1;
        }

        internal static Object Clone(Object original)
        {
            if (original is GameObject go) return CloneRoot(go);
            var comp = (Component)original;
            var clone = CloneRoot(comp.gameObject, comp);
            return clone;
        }

        static Object CloneRoot(GameObject src, Component wanted = null)
        {
            var map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            var go = CloneTree(src, map);
            go.name = src.name + "(Clone)";
            go.transform.localPosition = src.transform.position;
            foreach (var pair in map) if (pair.Value is Component c) Remap(c, map);
            loading = wasLoading;
            if (!loading) Wake(go);
            return wanted == null ? go : map[wanted];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = (GameObject)src.CloneShallow();
            go._prefab = false; go._destroyed = false;
            go.components = new List<Component>();
            map[src] = go;
            objects.Add(go);
            foreach (var c in src.components)
            {
                if (c._destroyed) continue;
                var cc = (Component)c.CloneShallow();
                cc.gameObject = go;
                if (cc is RectTransform t) { go._transform = t; t.ResetTree(); }
                cc.OnCloned();
                go.components.Add(cc);
                map[c] = cc;
                if (cc is MonoBehaviour mb) behaviours.Add(mb);
            }
            foreach (var child in src.transform.children)
                if (!child._destroyed) go.transform.AttachClone(CloneTree(child.gameObject, map).transform);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(c.GetType()))
            {
                object v = f.GetValue(c);
                if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(c, n); }
                else if (v is IList list && v.GetType().IsGenericType && f.FieldType.GetGenericArguments()[0].IsSubclassOf(typeof(Object)))
                {
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) copy.Add(item is Object io && map.TryGetValue(io, out var ni) ? ni : item);
                    f.SetValue(c, copy);
                }
            }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>Gives each empty inspector reference (public or [SerializeField], not [HideInInspector]) a blank object.</summary>
        public static void FillInspector(Component c, Transform under = null)
        {
            // Unassigned references get blank objects made on the spot, where Unity leaves them
            // null.
            if (c.GetType().Namespace != null && c.GetType().Namespace.StartsWith("UnityEngine")) return;
            bool wasLoading = loading;
            loading = true;
            foreach (var f in Fields(c.GetType()))
            {
                var type = f.FieldType;
                if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || f.GetValue(c) is Object existing && existing) continue;
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector))) continue;
                Object blank;
                if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    var child = new GameObject(f.Name);
                    child.transform.SetParent(under ?? c.transform, false);
                    blank = type == typeof(GameObject) ? child : type.IsAssignableFrom(typeof(RectTransform)) ? child.transform : (Object)child.AddComponent(type);
                }
                else
                {
                    blank = (Object)Activator.CreateInstance(type);
                    blank.name = f.Name;
                }
                f.SetValue(c, blank);
            }
            loading = wasLoading;
        }

        internal static void Destroy(Object obj)
        {
            // Destruction takes effect at once, so the object tests false immediately, unlike
            // Unity, which destroys it after the current Update loop.
            if (!obj) return;
            if (obj is GameObject go)
            {
                go.transform.Detach();
                foreach (var c in go.GetComponentsInChildren<Component>(true)) { c._destroyed = true; c.gameObject._destroyed = true; }
            }
            else if (obj is Component c) c._destroyed = true;
            else obj._destroyed = true;
        }
    }
}
