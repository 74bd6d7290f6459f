// Stand-in for the Unity engine (UnityEngine): the player loop. It keeps the scene's objects, runs the frames
// (Awake, Start, Update, coroutines, LateUpdate, 2D collisions, delayed destroys), loads scenes from the list
// that the start registers, and fills a scene's empty references with blank objects, as a scene file would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly List<GameObject> Prefabs = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly HashSet<string> KeysDown = new HashSet<string>();
        static readonly HashSet<string> keysNext = new HashSet<string>();
        static int pendingScene = -1;
        internal static AsyncOperation pendingAsync;
        static bool buildingPrefab;

        public static int SceneIndex { get; private set; } = -1;
        public static string SceneName { get { return SceneIndex < 0 ? "" : scenes[SceneIndex].Key; } }
        public static bool QuitRequested { get; internal set; }

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float resumeAt;
            public AsyncOperation waitFor;
        }

        // The scene list: the start registers each scene's builder in build order.
        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static void ClearScenes() { scenes.Clear(); }
        internal static int IndexOf(string name) { return scenes.FindIndex(s => s.Key == name); }

        // A fresh world: time, keys and scene cleared (tests start from here).
        public static void Reset()
        {
            Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            keysNext.Clear();
            KeysDown.Clear();
            pendingScene = -1;
            pendingAsync = null;
            SceneIndex = -1;
            QuitRequested = false;
        }

        static void Clear()
        {
            foreach (var g in Scene) g.destroyed = true;
            Scene.Clear();
            Prefabs.Clear();
            routines.Clear();
            doomed.Clear();
            touching.Clear();
        }

        // Builds the prefab that build makes: the objects it creates stay out of the scene.
        public static GameObject Prefab(Func<GameObject> build)
        {
            bool was = buildingPrefab;
            buildingPrefab = true;
            try { return build(); }
            finally { buildingPrefab = was; }
        }

        internal static void Created(GameObject g)
        {
            if (buildingPrefab) { g.isPrefab = true; Prefabs.Add(g); }
            else Scene.Add(g);
        }

        public static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count) throw new ArgumentException("Scene " + index + " is not in the scene list");
            pendingScene = index;
        }

        // Loads the scene at once, as the start does for its first scene.
        public static void Open(int index)
        {
            LoadScene(index);
            LoadPending();
        }

        static void LoadPending()
        {
            int index = pendingScene;
            pendingScene = -1;
            pendingAsync = null;
            Clear();
            SceneIndex = index;
            scenes[index].Value();
            foreach (var g in Scene.Concat(Prefabs).ToList()) Blanks.Fill(g);
            foreach (var g in Scene.ToList()) if (g.activeInHierarchy) Wake(g);
            StartAll();
        }

        public static void PressKey(string key) { keysNext.Add(key.ToLowerInvariant()); }

        // One frame: 1/30 s of real time, times timeScale.
        public static void Frame()
        {
            KeysDown.Clear();
            KeysDown.UnionWith(keysNext);
            keysNext.Clear();
            // Every frame lasts exactly FrameTime scaled by timeScale, unlike Unity, where
            // deltaTime follows the real time the frame took.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            StartAll();
            Send("Update");
            RunRoutines();
            Send("LateUpdate");
            // Collision messages are sent here, after Update, coroutines and LateUpdate, unlike
            // Unity, which runs its 2D physics and sends OnCollisionEnter2D before Update in the
            // same frame.
            Collisions();
            Reap();
            if (pendingAsync != null && pendingAsync.allowSceneActivation) pendingScene = pendingAsync.index;
            if (pendingScene >= 0) LoadPending();
        }

        // Runs that much game time (or, while time stands still, that much real time).
        public static void Wait(float seconds)
        {
            float end = Time.time + seconds;
            int frames = 0, most = (int)Math.Ceiling(seconds / FrameTime);
            while (Time.time < end - 1e-4f && !QuitRequested)
            {
                Frame();
                if (Time.timeScale == 0 && ++frames >= most) break;
            }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return Scene.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();
        }

        static void StartAll()
        {
            foreach (var b in Live().Where(b => b.awoken && !b.started && b.enabled && !b.destroyed).ToList())
            {
                if (b.destroyed || !b.go.activeInHierarchy) continue;
                b.started = true;
                Call(b, "Start");
            }
        }

        static void Send(string message)
        {
            foreach (var b in Live().Where(b => b.started).ToList())
                if (b.enabled && !b.destroyed && b.go.activeInHierarchy) Call(b, message);
        }

        internal static void WakeTree(GameObject g)
        {
            if (g.isPrefab) return;
            Wake(g);
            foreach (var child in g.transform.children.ToList()) if (child.gameObject.activeSelf) WakeTree(child.gameObject);
        }

        static void Wake(GameObject g)
        {
            foreach (var c in g.components.ToList())
            {
                if (c is MonoBehaviour b && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (c is ParticleSystem p) p.startedAt = Time.time;
            }
        }

        internal static void Call(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
                messages[key] = m;
            }
            if (m == null) return;
            object result;
            try { result = m.Invoke(b, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) StartCoroutine(b, routine);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            Step(r);
            if (r.stack.Count > 0) routines.Add(r);
            return new Coroutine();
        }

        static void RunRoutines()
        {
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { routines.Remove(r); continue; }
                if (Time.time < r.resumeAt - 1e-4f) continue;
                if (r.waitFor != null && !r.waitFor.isDone) continue;
                Step(r);
                if (r.stack.Count == 0) routines.Remove(r);
            }
        }

        static void Step(Routine r)
        {
            r.resumeAt = 0;
            r.waitFor = null;
            while (r.stack.Count > 0)
            {
                var top = r.stack.Peek();
                if (!top.MoveNext()) { r.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator inner) { r.stack.Push(inner); continue; }
                if (y is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
                if (y is AsyncOperation op) r.waitFor = op;
                // Any other yielded value, including the Coroutine that StartCoroutine returns,
                // resumes the routine on the next frame, unlike Unity, where yielding a Coroutine
                // waits until that coroutine has finished.
                return;
            }
        }

        internal static void Destroy(Object o, float t)
        {
            if (!o) return;
            doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        static void Reap()
        {
            foreach (var d in doomed.ToList())
            {
                if (d.Value > Time.time + 1e-4f) continue;
                doomed.Remove(d);
                Kill(d.Key);
            }
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
                foreach (var c in g.components) c.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                Scene.Remove(g);
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        // A box around each collider's object; when two boxes begin to overlap, both objects hear of it.
        static void Collisions()
        {
            // Any two enabled colliders can start a contact with no Rigidbody2D on either, unlike
            // Unity, where a collision message needs a Rigidbody2D on at least one of the pair.
            var live = Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (live[i].Overlaps(live[j])) now.Add((live[i], live[j]));
            foreach (var pair in now)
            {
                if (touching.Contains(pair)) continue;
                Tell(pair.Item1, pair.Item2);
                Tell(pair.Item2, pair.Item1);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Tell(Collider2D to, Collider2D other)
        {
            if (to.destroyed || other.destroyed) return;
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (b.enabled) Call(b, "OnCollisionEnter2D", new Collision2D(other));
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int index;
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
    }
}
