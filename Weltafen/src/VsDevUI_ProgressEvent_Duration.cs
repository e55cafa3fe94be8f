/*
 * Developer panel that sends a timed progress event through VersusManager. Init binds the name
 * field, initialises two child date pickers for the start and end times, and wires the post
 * button. It also wires the start-event and end-and-post buttons when those children exist.
 */
using UnityEngine;
using UnityEngine.UI;

using Newtonsoft.Json;

namespace Weltafen
{
    public class VsDevUI_ProgressEvent_Duration : MonoBehaviour
    {
        InputField m_inputfield_eventName;
        
         Button m_button_postEvent;

        VsDevUI_DateTimeInput m_dateTime_start;
        VsDevUI_DateTimeInput m_dateTime_end;

        /// <summary>
        /// Must be called before any button is clicked; it also runs Init on both child pickers.
        /// </summary>
        public void Init()
        {
            GameObject obj = this.gameObject;
            Transform tr_root = obj.GetComponent<Transform>();

            m_inputfield_eventName = tr_root.Find("InputField_EventName").GetComponent<InputField>();

            m_dateTime_start = tr_root.Find("StartTime").GetComponent<VsDevUI_DateTimeInput>();
            m_dateTime_start.Init();

            m_dateTime_end = tr_root.Find("EndTime").GetComponent<VsDevUI_DateTimeInput>();
            m_dateTime_end.Init();

            m_button_postEvent = tr_root.Find("Button_Post").GetComponent<Button>();
            m_button_postEvent.onClick.AddListener(Button_Post);

            // These two buttons are optional, and each is wired only if its child is found.
            Transform tr = tr_root.Find("Button_StartEvent");
            if (tr != null)
            {
                tr.GetComponent<Button>().onClick.AddListener(Button_StartEvent);
            }

            tr = tr_root.Find("Button_EndEventAndPost");
            if (tr != null)
            {
                tr.GetComponent<Button>().onClick.AddListener(Button_EndEventAndPost);
            }
        }

        void Button_Post()
        {
            // Both times are read at click time from the pickers' current values.
            VersusManager.Singleton.PostEvent(m_inputfield_eventName.text, m_dateTime_start.Time, m_dateTime_end.Time, null);
        }

        void Button_StartEvent()
        {
            VersusManager.Singleton.StartEvent(m_inputfield_eventName.text, null);
        }

        void Button_EndEventAndPost()
        {
            // Sends only the event name and leaves the timing to the manager.
            VersusManager.Singleton.EndEventAndPost(m_inputfield_eventName.text, null, null);
        }
    }
}
