// Stand-in for Unity's player loop (not Unity itself): scenes, frames, messages, coroutines, timers, destruction.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's side of the stand-in: the player registers scenes and runs frames through it.</summary>
    public static class Host
    {
        internal static readonly Scene DontDestroyScene = new Scene("DontDestroyOnLoad", -1);
        static readonly Scene PrefabScene = new Scene("", -2);
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, Coroutine routine)> coroutines = new List<(MonoBehaviour, Coroutine)>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<(Object target, float time)> pendingDestroy = new List<(Object, float)>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static int building;
        static float fixedAccumulator;
        internal static Scene CreationScene = new Scene("", 0);
        public static Scene ActiveScene { get; private set; } = new Scene("", 0);
        public static bool QuitRequested { get; internal set; }
        /// <summary>
        /// Every frame here lasts exactly 0.02 s of unscaled time, whatever the wall clock does,
        /// unlike Unity, whose frame time follows the real time elapsed.
        /// </summary>
        public const float FrameTime = 0.02f;

        public static void RegisterScene(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);
        internal static void RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            pendingScene = name;
        }

        /// <summary>Loads a scene at once (the player's start).</summary>
        public static void LoadNow(string name)
        {
            if (SynchronizationContext.Current != MainThread) SynchronizationContext.SetSynchronizationContext(MainThread);
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null && go.sceneField != DontDestroyScene && go.sceneField != PrefabScene) DestroyNow(go);
            ActiveScene = new Scene(name, scenes[name].index);
            CreationScene = ActiveScene;
            building++;
            try { scenes[name].build(); }
            finally { building--; }
            foreach (GameObject go in objects.ToList()) if (go.transform.parent == null && go.sceneField == ActiveScene && go.activeSelf) OnActivated(go);
        }

        /// <summary>Builds a prefab: an object kept out of every scene, woken only in its copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.transform.root.gameObject.sceneField = PrefabScene;
            return go;
        }
        internal static bool IsPrefab(GameObject go) => go.transform.root.gameObject.sceneField == PrefabScene;

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !IsPrefab(g));
        internal static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed);
        public static IEnumerable<GameObject> Roots() => SceneObjects().Where(g => g.transform.parent == null).ToList();

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void OnActivated(GameObject go)
        {
            if (building > 0 || IsPrefab(go) || !go.activeInHierarchy) return;
            go.transform.Walk(t =>
            {
                GameObject g = t.gameObject;
                if (!g.activeInHierarchy) return false;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
                return true;
            });
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && building == 0 && !IsPrefab(c.gameObject) && c.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void OnEnabled(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.awoken && b.gameObject.activeInHierarchy) { Call(mb, "OnEnable"); if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb); }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed)
            {
                Call(mb, "OnEnable");
                if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message by name as the engine does, logging what it throws.</summary>
        public static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine && (name == "Start" || name == "Awake" || name == "OnEnable")) StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static IEnumerable<MonoBehaviour> Live() =>
            SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awoken && !b.destroyed).ToList();

        /// <summary>Runs one frame of 0.02 s.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            for (int guard = 0; pendingStart.Count > 0 && guard < 100; guard++)
            {
                var starting = pendingStart.ToList();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in starting)
                    if (!mb.destroyed && !mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
                    else if (!mb.started && !mb.destroyed && mb.awoken && !mb.isActiveAndEnabled) { }
            }
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledDeltaTime = FrameTime;
            fixedAccumulator += FrameTime * Time.timeScale;
            // The fixed step here is always FrameTime, so assigning Time.fixedDeltaTime changes
            // nothing, unlike Unity, which steps physics by fixedDeltaTime; also, inside
            // FixedUpdate Time.deltaTime keeps this frame's scaled value (0.01 at timeScale 0.5),
            // where Unity returns fixedDeltaTime (0.02).
            while (fixedAccumulator >= FrameTime - 1e-6f)
            {
                fixedAccumulator -= FrameTime;
                Time.fixedTime += FrameTime;
                Time.inFixedStep = true;
                foreach (MonoBehaviour mb in Live()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
                Physics.Step(FrameTime);
                Time.inFixedStep = false;
            }
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            foreach (MonoBehaviour mb in Live()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "Update");
            MainThread.Run();
            RunTimers();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in Live()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in pendingDestroy.Where(d => d.time <= Time.time).ToList()) { pendingDestroy.Remove(d); DestroyNow(d.target); }
            objects.RemoveAll(g => g.destroyed);
            Input.EndFrame();
            Screen.EndFrame();
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
        }

        /// <summary>Ends the game as a player's quit does.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationQuit");
            // Quit only raises QuitRequested for the host to read; unlike the Unity player, which
            // ends the process, frames keep running as long as the host keeps calling Frame.
            QuitRequested = true;
        }

        internal static void ScheduleDestroy(Object obj, float t) => pendingDestroy.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                // Destroying here only flags the objects and components and unlinks them; no
                // OnDisable or OnDestroy message is sent, unlike Unity, which sends these to the
                // active behaviours it destroys.
                go.transform.Walk(t => { t.gameObject.destroyed = true; foreach (Component c in t.gameObject.components) c.destroyed = true; return true; });
                go.transform.parentField?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(routine);
            if (routine == null) return co;
            co.Advance();
            if (!co.done) coroutines.Add((owner, co));
            return co;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var (owner, co) in coroutines.ToList())
            {
                if (co.done) { coroutines.Remove((owner, co)); continue; }
                if (owner.destroyed || !owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove((owner, co)); continue; }
                if (co.Ready(endOfFrame)) co.Advance();
                if (co.done) coroutines.Remove((owner, co));
            }
        }

        // ---- the main thread's SynchronizationContext: work posted to it (await continuations, Post) runs once a frame after Update ----
        static readonly MainThreadContext MainThread = new MainThreadContext();
        sealed class MainThreadContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback call, object state)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
            public override SynchronizationContext CreateCopy() => this;
            internal void Run()
            {
                for (int n = queue.Count; n > 0 && queue.TryDequeue(out var work); n--)
                    try { work.call(work.state); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ---- Invoke ----
        class Timer { public MonoBehaviour owner; public string method; public float due, repeat; }
        internal static void AddTimer(MonoBehaviour owner, string method, float time, float repeat) => timers.Add(new Timer { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        static void RunTimers()
        {
            foreach (Timer t in timers.OrderBy(t => t.due).ToList())
            {
                if (t.owner.destroyed) { timers.Remove(t); continue; }
                if (t.due > Time.time + 1e-5f || !timers.Contains(t)) continue;
                if (t.repeat >= 0) t.due += Math.Max(t.repeat, FrameTime); else timers.Remove(t);
                Call(t.owner, t.method);
            }
        }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < until - 1e-5f;
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal string method;
        object waitingOn;
        float resumeAt, fixedAtYield;
        int frameAtYield;

        internal Coroutine(IEnumerator routine)
        {
            if (routine == null) { done = true; return; }
            stack.Push(routine);
            method = routine.GetType().Name.Split('<', '>').ElementAtOrDefault(1);
        }

        internal bool Ready(bool endOfFrame)
        {
            switch (waitingOn)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= resumeAt - 1e-5f;
                case Coroutine c: return !endOfFrame && c.done;
                case IEnumerator custom when !(custom is Coroutine): return !endOfFrame && (custom is CustomYieldInstruction y ? !y.keepWaiting : true);
                case WaitForFixedUpdate _: return !endOfFrame && Time.fixedTime > fixedAtYield;
                default: return !endOfFrame && Time.frameCount > frameAtYield;
            }
        }

        internal void Advance()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                waitingOn = y;
                frameAtYield = Time.frameCount;
                fixedAtYield = Time.fixedTime;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                else if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                else if (y is WWW www) www.Complete();
                return;
            }
            done = true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        internal static bool inFixedStep;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
        public static bool operator ==(Scene a, Scene b) => a.name == b.name && a.buildIndex == b.buildIndex;
        public static bool operator !=(Scene a, Scene b) => !(a == b);
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => (name ?? "").GetHashCode();
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
        public static Scene GetActiveScene() => Host.ActiveScene;
    }
}
