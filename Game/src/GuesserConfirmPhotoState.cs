/*
 * Confirm-photo step of the guesser player select flow. It tags itself with the ConfirmPhoto type
 * and handles three of the base class's transition hooks, each playing a button sound and then
 * running the matching transition from the screen's transition manager.
 */
using UnityEngine;

///
/// Confirming a newly taken photo and name for a player
/// 
public class GuesserConfirmPhotoState : GuesserPlayerSelectFlowState
{

    public GuesserConfirmPhotoState()
	{
	}

    protected override void SetStateType()
    {
        _stateType = PlayerSelectFlowState.PlayerSelectFlowStateType.ConfirmPhoto;
    }

    protected override void TransitionToRetakePhoto()
    {
        AudioManager.Singleton().nonGameplay.ButtonPressGuesserFeedback(ButtonSound.Default);
        DoTransition(_playerSelectScreen.transitionManager.TransitionConfirmPhotoToRetakePhoto);
    }

    protected override void TransitionToPlayerMenu()
    {
        AudioManager.Singleton().nonGameplay.ButtonPressGuesserFeedback(ButtonSound.Back);
        // Going back plays the Back sound, while the two forward hooks play Default.
        DoTransition(_playerSelectScreen.transitionManager.TransitionConfirmPhotoToPlayerSelection);
    }

    protected override void TransitionToNewPhoto()
    {
        AudioManager.Singleton().nonGameplay.ButtonPressGuesserFeedback(ButtonSound.Default);
        DoTransition(_playerSelectScreen.transitionManager.TransitionConfirmPhotoToNewPhoto);
    }
}
