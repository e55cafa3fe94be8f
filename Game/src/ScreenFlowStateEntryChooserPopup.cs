/*
 * Popup state for choosing the entry experience. When its screen raises OnGoToGameplay, the
 * handler tells this display type's network layer to move the guesser into gameplay, then replaces
 * the current state with typer gameplay.
 */
using UnityEngine;

/*
    Entry chooser popup to switch between singleplayer and multiplayer experiences
 */
public class ScreenFlowStateEntryChooserPopup : ScreenFlowStatePopup
{
    protected UIEntryChooserPopup _entryChooser;

    public ScreenFlowStateEntryChooserPopup() : base() {}

    public override void Enter()
    {
        _managedScreen = _managedPopup = _entryChooser = UIManager.Doubleton(_displayType).SpawnScreen<UIEntryChooserPopup>();
        base.Enter();
        _entryChooser.OnGoToGameplay += HandleGoToGameplay;
    }

    public override void Exit()
    {
        _entryChooser.OnGoToGameplay -= HandleGoToGameplay;
        base.Exit();
    }

    protected void HandleGoToGameplay()
    {
        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetGameStateGuesserGameplay();
        screenFlowStateMachine.SetState(new ScreenFlowStateTyperGameplay());
    }
}
