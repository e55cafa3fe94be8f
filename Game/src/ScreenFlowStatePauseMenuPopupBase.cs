/*
 * Shared base for pause-menu popups. It holds the State beneath the pause screen, which is null
 * when built without one, and the pause-menu popup that each subclass spawns in Enter.
 */
using UnityEngine;

public abstract class ScreenFlowStatePauseMenuPopupBase : ScreenFlowStatePopup {

    protected State _stateBeneathPauseScreen;

    public State stateBeneathPauseScreen {
        get { return _stateBeneathPauseScreen; }
    }

    protected UIPauseMenuPopup _pauseMenu;

    public ScreenFlowStatePauseMenuPopupBase() {
        _stateBeneathPauseScreen = null;
    }

    public ScreenFlowStatePauseMenuPopupBase( State state ) {
        _stateBeneathPauseScreen = state;
    }
}
