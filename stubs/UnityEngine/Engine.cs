// Stand-in for the Unity engine's player loop, driven by the host (host/): one Step() runs one frame
// (fixed steps with physics and FixedUpdate, Start, Update, invokes and coroutines, LateUpdate,
// OnGUI, then the frame's destroys and a pending scene load). The host registers a builder for each
// scene name; a scene's objects are woken (Awake, OnEnable) once its builder has set them up.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(Object obj, float due)> timedDestroy = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static string pendingScene;
        static int building;
        static int nextOrder;
        static int nextId;
        static float fixedAccumulator;

        /// <summary>The name of the scene loaded last.</summary>
        public static string ActiveScene { get; private set; }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Raised after a scene has been built and woken.</summary>
        public static event Action<string> SceneLoaded;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
        }

        public static void RegisterScene(string name, Action builder)
        {
            scenes[name] = builder;
        }

        public static bool HasScene(string name)
        {
            return scenes.ContainsKey(name);
        }

        /// <summary>Loads a scene at once (the host's first scene).</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
                DestroyNow(go);
            invokes.RemoveAll(i => i.owner.destroyed);
            Time.timeSinceLevelLoad = 0;
            ActiveScene = name;
            Build(scenes[name]);
            SceneLoaded?.Invoke(name);
        }

        /// <summary>Runs a builder with waking deferred, then wakes what it made, as a scene load does.</summary>
        public static void Build(Action builder)
        {
            building++;
            try
            {
                builder();
            }
            finally
            {
                building--;
            }
            if (building == 0)
                foreach (MonoBehaviour mb in behaviours.ToList())
                    if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = name;
        }

        /// <summary>Runs one frame of dt real seconds.</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            float scaled = dt * Time.timeScale;
            fixedAccumulator += scaled;
            Time.deltaTime = FixedStep;
            // No cap on fixed steps per frame, unlike Unity, which limits catch-up through
            // Time.maximumDeltaTime. At a timeScale of 1, Step(1f) here runs 50 FixedUpdates (1 /
            // 0.02).
            while (fixedAccumulator >= FixedStep - 1e-5f)
            {
                fixedAccumulator -= FixedStep;
                // Only started behaviours get FixedUpdate, and Start runs after this loop. So a
                // behaviour woken since the last frame misses that frame's fixed steps, whereas
                // Unity calls Start before the first FixedUpdate.
                ForEach(mb => mb.started, "FixedUpdate");
                Physics.Simulate(FixedStep);
            }
            Time.deltaTime = scaled;
            Time.time += scaled;
            Time.timeSinceLevelLoad += scaled;

            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.started || mb.destroyed || !mb.awoken || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                mb.Send("Start");
            }
            ForEach(mb => mb.started, "Update");
            RunInvokes();
            RunCoroutines();
            ForEach(mb => mb.started, "LateUpdate");
            ForEach(mb => mb.started, "OnGUI");
            foreach (AsyncOperation op in loading.ToList()) op.Tick();
            EndOfFrame();
            Input.Clear();
        }

        static void ForEach(Func<MonoBehaviour, bool> when, string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.destroyed && mb.isActiveAndEnabled && when(mb)) mb.Send(message);
        }

        static void EndOfFrame()
        {
            foreach (var t in timedDestroy.Where(t => t.due <= Time.time).ToList())
            {
                timedDestroy.Remove(t);
                pendingDestroy.Add(t.obj);
            }
            while (pendingDestroy.Count > 0)
            {
                List<Object> list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        internal static void Register(GameObject go)
        {
            go.id = nextId++;
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            return objects.Where(g => !g.destroyed);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Collider col) colliders.Add(col);
            if (c is MonoBehaviour mb)
            {
                if (!Cloner.cloning) Cloner.FillDefaults(mb);
                mb.order = nextOrder++;
                behaviours.Add(mb);
                if (building == 0 && !Cloner.cloning && c.gameObject.activeInHierarchy) Wake(mb);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            mb.Send("Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.Send("OnEnable");
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject root, bool onlyActive)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            void Walk(GameObject g)
            {
                if (onlyActive && g != root && !g.activeSelf) return;
                list.AddRange(g.components.OfType<MonoBehaviour>().Where(m => !m.destroyed));
                foreach (Transform t in g.transform.children.ToList()) Walk(t.gameObject);
            }
            Walk(root);
            return list;
        }

        internal static void Activated(GameObject go)
        {
            if (building > 0 || Cloner.cloning) return;
            foreach (MonoBehaviour mb in Behaviours(go, true))
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                if (!mb.awoken) Wake(mb);
                else if (mb.enabled) mb.Send("OnEnable");
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (MonoBehaviour mb in Behaviours(go, true))
            {
                coroutines.RemoveAll(c => c.owner == mb);
                if (mb.awoken && mb.enabled) mb.Send("OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (b is MonoBehaviour mb && mb.awoken) mb.Send(value ? "OnEnable" : "OnDisable");
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0) timedDestroy.Add((obj, Time.time + t));
            else if (!obj.destroyQueued)
            {
                obj.destroyQueued = true;
                pendingDestroy.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                List<MonoBehaviour> mbs = Behaviours(go, false).ToList();
                if (active)
                    foreach (MonoBehaviour mb in Behaviours(go, true))
                        if (mb.awoken && mb.enabled && !mb.destroyed) mb.Send("OnDisable");
                foreach (MonoBehaviour mb in mbs)
                    if (mb.awoken && !mb.destroyed) mb.Send("OnDestroy");
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.transform.parentTransform = null;
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.isActiveAndEnabled) mb.Send("OnDisable");
                    mb.Send("OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform t in go.transform.children.ToList()) MarkDestroyed(t.gameObject);
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) Forget(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is Collider col) colliders.Remove(col);
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                invokes.RemoveAll(i => i.owner == mb);
                coroutines.RemoveAll(co => co.owner == mb);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(i) || i.due > Time.time) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (!i.owner.gameObject.activeInHierarchy) continue;
                if (i.repeat > 0) i.due += i.repeat;
                else invokes.Remove(i);
                i.owner.Send(i.method);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!coroutines.Contains(c)) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (!c.Ready()) continue;
                if (!c.Step()) coroutines.Remove(c);
            }
        }

        /// <summary>Destroys every object and clears the clock, the scenes and all pending work (for a fresh start).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            loading.Clear();
            scenes.Clear();
            pendingScene = null;
            ActiveScene = null;
            QuitRequested = false;
            fixedAccumulator = 0;
            Time.Reset();
            Input.Clear();
            Physics.Reset();
        }
    }
}
