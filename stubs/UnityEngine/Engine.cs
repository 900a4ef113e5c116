// The frame loop that the host (tests, example) drives. Unity has no such class: the engine runs the loop
// itself; this stand-in-only class does that part. It also keeps the scene (every object in it), the
// pending Invoke calls, coroutines and destroys, and calls the scripts' messages the way Unity does:
// by name, any access level, only the most-derived declaration.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private sealed class InvokeCall
        {
            public MonoBehaviour script;
            public string method;
            public double due;
        }

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;
        internal static bool inFrame;
        private static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        private static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        private const double Epsilon = 1e-4;

        // Exceptions thrown by scripts during messages, invokes and coroutines. Unity logs them and goes
        // on; so does this loop (it also prints them to standard error).
        public static readonly List<Exception> Errors = new List<Exception>();

        // Raised by Reset, for the other stand-ins' own static state.
        internal static event Action Resetting;

        // One frame: Start for scripts not yet started, FixedUpdate, the physics step, Update, due Invoke
        // calls, coroutines, LateUpdate, then the destroys that are due and a scene load asked for.
        public static void Frame()
        {
            inFrame = true;
            try
            {
                Step();
            }
            finally
            {
                inFrame = false;
            }
        }

        private static void Step()
        {
            frameCount++;
            Time.Advance();
            RunStarts();
            if (Time.timeScale > 0f)
            {
                RunMessage("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            RunMessage("Update");
            RunInvokes();
            RunCoroutines();
            RunMessage("LateUpdate");
            RunDestroys();
            SceneManager.LoadPending();
            Input.EndFrame();
        }

        // Frames (of 0.02 s each, unscaled) until that much time has passed.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / 0.02 - 1e-3);
            for (int i = 0; i < frames; i++) Frame();
        }

        // Drops every object (DontDestroyOnLoad ones too) without messages, and clears the scene name and
        // the sceneLoaded handlers, time, input, the PlayerPrefs held in memory (re-read from the file at
        // next use), the prefab cache, the physics layer settings and Errors. Tests call it first.
        public static void Reset()
        {
            foreach (GameObject go in sceneObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            sceneObjects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Errors.Clear();
            frameCount = 0;
            Time.Reset();
            Input.Reset();
            Cursor.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Physics2D.Reset();
            SceneManager.Reset();
            if (Resetting != null) Resetting();
        }

        // Calls that message (Unity message rules) on every enabled script of every active scene object.
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour script in Scripts(false))
                if (IsRunning(script)) Send(script, message, args);
        }

        internal static void Error(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        // ---- messages ----

        // The method of that name declared by the most-derived type that declares one (any access level):
        // the overload taking argumentCount parameters, else the parameterless one.
        internal static MethodInfo FindMessage(Type type, string name, int argumentCount)
        {
            MethodInfo found;
            if (messageCache.TryGetValue((type, name + "/" + argumentCount), out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool declared = false;
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    declared = true;
                    int count = m.GetParameters().Length;
                    if (count == argumentCount) { found = m; break; }
                    if (count == 0) found = m;
                }
                if (declared) break;
            }
            messageCache[(type, name + "/" + argumentCount)] = found;
            return found;
        }

        // Calls the message on the script if its class has it (with the arguments, or with none when the
        // method takes none). A message that returns IEnumerator is started as a coroutine.
        internal static void Send(MonoBehaviour script, string name, params object[] args)
        {
            int argumentCount = args == null ? 0 : args.Length;
            MethodInfo method = FindMessage(script.GetType(), name, argumentCount);
            if (method == null) return;
            object[] pass = method.GetParameters().Length == 0 ? null : args;
            try
            {
                object result = method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, pass, null);
                IEnumerator routine = result as IEnumerator;
                if (routine != null) script.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Error(e);
            }
        }

        // ---- scene and lifecycle ----

        internal static void EnterScene(GameObject go)
        {
            go.inScene = true;
            sceneObjects.Add(go);
        }

        // Puts a built hierarchy (a copy of a prefab or object) into the scene and wakes its active part.
        internal static void EnterScene(Transform root, bool wake)
        {
            AddTree(root);
            if (wake && root.go.activeInHierarchy) Activate(root.go);
        }

        private static void AddTree(Transform t)
        {
            EnterScene(t.go);
            foreach (Transform child in t.children) AddTree(child);
        }

        // Awake, then OnEnable when the script is enabled.
        internal static void Awaken(MonoBehaviour script)
        {
            script.awoken = true;
            Send(script, "Awake");
            if (!script.destroyed && script.enabled && !script.onEnableDone && script.go.activeInHierarchy)
            {
                script.onEnableDone = true;
                Send(script, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (nowActive) Activate(go);
            else Deactivate(go);
        }

        private static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) return;
                MonoBehaviour script = c as MonoBehaviour;
                if ((object)script == null || script.destroyed) continue;
                if (!script.awoken) Awaken(script);
                else if (script.enabled && !script.onEnableDone)
                {
                    script.onEnableDone = true;
                    Send(script, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.activeSelf && !child.go.destroyed) Activate(child.go);
        }

        // OnDisable; the scripts' coroutines and pending invokes stop.
        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour script = c as MonoBehaviour;
                if ((object)script == null || script.destroyed) continue;
                StopScript(script);
                if (script.onEnableDone)
                {
                    script.onEnableDone = false;
                    Send(script, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.activeSelf && !child.go.destroyed) Deactivate(child.go);
        }

        internal static void EnabledChanged(MonoBehaviour script)
        {
            if (!script.go.inScene || script.destroyed || !script.awoken || !script.go.activeInHierarchy) return;
            if (script.enabled && !script.onEnableDone)
            {
                script.onEnableDone = true;
                Send(script, "OnEnable");
            }
            else if (!script.enabled && script.onEnableDone)
            {
                script.onEnableDone = false;
                Send(script, "OnDisable");
            }
        }

        private static void StopScript(MonoBehaviour script)
        {
            CancelInvokes(script, null);
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)script) c.Stop();
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                if (go.inScene && go.activeInHierarchy) Deactivate(go);
                SendOnDestroy(go.transform);
                Transform parent = go.transform.parentTransform;
                if (parent != null) parent.children.Remove(go.transform);
                go.transform.parentTransform = null;
                MarkDestroyed(go.transform);
                return;
            }
            if (obj is Transform) return;
            Component component = obj as Component;
            if ((object)component != null)
            {
                MonoBehaviour script = component as MonoBehaviour;
                if ((object)script != null)
                {
                    StopScript(script);
                    if (script.onEnableDone)
                    {
                        script.onEnableDone = false;
                        Send(script, "OnDisable");
                    }
                    if (script.awoken) Send(script, "OnDestroy");
                }
                component.destroyed = true;
                component.go.components.Remove(component);
                return;
            }
            obj.destroyed = true;
        }

        private static void SendOnDestroy(Transform t)
        {
            foreach (Component c in t.go.components.ToArray())
            {
                MonoBehaviour script = c as MonoBehaviour;
                if ((object)script != null && !script.destroyed)
                {
                    StopScript(script);
                    if (script.awoken) Send(script, "OnDestroy");
                }
            }
            foreach (Transform child in t.children.ToArray()) SendOnDestroy(child);
        }

        private static void MarkDestroyed(Transform t)
        {
            t.go.destroyed = true;
            foreach (Component c in t.go.components) c.destroyed = true;
            foreach (Transform child in t.children) MarkDestroyed(child);
        }

        internal static void RemoveDestroyed()
        {
            sceneObjects.RemoveAll(go => go.destroyed);
            coroutines.RemoveAll(c => c.finished || c.owner.destroyed);
        }

        // ---- invoke ----

        internal static void AddInvoke(MonoBehaviour script, string method, float time)
        {
            invokes.Add(new InvokeCall { script = script, method = method, due = Time.now + time });
        }

        internal static void CancelInvokes(MonoBehaviour script, string method)
        {
            invokes.RemoveAll(i => i.script == (object)script && (method == null || i.method == method));
        }

        // ---- the frame's steps ----

        // Scripts on active scene objects (enabled ones, and started ones when started is true).
        private static List<MonoBehaviour> Scripts(bool startedOnly)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    MonoBehaviour script = c as MonoBehaviour;
                    if ((object)script != null && !script.destroyed && script.enabled && (!startedOnly || script.started))
                        list.Add(script);
                }
            }
            return list;
        }

        private static bool IsRunning(MonoBehaviour script)
        {
            return !script.destroyed && script.enabled && script.go.activeInHierarchy;
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour script in Scripts(false))
                {
                    if (script.started || !script.awoken || !IsRunning(script)) continue;
                    script.started = true;
                    any = true;
                    Send(script, "Start");
                }
                if (!any) return;
            }
        }

        private static void RunMessage(string name)
        {
            foreach (MonoBehaviour script in Scripts(true))
                if (IsRunning(script)) Send(script, name);
        }

        private static void RunInvokes()
        {
            List<InvokeCall> due = invokes.FindAll(i => i.due <= Time.now + Epsilon);
            if (due.Count == 0) return;
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (InvokeCall call in due)
            {
                if (!invokes.Remove(call)) continue; // cancelled by an earlier call
                if (call.script.destroyed) continue;
                if (FindMessage(call.script.GetType(), call.method, 0) == null)
                {
                    Error(new MissingMethodException("Trying to Invoke method: " + call.script.GetType().Name + "." + call.method + " couldn't be called."));
                    continue;
                }
                Send(call.script, call.method);
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed) c.Stop();
                else if (c.Due) c.Step();
            }
            coroutines.RemoveAll(c => c.finished);
        }

        private static void RunDestroys()
        {
            List<KeyValuePair<Object, double>> due = destroys.FindAll(d => d.Value <= Time.now + Epsilon);
            if (due.Count == 0) return;
            destroys.RemoveAll(d => d.Value <= Time.now + Epsilon);
            foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
            RemoveDestroyed();
        }
    }
}
