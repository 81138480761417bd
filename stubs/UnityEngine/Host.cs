// Stand-in for the Unity engine (not Unity's code): the host's frame loop. It calls the scripts'
// life-cycle methods by Unity's names, runs coroutines, Invoke and Destroy, the plain physics,
// input and scene loading. Host is not a Unity type: it is what the example and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        public static int FrameCount { get; private set; }
        public static bool HasQuit { get; internal set; }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Component> StartQueue = new List<Component>();
        private static readonly List<Coroutine> Routines = new List<Coroutine>();
        private static readonly List<(float due, MonoBehaviour owner, string method)> Invokes = new List<(float, MonoBehaviour, string)>();
        private static readonly List<(float due, Object target)> Doomed = new List<(float, Object)>();
        private static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
        internal static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> NextKeys = new HashSet<KeyCode>();
        internal static bool Tapped, Touched;
        private static bool _nextTap, _nextTouch;
        private static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();
        private static int _lastId, _sceneToLoad = -1;
        private static bool _loading;
        internal static Scene ActiveScene;

        internal static int NextId() => ++_lastId;

        public static void AddScene(string name, Action build) => Scenes.Add((name, build));
        public static void AddResource(string path, Object resource) => Resources[path] = resource;
        public static void PressKey(KeyCode key) => NextKeys.Add(key);
        /// <summary>A tap on the screen: a touch, or a mouse click when touch is false.</summary>
        public static void Tap(bool touch = true) => (_nextTap, _nextTouch) = (true, touch);

        /// <summary>Loads a scene of the build list at once, as the host does at its start.</summary>
        public static void Load(int buildIndex)
        {
            RequestLoad(buildIndex);
            LoadRequestedScene();
        }

        /// <summary>Every object, depth first from the roots, with its depth.</summary>
        public static IEnumerable<(GameObject obj, int depth)> Hierarchy() =>
            Roots().SelectMany(g => Walk(g, 0));

        private static List<GameObject> Roots() => Objects.Where(g => g.transform.parent == null).ToList();

        private static IEnumerable<(GameObject, int)> Walk(GameObject g, int depth) =>
            new[] { (g, depth) }.Concat(g.transform.children.ToList().SelectMany(c => Walk(c.gameObject, depth + 1)));

        internal static IEnumerable<GameObject> Tree(GameObject g) => Walk(g, 0).Select(p => p.Item1);

        /// <summary>Destroys every object, kept ones too, and clears the host's state: a new start.</summary>
        public static void Reset()
        {
            foreach (var g in Roots()) DestroyNow(g);
            StartQueue.Clear(); Routines.Clear(); Invokes.Clear(); Doomed.Clear(); Scenes.Clear(); Resources.Clear();
            Keys.Clear(); NextKeys.Clear(); Tapped = Touched = _nextTap = _nextTouch = false; _contacts.Clear();
            _sceneToLoad = -1; ActiveScene = default; HasQuit = false; FrameCount = 0;
            Time.timeScale = 1f; Time.time = Time.realtime = Time.deltaTime = 0f;
            Advertisements.Advertisement.isInitialized = false;
            Advertisements.Advertisement.Answer = Advertisements.ShowResult.Finished;
        }

        /// <summary>One frame: input, Start, physics, the UI event, Update, coroutines, Invoke, Destroy, a scene load.</summary>
        public static void Frame(Action uiEvent = null)
        {
            FrameCount++;
            Keys.Clear(); Keys.UnionWith(NextKeys); NextKeys.Clear();
            (Tapped, Touched) = (_nextTap, _nextTouch); _nextTap = _nextTouch = false;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtime += FrameTime;
            RunStarts();
            if (Time.timeScale > 0f) StepPhysics();
            uiEvent?.Invoke();
            RunStarts();
            foreach (var c in Objects.ToList().SelectMany(g => g.components.ToList()))
                if (c.started && c.enabledLive && !c.destroyed && IsEnabled(c)) Send(c, "Update");
            foreach (var r in Routines.ToList())
                if (!r.done && r.frame < FrameCount && Time.time >= r.dueTime && Time.realtime >= r.dueRealtime) Step(r);
            foreach (var call in Invokes.Where(i => i.due <= Time.time).ToList())
            {
                Invokes.Remove(call);
                if (call.owner) Send(call.owner, call.method);
            }
            foreach (var d in Doomed.Where(d => d.due <= Time.time).ToList())
            {
                Doomed.Remove(d);
                DestroyNow(d.target);
            }
            LoadRequestedScene();
        }

        internal static void Register(GameObject g) => Objects.Add(g);

        internal static bool IsEnabled(Component c) => c is not Behaviour b || b.enabled;

        // Awake, then OnEnable, when the component is first active in the hierarchy; Start is queued.
        internal static void Wake(Component c)
        {
            if (_loading || c.destroyed || !c.go.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (!c.enabledLive && IsEnabled(c) && !c.destroyed && c.go.activeInHierarchy)
            {
                c.enabledLive = true;
                Send(c, "OnEnable");
                if (!c.started) StartQueue.Add(c);
            }
        }

        private static void Sleep(Component c)
        {
            if (c is MonoBehaviour mb) StopCoroutines(mb);
            if (!c.enabledLive) return;
            c.enabledLive = false;
            Send(c, "OnDisable");
        }

        // Brings the components of an object and its children in line with its activity.
        internal static void Refresh(GameObject g)
        {
            if (_loading) return;
            foreach (var obj in Tree(g).ToList())
                foreach (var c in obj.components.ToList())
                    if (obj.activeInHierarchy) Wake(c); else Sleep(c);
        }

        private static void RunStarts()
        {
            while (StartQueue.Count > 0)
            {
                var batch = StartQueue.ToList();
                StartQueue.Clear();
                foreach (var c in batch.Where(c => !c.started && c.enabledLive && !c.destroyed))
                {
                    c.started = true;
                    if (Send(c, "Start") is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
                }
            }
        }

        private static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Calls a method by name, private ones and those of base classes too; an exception is logged, as Unity does.</summary>
        internal static object Send(Component c, string method, params object[] args)
        {
            var key = (c.GetType(), method, args.Length);
            if (!Methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                Methods[key] = m;
            }
            try
            {
                return m?.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"Exception in {c.GetType().Name}.{method}: {e.InnerException}");
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogWarning($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = owner, body = body };
            Routines.Add(r);
            Step(r);
            return r;
        }

        // Runs a coroutine to its next yield and notes when it may go on.
        private static void Step(Coroutine r)
        {
            r.frame = FrameCount;
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine($"Exception in a coroutine of {r.owner.GetType().Name}: {e}");
                more = false;
            }
            if (r.done) return;
            if (!more)
            {
                r.done = true;
                Routines.Remove(r);
                return;
            }
            r.dueTime = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : float.MinValue;
            r.dueRealtime = r.body.Current is WaitForSecondsRealtime rt ? Time.realtime + rt.seconds : float.MinValue;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var r in Routines.Where(r => r.owner == (object)owner).ToList())
            {
                r.done = true;
                Routines.Remove(r);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => Invokes.Add((Time.time + time, owner, method));

        internal static void Destroy(Object target, float t)
        {
            if (target is not null) Doomed.Add((t > 0f ? Time.time + t : float.MinValue, target));
        }

        internal static void DestroyNow(Object target)
        {
            if (!Object.Alive(target)) return;
            if (target is GameObject g)
            {
                g.transform.parentTransform?.children.Remove(g.transform);
                var tree = Tree(g).ToList();
                foreach (var c in tree.SelectMany(o => o.components).ToList()) Sleep(c);
                foreach (var obj in tree)
                {
                    foreach (var c in obj.components.ToList()) Kill(c);
                    obj.destroyed = true;
                    Objects.Remove(obj);
                }
            }
            else if (target is Component c)
            {
                Sleep(c);
                Kill(c);
                c.go.components.Remove(c);
            }
            else target.destroyed = true;
        }

        private static void Kill(Component c)
        {
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            Invokes.RemoveAll(i => i.owner == (object)c);
        }

        internal static void Keep(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.kept = true;
        }

        // Copies the hierarchy, the serialized fields (public or [SerializeField]) and points references into it at the copies.
        internal static T Clone<T>(T original, Vector3? position) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            var wasLoading = _loading;
            _loading = true;
            var copy = CopyTree(source, null, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            _loading = wasLoading;
            Refresh(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var n = new GameObject(g.name) { tag = g.tag, activeFlag = g.activeFlag };
            map[g] = n;
            map[g.transform] = n.transform;
            if (parent != null)
            {
                n.transform.parentTransform = parent;
                parent.children.Add(n.transform);
            }
            foreach (var c in g.components.Where(c => c is not Transform)) map[c] = n.AddComponent(c.GetType());
            foreach (var child in g.transform.children) CopyTree(child.gameObject, n.transform, map);
            return n;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (var i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(CopyValue(item, map));
                    return list;
                default:
                    return value;
            }
        }

        // Plain physics: bodies move by their velocity, then overlaps of a body's colliders are reported.
        private static void StepPhysics()
        {
            var bodies = Object.FindObjectsOfType<Rigidbody>();
            foreach (var rb in bodies) rb.transform.position += rb.velocity * Time.deltaTime;
            var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToDictionary(c => c, Body);
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders.Keys.Where(c => colliders[c] != null))
                foreach (var b in colliders.Keys)
                    if (a != b && colliders[a] != colliders[b] && Overlap(a.bounds, b.bounds))
                        now.Add(a.id < b.id ? (a, b) : (b, a));
            foreach (var (a, b) in now)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    if (_contacts.Contains((a, b))) continue;
                    SendAll(a.gameObject, "OnTriggerEnter", b);
                    SendAll(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    var message = _contacts.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
                    SendAll(a.gameObject, message, new Collision { transform = b.transform });
                    SendAll(b.gameObject, message, new Collision { transform = a.transform });
                }
            }
            _contacts = now;
        }

        private static Rigidbody Body(Collider c)
        {
            for (var t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
            return null;
        }

        private static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;

        private static void SendAll(GameObject g, string message, object arg)
        {
            foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
                if (!c.destroyed && c.go.activeInHierarchy) Send(c, message, arg);
        }

        internal static void SendToAll(string message)
        {
            foreach (var c in Objects.ToList().SelectMany(g => g.components.ToList()).Where(c => c.awoken && !c.destroyed))
                Send(c, message);
        }

        internal static int IndexOf(string sceneName) => Scenes.FindIndex(s => s.name == sceneName);

        internal static void RequestLoad(int buildIndex)
        {
            if (buildIndex < 0 || buildIndex >= Scenes.Count)
                Debug.LogError($"Scene with build index {buildIndex} couldn't be loaded: it is not in the build list");
            else
                _sceneToLoad = buildIndex;
        }

        // At the frame's end: every object not kept is destroyed, then the scene is built and woken in creation order.
        private static void LoadRequestedScene()
        {
            if (_sceneToLoad < 0) return;
            var index = _sceneToLoad;
            _sceneToLoad = -1;
            foreach (var g in Roots().Where(g => !g.kept)) DestroyNow(g);
            ActiveScene = new Scene { name = Scenes[index].name, buildIndex = index };
            var before = Objects.Count;
            _loading = true;
            try
            {
                Scenes[index].build();
            }
            finally
            {
                _loading = false;
            }
            foreach (var g in Objects.Skip(before).ToList())
                foreach (var c in g.components.ToList()) Wake(c);
        }
    }
}
