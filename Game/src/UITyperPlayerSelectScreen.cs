/*
 * Typer-side player select screen. Entering it registers this instance as the static singleton,
 * prepares the competitive mode UI when that mode is active, and moves into the player menu state.
 * Exiting clears the static reference. The photo and menu containers are exposed read-only for the
 * states that drive the screen.
 */
using UnityEngine;

public class UITyperPlayerSelectScreen : UIPlayerSelectScreen
    {
        [Header("References (UITyperPlayerSelectScreen)")]
        public PauseMenuOpenButton menuButton;
        [SerializeField] protected TyperTakePhotoContainer _takePhotoContainer;
        [SerializeField] protected TyperConfirmPhotoContainer _confirmPhotoContainer;
        [SerializeField] protected TyperPlayerMenuContainer _playerMenuContainer;

        [Header("Competitive Mode References (UITyperPlayerSelectScreen)")]
        [SerializeField] protected SetupCompetitiveModeUI _setupCompetitiveModeUI;

        /// <summary>
        /// Null whenever no instance has entered, so callers of Singleton() must handle null.
        /// </summary>
        protected static UITyperPlayerSelectScreen _singleton = null;

        public TyperTakePhotoContainer takePhotoContainer { get { return _takePhotoContainer; } }
        public TyperConfirmPhotoContainer confirmPhotoContainer { get { return _confirmPhotoContainer; } }
        public TyperPlayerMenuContainer playerMenuContainer { get { return _playerMenuContainer; } }

        public UITyperPlayerSelectScreen() : base() { }

        public override void EnterScreen(ScreenFlowState screenFlowState)
        {
            base.EnterScreen(screenFlowState);

            _singleton = this;

            if (ModeManager.Singleton().IsCompetitiveMode())
            {
                _setupCompetitiveModeUI.SetupUI();
            }

            // The state transition runs last, after the singleton is set and any competitive UI is
            // ready.
            TransitionTo(new TyperPlayerMenuState());
        }

        public override void ExitScreen()
        {
            _singleton = null;
            base.ExitScreen();
        }
        
        public static UITyperPlayerSelectScreen Singleton()
        {
            return _singleton;
        }
    }
