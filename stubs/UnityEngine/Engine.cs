// Stand-in for the Unity player loop (not a Unity API): scenes, the frame loop, script lifecycle, coroutines, destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host drives the game through this: register scene builders, run frames, reset between tests.
    /// </summary>
    public static class Engine
    {
        public static Action<string> Log = Console.WriteLine;
        public static bool QuitRequested;

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;
        internal static double now;
        internal static string activeScene = "";
        internal static int defer;
        internal static event Action Resetting;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Action<float>> ticks = new List<Action<float>>();
        static readonly List<KeyValuePair<int, Action>> laterActions = new List<KeyValuePair<int, Action>>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Component> doomedComponents = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingAsync;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>One frame at 60 fps.</summary>
        public static void Frame()
        {
            frameCount++;
            // Every frame advances exactly 1/60 s of game time, unlike Unity, which measures the
            // real time elapsed since the last frame.
            Time.deltaTime = 1f / 60f;
            now += 1.0 / 60.0;
            Time.time = (float)now;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
            else if (pendingAsync != null && pendingAsync.allowSceneActivation && pendingAsync.requestFrame < frameCount)
            {
                AsyncOperation op = pendingAsync;
                pendingAsync = null;
                LoadNow(op.sceneName);
                op.isDone = true;
                op.progress = 1f;
            }
            PointerInput.Process();
            List<MonoBehaviour> scripts = AllScripts();
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.live && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            // This loop calls only Start and Update on scripts, while Unity's player loop also
            // calls FixedUpdate and LateUpdate.
            foreach (MonoBehaviour mb in AllScripts())
            {
                if (mb.live && mb.started && !mb.destroyed)
                {
                    Call(mb, "Update");
                }
            }
            ResumeCoroutines();
            foreach (Action<float> tick in ticks.ToArray())
            {
                Guard(() => tick(Time.deltaTime));
            }
            foreach (KeyValuePair<int, Action> later in laterActions.ToArray())
            {
                if (later.Key <= frameCount)
                {
                    laterActions.Remove(later);
                    Guard(later.Value);
                }
            }
            RemoveDestroyed();
            Input.EndFrame();
        }

        /// <summary>Frame() repeated round(seconds * 60) times.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds * 60);
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        /// <summary>For tests: everything goes, scene builders stay; PlayerPrefs are read again from persistentDataPath.</summary>
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (Transform root in roots)
            {
                foreach (GameObject go in Subtree(root.gameObject, false))
                {
                    MarkDestroyed(go);
                }
            }
            roots.Clear();
            coroutines.Clear();
            laterActions.Clear();
            doomed.Clear();
            doomedComponents.Clear();
            pendingScene = null;
            pendingAsync = null;
            activeScene = "";
            frameCount = 0;
            now = 0;
            Time.time = 0;
            Input.Clear();
            PointerInput.Clear();
            PlayerPrefs.Reload();
            QuitRequested = false;
        }

        /// <summary>Pointer down (PointerUp: up) straight to the object (handlers found on it or its parents), no raycast.</summary>
        public static void PointerDown(GameObject go) { PointerInput.Press(go, true); }

        public static void PointerUp(GameObject go) { PointerInput.Press(go, false); }

        internal static void OnFrame(Action<float> tick) { ticks.Add(tick); }

        internal static void Later(Action action, int frames = 1) { laterActions.Add(new KeyValuePair<int, Action>(frameCount + Math.Max(1, frames), action)); }

        internal static void RequestLoad(string name) { pendingScene = name; }

        internal static AsyncOperation RequestLoadAsync(string name)
        {
            pendingAsync = new AsyncOperation { sceneName = name, requestFrame = frameCount };
            return pendingAsync;
        }

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Log("scene " + name + " is not registered");
                return;
            }
            foreach (Transform root in roots.ToArray())
            {
                if (!root.gameObject.keepOnLoad)
                {
                    DestroyObject(root.gameObject, true);
                }
            }
            activeScene = name;
            Log("scene " + name);
            defer++;
            try
            {
                build();
            }
            finally
            {
                defer--;
            }
            if (defer == 0)
            {
                Wake(null);
            }
        }

        /// <summary>After a builder or an Instantiate: Awake for every active script not yet awake (hierarchy order), then OnEnable.</summary>
        internal static void Wake(Transform root)
        {
            List<GameObject> objects = root == null ? AllObjects() : Subtree(root.gameObject, false);
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed && !mb.awoken && go.activeInHierarchy)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake");
                    }
                }
            }
            // All Awake calls finish before any OnEnable, unlike Unity, which calls each script's
            // OnEnable right after its own Awake.
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && !mb.live && mb.enabledFlag && go.activeInHierarchy)
                    {
                        mb.live = true;
                        Call(mb, "OnEnable");
                    }
                }
            }
        }

        /// <summary>A component was added: on an active object outside a builder it wakes at once.</summary>
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && defer == 0 && mb.gameObject.activeInHierarchy)
            {
                Activate(mb);
            }
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.destroyed && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (!mb.destroyed && !mb.live && mb.enabledFlag && mb.gameObject.activeInHierarchy)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
        }

        /// <summary>The object's active-in-hierarchy state flipped: wake or disable the scripts below it.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (nowActive && defer > 0)
            {
                return;
            }
            foreach (GameObject g in Subtree(go, true))
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        if (nowActive)
                        {
                            Activate(mb);
                        }
                        else
                        {
                            Deactivate(mb);
                            StopCoroutines(mb);
                        }
                    }
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.enabledFlag)
            {
                Deactivate(mb);
            }
            else if (defer == 0 && mb.awoken && mb.gameObject.activeInHierarchy)
            {
                Activate(mb);
            }
        }

        /// <summary>The object and its children compare == null from now on; immediate ones leave the tree now, others at the end of the frame.</summary>
        internal static void DestroyObject(GameObject go, bool immediate)
        {
            if (ReferenceEquals(go, null) || go.destroyed)
            {
                return;
            }
            List<GameObject> all = Subtree(go, false);
            // Only OnDisable runs on the scripts being destroyed here; Unity also calls OnDestroy
            // on them.
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Deactivate(mb);
                    }
                }
            }
            foreach (GameObject g in all)
            {
                MarkDestroyed(g);
            }
            if (immediate)
            {
                Detach(go);
            }
            else
            {
                doomed.Add(go);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            // Destroying a Transform is silently ignored here; Unity refuses it too but logs an
            // error.
            if (ReferenceEquals(c, null) || c.destroyed || c is Transform)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb);
                StopCoroutines(mb);
            }
            c.destroyed = true;
            doomedComponents.Add(c);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                }
            }
        }

        static void Detach(GameObject go)
        {
            Transform t = go.transformComp;
            if (t.parentT != null)
            {
                t.parentT.children.Remove(t);
            }
            else
            {
                roots.Remove(t);
            }
        }

        static void RemoveDestroyed()
        {
            foreach (GameObject go in doomed)
            {
                Detach(go);
            }
            doomed.Clear();
            foreach (Component c in doomedComponents)
            {
                c.gameObject.components.Remove(c);
            }
            doomedComponents.Clear();
            coroutines.RemoveAll(co => co.done);
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == (object)mb)
                {
                    co.done = true;
                }
            }
        }

        static void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.stepFrame == frameCount)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                bool ready = co.waitFor == null ? now + 1e-9 >= co.resumeAt
                    : co.waitFor is Coroutine other ? other.done
                    : ((AsyncOperation)co.waitFor).isDone;
                if (ready)
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        /// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
        internal static void Step(Coroutine co)
        {
            co.stepFrame = frameCount;
            co.waitFor = null;
            co.resumeAt = 0;
            bool more = false;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            if (!more)
            {
                co.done = true;
                return;
            }
            object y = co.routine.Current;
            // Every yield other than WaitForSeconds, a Coroutine or an AsyncOperation waits
            // exactly one frame, whereas Unity honours CustomYieldInstruction conditions and
            // resumes WaitForEndOfFrame later in the same frame.
            if (y is WaitForSeconds w)
            {
                // The wait is measured on the fixed 1/60 s clock with no time scaling, unlike
                // Unity, where WaitForSeconds runs on scaled time.
                co.resumeAt = now + w.seconds;
            }
            else if (y is Coroutine || y is AsyncOperation)
            {
                co.waitFor = y;
            }
        }

        /// <summary>Calls a lifecycle method (public or private, declared anywhere below MonoBehaviour) if the script has one.</summary>
        internal static object Call(MonoBehaviour mb, string method)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, method)] = m;
            }
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Script errors are logged and the frame goes on, as in Unity.</summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void LogException(Exception e) { Log("Exception: " + e); }

        /// <summary>Every live object, depth first, roots in creation order.</summary>
        internal static List<GameObject> AllObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (Transform root in roots)
            {
                AddTree(root, false, list);
            }
            return list;
        }

        /// <summary>The object and its descendants; activeOnly walks only children whose activeSelf is set.</summary>
        internal static List<GameObject> Subtree(GameObject go, bool activeOnly)
        {
            List<GameObject> list = new List<GameObject>();
            AddTree(go.transformComp, activeOnly, list);
            return list;
        }

        static void AddTree(Transform t, bool activeOnly, List<GameObject> list)
        {
            if (t.gameObject.destroyed)
            {
                return;
            }
            list.Add(t.gameObject);
            foreach (Transform c in t.children)
            {
                if (!activeOnly || c.gameObject.activeSelfFlag)
                {
                    AddTree(c, activeOnly, list);
                }
            }
        }

        static List<MonoBehaviour> AllScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }
    }
}
