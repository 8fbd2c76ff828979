// Stand-in for Unity's player loop: object lifecycle messages, frame stepping, coroutines, Destroy timing, scene loading and reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<double, Object>> delayedDestroys = new List<KeyValuePair<double, Object>>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<string[]> sendQueue = new List<string[]>();
        internal static int creationCounter;
        internal static int suspend;
        static bool loading;

        internal static double time;
        static double fixedAccum;
        internal static float deltaTime, fixedDeltaTime = 0.02f;
        internal static bool inFixed;

        /// <summary>Raised by Reset before the scene is dropped (DOTween kills its tweens here).</summary>
        public static event Action Resetting;
        /// <summary>Raised once a frame after the coroutines (DOTween advances its tweens here).</summary>
        public static event Action Tweening;

        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; set; }
        public static Vector3 MousePosition { get; set; }

        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (GameObject go in sceneObjects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            sceneObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            startQueue.Clear();
            sendQueue.Clear();
            suspend = 0;
            loading = false;
            Resources.Clear();
            PlayerPrefs.Unload();
            Settings.Clear();
            Random.Reseed();
            time = fixedAccum = 0;
            deltaTime = 0f;
            fixedDeltaTime = 0.02f;
            FrameCount = 0;
            MousePosition = Vector3.zero;
            RenderTexture.active = null;
            QuitRequested = false;
        }

        public static GameObject CreatePrefab(string name) { return new GameObject(name, true); }

        public static void BeginSceneLoad() { loading = true; }
        public static void EndSceneLoad()
        {
            loading = false;
            var all = new List<Component>();
            foreach (GameObject go in sceneObjects) all.AddRange(go.components);
            all.Sort((a, b) => a.creationOrder.CompareTo(b.creationOrder));
            foreach (Component c in all)
                if (!c.destroyed && c.go.activeInHierarchy) RefreshComponent(c, true);
            foreach (GameObject go in sceneObjects.ToArray()) Refresh(go);
        }

        public static void Run(float seconds, float dt)
        {
            double left = seconds;
            while (left > 1e-6)
            {
                float d = (float)Math.Min(dt, left);
                Step(d);
                left -= d;
            }
        }

        public static void Step(float dt)
        {
            FrameCount++;
            deltaTime = dt;
            time += dt;

            for (int pass = 0; pass < 10 && startQueue.Count > 0; pass++)
            {
                MonoBehaviour[] starts = startQueue.ToArray();
                startQueue.Clear();
                foreach (MonoBehaviour b in starts)
                {
                    if (b.started || b.destroyed || !b.enabledSent) continue;
                    b.started = true;
                    if (Message(b, "Start", null, out object r) && r is IEnumerator e) b.StartCoroutine(e);
                }
            }

            fixedAccum += deltaTime;
            // Every fixed step that fits in the accumulated time runs, with no upper bound. Unity
            // instead caps the catch-up per frame by Time.maximumDeltaTime. Starting from an empty
            // accumulator, a single Step(1f) here runs fifty FixedUpdate calls at the default 0.02
            // step.
            while (fixedAccum >= fixedDeltaTime - 1e-7)
            {
                fixedAccum -= fixedDeltaTime;
                inFixed = true;
                try { Broadcast("FixedUpdate"); }
                finally { inFixed = false; }
            }

            // Only FixedUpdate and Update are broadcast. LateUpdate is never called in this loop,
            // unlike Unity, which calls it on enabled behaviours each frame after Update and after
            // the coroutines that yielded null.
            Broadcast("Update");

            string[][] sends = sendQueue.ToArray();
            sendQueue.Clear();
            foreach (string[] s in sends)
            {
                GameObject go = GameObject.Find(s[0]);
                if (go != null) go.SendMessage(s[1], s[2]);
                else Debug.Log("UnitySendMessage: object " + s[0] + " not found");
            }

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.yieldFrame >= FrameCount) continue;
                if (co.waitFor is WaitForSeconds && time < co.until) continue;
                if (co.waitFor is WWW www && !www.isDone) continue;
                if (co.waitFor is Coroutine child && !child.done) continue;
                Advance(co);
            }

            Tweening?.Invoke();

            for (int pass = 0; pass < 10 && destroyQueue.Count > 0; pass++)
            {
                Object[] list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            foreach (var kv in delayedDestroys.ToArray())
                if (kv.Key <= time) { delayedDestroys.Remove(kv); DestroyNow(kv.Value); }
        }

        public static void SendApplicationMessage(string name, object arg = null)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.enabledSent) Message(b, name, arg, out object r);
        }

        public static void UnitySendMessage(string objectName, string method, string arg) { sendQueue.Add(new[] { objectName, method, arg }); }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.enabledSent && b.enabled && b.started) Message(b, message, null, out object r);
        }

        // ---- messages ----

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methodCache.TryGetValue(type, out var byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo>();
            if (byName.TryGetValue(name, out MethodInfo m)) return m;
            for (Type t = type; t != null && t.Assembly != typeof(EngineLoop).Assembly && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length < m.GetParameters().Length)) m = mi;
            byName[name] = m;
            return m;
        }

        internal static bool Message(Component target, string name, object arg, out object result)
        {
            result = null;
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
                args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        internal static bool SendMessageTo(GameObject go, string name, object arg)
        {
            bool any = false;
            if (!go.activeInHierarchy) return false;   // as in Unity, inactive objects get no messages
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) any |= Message(c, name, arg, out object r);
            return any;
        }

        // ---- activation ----

        internal static void Refresh(GameObject go)
        {
            if (suspend > 0 || loading || go == null || go.destroyed) return;
            bool liveNow = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed && !go.destroyed) RefreshComponent(c, go.activeInHierarchy);
            if (go.live && !liveNow)
                foreach (Coroutine co in coroutines.ToArray()) if (co.host != null && co.host.go == go) Stop(co);
            go.live = liveNow;
            foreach (Transform ch in go.transform.children.ToArray()) Refresh(ch.gameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            if (suspend > 0 || loading) return;
            RefreshComponent(c, c.go.activeInHierarchy);
        }

        static void RefreshComponent(Component c, bool liveNow)
        {
            if (!(c is MonoBehaviour b)) return;
            if (liveNow && !b.awoken)
            {
                b.awoken = true;
                Message(b, "Awake", null, out object r);
            }
            bool enable = liveNow && b.enabled && !b.destroyed && b.go.activeInHierarchy;
            if (enable && !b.enabledSent)
            {
                b.enabledSent = true;
                if (!b.started) startQueue.Add(b);
                Message(b, "OnEnable", null, out object r);
            }
            else if (!enable && b.enabledSent)
            {
                b.enabledSent = false;
                Message(b, "OnDisable", null, out object r);
            }
        }

        // ---- destruction ----

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject go)
            {
                go.transform.parentValue?.children.Remove(go.transform);
                go.transform.parentValue = null;
                Tear(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                TearComponent(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Tear(GameObject go)
        {
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && b.enabledSent) { b.enabledSent = false; Message(b, "OnDisable", null, out object r); }
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray()) TearComponent(c);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                sceneObjects.Remove(g);
            }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform t in go.transform.children.ToArray()) Collect(t.gameObject, all);
        }

        static void TearComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (b.enabledSent) { b.enabledSent = false; Message(b, "OnDisable", null, out object r); }
                if (b.awoken) Message(b, "OnDestroy", null, out object r2);
                StopAll(b);
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal static void Advance(Coroutine co)
        {
            if (co.done) return;
            if (!Object.IsAlive(co.host) || !co.host.go.activeInHierarchy) { Stop(co); return; }
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.done) return;
            if (!more) { Finish(co); return; }
            object y = co.routine.Current;
            co.yieldFrame = FrameCount;
            co.waitFor = y;
            // Resumed in the order they yielded, as Unity does.
            coroutines.Remove(co);
            coroutines.Add(co);
            // WaitForSeconds, Coroutine, IEnumerator and WWW (checked in Step) are the only
            // yielded values that get special handling. Any other yielded value resumes the
            // routine on the next Step. So instructions Unity times specially, such as
            // WaitForEndOfFrame, which Unity resumes later in the same frame, get no special
            // timing here.
            if (y is WaitForSeconds w) co.until = time + w.seconds;
            else if (y is Coroutine child) { if (!child.done) child.waiter = co; }
            else if (y is IEnumerator e)
            {
                Coroutine nested = co.host.StartCoroutine(e);
                co.waitFor = nested;
                if (nested != null && !nested.done) nested.waiter = co;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            Coroutine w = co.waiter;
            if (w != null && !w.done && w.waitFor == co) Advance(w);
        }

        internal static void Stop(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void StopAll(MonoBehaviour host)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (co.host == host) Stop(co);
        }
    }
}
