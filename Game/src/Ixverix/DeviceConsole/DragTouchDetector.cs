/*
 * Reports drags of the first touch only, emitting a per-frame offset while it moves; positions are
 * read from Input.mousePosition, and stationary frames send nothing.
 */
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    /// <summary>
    /// 探测触摸屏拖拽行为
    /// </summary>
    public class DragTouchDetector : DragDetector
    {
        private Vector2 m_startPos;
        private Vector2 m_currentPos;
        private Vector2 m_offset;
        private Touch m_touch;

        public override void Update()
        {
            // 如果当前没有任何手指贴触摸屏，则直接返回
            if (Input.touchCount == 0)
            {
                // With no touches there is nothing to track, and the stored start stays as it was.
                return;
            }

            // 获取第一个触摸行为，并记录开始坐标
            m_touch = Input.touches[0];
            if (m_touch.phase == TouchPhase.Began)
            {
                m_startPos = Input.mousePosition;
            }

            // 如果手指在屏幕上移动
            if (m_touch.phase == TouchPhase.Moved)
            {
                m_currentPos = Input.mousePosition;
                m_offset = m_currentPos - m_startPos;
                NotifyOnDrag(m_startPos, m_currentPos, m_offset);
                // As with the mouse detector, the start is advanced so the next Moved frame
                // reports only its own step.
                m_startPos = m_currentPos;
            }
        }
    }
}
