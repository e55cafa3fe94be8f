/*
 * Confirm-player step of the guesser player select flow, tagged ConfirmPlayer. It handles only two
 * hooks: back to player selection with the Back sound, or on to retaking the photo with the
 * Default sound.
 */
using UnityEngine;

///
/// Shows a confirmation message for a taken photo and name for a player
/// 
public class GuesserConfirmPlayerState : GuesserPlayerSelectFlowState
{
	public GuesserConfirmPlayerState()
	{
	}

    protected override void SetStateType()
    {
        _stateType = PlayerSelectFlowState.PlayerSelectFlowStateType.ConfirmPlayer;
    }

    protected override void TransitionToPlayerMenu()
    {
        AudioManager.Singleton().nonGameplay.ButtonPressGuesserFeedback(ButtonSound.Back);
        DoTransition(_playerSelectScreen.transitionManager.TransitionConfirmPlayerToPlayerSelection);
    }

    protected override void TransitionToRetakePhoto()
    {
        AudioManager.Singleton().nonGameplay.ButtonPressGuesserFeedback(ButtonSound.Default);
        DoTransition(_playerSelectScreen.transitionManager.TransitionConfirmPlayerToRetakePhoto);
    }
}
