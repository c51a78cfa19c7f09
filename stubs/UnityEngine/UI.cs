// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events, UnityEngine.EventSystems) and
// SceneManager: widgets keep their state and raise their events as Unity's do; nothing is drawn.
// A finger dragged on the screen goes, as Unity's event system sends it, to the top ScrollRect under it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Persistent listeners (a scene's wiring: a target object, a public method and its arguments), called
    /// first and copied by Instantiate onto the copy's objects; then the listeners added at run time, which
    /// RemoveAllListeners removes and Instantiate does not copy.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal readonly List<KeyValuePair<Object, System.Reflection.MethodInfo>> m_Persistent = new List<KeyValuePair<Object, System.Reflection.MethodInfo>>();
        internal readonly List<object[]> m_PersistentArgs = new List<object[]>();
        readonly List<Delegate> m_Calls = new List<Delegate>();
        protected void Add(Delegate call) { m_Calls.Add(call); }
        protected void Remove(Delegate call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }

        internal void AddPersistent(Object target, string method, object[] args)
        {
            var m = target.GetType().GetMethods().First(x => x.Name == method && x.GetParameters().Length == args.Length);
            m_Persistent.Add(new KeyValuePair<Object, System.Reflection.MethodInfo>(target, m));
            m_PersistentArgs.Add(args);
        }

        protected void Raise(params object[] args)
        {
            var calls = m_Persistent.Select((p, i) => (Action)(() => p.Value.Invoke(p.Key, m_PersistentArgs[i])))
                .Concat(m_Calls.ToArray().Select(c => (Action)(() => c.DynamicInvoke(args)))).ToList();
            foreach (Action call in calls)
            {
                try { call(); }
                catch (System.Reflection.TargetInvocationException e) { Engine.Report(e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { Raise(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { Raise(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { Raise(arg0, arg1); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public int pointerId { get; internal set; }
        internal Vector2 delta;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene in the next frame: the current scene's objects go, the registered builder makes the new ones.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        /// <summary>Loads over the next frames; progress counts up to 0.9, then the scene comes and isDone turns true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadSceneAsync(sceneName); }
    }
}

namespace UnityEngine.Assertions { static class Assert { } }

namespace UnityEngine.UI.Extensions { static class Extensions { } }

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        Material m_Material;
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class RawImage : Graphic { }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        [SerializeField] float m_MinValue, m_MaxValue = 1f;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } }

        public float value
        {
            get { return m_Value; }
            set
            {
                value = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_Value == value) return;
                m_Value = value;
                m_OnValueChanged.Invoke(value);
            }
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        [field: SerializeField] public float minHeight { get; set; }
        [field: SerializeField] public float preferredHeight { get; set; }
    }

    /// <summary>
    /// This stub only keeps its settings and does not arrange the children. Unity's
    /// VerticalLayoutGroup sizes and stacks its children.
    /// </summary>
    public class VerticalLayoutGroup : MonoBehaviour
    {
        [field: SerializeField] public bool childControlHeight { get; set; }
        [field: SerializeField] public bool childControlWidth { get; set; }
    }

    /// <summary>Scrolls its content inside its own rect; normalized positions run from bottom/left 0 to top/right 1.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        static readonly Dictionary<int, ScrollRect> s_Pressed = new Dictionary<int, ScrollRect>();
        static readonly Dictionary<int, ScrollRect> s_Dragging = new Dictionary<int, ScrollRect>();

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        /// <summary>
        /// These hooks are empty in this stub, so the content gets no inertia or elastic pull after
        /// a drag. Unity's ScrollRect keeps moving the content in LateUpdate.
        /// </summary>
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void LateUpdate() { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }

        /// <summary>Where the content's edge stands between its two ends along an axis (0 = x, 1 = y): 0 at the left or bottom, 1 at the right or top.</summary>
        float GetNormalized(int axis)
        {
            float min, size, viewMin, viewSize;
            Measure(axis, out min, out size, out viewMin, out viewSize);
            return size <= viewSize ? 0 : (viewMin - min) / (size - viewSize);
        }

        void SetNormalized(int axis, float value)
        {
            float min, size, viewMin, viewSize;
            Measure(axis, out min, out size, out viewMin, out viewSize);
            if (size <= viewSize) return;
            Vector3 p = m_Content.localPosition;
            float shift = viewMin - value * (size - viewSize) - min;
            m_Content.localPosition = axis == 0 ? new Vector3(p.x + shift, p.y, p.z) : new Vector3(p.x, p.y + shift, p.z);
        }

        void Measure(int axis, out float min, out float size, out float viewMin, out float viewSize)
        {
            Rect view = ((RectTransform)transform).rect, c = m_Content.rect;
            Vector3 s = m_Content.localScale, p = m_Content.localPosition;
            min = axis == 0 ? p.x + c.xMin * s.x : p.y + c.yMin * s.y;
            size = axis == 0 ? c.width * s.x : c.height * s.y;
            viewMin = axis == 0 ? view.xMin : view.yMin;
            viewSize = axis == 0 ? view.width : view.height;
        }

        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(0, value); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(1, value); } }

        /// <summary>Moves the content by the drag, kept within its bounds; content that fits the view does not move.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            float units = 2f * (Camera.main != null ? Camera.main.orthographicSize : Screen.height / 2f) / Screen.height;
            for (int axis = 0; axis < 2; axis++)
            {
                float min, size, viewMin, viewSize;
                Measure(axis, out min, out size, out viewMin, out viewSize);
                if (!(axis == 0 ? m_Horizontal : m_Vertical) || size <= viewSize) continue;
                float delta = units * (axis == 0 ? eventData.delta.x / transform.lossyScale.x : eventData.delta.y / transform.lossyScale.y);
                // Clamping to 0..1 matches only Unity's Clamped movement type. Unity's default
                // type, Elastic, lets the content overshoot and spring back.
                SetNormalized(axis, Mathf.Clamp01((viewMin - min - delta) / (size - viewSize)));
            }
        }

        bool Contains(Vector2 screen)
        {
            Vector2 world = Camera.main != null ? (Vector2)Camera.main.ScreenToWorldPoint(screen) : screen;
            Rect r = ((RectTransform)transform).rect;
            Vector3 min = transform.TransformPoint(new Vector2(r.xMin, r.yMin)), max = transform.TransformPoint(new Vector2(r.xMax, r.yMax));
            return world.x >= Math.Min(min.x, max.x) && world.x <= Math.Max(min.x, max.x) && world.y >= Math.Min(min.y, max.y) && world.y <= Math.Max(min.y, max.y);
        }

        internal static void DispatchDrags()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);
                var data = new PointerEventData { pointerId = t.fingerId, delta = t.deltaPosition };
                ScrollRect target;
                // Picked when the finger goes down, as Unity's event system does: a ScrollRect disabled then gets no drag.
                if (t.phase == TouchPhase.Began)
                    s_Pressed[t.fingerId] = Engine.All().Select(go => go.GetComponent<ScrollRect>())
                        .LastOrDefault(s => s != null && s.isActiveAndEnabled && s.Contains(t.position));
                // Only OnBeginDrag and OnDrag are ever called in this stub. Unity's event system
                // also sends OnEndDrag when the finger lifts.
                if (t.phase == TouchPhase.Ended) s_Dragging.Remove(t.fingerId);
                if (t.phase != TouchPhase.Moved) continue;
                // A drag begins on the first move, with no threshold. Unity's event system waits
                // until the finger has moved past its drag threshold.
                if (!s_Dragging.TryGetValue(t.fingerId, out target) || !target)
                {
                    if (!s_Pressed.TryGetValue(t.fingerId, out target) || target == null || !target.isActiveAndEnabled) continue;
                    s_Dragging[t.fingerId] = target;
                    target.OnBeginDrag(data);
                }
                if (target.isActiveAndEnabled) target.OnDrag(data);
            }
        }
    }
}
