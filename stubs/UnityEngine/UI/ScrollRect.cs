// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): drags and inertia move the content; positions from the content and viewport sizes.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // The content is taken as anchored at the view's top-left corner: anchoredPosition (0,0) shows its top-left part,
    // x runs negative and y positive as it scrolls.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private float m_Elasticity = 0.1f;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private float m_ScrollSensitivity = 1f;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        [SerializeField] private UnityEvent<Vector2> m_OnValueChanged = new UnityEvent<Vector2>();
        private Vector2 m_Velocity, m_PointerStart, m_ContentStart, m_PrevPosition;
        private bool m_Dragging;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public float decelerationRate { get { return m_DecelerationRate; } set { m_DecelerationRate = value; } }
        /// <summary>
        /// Held only: this stub has no scroll-wheel handler, whereas Unity's ScrollRect implements
        /// IScrollHandler and scales wheel deltas by this value.
        /// </summary>
        public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        /// <summary>
        /// Read-only here and with no horizontal counterpart; Unity's ScrollRect lets both
        /// scrollbars be assigned and hooks up their listeners in the setters.
        /// </summary>
        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } }
        public UnityEvent<Vector2> onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalized(0), GetNormalized(1)); }
            set { SetNormalized(0, value.x); SetNormalized(1, value.y); }
        }

        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(0, value); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(1, value); } }

        protected override void OnEnable()
        {
            if (m_Content != null)
            {
                m_PrevPosition = m_Content.anchoredPosition;
            }
            if (m_VerticalScrollbar != null)
            {
                m_VerticalScrollbar.onValueChanged.AddListener(SetVertical);
            }
        }

        protected override void OnDisable()
        {
            if (m_VerticalScrollbar != null)
            {
                m_VerticalScrollbar.onValueChanged.RemoveListener(SetVertical);
            }
            m_Dragging = false;
            m_Velocity = new Vector2(0f, 0f);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || m_Content == null)
            {
                return;
            }
            // Raw screen positions are used and any pointer button starts a drag; Unity's
            // ScrollRect drags only with the left button and first converts the pointer into the
            // view's local space.
            m_PointerStart = eventData.position;
            m_ContentStart = m_Content.anchoredPosition;
            m_Velocity = new Vector2(0f, 0f);
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive())
            {
                return;
            }
            Move(Pull(0, m_ContentStart.x + eventData.position.x - m_PointerStart.x),
                Pull(1, m_ContentStart.y + eventData.position.y - m_PointerStart.y));
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }

        // Without a finger the content coasts and slows down, and springs or stops at its edges; a change of position is reported.
        protected virtual void LateUpdate()
        {
            if (m_Content == null)
            {
                return;
            }
            // Scaled time, so a time scale of 0 freezes coasting here; Unity's ScrollRect uses
            // unscaled time for this step.
            float dt = Time.deltaTime;
            Vector2 p = m_Content.anchoredPosition;
            if (!m_Dragging && dt > 0f)
            {
                float vx = m_Velocity.x, vy = m_Velocity.y;
                float x = Coast(0, p.x, ref vx, dt), y = Coast(1, p.y, ref vy, dt);
                m_Velocity = new Vector2(vx, vy);
                Move(x, y);
            }
            Vector2 now = m_Content.anchoredPosition;
            if (m_Dragging && m_Inertia && dt > 0f)
            {
                float k = Math.Min(1f, dt * 10f);
                m_Velocity = new Vector2(m_Velocity.x + ((now.x - m_PrevPosition.x) / dt - m_Velocity.x) * k,
                    m_Velocity.y + ((now.y - m_PrevPosition.y) / dt - m_Velocity.y) * k);
            }
            if (now.x != m_PrevPosition.x || now.y != m_PrevPosition.y)
            {
                m_PrevPosition = now;
                if (m_VerticalScrollbar != null)
                {
                    m_VerticalScrollbar.value = GetNormalized(1);
                }
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        private void SetVertical(float value)
        {
            SetNormalized(1, value);
        }

        protected RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        // How much longer than the view the content is along an axis.
        private float Hidden(int axis)
        {
            Rect v = viewRect.rect, c = m_Content.rect;
            return axis == 0 ? c.width - v.width : c.height - v.height;
        }

        // 0 at the left/bottom end, 1 at the right/top end.
        private float GetNormalized(int axis)
        {
            if (m_Content == null)
            {
                return 0f;
            }
            float h = Hidden(axis);
            float below = axis == 0 ? -m_Content.anchoredPosition.x : h - m_Content.anchoredPosition.y;
            return h > 0f ? below / h : below > 0f ? 1f : 0f;
        }

        private void SetNormalized(int axis, float value)
        {
            if (m_Content == null)
            {
                return;
            }
            float h = Hidden(axis);
            float pos = axis == 0 ? -value * h : h - value * h;
            Vector2 p = m_Content.anchoredPosition;
            if (Math.Abs((axis == 0 ? p.x : p.y) - pos) > 0.01f)
            {
                m_Content.anchoredPosition = axis == 0 ? new Vector2(pos, p.y) : new Vector2(p.x, pos);
                m_Velocity = axis == 0 ? new Vector2(0f, m_Velocity.y) : new Vector2(m_Velocity.x, 0f);
            }
        }

        // How far a position along an axis must move to keep the view covered.
        private float Offset(int axis, float pos)
        {
            float range = Math.Max(Hidden(axis), 0f);
            float lo = axis == 0 ? -range : 0f, hi = axis == 0 ? 0f : range;
            return pos < lo ? lo - pos : pos > hi ? hi - pos : 0f;
        }

        // A drag past the edge: held at the edge (Clamped) or stretching less and less (Elastic).
        private float Pull(int axis, float pos)
        {
            float off = m_MovementType == MovementType.Unrestricted ? 0f : Offset(axis, pos);
            if (off == 0f || m_MovementType == MovementType.Clamped)
            {
                return pos + off;
            }
            Rect v = viewRect.rect;
            float view = axis == 0 ? v.width : v.height;
            return pos + off - Math.Sign(off) * (1f - 1f / (Math.Abs(off) * 0.55f / view + 1f)) * view;
        }

        private float Coast(int axis, float pos, ref float speed, float dt)
        {
            float off = m_MovementType == MovementType.Unrestricted ? 0f : Offset(axis, pos);
            if (m_MovementType == MovementType.Elastic && off != 0f)
            {
                // Springs back by a fixed share of the overshoot each frame (dt/elasticity, capped
                // at 1) and drops the speed; Unity's ScrollRect uses SmoothDamp here and keeps the
                // speed it returns.
                pos += off * Math.Min(1f, dt / m_Elasticity);
                speed = 0f;
            }
            else if (m_Inertia)
            {
                speed *= (float)Math.Pow(m_DecelerationRate, dt);
                speed = Math.Abs(speed) < 1f ? 0f : speed;
                pos += speed * dt;
            }
            else
            {
                speed = 0f;
            }
            if (m_MovementType == MovementType.Clamped && Offset(axis, pos) != 0f)
            {
                pos += Offset(axis, pos);
                speed = 0f;
            }
            return pos;
        }

        private void Move(float x, float y)
        {
            Vector2 p = m_Content.anchoredPosition;
            x = m_Horizontal ? x : p.x;
            y = m_Vertical ? y : p.y;
            if (x != p.x || y != p.y)
            {
                m_Content.anchoredPosition = new Vector2(x, y);
            }
        }
    }
}
