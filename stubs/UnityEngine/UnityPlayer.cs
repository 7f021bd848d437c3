// Plain stand-in for the Unity player (not Unity's code): the frame loop that runs the scripts, the
// scenes that host/ registers, coroutines, Invoke, delayed destruction and the trigger step. The
// host drives it; the game's scripts never call it directly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityPlayer
    {
        /// <summary>
        /// Every frame advances the clock by exactly this step, while Unity's frame length varies
        /// with the device.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();
        static string pendingScene;
        static bool building;
        static bool atEndOfFrame;

        public static int frameCount { get; private set; }
        public static float time { get; private set; }
        public static string sceneName { get; private set; }
        public static bool quitRequested { get; internal set; }
        /// <summary>The GUI labels drawn by OnGUI in the last frame.</summary>
        public static List<string> labels { get; } = new List<string>();

        /// <summary>Registers the code that builds a scene's objects, as the scene would hold them.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Marks an object as a prefab: its scripts never run and it is no part of a scene.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            go.asset = true;
            return obj;
        }

        /// <summary>Loads a scene at once: used for the first one.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.Log("[player] scene " + name + " is not built yet");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent is null && !go.persistent && !go.asset) DestroyNow(go);
            sceneName = name;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent is null && go.InScene && go.activeInHierarchy) AwakeTree(go);
        }

        internal static void RequestScene(string name) => pendingScene = name;

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { sceneName = name };
            loads.Add(op);
            return op;
        }

        public static IEnumerable<GameObject> SceneObjects() =>
            objects.Where(go => !go.destroyed && go.InScene).ToArray();

        public static IEnumerable<GameObject> Roots() =>
            SceneObjects().Where(go => go.transform.parent is null);

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (!building && mb.gameObject.activeInHierarchy && mb.gameObject.InScene) Awake(mb);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building || !go.InScene || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.IsGone) Awake(mb);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        static bool Runs(MonoBehaviour mb) => !mb.IsGone && mb.enabled && mb.gameObject.activeInHierarchy && mb.gameObject.InScene;

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a script's method by name; an exception is logged and ends only that call.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        internal static void LogException(Exception e)
        {
            string[] lines = e.ToString().Split('\n');
            Console.WriteLine("[exception] " + string.Join("\n", lines.Take(4)).TrimEnd());
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                LogException(e);
                c.done = true;
                return;
            }
            c.waitFor = c.routine.Current;
            c.yieldFrame = frameCount;
            c.yieldedAtEndOfFrame = atEndOfFrame;
            if (c.waitFor is WaitForSeconds w) c.resumeTime = time + w.seconds;
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.waitFor)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame && (frameCount > c.yieldFrame || !c.yieldedAtEndOfFrame);
                case AsyncOperation op:
                    return !endOfFrame && op.isDone;
                case Coroutine inner:
                    return !endOfFrame && inner.done;
                case WaitForSeconds _:
                    return !endOfFrame && frameCount > c.yieldFrame && time >= c.resumeTime - 1e-4f;
                default:
                    return !endOfFrame && frameCount > c.yieldFrame;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            atEndOfFrame = endOfFrame;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.IsGone || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            atEndOfFrame = false;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, time + delay));

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!Object.IsNull(obj)) destroys.Add((obj, time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Runs one frame of 1/30 s: Start, Update, Invoke, coroutines, triggers, OnGUI, end of frame.</summary>
        public static void Frame()
        {
            frameCount++;
            time += FrameTime;
            behaviours.RemoveAll(mb => mb.IsGone);
            objects.RemoveAll(go => go.destroyed);
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour mb in list)
                if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in list)
                if (mb.started && Runs(mb)) Call(mb, "Update");
            foreach (var inv in invokes.Where(i => i.time <= time + 1e-4f).ToArray())
            {
                invokes.Remove(inv);
                if (!inv.owner.IsGone) Call(inv.owner, inv.method);
            }
            StepCoroutines(false);
            Triggers();
            labels.Clear();
            foreach (MonoBehaviour mb in list)
                if (mb.started && Runs(mb)) Call(mb, "OnGUI");
            StepCoroutines(true);
            Input.EndFrame();
            foreach (AsyncOperation op in loads.ToArray())
            {
                // Progress climbs by a fixed 0.1 a frame and halts at 0.9 until activation is
                // allowed, unlike Unity, where it follows the real loading; the scene then loads
                // at the end of this frame.
                op.progress = Mathf.Min(0.9f, op.progress + 0.1f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    loads.Remove(op);
                    pendingScene = op.sceneName;
                    op.progress = 1f;
                }
            }
            foreach (var d in destroys.Where(d => d.time <= time + 1e-4f).ToArray())
            {
                destroys.Remove(d);
                if (!Object.IsNull(d.obj)) DestroyNow(d.obj);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
                foreach (Coroutine c in coroutines)
                    if (c.waitFor is AsyncOperation op && op.sceneName == name) op.isDone = true;
            }
        }

        /// <summary>Each pair of active colliders that starts to overlap gets OnTriggerEnter on both objects' scripts.</summary>
        static void Triggers()
        {
            // Only enabled SphereCollider components take part, and any two of them count, with no
            // Rigidbody or trigger flag needed as Unity requires.
            var active = new List<(Collider c, Vector3 p, float r)>();
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !go.activeInHierarchy || !go.InScene) continue;
                foreach (Component comp in go.components)
                    if (comp is SphereCollider sc && sc.enabled && !sc.destroyed)
                        active.Add((sc, go.transform.position, sc.WorldRadius));
            }
            var now = new HashSet<(int, int)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < active.Count; i++)
                for (int j = i + 1; j < active.Count; j++)
                {
                    float dx = active[i].p.x - active[j].p.x, dy = active[i].p.y - active[j].p.y, r = active[i].r + active[j].r;
                    // Overlap is tested on x and y only, so z is ignored.
                    if (dx * dx + dy * dy > r * r) continue;
                    var key = (active[i].c.id, active[j].c.id);
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add((active[i].c, active[j].c));
                }
            // Pairs that stay touching or that part get no message, as only OnTriggerEnter is
            // sent, where Unity also sends OnTriggerStay and OnTriggerExit.
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (!a.IsGone && !b.IsGone) a.gameObject.SendMessage("OnTriggerEnter", b);
                if (!a.IsGone && !b.IsGone) b.gameObject.SendMessage("OnTriggerEnter", a);
            }
        }

        /// <summary>The phone's pause and resume: OnApplicationPause to every script.</summary>
        internal static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb)) Call(mb, "OnApplicationPause", paused);
        }
    }
}
