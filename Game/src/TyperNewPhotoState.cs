/*
 * Typer new-photo step, used while adding a player. Each update forwards the frame time to the
 * take-photo container. A taken selfie moves both devices to confirm-photo. Close sends a fresh
 * group to pack select, syncing pass info first, and otherwise returns both devices to the player
 * menu.
 */
using UnityEngine;

public class TyperNewPhotoState : TyperPlayerSelectFlowState
{
    public TyperNewPhotoState(): base() {}
    protected override void SetStateType()
    {
        _stateType = PlayerSelectFlowStateType.NewPhoto;
    }

    public override void Enter()
    {
        base.Enter();
        _playerSelectScreen.takePhotoContainer.OnSelfieTaken += HandleSelfieTaken;
        _playerSelectScreen.takePhotoContainer.OnCloseButtonPressed += HandleCloseButtonPressed;
        _playerSelectScreen.takePhotoContainer.EnterNewPlayerTakePhoto();
    }

    public override void Exit()
    {
        _playerSelectScreen.takePhotoContainer.OnSelfieTaken -= HandleSelfieTaken;
        _playerSelectScreen.takePhotoContainer.OnCloseButtonPressed -= HandleCloseButtonPressed;
        _playerSelectScreen.takePhotoContainer.ExitNewPlayerTakePhoto();

        base.Exit();
    }

    /// <summary>
    /// The take-photo container is driven only through this call, so it gets the frame time only
    /// while this step is active.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        _playerSelectScreen.takePhotoContainer.UpdateContainer(deltaTime);
    }

    /// <summary>
    /// Transitions on the typer side complete immediately without animation.
    /// </summary>
    protected override void TransitionToPlayerMenu()
    {
        StubTransition("PlayerMenu");
    }

    protected override void TransitionToConfirmPhoto()
    {
        StubTransition("ConfirmPhoto");
    }

    protected void HandleSelfieTaken()
    {
        _playerSelectScreen.TransitionTo(new TyperConfirmPhotoState());
        // The local step change comes first, then the network call asks the other device to show
        // confirm-photo.
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallTransitionToConfirmPhoto();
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
        }
        else
        {
            _playerSelectScreen.TransitionTo(new TyperPlayerMenuState());
            SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallTransitionToPlayerMenu();
        }
    }
}
