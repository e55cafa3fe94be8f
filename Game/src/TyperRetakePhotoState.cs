/*
 * Typer retake-photo step for an existing player. Each update forwards the frame time to the
 * take-photo container. A taken selfie moves both devices to confirm-photo, and close returns both
 * to the player menu. The container's selfie and close events are attached on entry and removed on
 * exit.
 */
using UnityEngine;

public class TyperRetakePhotoState : TyperPlayerSelectFlowState
{
    public TyperRetakePhotoState(): base() {}
    protected override void SetStateType()
    {
        _stateType = PlayerSelectFlowStateType.RetakePhoto;
    }

    public override void Enter()
    {
        base.Enter();
        _playerSelectScreen.takePhotoContainer.OnSelfieTaken += HandleSelfieTaken;
        _playerSelectScreen.takePhotoContainer.OnCloseButtonPressed += HandleCloseButtonPressed;
        _playerSelectScreen.takePhotoContainer.EnterRetakePhoto();
    }

    public override void Exit()
    {
        _playerSelectScreen.takePhotoContainer.OnSelfieTaken -= HandleSelfieTaken;
        _playerSelectScreen.takePhotoContainer.OnCloseButtonPressed -= HandleCloseButtonPressed;
        _playerSelectScreen.takePhotoContainer.ExitRetakePhoto();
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
        // Unlike the new-photo step, closing here never checks for a fresh group and always
        // returns to the player menu.
        _playerSelectScreen.TransitionTo(new TyperPlayerMenuState());
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallTransitionToPlayerMenu();
    }
}
