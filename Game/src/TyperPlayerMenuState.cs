/*
 * Typer player-menu step. It opens the player menu container and listens for creating a new player
 * or selecting an existing one. Create leads to the new-photo step and select leads to
 * confirm-player. Each local step change is paired with the network call that moves the other
 * device to the same step.
 */
using UnityEngine;

public class TyperPlayerMenuState : TyperPlayerSelectFlowState
{
    public TyperPlayerMenuState(): base() {}

    protected override void SetStateType()
    {
        _stateType = PlayerSelectFlowStateType.PlayerMenu;
    }

    public override void Enter()
    {
        base.Enter();

        // Handlers are attached before the menu is entered and detached in Exit, so menu events
        // only reach the active state.
        _playerSelectScreen.playerMenuContainer.OnCreateNewPlayer += HandleCreateNewPlayer;
        _playerSelectScreen.playerMenuContainer.OnPlayerSelected += HandlePlayerSelected;

        _playerSelectScreen.playerMenuContainer.EnterPlayerMenu();
    }

    public override void Exit()
    {
        _playerSelectScreen.playerMenuContainer.OnCreateNewPlayer -= HandleCreateNewPlayer;
        _playerSelectScreen.playerMenuContainer.OnPlayerSelected -= HandlePlayerSelected;

        _playerSelectScreen.playerMenuContainer.ExitPlayerMenu();

        base.Exit();
    }

    /// <summary>
    /// Transitions on the typer side complete immediately without animation.
    /// </summary>
    protected override void TransitionToNewPhoto()
    {
        StubTransition("NewPhoto");
    }

    protected override void TransitionToConfirmPlayer()
    {
        StubTransition("ConfirmPlayer");
    }

    protected void HandleCreateNewPlayer()
    {
        _playerSelectScreen.TransitionTo(new TyperNewPhotoState());
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallTransitionToNewPhoto();
    }

    protected void HandlePlayerSelected(int index)
    {
        // Every selected index leads to the same confirm-player step.
        _playerSelectScreen.TransitionTo(new TyperConfirmPlayerState());
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallTransitionToConfirmPlayer();
    }
}
