// Stand-in for the Unity player loop: the host surface (register scenes, load one, run frames at a fixed delta time)
// that the player stand-in and the tests drive, and the frame order of Unity's messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static bool building;
        // Bumped by every change of which objects and components are live, so that physics can keep its list.
        internal static int version;
        internal static int frame;
        internal static int activeScene = -1, pendingScene = -1;
        static readonly List<Object> toDestroy = new List<Object>();
        static float fixedAccumulator;
        static readonly Dictionary<(Type, string), (MethodInfo method, int parameters)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();

        /// <summary>The frame time the host runs at (50 frames a second).</summary>
        public static float frameTime = 0.02f;
        /// <summary>Set by Application.Quit: the host's run ends.</summary>
        public static bool quitRequested;

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Forgets scenes, objects, time, input and preferences: a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); scenes.Clear(); toDestroy.Clear();
            activeScene = pendingScene = -1; frame = 0; behavioursVersion = -1; fixedAccumulator = 0; quitRequested = false;
            Time.time = 0; Time.timeScale = 1; Input.Reset(); PlayerPrefs.DeleteAll(); Physics.Reset(); LeanTween.Reset();
            Cursor.lockState = CursorLockMode.None; Cursor.visible = true;
        }

        /// <summary>Loads a registered scene now, as the player does at start.</summary>
        public static void LoadScene(string name) { SceneManager.LoadScene(name); ApplyPendingLoad(); }
        public static void LoadScene(int index) { SceneManager.LoadScene(index); ApplyPendingLoad(); }

        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : "";

        /// <summary>Builds objects as a scene holds them: their Awake and OnEnable run once all are built.</summary>
        internal static void Build(Action build)
        {
            int first = objects.Count;
            building = true;
            try { build(); } finally { building = false; }
            foreach (GameObject g in objects.Skip(first).ToList())
                if (g.transform.parent == null && g.activeInHierarchy) g.Activate();
        }

        static void ApplyPendingLoad()
        {
            if (pendingScene < 0) return;
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList()) DestroyNow(g);
            activeScene = index;
            Build(scenes[index].build);
        }

        /// <summary>Runs one frame: FixedUpdate and physics, triggers, Update, coroutines and Invoke, tweens,
        /// LateUpdate, mouse messages; then Destroy and scene loads take effect.</summary>
        public static void Step()
        {
            frame++;
            Time.unscaledDeltaTime = frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                StartPending();
                ForEachRunning("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            Physics.UpdateTriggers();
            StartPending();
            ForEachRunning("Update");
            foreach (MonoBehaviour m in AllBehaviours().OfType<MonoBehaviour>().Where(m => m.coroutines.Count > 0).ToList()) RunCoroutines(m);
            foreach (MonoBehaviour m in AllBehaviours().OfType<MonoBehaviour>().Where(m => m.invokes.Count > 0).ToList()) RunInvokes(m);
            LeanTween.Update();
            ForEachRunning("LateUpdate");
            Physics.UpdateMouse();

            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            ApplyPendingLoad();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f && !quitRequested; t += frameTime) Step();
        }

        static List<Behaviour> behaviours = new List<Behaviour>();
        static int behavioursVersion = -1;

        static IEnumerable<Behaviour> AllBehaviours()
        {
            if (behavioursVersion != version)
            {
                behaviours = objects.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<Behaviour>().Where(b => !b.destroyed).ToList();
                behavioursVersion = version;
            }
            return behaviours.Where(b => !b.destroyed);
        }

        static IEnumerable<Behaviour> Running() =>
            AllBehaviours().Where(b => b.enabledValue && b.gameObject.activeInHierarchy);

        static void StartPending()
        {
            foreach (Behaviour b in Running().Where(b => !b.started).ToList())
            {
                if (b.destroyed || !b.isActiveAndEnabled) continue;
                b.started = true;
                Send(b, "Start");
            }
        }

        static void ForEachRunning(string message)
        {
            foreach (Behaviour b in Running().ToList())
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, message);
        }

        static void RunCoroutines(MonoBehaviour m)
        {
            foreach (Coroutine c in m.coroutines.ToList())
            {
                if (c.done || m.destroyed || !m.gameObject.activeInHierarchy) continue;
                if (c.steppedFrame == frame) continue;
                if (c.waitFor is WaitForSeconds && Time.time < c.resumeAt) continue;
                if (c.waitFor is AsyncOperation op && !op.isDone) continue;
                if (c.waitFor is Coroutine inner && !inner.done) continue;
                Step(c);
            }
            m.coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes(MonoBehaviour m)
        {
            foreach (var inv in m.invokes.Where(i => Time.time >= i.at).ToList())
            {
                m.invokes.Remove(inv);
                if (!m.destroyed) Send(m, inv.method);
            }
        }

        // Runs a coroutine to its next yield.
        internal static void Step(Coroutine c)
        {
            c.steppedFrame = frame;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }

        internal static void Send(Component target, string message, object arg = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out var found))
            {
                MethodInfo method = null;
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == message && mi.GetParameters().Length <= 1);
                methods[(type, message)] = found = (method, method?.GetParameters().Length ?? 0);
            }
            if (found.method == null) return;
            try
            {
                object result = found.method.Invoke(target, found.parameters == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && target is MonoBehaviour m) m.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // Sends a message to every behaviour on the object.
        internal static void SendToObject(GameObject go, string message, object arg = null)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                if (!b.destroyed && b.isActiveAndEnabled) Send(b, message, arg);
        }

        internal static void DestroyLater(Object o)
        {
            if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            version++;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) go.Deactivate();
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                go.transform.parentValue?.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                // Destroying a component sends it OnDisable but no OnDestroy here, while Unity
                // also calls OnDestroy on a destroyed behaviour whose object had been active.
                if (c is Behaviour b && b.enabledValue && b.awoken && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                if (c is MonoBehaviour m) m.StopAllCoroutines();
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }
    }
}
