// Stand-in for the Unity engine: the player loop. It keeps the loaded scene's objects and runs frames
// as the Unity player does: Start (and on the first frame the app's focus), FixedUpdate, Update,
// coroutines and Invoke, LateUpdate, end of frame, then the objects destroyed during the frame; and
// the pause and focus messages when the app goes to the background and comes back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Coroutine handle;
            public string method;
            public object wait;
            public float until;
        }
        class Invocation { public MonoBehaviour owner; public string method; public float time, repeat; }

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<Routine> s_Routines = new List<Routine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<float, Action>> s_Delayed = new List<KeyValuePair<float, Action>>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<Action> s_NextFrame = new List<Action>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        // seconds of game time one frame lasts; with realTime set, frames are also paced to the clock
        public static float frameTime = 1f / 30f;
        public static bool realTime;
        // whether the app has had its focus since the start
        static bool s_Focused;

        internal static void AddRoot(GameObject go) { if (!s_Roots.Contains(go)) s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }
        internal static IEnumerable<GameObject> Roots() { return s_Roots.Where(g => !g.m_Destroyed).ToList(); }
        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            var all = new List<GameObject>();
            foreach (GameObject root in Roots()) Walk(root.transform, all);
            return all;
        }
        static void Walk(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            foreach (Transform c in t.m_Children.ToList()) Walk(c, all);
        }
        static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
        {
            return go.m_Components.OfType<MonoBehaviour>().Where(b => !b.m_Destroyed).ToList();
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
            s_Methods[key] = m;
            return m;
        }

        // calls a message method; exceptions are logged as the player does, and an IEnumerator Start runs as a coroutine
        internal static bool Call(Component target, string method, object arg = null, bool withArg = false)
        {
            MethodInfo m = withArg ? FindMethod(target.GetType(), method, 1) : null;
            object[] args = null;
            if (m != null) args = new[] { arg };
            else m = FindMethod(target.GetType(), method, 0);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, args);
                var routine = result as IEnumerator;
                if (routine != null && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }
        internal static bool Send(GameObject go, string method, object value)
        {
            bool received = false;
            foreach (MonoBehaviour b in Behaviours(go)) received |= Call(b, method, value, true);
            return received;
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.m_Awoken || b.m_Destroyed) return;
            b.m_Awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }
        internal static void ComponentAdded(Component c)
        {
            var b = c as MonoBehaviour;
            if (b != null && c.gameObject.InScene && c.gameObject.activeInHierarchy) Wake(b);
        }
        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (!go.InScene) return;
            var objects = new List<GameObject>();
            Walk(go.transform, objects);
            foreach (GameObject g in objects)
            {
                if (g != go && !g.m_ActiveSelf) continue;
                if (g != go && active != g.activeInHierarchy) continue;
                foreach (MonoBehaviour b in Behaviours(g))
                {
                    if (active) { if (!b.m_Awoken) Wake(b); else if (b.enabled) Call(b, "OnEnable"); }
                    else
                    {
                        if (b.m_Awoken && b.enabled) Call(b, "OnDisable");
                        StopAllCoroutines(b);
                    }
                }
            }
        }
        // wakes the components of a new clone or of a scene built from a prefab
        internal static void Activated(GameObject go)
        {
            if (!go.InScene || !go.activeInHierarchy) return;
            var objects = new List<GameObject>();
            Walk(go.transform, objects);
            foreach (GameObject g in objects)
                if (g.activeInHierarchy) foreach (MonoBehaviour b in Behaviours(g)) Wake(b);
        }

        internal static void QueueDestroy(Object obj) { if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj); }
        internal static void AddDelayed(float time, Action action) { s_Delayed.Add(new KeyValuePair<float, Action>(time, action)); }
        internal static void NextFrame(Action action) { s_NextFrame.Add(action); }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Transform child in go.transform.m_Children.ToList()) DestroyGameObject(child.gameObject);
            foreach (MonoBehaviour b in Behaviours(go))
            {
                if (active && b.m_Awoken && b.enabled) Call(b, "OnDisable");
                if (b.m_Awoken) Call(b, "OnDestroy");
                StopAllCoroutines(b);
                CancelInvoke(b, null);
            }
            Transform parent = go.transform.parent;
            if (parent != null) parent.m_Children.Remove(go.transform);
            s_Roots.Remove(go);
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
        }
        internal static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
            var b = c as MonoBehaviour;
            if (b != null)
            {
                if (b.m_Awoken && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                if (b.m_Awoken) Call(b, "OnDestroy");
                StopAllCoroutines(b);
                CancelInvoke(b, null);
            }
            c.gameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method = null)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, handle = new Coroutine(), method = method };
            r.stack.Push(routine);
            s_Routines.Add(r);
            Advance(r);
            return r.handle;
        }
        static void Finish(Routine r) { r.stack.Clear(); r.handle.m_Done = true; s_Routines.Remove(r); }
        static void Advance(Routine r)
        {
            r.wait = null;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(r); return; }
                if (r.handle.m_Done) return;   // stopped from inside
                if (!more) { r.stack.Pop(); continue; }
                object current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null) { r.stack.Push(nested); continue; }
                r.wait = current;
                var seconds = current as WaitForSeconds;
                if (seconds != null) r.until = Time.time + seconds.m_Seconds;
                return;
            }
            Finish(r);
        }
        static bool Ready(Routine r, int phase)
        {
            object w = r.wait;
            if (w is WaitForEndOfFrame) return phase == 2;
            // Phase 0, which runs right after FixedUpdate, resumes no yield here: it only ends
            // routines whose owner is gone or inactive. This differs from Unity, where a yielded
            // WaitForFixedUpdate resumes after FixedUpdate.
            if (phase != 1) return false;
            if (w is WaitForSeconds) return Time.time >= r.until;
            if (w is Coroutine c) return c.m_Done;
            if (w is AsyncOperation a) return a.isDone;
            if (w is CustomYieldInstruction y) return !y.keepWaiting;
            return true;
        }
        static void ResumeRoutines(int phase)
        {
            foreach (Routine r in s_Routines.ToList())
            {
                if (r.handle.m_Done || !s_Routines.Contains(r)) continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) { Finish(r); continue; }
                if (Ready(r, phase)) Advance(r);
            }
        }
        internal static void StopCoroutine(MonoBehaviour owner, Coroutine handle, IEnumerator routine, string method)
        {
            foreach (Routine r in s_Routines.Where(x => x.owner == owner).ToList())
                if ((handle != null && r.handle == handle) || (routine != null && r.stack.Contains(routine)) || (method != null && r.method == method))
                    Finish(r);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in s_Routines.Where(x => ReferenceEquals(x.owner, owner)).ToList()) Finish(r);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Any(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }
        static void RunInvokes()
        {
            foreach (Invocation i in s_Invokes.Where(x => x.time <= Time.time).OrderBy(x => x.time).ToList())
            {
                if (!s_Invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.time += i.repeat; else s_Invokes.Remove(i);
                if (!i.owner) { s_Invokes.Remove(i); continue; }
                if (!Call(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        static void SendToAll(string method, Func<MonoBehaviour, bool> filter, object arg = null)
        {
            foreach (GameObject go in AllSceneObjects())
                foreach (MonoBehaviour b in Behaviours(go))
                    if (!b.m_Destroyed && b.m_Awoken && b.enabled && go.activeInHierarchy && filter(b)) Call(b, method, arg, arg != null);
        }

        // the app goes to the background (true) or comes back to the foreground (false): the scripts hear
        // it as the Unity player tells them, the focus given back before the pause ends
        public static void Background(bool background)
        {
            SendToAll(background ? "OnApplicationPause" : "OnApplicationFocus", b => b.m_Started, true);
            SendToAll(background ? "OnApplicationFocus" : "OnApplicationPause", b => b.m_Started, false);
        }

        // runs one frame
        public static void Step()
        {
            DateTime begin = DateTime.UtcNow;
            Time.Advance(frameTime);
            foreach (Action a in s_NextFrame.ToList()) { s_NextFrame.Remove(a); a(); }
            foreach (var d in s_Delayed.Where(x => x.Key <= Time.time).ToList()) { s_Delayed.Remove(d); d.Value(); }
            SendToAll("Start", b => { if (b.m_Started) return false; b.m_Started = true; return true; });
            if (!s_Focused) { s_Focused = true; SendToAll("OnApplicationFocus", b => b.m_Started, true); }
            // FixedUpdate is sent exactly once per frame, whatever frameTime is. Unity runs it
            // zero or more times per frame, as many as Time.fixedDeltaTime steps fit into the
            // elapsed time.
            SendToAll("FixedUpdate", b => b.m_Started);
            Physics.SendTriggerMessages();
            ResumeRoutines(0);
            SendToAll("Update", b => b.m_Started);
            ResumeRoutines(1);
            RunInvokes();
            SendToAll("LateUpdate", b => b.m_Started);
            ResumeRoutines(2);
            foreach (Object o in s_DestroyQueue.ToList()) { s_DestroyQueue.Remove(o); DestroyImmediateAny(o); }
            if (realTime)
            {
                int rest = (int)(frameTime * 1000 - (DateTime.UtcNow - begin).TotalMilliseconds);
                if (rest > 0) Thread.Sleep(rest);
            }
        }
        static void DestroyImmediateAny(Object o) { Object.DestroyImmediate(o); }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
        // runs frames until the condition holds; false when maxFrames pass first
        public static bool RunUntil(Func<bool> done, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Step();
            }
            return done();
        }

        // Application.LoadLevel: every object not kept by DontDestroyOnLoad goes, then OnLevelWasLoaded
        internal static void LoadScene()
        {
            foreach (GameObject root in Roots())
                if (!root.m_DontDestroyOnLoad) DestroyGameObject(root);
            foreach (GameObject go in AllSceneObjects())
                foreach (MonoBehaviour b in Behaviours(go)) if (go.activeInHierarchy) Call(b, "OnLevelWasLoaded", 0, true);
        }

        // leaves an empty scene at time zero
        public static void Reset()
        {
            foreach (GameObject root in s_Roots.ToList()) DestroyGameObject(root);
            s_Roots.Clear(); s_Routines.Clear(); s_Invokes.Clear(); s_Delayed.Clear(); s_DestroyQueue.Clear(); s_NextFrame.Clear();
            s_Focused = false;
            Time.Reset();
        }
    }
}
