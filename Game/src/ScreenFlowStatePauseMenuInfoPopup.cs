/*
 * Pause-menu variant that spawns the info popup into the shared _pauseMenu field; the optional
 * State records what sat beneath the pause screen.
 */
using UnityEngine;

public class ScreenFlowStatePauseMenuInfoPopup : ScreenFlowStatePauseMenuPopupBase {

    public ScreenFlowStatePauseMenuInfoPopup() { }

    public ScreenFlowStatePauseMenuInfoPopup( State state ) : base( state ) { }


    public override void Enter() {
        _managedScreen = _managedPopup = this._pauseMenu = UIManager.Doubleton( _displayType ).SpawnScreen<UIPauseMenuInfoPopup>();
        base.Enter();
    }
}
