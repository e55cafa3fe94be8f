/*
 * Provides a small date and time picker for the developer UI. Init must run first: it binds the
 * text, the Now, plus and minus buttons and the unit dropdown, and builds the step table. The
 * dropdown's options come from the enum names in declaration order, so the selected index picks
 * the matching TimeSpan. Each button changes the stored value and refreshes the label, and Time
 * exposes that value to other panels.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Weltafen
{
    public class VsDevUI_DateTimeInput : MonoBehaviour
    {
        Text m_text_time;
        Button m_button_now;
        Button m_button_plus;
        Button m_button_minus;
        Dropdown m_dropdown_timeUnit;

        /// <summary>
        /// Holds default(DateTime), the year 1, until Now is pressed or the value is stepped.
        /// </summary>
        System.DateTime m_dt_value;

        TimeSpan[] m_a_ts_increments;
        enum DevUITimeIncrements {
            Minute = 0,
            Hour,
            Day,
            Week
        }
        /// <summary>
        /// Index into m_a_ts_increments; 0 selects the one-minute step.
        /// </summary>
        int m_n_timeIncrement = 0;

        public DateTime Time { get { return m_dt_value; } }

        public void Init()
        {
            GameObject obj = this.gameObject;
            Transform tr_root = obj.GetComponent<Transform>();

            m_text_time = tr_root.Find( "Text_Time" ).GetComponent<Text>();
            
            m_button_now = tr_root.Find("Button_Now").GetComponent<Button>();
            m_button_now.onClick.AddListener(Button_Now);

            m_button_plus = tr_root.Find("Button_Plus").GetComponent<Button>();
            m_button_plus.onClick.AddListener(Button_Plus);
            m_button_minus = tr_root.Find("Button_Minus").GetComponent<Button>();
            m_button_minus.onClick.AddListener(Button_Minus);

            m_dropdown_timeUnit = tr_root.Find("Dropdown_TimeUnit").GetComponent<Dropdown>();
            m_dropdown_timeUnit.onValueChanged.AddListener( Dropdown_TimeUnit );
            List<string> l_s_enumStrings = new List<string>();
            // Enum.GetNames returns names in declaration order (Minute, Hour, Day, Week), so
            // dropdown index i matches the enum value and step i below.
            string[] enumnames = Enum.GetNames(typeof(DevUITimeIncrements));
            for (int i = 0; i < enumnames.Length; i++)
                l_s_enumStrings.Add(enumnames[i]);
            m_dropdown_timeUnit.ClearOptions();
            m_dropdown_timeUnit.AddOptions( l_s_enumStrings );

            // Build the time increments
            m_a_ts_increments = new TimeSpan[ enumnames.Length ];
            m_a_ts_increments[0] = TimeSpan.FromMinutes(1);
            m_a_ts_increments[1] = TimeSpan.FromHours(1);
            m_a_ts_increments[2] = TimeSpan.FromDays(1);
            m_a_ts_increments[3] = TimeSpan.FromDays(7);
            
            Refresh_Time_Display();
        }

        void Button_Now()
        {
            // Uses UTC, not local time.
            m_dt_value = System.DateTime.UtcNow;
            Refresh_Time_Display();
        }

        void Button_Plus()
        {
            // With Hour selected, 10:30 becomes 11:30. Stepping past DateTime.MaxValue or below
            // MinValue throws ArgumentOutOfRangeException.
            m_dt_value += m_a_ts_increments[m_n_timeIncrement];
            Refresh_Time_Display();
        }

        void Button_Minus()
        {
            m_dt_value -= m_a_ts_increments[m_n_timeIncrement];
            Refresh_Time_Display();
        }

        void Dropdown_TimeUnit( int _n_value )
        {
            m_n_timeIncrement = _n_value;
        }

        void Refresh_Time_Display()
        {
            // Formats with the current culture's default date and time pattern.
            m_text_time.text = m_dt_value.ToString();
        }
    }
}
