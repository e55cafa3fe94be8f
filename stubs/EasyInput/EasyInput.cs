// Stand-in for EasyInput.Core (Easy Input asset: remote/touchpad input): the helper's touch and click events; no touchpad here, so nothing raises them.
using System;
using UnityEngine;

namespace EasyInput.Core
{
    public class InputTouch
    {
        public Vector2 originalTouchPosition;
        public Vector2 currentTouchPosition;
    }

    public class ButtonClick
    {
        public enum ButtonTypes
        {
            A
        }

        public ButtonTypes button;
    }

    public class EasyInputHelper : MonoBehaviour
    {
        public static EasyInputHelper mInstance;

        public static event Action<InputTouch> On_TouchStart;
        public static event Action<InputTouch> On_Touch;
        public static event Action<InputTouch> On_TouchEnd;
        public static event Action<ButtonClick> On_ClickStart;
        public static event Action<ButtonClick> On_ClickEnd;

        // Touchpad distance that counts as a swipe.
        public float requiredSwipeLength = 100f;

        private readonly InputTouch _currentTouch = new InputTouch();

        private void Awake()
        {
            mInstance = this;
        }

        public InputTouch GetCurrentTouch()
        {
            return _currentTouch;
        }
    }

    public class EasyInputModule : MonoBehaviour
    {
    }
}
