/*
 * New-photo step of the guesser player select flow, tagged NewPhoto. It puts the take-photo
 * container into new-player mode for as long as this state is entered, and leads back to player
 * selection or on to confirming the photo.
 */
using UnityEngine;

///
/// Takes a new photo and goes to confirm with the name
/// 
public class GuesserNewPhotoState : GuesserPlayerSelectFlowState
{
	public GuesserNewPhotoState()
    {
	}

    protected override void SetStateType()
    {
        _stateType = PlayerSelectFlowState.PlayerSelectFlowStateType.NewPhoto;
    }

    public override void Enter()
    {
        base.Enter();

        //Will reset the camera and name to blank values
        _playerSelectScreen.takePhotoContainer.EnterNewPlayerTakePhoto();
    }

    public override void Exit()
    {
        // Undone before base.Exit(), the mirror of Enter, which starts the mode after
        // base.Enter().
        _playerSelectScreen.takePhotoContainer.ExitNewPlayerTakePhoto();

        base.Exit();
    }

    protected override void TransitionToPlayerMenu()
    {
        AudioManager.Singleton().nonGameplay.ButtonPressGuesserFeedback(ButtonSound.Back);
        DoTransition(_playerSelectScreen.transitionManager.TransitionNewPhotoToPlayerSelection);
    }

    protected override void TransitionToConfirmPhoto()
    {
        // Taking the photo plays the Selfie sound instead of Default.
        AudioManager.Singleton().nonGameplay.ButtonPressGuesserFeedback(ButtonSound.Selfie);
        DoTransition(_playerSelectScreen.transitionManager.TransitionNewPhotoToConfirmPhoto);
    }
}
