/*
 * Base for drag gesture detectors: subclasses poll input in Update and call NotifyOnDrag, which
 * passes start, end and offset to every onDrag subscriber, or does nothing with none.
 */
using System;
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    /// <summary>
    /// 拖拽探测器	---- 抽象类
    /// </summary>
    public abstract class DragDetector : GestureDetector
    {
        /// <summary>
        /// 拖拽事件监听器
        /// </summary>
        public event Action<Vector2, Vector2, Vector2> onDrag;

        protected void NotifyOnDrag(Vector2 startPos, Vector2 endPos, Vector2 offset)
        {
            if (onDrag != null)
            {
                onDrag(startPos, endPos, offset);
            }
        }
    }
}
