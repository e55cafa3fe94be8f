/*
 * Reports mouse drags with the left button as a stream of per-frame steps; on the press frame both
 * branches run, so the first notification has zero offset.
 */
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    /// 探测鼠标拖拽行为
    public class DragMouseDetector : DragDetector
    {
        private Vector2 m_startPos;
        private Vector2 m_currentPos;
        private Vector2 m_offset;

        public override void Update()
        {
            // 鼠标按下
            if (Input.GetMouseButtonDown(0))
            {
                m_startPos = Input.mousePosition;
            }

            // 鼠标按住不放
            if (Input.GetMouseButton(0))
            {
                m_currentPos = Input.mousePosition;
                m_offset = m_currentPos - m_startPos;
                NotifyOnDrag(m_startPos, m_currentPos, m_offset);
                // Moving the start forward makes each offset a per-frame delta: x 100 to 110
                // reports 10, then 110 to 115 reports 5, not 15.
                m_startPos = m_currentPos;
            }
        }
    }
}
