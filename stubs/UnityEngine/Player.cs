// Stand-in for Unity's player loop: scenes, the lifecycle messages, coroutines, Invoke, Destroy and the frame clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator root;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float until;
            public int frame;
            public bool done;
        }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(MonoBehaviour owner, MethodInfo method, float at)> invokes = new List<(MonoBehaviour, MethodInfo, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int frame, pendingScene = -1;
        static AsyncOperation pendingLoad;

        public static int LoadedLevel { get; private set; } = -1;
        public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

        /// <summary>Registers the builder of the next scene index; the host builds each scene when it loads.</summary>
        public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

        /// <summary>Turns a built object into an asset: outside the scene, never woken, copied by Instantiate.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            RemoveRoot(go);
            go.live = false;
            return go;
        }

        public static void Start(int scene)
        {
            pendingScene = -1;
            Load(scene);
        }

        internal static void RequestLoad(int index, AsyncOperation op = null)
        {
            pendingScene = index;
            pendingLoad = op;
        }

        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }

        static void Load(int index)
        {
            foreach (GameObject go in roots.ToList())
                if (!go.keep) DestroyNow(go);
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            LoadedLevel = index;
            Time.timeSinceLevelLoad = 0;
            foreach (GameObject go in roots.ToList()) Refresh(go);
        }

        /// <summary>One frame: Start, Update, coroutines, Invoke, timed Destroy, then the end of the frame.</summary>
        public static void Frame(float deltaTime)
        {
            frame++;
            Time.unscaledDeltaTime = deltaTime;
            // Unity caps deltaTime at Time.maximumDeltaTime. Here a long frame passes its whole
            // length, scaled, into deltaTime and time.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            List<Behaviour> behaviours = SceneObjects().Where(go => go.live)
                .SelectMany(go => go.components.OfType<Behaviour>()).ToList();
            foreach (Behaviour b in behaviours.Where(b => !b.started && Running(b)))
            {
                b.started = true;
                Message(b, "Start");
            }
            // Unlike Unity, only Start and Update are sent, with no FixedUpdate or LateUpdate.
            // Tick runs the legacy Animation right after its owner's Update.
            foreach (Behaviour b in behaviours.Where(b => b.started && Running(b)))
            {
                Message(b, "Update");
                if (Running(b)) b.Tick();
            }

            foreach (Routine r in routines.ToList())
                if (!r.done && r.frame < frame && Ready(r)) Step(r);
            routines.RemoveAll(r => r.done);

            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method, null);
            }

            foreach (var d in destroys.ToList())
                if (d.at <= Time.time || !d.obj) { destroys.Remove(d); DestroyNow(d.obj); }

            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                Load(index);
                if (pendingLoad != null) pendingLoad.isDone = true;
            }
            Input.EndFrame();
        }

        /// <summary>Quitting disables every live behaviour and saves the preferences.</summary>
        public static void Quit()
        {
            // On quitting, Unity also sends OnApplicationQuit and OnDestroy. Here behaviours that
            // had OnEnable get only OnDisable.
            foreach (GameObject go in SceneObjects().Where(go => go.live).ToList())
            {
                go.live = false;
                foreach (Behaviour b in go.components.OfType<Behaviour>()) Sleep(b);
            }
            PlayerPrefs.Save();
        }

        static bool Running(Behaviour b) { return b.enabled && b.owner.live && !b.destroyed; }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in roots.ToList())
                foreach (GameObject each in Tree(go)) yield return each;
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject each in Tree(child.gameObject)) yield return each;
        }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        // Brings the lifecycle of go and its children up to date with whether they are active in the scene.
        internal static void Refresh(GameObject go)
        {
            if (building) return;
            bool now = go.activeInHierarchy && roots.Contains(go.transform.root.gameObject);
            if (now != go.live)
            {
                go.live = now;
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                {
                    if (now) Wake(b);
                    else Sleep(b);
                }
            }
            foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Message(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && b.owner.live) SetEnabled(b, true);
        }

        static void Sleep(Behaviour b)
        {
            if (b.enableCalled) SetEnabled(b, false);
            StopCoroutines(b);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            b.enableCalled = value;
            Message(b, value ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null) destroys.Add((obj, t > 0 ? Time.time + t : float.MinValue));
        }

        /// <summary>
        /// OnDestroy is never sent here. Unity calls it on destroyed behaviours that were awoken;
        /// this stub gives live ones only OnDisable.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject each in Tree(go).ToList())
                {
                    bool wasLive = each.live;
                    each.live = false;
                    foreach (Component c in each.components)
                    {
                        if (wasLive && c is Behaviour b) Sleep(b);
                        c.destroyed = true;
                    }
                    each.destroyed = true;
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (obj is Component comp)
            {
                if (comp is Behaviour b && comp.owner.live) Sleep(b);
                comp.destroyed = true;
                comp.owner.components.Remove(comp);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, root = routine };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return new Coroutine(() => r.done);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner && r.root == routine)) r.done = true;
        }

        internal static void StopCoroutines(Behaviour owner)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner)) r.done = true;
        }

        static bool Ready(Routine r)
        {
            switch (r.wait)
            {
                case WaitForSeconds _: return Time.time >= r.until;
                // This resumes in the same frame's coroutine pass while timeScale is above zero.
                // Unity resumes it after the next FixedUpdate instead.
                case WaitForFixedUpdate _: return Time.timeScale > 0;
                case WWW www: return www.isDone;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.finished();
                default: return true;
            }
        }

        // Runs the routine to its next yield, entering nested enumerators.
        static void Step(Routine r)
        {
            r.frame = frame;
            while (!r.done)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); r.done = true; return; }
                if (!more)
                {
                    r.stack.Pop();
                    r.done = r.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.wait = top.Current;
                if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
                return;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string name, float time)
        {
            MethodInfo m = FindMethod(owner.GetType(), name);
            if (m != null) invokes.Add((owner, m, Time.time + time));
        }

        // Methods of any visibility, those of base classes included.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        static void Message(Behaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) Call(b, m, null);
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    public class Coroutine
    {
        internal readonly Func<bool> finished;
        internal Coroutine(Func<bool> finished) { this.finished = finished; }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Application
    {
        public static void LoadLevel(int index) { Player.RequestLoad(index); }
        /// <summary>
        /// An unknown name gives index -1. That clears any pending load and loads nothing, where
        /// Unity logs an error for a scene that is not in the build.
        /// </summary>
        public static void LoadLevel(string name) { Player.RequestLoad(Player.SceneIndex(name)); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            // With an unknown name, this operation never becomes done, so a coroutine waiting on
            // it never resumes.
            Player.RequestLoad(Player.SceneIndex(name), op);
            return op;
        }
    }
}
