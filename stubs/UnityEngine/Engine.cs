// Stand-in for the Unity player loop (no engine here): registers scene objects, sends messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, ...), runs
// coroutines, defers Destroy to the end of the frame, clones hierarchies for Instantiate and
// loads scenes through the builders the player registers. The player program calls Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static string pendingScene;
        static int deferDepth;
        static List<GameObject> deferred = new List<GameObject>();
        static float fixedAccum;

        internal static bool BuildingPrefab;
        public static string ActiveScene = "";
        public static string LastError;
        public static event Action<string> SceneActivated;
        public static event Action AfterFixedUpdate, AfterUpdate;
        public static Action<string> Output = Console.WriteLine;

        // ---- set-up used by the player ----
        public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;
        public static void RegisterResource(string path, Object asset) => resources[path] = asset;

        /// <summary>Builds prefab assets: objects made inside get no messages and join no scene.</summary>
        public static T Prefab<T>(Func<T> build)
        {
            bool was = BuildingPrefab; BuildingPrefab = true;
            try { return build(); } finally { BuildingPrefab = was; }
        }

        /// <summary>Objects made inside wake together afterwards, as a scene file's objects do.</summary>
        public static void Batch(Action build)
        {
            deferDepth++;
            try { build(); }
            finally
            {
                if (--deferDepth == 0)
                {
                    var list = deferred; deferred = new List<GameObject>();
                    foreach (var go in list) if (go.transform.parent == null || !list.Contains(go.transform.parent.gameObject)) Activate(go);
                }
            }
        }

        public static void Reset()
        {
            foreach (var go in objects.ToList()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); destroyQueue.Clear(); loads.Clear(); resources.Clear(); sceneBuilders.Clear();
            pendingScene = null; ActiveScene = ""; LastError = null; fixedAccum = 0;
            SceneActivated = null; AfterFixedUpdate = null; AfterUpdate = null;
            Time.Reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
            RakutenReward.Reset();
            Purchasing.StandardPurchasingModule.TestPaid = false;
            Advertisements.Advertisement.isInitialized = false;
            Random.Reset(); Physics2D.Reset(); Input.Reset(); DG.Tweening.DOTween.Reset();
        }

        public static void LoadFirstScene(string name) { Activate(name); }

        // ---- the frame ----
        public static void Frame()
        {
            Time.BeginFrame();
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; Activate(s); }
            foreach (var op in loads.ToList()) op.Step();
            StartPending();

            fixedAccum += Time.deltaTime;
            while (Time.timeScale > 0 && fixedAccum >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    foreach (var b in Live()) if (b.started) Send(b, "FixedUpdate");
                    AfterFixedUpdate?.Invoke();
                }
                finally { Time.inFixed = false; }
            }

            StartPending();
            foreach (var b in Live()) if (b.started) Send(b, "Update");
            RunCoroutines();
            foreach (var b in Live()) if (b.started) Send(b, "LateUpdate");
            AfterUpdate?.Invoke();
            EndOfFrame();
        }

        /// <summary>Runs Start on every live behaviour that has not had it yet.</summary>
        public static void StartPending()
        {
            foreach (var b in Live())
                if (!b.started) { b.started = true; Send(b, "Start"); }
        }

        static List<Behaviour> Live()
        {
            var list = new List<Behaviour>();
            foreach (var go in objects.ToList())
                if (!go.destroyed && !go.dying && go.activeInHierarchy)
                    foreach (var c in go.components.ToList())
                        if (c is Behaviour b && !b.destroyed && !b.dying && b.awoken && b.enabledValue) list.Add(b);
            return list;
        }

        static void EndOfFrame()
        {
            float now = Time.time;
            var due = destroyQueue.Where(d => d.time <= now).ToList();
            foreach (var d in due) { destroyQueue.Remove(d); DestroyNow(d.obj); }
        }

        // ---- registration and activation ----
        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (deferDepth > 0) deferred.Add(go);
        }
        internal static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed).ToList();

        internal static void Activate(GameObject go)
        {
            if (deferDepth > 0 || go.isAsset || go.destroyed) return;
            if (go.activeInHierarchy) Enable(go.transform);
        }

        static void Enable(Transform root)
        {
            foreach (var t in root.SelfAndDescendants().ToList())
            {
                var go = t.gameObject;
                if (go.destroyed || !go.activeInHierarchy) continue;
                go.awoken = true;
                foreach (var c in go.components.ToList())
                    if (c is Behaviour b) WakeAndEnable(b);
            }
        }

        static void WakeAndEnable(Behaviour b)
        {
            if (b.destroyed || b.gameObject.dying) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabledValue && !b.enableSent && !b.destroyed && b.gameObject.activeInHierarchy) { b.enableSent = true; Send(b, "OnEnable"); }
        }

        static void Disable(IEnumerable<Behaviour> list)
        {
            foreach (var b in list)
            {
                if (b is MonoBehaviour mb) foreach (var c in mb.coroutines) c.done = true;
                if (b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
            }
        }

        static List<Behaviour> ActiveBehaviours(Transform root) =>
            root.SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<Behaviour>()).ToList();

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfValue == value) return;
            if (go.isAsset || go.destroyed) { go.activeSelfValue = value; return; }
            var before = ActiveBehaviours(go.transform);
            go.activeSelfValue = value;
            if (value) { if (deferDepth == 0 || !deferred.Contains(go.transform.root.gameObject)) Enable(go.transform); }
            else Disable(before);
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || go.destroyed || deferDepth > 0) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Enable(go.transform);
            else if (!now && wasActive)
            {
                go.activeSelfValue = !go.activeSelfValue;
                var before = ActiveBehaviours(go.transform);
                go.activeSelfValue = !go.activeSelfValue;
                Disable(before);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            var go = c.gameObject;
            if (!go.isAsset && deferDepth == 0 && go.awoken && go.activeInHierarchy && c is Behaviour b) WakeAndEnable(b);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || b.gameObject.isAsset || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabledValue) WakeAndEnable(b);
            else if (b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
        }

        // ---- messages ----
        static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(object) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).LastOrDefault();
            return methodCache[(type, name)] = m;
        }

        internal static void Send(Behaviour b, string name, object arg = null)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return;
            try
            {
                var ps = m.GetParameters();
                var result = m.Invoke(b, ps.Length == 0 ? null : new[] { arg });
                // Any message that returns an IEnumerator is started as a coroutine here,
                // including Update, LateUpdate and FixedUpdate. Unity allows this only for Start
                // and certain event messages, and reports a script error for an Update that is a
                // coroutine.
                if (result is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Report(b, name, e.InnerException); }
        }

        internal static void Report(Object where, string what, Exception e)
        {
            LastError = $"Exception in {where?.GetType().Name}.{what} ({where?.name}): {e}";
            Console.Error.WriteLine(LastError);
        }

        /// <summary>Sends a message to every active behaviour, as the engine does for OnApplicationPause.</summary>
        public static void SendToAll(string name, object arg)
        {
            foreach (var b in Live()) Send(b, name, arg);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = mb };
            if (!mb.gameObject.activeInHierarchy)
            {
                Report(mb, "StartCoroutine", new InvalidOperationException("Coroutine couldn't be started because the game object is inactive"));
                c.done = true;
                return c;
            }
            mb.coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { c.done = true; Report(c.owner, "coroutine", e); return; }
            var y = c.routine.Current;
            c.waitingOn = null;
            c.resumeFrame = Time.frameCount + 1;
            switch (y)
            {
                case WaitForSeconds w: c.waitUntil = Time.time + w.seconds; c.waitingOn = w; break;
                case IEnumerator e: c.waitingOn = StartCoroutine(c.owner, e); break;
                case Coroutine or AsyncOperation: c.waitingOn = y; break;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (Time.frameCount < c.resumeFrame) return false;
            switch (c.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= c.waitUntil - 1e-5f;
                case Coroutine w: return w.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (var go in objects.ToList())
            {
                if (go.destroyed) continue;
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed || mb.coroutines.Count == 0) continue;
                    foreach (var c in mb.coroutines.ToList())
                    {
                        if (c.done) continue;
                        if (!go.activeInHierarchy) { c.done = true; continue; }
                        if (Ready(c)) Step(c);
                    }
                    mb.coroutines.RemoveAll(c => c.done);
                }
            }
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (!Object.Alive(obj)) return;
            if (t <= 0)
            {
                obj.dying = true;
                if (obj is GameObject g) foreach (var d in g.transform.SelfAndDescendants()) d.gameObject.dying = true;
            }
            destroyQueue.Add((obj, Time.time + Math.Max(0, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                if (go.isAsset) { go.destroyed = true; return; }
                var all = go.transform.SelfAndDescendants().ToList();
                Disable(ActiveBehaviours(go.transform));
                foreach (var t in Enumerable.Reverse(all))
                    foreach (var b in t.gameObject.components.OfType<Behaviour>().ToList())
                        if (b.awoken) Send(b, "OnDestroy");
                go.transform.parentRef?.children.Remove(go.transform);
                go.transform.parentRef = null;
                foreach (var t in all)
                {
                    foreach (var c in t.gameObject.components) { c.destroyed = true; if (c is MonoBehaviour mb) foreach (var co in mb.coroutines) co.done = true; }
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (obj is Component c)
            {
                // Nothing here refuses a Transform, so it is removed like any other component.
                // Unity will not destroy a Transform component and logs an error instead.
                if (c is Behaviour b)
                {
                    if (b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
                    if (b.awoken) Send(b, "OnDestroy");
                }
                if (c is MonoBehaviour mb) foreach (var co in mb.coroutines) co.done = true;
                c.gameObject?.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            // A target that is not a root is ignored silently in this stub. Unity also refuses it,
            // but logs a warning that only root objects can be kept across loads.
            if (go != null && go.transform.parent == null) go.dontDestroy = true;
        }

        // ---- finding ----
        internal static IEnumerable<Object> FindObjectsOfType(Type type)
        {
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transform; bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.gameObject.name == parts[i]; }
                if (ok && (!name.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }

        // ---- instantiate ----
        internal static Object Instantiate(Object original, Transform parent, Vector3? pos, Quaternion? rot, bool worldStays)
        {
            // The copied ScriptableObject keeps its source's name here. Unity's Instantiate
            // appends (Clone) to the name of every object it copies.
            if (original is ScriptableObject so) { var copy = so.CloneShallow(); copy.NewId(); copy.destroyed = false; return copy; }
            var srcGo = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CloneHierarchy(srcGo.transform, map);
            root.gameObject.name = srcGo.name + "(Clone)";
            foreach (var kv in map.ToList()) if (kv.Value is Component c && !(c is Transform)) RemapFields(c, map);
            foreach (var t in root.SelfAndDescendants()) Register(t.gameObject);
            if (parent != null)
            {
                Vector3 wp = root.position;
                root.parentRef = parent; parent.children.Add(root);
                if (worldStays && pos == null) root.position = wp;
            }
            if (pos != null) { root.position = pos.Value; root.rotation = rot ?? Quaternion.identity; }
            Activate(root.gameObject);
            return original is Component oc2 ? (Object)map[oc2] : root.gameObject;
        }

        static Transform CloneHierarchy(Transform src, Dictionary<object, object> map)
        {
            var go = new GameObject(false) { name = src.gameObject.name, tag = src.gameObject.tag, layer = src.gameObject.layer };
            go.activeSelfValue = src.gameObject.activeSelfValue;
            map[src.gameObject] = go;
            foreach (var c in src.gameObject.components)
            {
                if (c.destroyed) continue;
                var copy = (Component)c.CloneShallow();
                copy.NewId(); copy.destroyed = false; copy.dying = false;
                copy.gameObjectRef = go;
                if (copy is Behaviour b) { b.awoken = b.started = b.enableSent = false; }
                if (copy is MonoBehaviour mb) mb.coroutines = new List<Coroutine>();
                if (copy is Transform tr) { tr.children = new List<Transform>(); tr.parentRef = null; go.SetTransform(tr); }
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.children)
            {
                var cc = CloneHierarchy(child, map);
                cc.parentRef = go.transform; go.transform.children.Add(cc);
            }
            return go.transform;
        }

        static readonly HashSet<Type> engineTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        /// <summary>
        /// This visits every instance field below the engine base types, private and unserialized
        /// ones included, and Remap retargets plain delegates at the clones. Unity's Instantiate
        /// carries over only serialized fields, so in a Unity clone such fields hold their
        /// initializer values rather than remapped ones.
        /// </summary>
        static void RemapFields(object target, Dictionary<object, object> map)
        {
            for (var t = target.GetType(); t != null && !engineTypes.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.FieldType.IsValueType) continue;
                    var v = f.GetValue(target);
                    var nv = Remap(v, map, 0);
                    if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
                }
        }

        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || depth > 8) return v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Delegate d)
            {
                var list = d.GetInvocationList().Select(x => x.Target != null && map.TryGetValue(x.Target, out var nt)
                    ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x).ToArray();
                return Delegate.Combine(list);
            }
            var type = v.GetType();
            if (v is Array arr)
            {
                var et = type.GetElementType();
                if (et.IsPrimitive || et.IsEnum || et == typeof(string)) { var a = (Array)arr.Clone(); map[v] = a; return a; }
                var copy = (Array)arr.Clone(); map[v] = copy;
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v; var copy = (IList)Activator.CreateInstance(type); map[v] = copy;
                foreach (var x in src) copy.Add(Remap(x, map, depth + 1));
                return copy;
            }
            if (type.IsSerializable && !type.IsValueType && type.Namespace?.StartsWith("System") != true || type.IsValueType && !type.IsPrimitive && type.Namespace != "UnityEngine" && type.IsSerializable)
            {
                object copy = type.IsValueType ? v : typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                if (!type.IsValueType) map[v] = copy;
                for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var fv = f.GetValue(copy); var nv = Remap(fv, map, depth + 1);
                        if (!ReferenceEquals(fv, nv)) f.SetValue(copy, nv);
                    }
                return copy;
            }
            return v;
        }

        // ---- scenes ----
        internal static void RequestScene(string name) => pendingScene = name;
        internal static void AddLoad(AsyncOperation op) => loads.Add(op);
        internal static void RemoveLoad(AsyncOperation op) => loads.Remove(op);

        internal static void Activate(string scene)
        {
            // An unregistered scene throws here, and the exception leaves Frame when the request
            // came through RequestScene. Unity's LoadScene instead logs an error for a scene that
            // is not in the build and keeps running.
            if (!sceneBuilders.TryGetValue(scene, out var builder)) throw new ArgumentException("Scene '" + scene + "' couldn't be loaded: the player registers no such scene");
            foreach (var go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
            destroyQueue.RemoveAll(d => !Object.Alive(d.obj));
            ActiveScene = scene;
            Batch(builder);
            SceneActivated?.Invoke(scene);
        }
    }
}
