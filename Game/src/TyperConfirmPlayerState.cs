/*
 * Typer confirm-player step, reached by picking an existing player from the menu. It reuses the
 * confirm-photo container and its confirm, retake and close events. Confirming switches both
 * devices to player-select feedback without going into gameplay. Retake opens the retake-photo
 * step, and close returns to the player menu. Each local step change is paired with a matching
 * network call.
 */
using UnityEngine;

public class TyperConfirmPlayerState : TyperPlayerSelectFlowState
{
    public TyperConfirmPlayerState(): base() {}
    protected override void SetStateType()
    {
        _stateType = PlayerSelectFlowStateType.ConfirmPlayer;
    }

    public override void Enter()
    {
        base.Enter();
        // Handlers are added before the container is entered and removed in Exit, so the
        // container's events only reach this state while it is active.
        _playerSelectScreen.confirmPhotoContainer.OnPhotoConfirmed += HandlePhotoConfirmed;
        _playerSelectScreen.confirmPhotoContainer.OnPhotoRetake += HandlePhotoRetake;
        _playerSelectScreen.confirmPhotoContainer.OnCloseButtonPressed += HandleCloseButtonPressed;
        _playerSelectScreen.confirmPhotoContainer.EnterConfirmPhoto();
    }

    public override void Exit()
    {
        _playerSelectScreen.confirmPhotoContainer.OnPhotoConfirmed -= HandlePhotoConfirmed;
        _playerSelectScreen.confirmPhotoContainer.OnPhotoRetake -= HandlePhotoRetake;
        _playerSelectScreen.confirmPhotoContainer.OnCloseButtonPressed -= HandleCloseButtonPressed;
        _playerSelectScreen.confirmPhotoContainer.ExitConfirmPhoto();

        base.Exit();
    }

    /// <summary>
    /// The buttons stay inactive until both devices finish the transition, so input during the
    /// animation is ignored.
    /// </summary>
    public override void BothDevicesTransitionComplete()
    {
        base.BothDevicesTransitionComplete();
        _playerSelectScreen.confirmPhotoContainer.SetButtonsActive(true);
    }

    /// <summary>
    /// Transitions on the typer side complete immediately without animation.
    /// </summary>
    protected override void TransitionToPlayerMenu()
    {
        StubTransition("PlayerMenu");
    }

    protected override void TransitionToRetakePhoto()
    {
        StubTransition("RetakePhoto");
    }

    protected void HandlePhotoRetake()
    {
        _playerSelectScreen.TransitionTo(new TyperRetakePhotoState());
        // The local transition comes first, then the network call tells the other device to show
        // the same step.
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallTransitionToRetakePhoto();
    }

    protected void HandlePhotoConfirmed()
    {
        // The flag is always false here, so confirming an existing player never continues straight
        // into gameplay.
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSetGameStatePlayerSelectFeedback(false);
        ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).SetState(new ScreenFlowStatePlayerSelectFeedback(false));
    }

    protected void HandleCloseButtonPressed()
    {
        _playerSelectScreen.TransitionTo(new TyperPlayerMenuState());
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallTransitionToPlayerMenu();
    }
}
