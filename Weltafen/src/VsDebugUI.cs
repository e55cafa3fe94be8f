/*
 * Shows recent Unity log messages in an on-screen panel, only in debug builds. Start finds the
 * child controls, hooks HandleLog into Application.logMessageReceived and hides the panel, so
 * nothing runs until setup is done. Each message is written into the next slot of a fixed pool of
 * VsDebug_UIItem children, wrapping to the first slot when the pool is full. DisplayStack puts a
 * given stack trace into the panel's shared text field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Weltafen
{
    public class VsDebugUI : MonoBehaviour
    {
        /// <summary>
        /// Set only in debug builds; in other builds Start returns before this line and it stays
        /// null.
        /// </summary>
        public static VsDebugUI Singleton = null;

        Button          m_button_ViewButton;
        VsDebug_UIItem[] m_DebugItems;
        Text            m_text_StackTraceText;

        Transform       m_tr_UIParent;

        int             m_n_MessageCount = 0;
        
        public struct Message
        {
            public LogType Type;
            public string Contents;
            public string StackTrace;
        }

        private void Start()
        {
            // Outside debug builds the object switches itself off and never subscribes to logs.
            if (!Debug.isDebugBuild)
            {
                gameObject.SetActive(false);
                return;
            }

            Singleton = this;

            m_button_ViewButton = transform.Find("Show Button").GetComponent<Button>();

            m_tr_UIParent = transform.Find("Parent");

            m_text_StackTraceText = m_tr_UIParent.Find("Stack Trace").GetComponent<Text>();

            // Items are gathered while everything is still active, because GetComponentsInChildren
            // without includeInactive skips inactive objects; the panel is hidden only at the end
            // of Start.
            m_DebugItems = GetComponentsInChildren<VsDebug_UIItem>();
            foreach (VsDebug_UIItem item in m_DebugItems)
                item.gameObject.SetActive(false);

            Application.logMessageReceived += HandleLog;

            // Each click flips the panel between shown and hidden.
            m_button_ViewButton.onClick.AddListener(()=>{ m_tr_UIParent.gameObject.SetActive(!m_tr_UIParent.gameObject.activeSelf); });

            m_tr_UIParent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Treats the item pool as a ring buffer. With 5 items, messages go to slots 0 through 4,
        /// and the sixth resets the count to 0 and overwrites slot 0. At least one item is needed,
        /// or the index below is out of range.
        /// </summary>
        void HandleLog(string logString, string stackTrace, LogType type)
        {
            if (m_n_MessageCount >= m_DebugItems.Length)
                m_n_MessageCount = 0;

            Message n_Message = new Message();
   
            n_Message.Type = type;
            n_Message.Contents = logString;
            n_Message.StackTrace = stackTrace;
            
            m_DebugItems[m_n_MessageCount].Setup(n_Message);
            m_n_MessageCount++;
        }

        public void DisplayStack( string stack )
        {
            m_text_StackTraceText.text = stack;
        }
    }
}
