/*
 * Fires the shared onKeyDown callback when the key this instance watches goes down in the current
 * frame.
 */
using System;
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    /// <summary>
    /// 英文键按下探测器
    /// </summary>
    public class KeyDownDetector : GestureDetector
    {
        /// <summary>
        /// Static, so every KeyDownDetector reports through this one delegate; subscribers tell
        /// keys apart by the KeyCode argument.
        /// </summary>
        public static Action<KeyCode> onKeyDown;

        private KeyCode m_key;

        /// <summary>
        /// 创建一个【键被按下】的探测器
        /// </summary>
        /// <param name="key">按键</param>
        public KeyDownDetector(KeyCode key)
        {
            m_key = key;
        }

        public override void Update()
        {
            if (Input.GetKeyDown(m_key) && onKeyDown != null)
            {
                onKeyDown(m_key);
            }
        }
    }
}
