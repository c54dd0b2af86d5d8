// Stand-in for Unity's player loop, driven by the host: Engine.Step runs one frame on the calling thread inside a
// one-thread TaskScheduler, so `task.ContinueWith(...)` from the game and Engine.Post from stubs run at the start of
// a later Step. Frame order: queued tasks -> clock -> Start -> FixedUpdate -> OnPhysics -> Update -> coroutines ->
// OnFrame -> LateUpdate -> WaitForEndOfFrame coroutines -> pending Destroys -> pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        sealed class LoopScheduler : TaskScheduler
        {
            internal readonly Queue<Task> Queue = new Queue<Task>();
            protected override void QueueTask(Task task) => Queue.Enqueue(task);
            protected override bool TryExecuteTaskInline(Task task, bool queued) => TryExecuteTask(task);
            protected override IEnumerable<Task> GetScheduledTasks() => Queue;
            internal void Run(Task task) => TryExecuteTask(task);
        }

        static LoopScheduler s_Scheduler = new LoopScheduler();
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour b, string method, double at)> s_Invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double at)> s_Destroys = new List<(Object, double)>();
        internal static string s_PendingScene;
        internal static double s_Time;
        static int s_Frame;

        public static Action<string> SceneLoader;
        public static event Action OnFrame;
        public static event Action OnPhysics;
        public static event Action OnReset;

        public static IEnumerable<GameObject> Roots => s_Roots.ToArray();

        public static void Reset()
        {
            foreach (GameObject root in s_Roots.ToArray()) Forget(root);
            s_Roots.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Destroys.Clear(); s_Invokes.Clear();
            s_Scheduler = new LoopScheduler();
            s_PendingScene = null;
            s_Time = 0; s_Frame = 0; Time.deltaTime = 0;
            OnReset?.Invoke();
        }

        static void Forget(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            foreach (Transform child in go.transform.m_Children) Forget(child.gameObject);
        }

        public static void Post(Action action) => new Task(() => Guard(action)).Start(s_Scheduler);

        public static void Run(float seconds, float dt = 1 / 30f)
        {
            for (int i = (int)Math.Ceiling(seconds / dt - 1e-4); i > 0; i--) Step(dt);
        }

        public static void Step(float dt)
        {
            LoopScheduler scheduler = s_Scheduler;
            var frame = new Task(() => Frame(dt));
            frame.Start(scheduler);
            while (scheduler.Queue.Count > 0)
            {
                Task t = scheduler.Queue.Dequeue();
                scheduler.Run(t);
                if (t == frame) break;
            }
            // Unity logs an exception and keeps its loop running; here an exception that escapes
            // the frame itself, such as one thrown by SceneLoader, reaches the caller of Step with
            // its original stack trace.
            if (frame.IsFaulted) ExceptionDispatchInfo.Capture(frame.Exception.InnerException).Throw();
        }

        static void Frame(float dt)
        {
            s_Frame++;
            s_Time += dt;
            Time.deltaTime = dt;
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started || !b.m_Awoken || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                if (Call(b, StartMsg) is IEnumerator routine && b.gameObject.activeInHierarchy) b.StartCoroutine(routine);
            }
            // Unity may run FixedUpdate zero or several times a frame on its fixed timestep; here
            // it runs exactly once per Step, whatever dt is.
            Broadcast(FixedUpdateMsg);
            if (OnPhysics != null) Guard(OnPhysics);
            Broadcast(UpdateMsg);
            RunCoroutines(false);
            RunInvokes();
            if (OnFrame != null) Guard(OnFrame);
            Broadcast(LateUpdateMsg);
            RunCoroutines(true);
            ProcessDestroys();
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                foreach (GameObject root in s_Roots.ToArray()) if (!root.m_DontDestroy) DestroyNow(root);
                SceneLoader?.Invoke(scene);
            }
        }

        static void Broadcast(int msg)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (Methods(b.GetType())[msg] != null && b.m_Started && b.isActiveAndEnabled) Call(b, msg);
        }

        // ---- messages ----
        internal const int AwakeMsg = 0, OnEnableMsg = 1, StartMsg = 2, FixedUpdateMsg = 3, UpdateMsg = 4, LateUpdateMsg = 5, OnDisableMsg = 6, OnDestroyMsg = 7;
        static readonly string[] s_MsgNames = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
        static readonly Dictionary<Type, MethodInfo[]> s_Methods = new Dictionary<Type, MethodInfo[]>();

        static MethodInfo[] Methods(Type type)
        {
            if (s_Methods.TryGetValue(type, out MethodInfo[] found)) return found;
            found = new MethodInfo[s_MsgNames.Length];
            for (int i = 0; i < found.Length; i++)
                for (Type t = type; t != typeof(MonoBehaviour) && found[i] == null; t = t.BaseType)
                    found[i] = t.GetMethod(s_MsgNames[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return s_Methods[type] = found;
        }

        internal static object Call(MonoBehaviour b, int msg)
        {
            MethodInfo m = Methods(b.GetType())[msg];
            if (m == null) return null;
            try { return m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogError(e); }
        }

        static void RunInvokes()
        {
            var due = s_Invokes.FindAll(i => i.at <= s_Time + 1e-6);
            s_Invokes.RemoveAll(i => i.at <= s_Time + 1e-6);
            foreach (var (b, method, _) in due)
            {
                if (b == null) continue;
                MethodInfo m = null;
                for (Type t = b.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + method + " couldn't be called."); continue; }
                try { m.Invoke(b, null); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            }
        }

        // ---- activation ----
        internal static void Wake(MonoBehaviour b)
        {
            if (!b.m_Awoken) { b.m_Awoken = true; Call(b, AwakeMsg); }
            if (b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Call(b, OnEnableMsg);
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && !b.m_Destroyed && go.activeInHierarchy) Wake(b);
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_Active && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && b.m_Awoken)
                {
                    StopCoroutines(b);
                    if (b.m_Enabled) Call(b, OnDisableMsg);
                }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_Active) Deactivate(child.gameObject);
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float delay) => s_Destroys.Add((obj, s_Time + delay));

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = s_Destroys.FindAll(d => d.at <= s_Time + 1e-6);
                if (due.Count == 0) return;
                s_Destroys.RemoveAll(d => d.at <= s_Time + 1e-6);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                SendDestroy(go);
                go.transform.AttachTo(null);
                s_Roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.m_Awoken)
                {
                    StopCoroutines(b);
                    if (b.m_Enabled && b.gameObject.activeInHierarchy) Call(b, OnDisableMsg);
                    Call(b, OnDestroyMsg);
                }
                c.gameObject.m_Components.Remove(c);
                if (c is MonoBehaviour mb) s_Behaviours.Remove(mb);
                c.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed) { StopCoroutines(b); Call(b, OnDestroyMsg); }
            foreach (Transform child in go.transform.m_Children.ToArray()) SendDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour b) { s_Behaviours.Remove(b); StopCoroutines(b); }
            }
            foreach (Transform child in go.transform.m_Children) MarkDestroyed(child.gameObject);
        }

        // ---- coroutines ----
        internal static void Advance(Coroutine c)
        {
            c.m_Frame = s_Frame;
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { Finish(c); return; }
            object y = c.m_Routine.Current;
            c.m_EndOfFrame = y is WaitForEndOfFrame;
            // Any other yielded value, including a nested Coroutine, only waits one frame here,
            // because its resume time is 0 and it is not an end-of-frame wait; Unity instead waits
            // for a yielded Coroutine to finish.
            c.m_ResumeAt = y is WaitForSeconds w ? s_Time + w.m_Seconds : y is WaitForSecondsRealtime r ? s_Time + r.m_Seconds : 0;
        }

        internal static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in s_Coroutines.ToArray()) if (c.m_Owner == b) Finish(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_EndOfFrame != endOfFrame) continue;
                if (!endOfFrame && (c.m_Frame == s_Frame || c.m_ResumeAt > s_Time + 1e-6)) continue;
                Advance(c);
            }
        }
    }
}
