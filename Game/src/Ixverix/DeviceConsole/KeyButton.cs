/*
 * Makes a keyboard key act as a click on the Button on the same GameObject: in the frame the key
 * goes down, the button's onClick listeners are invoked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixverix.DeviceConsole
{
    [RequireComponent(typeof(Button))]
    public class KeyButton : MonoBehaviour
    {
        public KeyCode key;

        private Button m_button;

        private void Awake()
        {
            m_button = GetComponent<Button>();
        }

        private void Update()
        {
            if (Input.GetKeyDown(key))
            {
                HandleKeyDown();
            }
        }

        private void HandleKeyDown()
        {
            // Invokes the listeners directly, without the button's own click handling.
            m_button.onClick.Invoke();
        }
    }
}
