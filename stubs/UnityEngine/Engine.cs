// Stand-in for the Unity engine's player loop, driven by the host program: scenes registered in
// code, frames of 1/60 s, fixed steps of 0.02 s, the lifecycle messages, Invoke, coroutines,
// Destroy at frame end and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, List<GameObject>> tags = new Dictionary<string, List<GameObject>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        static readonly List<Component> pending = new List<Component>();
        static readonly List<ScheduledCall> calls = new List<ScheduledCall>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static int building;
        static int version;
        static int cachedVersion = -1;
        static List<GameObject> activeCache;
        static List<MonoBehaviour> behaviourCache;
        static List<Collider> colliderCache;
        static string sceneToLoad;
        static float fixedAccumulator;

        public static readonly List<string> Log = new List<string>();
        public static string ActiveScene { get; private set; } = string.Empty;
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static GameObject Prefab(string name, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            go.asset = true;
            roots.Remove(go);
            return go;
        }

        public static void Reset()
        {
            foreach (GameObject root in roots)
            {
                // Objects are only flagged as destroyed here, including those kept across scene
                // loads, and no OnDisable or OnDestroy is sent, whereas unloading a scene in Unity
                // sends OnDestroy to its scripts.
                MarkDestroyed(root);
            }
            roots.Clear();
            Changed();
            tags.Clear();
            pending.Clear();
            calls.Clear();
            routines.Clear();
            destroyQueue.Clear();
            sceneToLoad = null;
            fixedAccumulator = 0f;
            building = 0;
            ActiveScene = string.Empty;
            QuitRequested = false;
            Log.Clear();
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Reset();
            Random.InitState(1);
            Physics.Reset();
            AppLovin.Reset();
            Facebook.Unity.FB.Reset();
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        public static void Load(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
            FlushSceneLoad();
            FlushDestroys();
        }

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            sceneToLoad = name;
        }

        static void FlushSceneLoad()
        {
            if (sceneToLoad == null)
            {
                return;
            }
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject root in new List<GameObject>(roots))
            {
                if (!root.persistent)
                {
                    DestroyNow(root);
                }
            }
            ActiveScene = name;
            Build(scenes[name]);
        }

        internal static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                while (pending.Count > 0)
                {
                    List<Component> batch = new List<Component>(pending);
                    pending.Clear();
                    foreach (Component c in batch)
                    {
                        if (!c.destroyed && c.owner.IsLive && c.owner.activeInHierarchy)
                        {
                            Awaken(c);
                        }
                    }
                }
            }
        }

        public static void Frame()
        {
            Time.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 0.0001f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Step();
                Time.inFixedStep = false;
            }
            RunStarts();
            Broadcast("Update");
            RunCalls();
            RunCoroutines();
            Broadcast("LateUpdate");
            FlushDestroys();
            // A LoadScene request made during this frame completes here, after LateUpdate: the old
            // scene's objects are destroyed, the new scene's build runs, and its objects are
            // awoken now and get Start in the next Frame. Unity completes LoadScene during the
            // next frame instead.
            FlushSceneLoad();
            FlushDestroys();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds * 60f);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        public static void Press(KeyCode key)
        {
            Input.Press(key);
        }

        public static void Release(KeyCode key)
        {
            Input.Release(key);
        }

        public static void Touch(Vector2 position, TouchPhase phase)
        {
            Input.SetTouch(position, phase);
        }

        internal static void Write(string line)
        {
            Log.Add(line);
            Console.Error.WriteLine(line);
        }

        /// <summary>
        /// Marks the hierarchy changed: an object created, destroyed, moved in the hierarchy,
        /// activated or given a component.
        /// </summary>
        internal static void Changed()
        {
            version++;
        }

        static void Refresh()
        {
            if (cachedVersion == version)
            {
                return;
            }
            activeCache = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                CollectActive(root, activeCache);
            }
            behaviourCache = new List<MonoBehaviour>();
            colliderCache = new List<Collider>();
            foreach (GameObject go in activeCache)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        behaviourCache.Add(mb);
                    }
                    else if (c is Collider col)
                    {
                        colliderCache.Add(col);
                    }
                }
            }
            cachedVersion = version;
        }

        /// <summary>
        /// The active objects in hierarchy order; the list is shared until the hierarchy changes.
        /// </summary>
        internal static List<GameObject> ActiveObjects()
        {
            Refresh();
            return activeCache;
        }

        internal static List<Collider> ActiveColliders()
        {
            Refresh();
            return colliderCache;
        }

        static void CollectActive(GameObject go, List<GameObject> found)
        {
            if (!go.activeSelfFlag || go.destroyed)
            {
                return;
            }
            found.Add(go);
            foreach (Transform child in go.transform.children)
            {
                CollectActive(child.gameObject, found);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            Refresh();
            return behaviourCache;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && mb.enabled && !mb.destroyed && mb.owner.activeInHierarchy)
                {
                    Call(mb, message);
                }
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && mb.awoken && mb.enabled && !mb.destroyed && mb.owner.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        internal static void Created(GameObject go)
        {
            roots.Add(go);
            Changed();
        }

        internal static void Retag(GameObject go, string oldTag, string newTag)
        {
            if (tags.TryGetValue(oldTag, out List<GameObject> old))
            {
                old.Remove(go);
            }
            if (!tags.TryGetValue(newTag, out List<GameObject> list))
            {
                tags[newTag] = list = new List<GameObject>();
            }
            list.Add(go);
        }

        internal static GameObject[] Tagged(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            // A tag that no object carries gives an empty array, while Unity's
            // FindGameObjectsWithTag throws for a tag missing from the project's tag list.
            if (tags.TryGetValue(tag, out List<GameObject> list))
            {
                foreach (GameObject go in list)
                {
                    if (go.IsLive && go.activeInHierarchy)
                    {
                        found.Add(go);
                    }
                }
            }
            return found.ToArray();
        }

        internal static void Added(Component c)
        {
            if (building > 0)
            {
                pending.Add(c);
            }
            else if (c.owner.IsLive && c.owner.activeInHierarchy)
            {
                Awaken(c);
            }
        }

        static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.awoken)
            {
                return;
            }
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed && b.owner.activeInHierarchy)
            {
                Call(b, "OnEnable");
            }
        }

        internal static void Activated(GameObject go)
        {
            if (building > 0)
            {
                pending.AddRange(go.GetComponentsInChildren<Component>());
                return;
            }
            foreach (Component c in go.GetComponentsInChildren<Component>())
            {
                if (c is Behaviour b && !b.destroyed && b.owner.activeInHierarchy)
                {
                    if (!b.awoken)
                    {
                        Awaken(b);
                    }
                    else if (b.enabled)
                    {
                        Call(b, "OnEnable");
                    }
                }
            }
        }

        internal static void Deactivating(GameObject go)
        {
            if (building > 0)
            {
                return;
            }
            foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>())
            {
                if (b.awoken && b.enabled)
                {
                    Call(b, "OnDisable");
                }
                if (b is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                }
            }
        }

        static MethodInfo FindMethod(Type type, string name, Type argument)
        {
            if (methods.TryGetValue((type, name, argument), out MethodInfo found))
            {
                return found;
            }
            Type[] parameters = argument == null ? Type.EmptyTypes : new[] { argument };
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
            }
            methods[(type, name, argument)] = found;
            return found;
        }

        internal static void Call(Behaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, null);
            if (m != null)
            {
                object result = Invoke(b, m, null);
                if (result is IEnumerator routine && b is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine);
                }
            }
        }

        static object Invoke(Behaviour b, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + b.GetType().Name + "." + m.Name + " " + e.InnerException.StackTrace?.Split('\n')[0].Trim());
                return null;
            }
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed)
                {
                    continue;
                }
                MethodInfo m = value == null ? FindMethod(mb.GetType(), name, null) : null;
                Type t = value?.GetType();
                while (m == null && t != null)
                {
                    m = FindMethod(mb.GetType(), name, t);
                    t = t.BaseType;
                }
                if (m == null)
                {
                    m = FindMethod(mb.GetType(), name, null);
                }
                if (m != null)
                {
                    received = true;
                    Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            return received;
        }

        internal static void Schedule(Object owner, string name, float delay, Action action)
        {
            calls.Add(new ScheduledCall(Time.time + delay, owner, name, action));
        }

        internal static void Unschedule(Object owner, string name)
        {
            calls.RemoveAll(c => ReferenceEquals(c.owner, owner) && (name == null || c.name == name));
        }

        static void RunCalls()
        {
            while (true)
            {
                ScheduledCall next = null;
                foreach (ScheduledCall c in calls)
                {
                    if (c.due <= Time.time && (next == null || c.due < next.due))
                    {
                        next = c;
                    }
                }
                if (next == null)
                {
                    return;
                }
                calls.Remove(next);
                if (ReferenceEquals(next.owner, null) || !next.owner.destroyed)
                {
                    next.action();
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(co => co.owner == owner);
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + " in a coroutine of " + co.owner.GetType().Name);
                more = false;
            }
            if (!more)
            {
                routines.Remove(co);
                return;
            }
            co.resumeFrame = Time.frameCount + 1;
            // Only WaitForSeconds delays a resume past the next frame. Null, WaitForEndOfFrame,
            // WaitForFixedUpdate or a nested Coroutine all resume in the next frame's
            // RunCoroutines, after Update, whereas Unity waits for the end of the frame, the next
            // fixed step or the nested coroutine's end.
            co.resumeTime = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (!routines.Contains(co))
                {
                    continue;
                }
                if (!co.owner || !co.owner.owner.activeInHierarchy)
                {
                    routines.Remove(co);
                }
                else if (Time.frameCount >= co.resumeFrame && Time.time >= co.resumeTime)
                {
                    Advance(co);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (delay > 0f)
            {
                Schedule(null, null, delay, () => destroyQueue.Add(obj));
            }
            else
            {
                destroyQueue.Add(obj);
            }
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            Changed();
            if (obj is GameObject go)
            {
                if (go.IsLive && go.activeInHierarchy)
                {
                    Deactivating(go);
                }
                DestroyTree(go);
                if (go.transform.parentTransform != null)
                {
                    go.transform.parentTransform.children.Remove(go.transform);
                }
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.owner.activeInHierarchy)
                {
                    Call(b, "OnDisable");
                }
                if (c is Behaviour d && d.awoken)
                {
                    Call(d, "OnDestroy");
                }
                c.owner.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                if (c is Behaviour b && b.awoken)
                {
                    Call(b, "OnDestroy");
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            if (tags.TryGetValue(go.tag, out List<GameObject> list))
            {
                list.Remove(go);
            }
        }
    }
}
