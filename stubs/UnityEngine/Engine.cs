// Stand-in for Unity's player loop: script lifecycle, time, coroutines, Invoke, Destroy, scenes and touch
// input. Not the real engine. The Host class at the end is not Unity's: it is how the example and the
// tests play the host's part (register scene builders, run frames, press UI, touch the screen, pause, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame }
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal Wait m_Wait;
        internal double m_WakeTime;
        internal long m_Frame;
        internal bool m_Done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Stack.Push(routine); }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.s_Time; } }
        /// <summary>
        /// Always returns the fixed 0.02 step. In Unity, deltaTime is the measured length of the
        /// last frame, or fixedDeltaTime when read inside FixedUpdate.
        /// </summary>
        public static float deltaTime { get { return Engine.Step; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        internal int fingerId;
        public Vector2 position;
        internal Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>
    /// Only Escape is defined here, unlike Unity's KeyCode, which covers every key and mouse or
    /// joystick button.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        public static int touchCount { get { return Engine.s_Touches.Count; } }
        public static Touch GetTouch(int index) { return Engine.s_Touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return Engine.s_KeysDown.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// This is a fixed 1080 by 1920 size, unlike Unity, which reports the actual screen or
        /// window size in pixels.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    static class Engine
    {
        internal const float Step = 0.02f;
        internal static double s_Time;
        internal static long s_Frame;
        internal static bool s_Building;
        internal static List<Touch> s_Touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        internal static readonly List<string> s_Errors = new List<string>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<Object> s_ToDestroy = new List<Object>();
        static string s_PendingScene;
        static AsyncOperation s_Loading;
        static string s_LoadingScene;

        class InvokeEntry { public MonoBehaviour mb; public string name; public double time; public float repeat; }

        internal static IEnumerable<GameObject> Roots { get { return s_Roots; } }

        internal static void AddRoot(GameObject go) { go.m_InScene = true; s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { go.m_InScene = false; s_Roots.Remove(go); }
        internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }

        internal static void Report(Exception e)
        {
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            s_Errors.Add(e.ToString());
            Console.Error.WriteLine("Exception: " + e);
        }

        static bool Call(Action a)
        {
            try { a(); return true; }
            catch (Exception e) { Report(e); return false; }
        }

        // ---- lifecycle ----
        internal static void Activate(MonoBehaviour mb)
        {
            if (s_Building || mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                mb.m_Update = Messages.Bind(mb, "Update");
                mb.m_FixedUpdate = Messages.Bind(mb, "FixedUpdate");
                mb.m_LateUpdate = Messages.Bind(mb, "LateUpdate");
                Messages.Send(mb, "Awake");
            }
            if (mb.enabled && !mb.m_OnEnabled && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnabled = true;
                Messages.Send(mb, "OnEnable");
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            if (s_Building) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour) Activate((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (go.activeInHierarchy && child.gameObject.m_ActiveSelf) ActivateTree(child.gameObject);
            }
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null) continue;
                StopCoroutines(mb);
                if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Messages.Send(mb, "OnDisable"); }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf) DeactivateTree(child.gameObject);
            }
        }

        internal static void OnHierarchyActiveChanged(GameObject go, bool was)
        {
            if (s_Building || was == go.activeInHierarchy) return;
            if (was) DeactivateTree(go); else ActivateTree(go);
        }

        internal static void OnEnabledChanged(MonoBehaviour mb)
        {
            if (s_Building || !mb.m_Awoken || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled && !mb.m_OnEnabled) { mb.m_OnEnabled = true; Messages.Send(mb, "OnEnable"); }
            else if (!mb.enabled && mb.m_OnEnabled) { mb.m_OnEnabled = false; Messages.Send(mb, "OnDisable"); }
        }

        static bool Live(MonoBehaviour mb) { return !mb.m_Destroyed && !mb.m_GameObject.m_PendingDestroy && mb.isActiveAndEnabled; }

        static void ForEachLive(Func<MonoBehaviour, Action> message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started || !Live(mb)) continue;
                Action a = message(mb);
                if (a != null) Call(a);
            }
        }

        static void RunStarts()
        {
            for (bool started = true; started; )
            {
                started = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !mb.m_Awoken || !Live(mb)) continue;
                    mb.m_Started = started = true;
                    var m = Messages.Find(mb.GetType(), "Start");
                    if (m == null) continue;
                    object result = null;
                    if (Call(() => result = m.Invoke(mb, null)) && result is IEnumerator) StartCoroutine(mb, (IEnumerator)result);
                }
            }
        }

        // ---- destroy ----
        /// <summary>Destroys the object at the end of the frame.</summary>
        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            if (go != null) go.m_PendingDestroy = true;
            s_ToDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            foreach (Object obj in s_ToDestroy.ToArray())
            {
                s_ToDestroy.Remove(obj);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) DeactivateTree(go);
                DestroyTree(go);
                Transform parent = go.transform.m_Parent;
                if (parent != null) parent.m_Children.Remove(go.transform); else RemoveRoot(go);
                return;
            }
            var c = (Component)obj;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb);
                if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Messages.Send(mb, "OnDisable"); }
                if (mb.m_Awoken) Messages.Send(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
            c.gameObject.m_Components.Remove(c);
        }

        static void DestroyTree(GameObject go, bool messages = true)
        {
            foreach (Component c in go.m_Components)
            {
                var mb = c as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb);
                    s_Invokes.RemoveAll(i => i.mb == mb);
                    if (messages && mb.m_Awoken) Messages.Send(mb, "OnDestroy");
                    s_Behaviours.Remove(mb);
                }
                c.m_Destroyed = true;
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject, messages);
            go.m_Destroyed = true;
        }

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { mb = mb, name = name, time = s_Time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_Invokes.ToArray())
            {
                if (entry.mb.m_Destroyed) { s_Invokes.Remove(entry); continue; }
                if (entry.time > s_Time + 1e-6 || !s_Invokes.Contains(entry)) continue;
                if (entry.repeat > 0) entry.time += entry.repeat; else s_Invokes.Remove(entry);
                Messages.Send(entry.mb, entry.name);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            // An inactive owner gets null with no error logged, unlike Unity, which logs an error
            // when a coroutine is started on an inactive game object.
            if (routine == null || !mb.gameObject.activeInHierarchy) return null;
            var co = new Coroutine(mb, routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in s_Coroutines.Where(c => c.m_Owner == mb).ToArray()) Finish(co);
        }

        static void Finish(Coroutine co) { co.m_Done = true; s_Coroutines.Remove(co); }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { Finish(co); return; }
                IEnumerator top = co.m_Stack.Peek();
                bool more = false;
                if (!Call(() => more = top.MoveNext())) { Finish(co); return; }
                if (!more) { co.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { co.m_Stack.Push((IEnumerator)y); continue; }
                // Any yielded value other than a nested IEnumerator, WaitForSeconds or
                // WaitForEndOfFrame resumes after one frame. So yielding an AsyncOperation or
                // another Coroutine does not wait for it to finish, unlike Unity, which resumes
                // only once it is done.
                co.m_Frame = s_Frame;
                co.m_Wait = Coroutine.Wait.Frame;
                if (y is WaitForSeconds) { co.m_Wait = Coroutine.Wait.Seconds; co.m_WakeTime = s_Time + ((WaitForSeconds)y).m_Seconds; }
                else if (y is WaitForEndOfFrame) co.m_Wait = Coroutine.Wait.EndOfFrame;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed) { Finish(co); continue; }
                bool ready;
                switch (co.m_Wait)
                {
                    case Coroutine.Wait.EndOfFrame: ready = endOfFrame; break;
                    case Coroutine.Wait.Seconds: ready = !endOfFrame && co.m_WakeTime <= s_Time + 1e-6; break;
                    default: ready = !endOfFrame && co.m_Frame < s_Frame; break;
                }
                if (ready) Advance(co);
            }
        }

        // ---- scenes ----
        internal static void LoadScene(string name) { s_PendingScene = name; }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            s_LoadingScene = name;
            return s_Loading = new AsyncOperation();
        }

        static void SwitchScene()
        {
            string name = s_PendingScene;
            s_PendingScene = null;
            Action build;
            // An unregistered name throws out of the next Frame call. Unity instead logs an error
            // when the load is requested and stays in the current scene.
            if (!s_Scenes.TryGetValue(name, out build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (GameObject go in s_Roots.ToArray())
            {
                if (!go.m_DontDestroy) DestroyNow(go);
            }
            if (s_Loading != null && s_LoadingScene == name)
            {
                s_Loading.progress = 1f;
                s_Loading.isDone = true;
                s_Loading = null;
            }
            int first = s_Roots.Count;
            s_Building = true;
            try { build(); }
            finally { s_Building = false; }
            foreach (GameObject go in s_Roots.Skip(first).ToArray())
            {
                if (go.activeInHierarchy) ActivateTree(go);
            }
        }

        static void AdvanceLoading()
        {
            if (s_Loading == null || s_PendingScene != null) return;
            // Progress climbs by a fixed 0.02 per frame, whatever the scene holds. Once it has
            // reached 0.9, the scene switches at the start of the following frame. Unity reports
            // real loading progress and can hold at 0.9 through allowSceneActivation, which this
            // stub does not have.
            if (s_Loading.progress < 0.9f) s_Loading.progress = Math.Min(0.9f, s_Loading.progress + 0.02f);
            else s_PendingScene = s_LoadingScene;
        }

        // ---- queries ----
        internal static IEnumerable<GameObject> All()
        {
            var stack = new Stack<Transform>(s_Roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
        }

        internal static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject root in s_Roots)
            {
                if (root.name != parts[0]) continue;
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Awoken && Live(mb)) Messages.Send(mb, message, args);
            }
        }

        // ---- the frame ----
        internal static void Frame()
        {
            if (s_PendingScene != null) SwitchScene();
            s_Frame++;
            s_Time += Step;
            RunStarts();
            // Exactly one FixedUpdate pass and one physics step run per frame. Unity runs as many
            // fixed steps as the elapsed time calls for, which can be none or several.
            ForEachLive(mb => mb.m_FixedUpdate);
            Physics2D.Simulate(Step);
            ScrollRect.DispatchDrags();
            ForEachLive(mb => mb.m_Update);
            RunInvokes();
            RunCoroutines(false);
            ForEachLive(mb => mb.m_LateUpdate);
            AdvanceLoading();
            RunCoroutines(true);
            ProcessDestroys();
            s_KeysDown.Clear();
            s_Touches = s_Touches.Where(t => t.phase != TouchPhase.Ended)
                .Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToList();
        }

        internal static void Clear()
        {
            foreach (GameObject go in s_Roots.ToArray()) DestroyTree(go, false);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_ToDestroy.Clear();
            s_Touches.Clear();
            s_KeysDown.Clear();
            s_PendingScene = null;
            s_Loading = null;
            s_Time = 0;
            s_Frame = 0;
        }
    }

    /// <summary>The host's side (not Unity's API): what the player and the operating system do to the game.</summary>
    public static class Host
    {
        /// <summary>Registers the builder that creates a scene's objects when the scene is loaded.</summary>
        public static void RegisterScene(string name, Action build) { Engine.s_Scenes[name] = build; }

        /// <summary>Starts the game with its first scene.</summary>
        public static void Start(string scene)
        {
            Engine.LoadScene(scene);
            Frame();
        }

        public static void Frame() { Engine.Frame(); }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Engine.Step); i > 0; i--) Engine.Frame();
        }

        /// <summary>Errors thrown by the game's scripts and caught by the engine, as Unity logs them.</summary>
        public static IList<string> Errors { get { return Engine.s_Errors; } }

        public static IEnumerable<GameObject> Roots { get { return Engine.Roots; } }

        /// <summary>Every scene object, parents before children, in hierarchy order.</summary>
        public static IEnumerable<GameObject> AllObjects { get { return Engine.All(); } }

        /// <summary>A game object by its path from a scene root ("Root/Child/Grandchild").</summary>
        public static GameObject Find(string path) { return Engine.Find(path); }

        /// <summary>Presses a UI element: pointer down and up, then the click of an active, enabled and interactable button or toggle.</summary>
        public static bool Press(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var data = new EventSystems.PointerEventData();
            foreach (var h in go.GetComponents<EventSystems.IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (var h in go.GetComponents<EventSystems.IPointerUpHandler>()) h.OnPointerUp(data);
            var selectable = go.GetComponent<Selectable>();
            if (selectable == null || !selectable.isActiveAndEnabled || !selectable.interactable) return false;
            var button = selectable as Button;
            if (button != null) button.onClick.Invoke();
            var toggle = selectable as Toggle;
            if (toggle != null) toggle.isOn = !toggle.isOn;
            return true;
        }

        /// <summary>Wires a persistent listener, as a scene does in the editor: the target's public method with these arguments.</summary>
        public static void AddPersistentListener(Events.UnityEventBase unityEvent, Object target, string method, params object[] args)
        {
            unityEvent.AddPersistent(target, method, args);
        }

        /// <summary>Holds fingers on the screen at these points until the next Touch or Release.</summary>
        public static void Touch(params Vector2[] points)
        {
            var touches = new List<UnityEngine.Touch>();
            for (int i = 0; i < points.Length; i++)
            {
                int held = Engine.s_Touches.FindIndex(t => t.fingerId == i);
                var touch = new UnityEngine.Touch { fingerId = i, position = points[i], phase = TouchPhase.Began };
                if (held >= 0)
                {
                    touch.deltaPosition = points[i] - Engine.s_Touches[held].position;
                    touch.phase = touch.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                }
                touches.Add(touch);
            }
            foreach (var t in Engine.s_Touches.Where(t => t.fingerId >= points.Length))
            {
                var ended = t;
                ended.phase = TouchPhase.Ended;
                touches.Add(ended);
            }
            Engine.s_Touches = touches;
        }

        /// <summary>Lifts every finger: the touches end in the next frame.</summary>
        public static void Release() { Touch(); }

        /// <summary>Declares an animation event, as a clip holds it: the trigger's clip sends the function to the object's scripts at the time.</summary>
        public static void AddAnimationEvent(Animator animator, string trigger, string function, float time)
        {
            animator.m_EventTrigger = trigger;
            animator.m_EventFunction = function;
            animator.m_EventTime = time;
        }

        /// <summary>Presses a key: Input.GetKeyDown is true for it in the next frame only.</summary>
        public static void PressKey(KeyCode key) { Engine.s_KeysDown.Add(key); }

        /// <summary>The operating system sends the application to the background (true) or back (false).</summary>
        public static void Pause(bool paused)
        {
            Engine.SendToAll("OnApplicationFocus", !paused);
            Engine.SendToAll("OnApplicationPause", paused);
        }

        /// <summary>Quits as Unity does: OnApplicationQuit, then every object is destroyed, then PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            foreach (GameObject go in Engine.Roots.ToArray()) Engine.DestroyNow(go);
            PlayerPrefs.Save();
            Engine.Clear();
        }

        /// <summary>Drops every object and all engine state without messages, and reloads PlayerPrefs (for tests).</summary>
        public static void Reset()
        {
            Engine.Clear();
            Engine.s_Errors.Clear();
            PlayerPrefs.Reload();
        }
    }
}
