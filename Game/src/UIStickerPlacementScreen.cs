/*
 * Placement screen whose only flow control is an advance button. Entering the screen subscribes
 * the press handler, and exiting removes it before base teardown. Each press raises OnNextScreen
 * for whatever drives the screen flow.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class UIStickerPlacementScreen : UIScreen
    {
        [Header("References")]
        [SerializeField, FormerlySerializedAs("advanceButton")] public Button _advanceButton;

        /// <summary>
        /// The empty default lets Invoke run safely when nothing has subscribed.
        /// </summary>
        public System.Action OnNextScreen = () => { };

        public UIStickerPlacementScreen() : base() { }

        public override void EnterScreen(ScreenFlowState screenFlowState) 
        {
            base.EnterScreen(screenFlowState);

            Debug.LogError("NOTE THIS SCREEN IS INCOMPLETE! IT NEEDS HEAVY MODIFICATIONS BEFORE IT WILL BE FULLY FUNCTIONAL FOR GAMEPLAY");

            // The button reference is optional; with none assigned, this screen never raises
            // OnNextScreen by itself.
            if (_advanceButton != null)
            {
                _advanceButton.onClick.AddListener(HandleAdvanceButtonPressed);
            }
        }

        public override void ExitScreen() 
        {
            if (_advanceButton != null)
            {
                _advanceButton.onClick.RemoveListener(HandleAdvanceButtonPressed);
            }

            base.ExitScreen();
        }

        protected void HandleAdvanceButtonPressed()
        {
            OnNextScreen.Invoke();
        }
    }
