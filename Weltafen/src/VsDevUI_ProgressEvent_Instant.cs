/*
 * Developer panel that posts an instant event with a name and an integer value through
 * VersusManager. Init binds the fields and buttons, including an optional button that posts the
 * name with a fixed value of 1.
 */
using UnityEngine;
using UnityEngine.UI;

using Newtonsoft.Json;

namespace Weltafen
{
    public class VsDevUI_ProgressEvent_Instant : MonoBehaviour
    {
        InputField m_inputfield_eventName;
        InputField m_inputfield_value;
        Button m_button_postEvent;

        public void Init()
        {
            GameObject obj = this.gameObject;
            Transform tr_root = obj.GetComponent<Transform>();

            m_inputfield_eventName = tr_root.Find("InputField_EventName").GetComponent<InputField>();
            m_inputfield_value = tr_root.Find("InputField_Value").GetComponent<InputField>();

            m_button_postEvent = tr_root.Find("Button_Post").GetComponent<Button>();
            m_button_postEvent.onClick.AddListener(Button_Post);

            Transform tr = tr_root.Find("Button_Post_Only_Name");
            if (tr != null)
            {
                tr.GetComponent<Button>().onClick.AddListener(Button_OnlyPostName);
            }
        }

        void Button_Post()
        {
            // int.Parse throws FormatException on empty or non-integer text, so the event is not
            // posted in that case.
            int value = int.Parse(m_inputfield_value.text);
            VersusManager.Singleton.PostEvent(m_inputfield_eventName.text, value, null);
        }

        void Button_OnlyPostName()
        {
            // Posts the name alone, using 1 as the value.
            VersusManager.Singleton.PostEvent(m_inputfield_eventName.text, 1, null);
        }
    }
}
