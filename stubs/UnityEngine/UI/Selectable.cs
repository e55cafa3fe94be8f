// Stand-in for UnityEngine.UI.Selectable, Button, Toggle, Slider and Scrollbar (Unity UI): interactability, selection, clicks and values.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds only the normal and disabled colors; Unity's ColorBlock also has highlighted, pressed
    /// and selected colors, a color multiplier and a fade duration.
    /// </summary>
    [Serializable]
    public struct ColorBlock
    {
        [SerializeField] private Color m_NormalColor;
        [SerializeField] private Color m_DisabledColor;

        internal static ColorBlock Default
        {
            get { return new ColorBlock { m_NormalColor = new Color(1f, 1f, 1f, 1f), m_DisabledColor = new Color(0.784f, 0.784f, 0.784f, 0.502f) }; }
        }

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
        public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }
    }

    [Serializable]
    public struct Navigation
    {
        /// <summary>
        /// Unity's Navigation.Mode also has Explicit = 4, with selectOnUp, Down, Left and Right
        /// targets; neither is present here.
        /// </summary>
        [Flags]
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3 }

        [SerializeField] private Mode m_Mode;

        public Mode mode { get { return m_Mode; } set { m_Mode = value; } }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        [SerializeField] private Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };
        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private ColorBlock m_Colors = ColorBlock.Default;
        [SerializeField] private Graphic m_TargetGraphic;
        [SerializeField] private bool m_Interactable = true;

        public Navigation navigation { get { return m_Navigation; } set { m_Navigation = value; } }
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
        public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }

        // Unset, it is the object's own graphic, as the editor sets it when the component is added.
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null)
                {
                    m_TargetGraphic = GetComponent<Graphic>();
                }
                return m_TargetGraphic;
            }
            set { m_TargetGraphic = value; }
        }

        public Image image { get { return targetGraphic as Image; } set { m_TargetGraphic = value; } }

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value)
                {
                    return;
                }
                m_Interactable = value;
                EventSystem es = EventSystem.current;
                if (!value && es != null && es.currentSelectedGameObject == gameObject)
                {
                    es.SetSelectedGameObject(null);
                }
            }
        }

        // Interactable, and no enabled CanvasGroup on it or above turns interaction off.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            // Walks to the root on every call; Unity's Selectable stops at a CanvasGroup that
            // ignores parent groups, which this loop never does.
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public Selectable FindSelectableOnLeft() { return FindSelectable(-1f, 0f, Navigation.Mode.Horizontal); }
        public Selectable FindSelectableOnRight() { return FindSelectable(1f, 0f, Navigation.Mode.Horizontal); }
        public Selectable FindSelectableOnUp() { return FindSelectable(0f, 1f, Navigation.Mode.Vertical); }
        public Selectable FindSelectableOnDown() { return FindSelectable(0f, -1f, Navigation.Mode.Vertical); }

        // The navigable selectable that lies most squarely and nearest in direction (dx, dy) from this one.
        private Selectable FindSelectable(float dx, float dy, Navigation.Mode axis)
        {
            if ((m_Navigation.mode & axis) == 0)
            {
                return null;
            }
            Vector3 from = transform.position;
            Selectable best = null;
            float bestScore = 0f;
            foreach (Selectable s in FindObjectsOfType<Selectable>())
            {
                if (s == this || !s.IsActive() || !s.IsInteractable() || s.m_Navigation.mode == Navigation.Mode.None)
                {
                    continue;
                }
                Vector3 to = s.transform.position;
                // Measures from centre to centre in world x and y; Unity's Selectable measures
                // from a point on its own rect's edge in the rotated direction.
                float vx = to.x - from.x, vy = to.y - from.y;
                float dot = dx * vx + dy * vy;
                float score = dot / (vx * vx + vy * vy);
                if (dot > 0f && score > bestScore)
                {
                    best = s;
                    bestScore = score;
                }
            }
            return best;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // Any pointer button selects here; Unity's Selectable ignores buttons other than the
            // left one.
            EventSystem es = EventSystem.current;
            if (IsInteractable() && m_Navigation.mode != Navigation.Mode.None && es != null)
            {
                es.SetSelectedGameObject(gameObject, eventData);
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [FormerlySerializedAs("onClick")]
        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here; Unity's Button and Toggle respond only to the left
            // button.
            if (IsActive() && IsInteractable())
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField] private bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private float m_Value;
        [SerializeField] private UnityEvent<float> m_OnValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = value < m_MinValue ? m_MinValue : value > m_MaxValue ? m_MaxValue : value;
                if (m_WholeNumbers)
                {
                    v = (float)Math.Round(v);
                }
                if (v != m_Value)
                {
                    m_Value = v;
                    m_OnValueChanged.Invoke(v);
                }
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float m_Value;
        [SerializeField] private UnityEvent<float> m_OnValueChanged = new UnityEvent<float>();

        public UnityEvent<float> onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = value < 0f ? 0f : value > 1f ? 1f : value;
                if (v != m_Value)
                {
                    m_Value = v;
                    m_OnValueChanged.Invoke(v);
                }
            }
        }
    }
}
