/*
 * Drives the player-menu step on the guesser's player-select screen. Entering opens the player
 * menu container, and each update polls it for a selection. Requests to move on to confirm-player
 * or new-photo play the default button sound. They then run the matching animated transition,
 * which reports completion once the transition manager signals it.
 */
using UnityEngine;

public class GuesserPlayerMenuState : GuesserPlayerSelectFlowState
{
    public GuesserPlayerMenuState(): base() {}
    protected override void SetStateType()
    {
        _stateType = PlayerSelectFlowStateType.PlayerMenu;
    }

    public override void Enter()
    {
        base.Enter();
        _playerSelectScreen.playerMenuContainer.EnterPlayerMenu();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        _playerSelectScreen.playerMenuContainer.UpdatePlayerSelection();
    }

    protected override void TransitionToConfirmPlayer()
    {
        // Both outgoing transitions share the default sound; only the transition method handed to
        // DoTransition differs.
        AudioManager.Singleton().nonGameplay.ButtonPressGuesserFeedback(ButtonSound.Default);
        DoTransition(_playerSelectScreen.transitionManager.TransitionPlayerSelectionToConfirmPlayer);
    }

    protected override void TransitionToNewPhoto()
    {
        AudioManager.Singleton().nonGameplay.ButtonPressGuesserFeedback(ButtonSound.Default);
        DoTransition(_playerSelectScreen.transitionManager.TransitionPlayerSelectionToNewPhoto);
    }
}
