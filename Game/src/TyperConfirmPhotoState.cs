/*
 * Typer confirm-photo step, reached after a new or retaken selfie. It listens to the confirm
 * container for confirm, retake and close. Confirming leaves player select for the feedback state
 * and sends the same state to the other device. Retake goes back to the new-photo or retake-photo
 * step. Close goes to pack select for a fresh group, otherwise back to the player menu. Each local
 * change is paired with a matching network call.
 */
using UnityEngine;

public class TyperConfirmPhotoState : TyperPlayerSelectFlowState
{
    /// <summary>
    /// Decided once on entry and reused when the photo is confirmed, telling the feedback state
    /// whether to continue into gameplay.
    /// </summary>
    protected bool _transitionToGameplay;

    public TyperConfirmPhotoState(): base() {}
    protected override void SetStateType()
    {
        _stateType = PlayerSelectFlowStateType.ConfirmPhoto;
    }

    public override void Enter()
    {
        base.Enter();
        _playerSelectScreen.confirmPhotoContainer.OnPhotoConfirmed += HandlePhotoConfirmed;
        _playerSelectScreen.confirmPhotoContainer.OnPhotoRetake += HandlePhotoRetake;
        _playerSelectScreen.confirmPhotoContainer.OnCloseButtonPressed += HandleCloseButtonPressed;
        _playerSelectScreen.confirmPhotoContainer.EnterConfirmPhoto();

        // Set to true only when the group is fresh and a trivia pack is already active; otherwise
        // confirming does not lead into gameplay.
        _transitionToGameplay = PlayerDataManager.Singleton().IsFreshGroup() &&
                                 TriviaCacheManager.Singleton().activeTriviaPack != null;
    }

    public override void Exit()
    {
        _playerSelectScreen.confirmPhotoContainer.OnPhotoConfirmed -= HandlePhotoConfirmed;
        _playerSelectScreen.confirmPhotoContainer.OnPhotoRetake -= HandlePhotoRetake;
        _playerSelectScreen.confirmPhotoContainer.OnCloseButtonPressed -= HandleCloseButtonPressed;
        _playerSelectScreen.confirmPhotoContainer.ExitConfirmPhoto();
    }

    /// <summary>
    /// The confirm buttons are enabled only here, so they stay inactive until the transitions have
    /// finished on both devices.
    /// </summary>
    public override void BothDevicesTransitionComplete()
    {
        base.BothDevicesTransitionComplete();
        _playerSelectScreen.confirmPhotoContainer.SetButtonsActive(true);
    }

    /// <summary>
    /// Typer-side transitions complete immediately without animation.
    /// </summary>
    protected override void TransitionToPlayerMenu()
    {
        StubTransition("PlayerMenu");
    }

    protected override void TransitionToRetakePhoto()
    {
        StubTransition("RetakePhoto");
    }

    protected override void TransitionToNewPhoto()
    {
        StubTransition("NewPhoto");
    }

    protected void HandlePhotoConfirmed()
    {
        // The other device is told first, and then the primary screen state machine switches
        // locally with the same flag, so both sides get the same feedback target.
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSetGameStatePlayerSelectFeedback(_transitionToGameplay);
        ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).SetState(new ScreenFlowStatePlayerSelectFeedback(_transitionToGameplay));
    }

    protected void HandlePhotoRetake()
    {
        // When a new player is being added, retaking returns to the new-photo step; otherwise it
        // returns to the retake step for an existing player.
        if(PlayerDataManager.Singleton().addingNewPlayer)
        {
            _playerSelectScreen.TransitionTo(new TyperNewPhotoState());
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallTransitionToNewPhoto();
        }
        else
        {
            _playerSelectScreen.TransitionTo(new TyperRetakePhotoState());
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallTransitionToRetakePhoto();
        }
    }

    protected void HandleCloseButtonPressed()
    {
        // A fresh group has no player menu to return to, so pass info is synced and both devices
        // move to pack select instead.
        if (PlayerDataManager.Singleton().IsFreshGroup())
        {
            PassManager.Singleton().SyncPassInfoToOtherDevice();
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallSetGameStatePackSelect();
            ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).SetState(new ScreenFlowStatePackSelect());

            base.Exit(); // exit this state now because we're not going back to the PlayerSelect screen again
        }
        else
        {
            _playerSelectScreen.TransitionTo(new TyperPlayerMenuState());
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallTransitionToPlayerMenu();
        }
    }
}
