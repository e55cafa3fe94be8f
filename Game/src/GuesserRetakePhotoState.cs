/*
 * Guesser retake-photo step. Entering shows the retake view of the take-photo container and
 * leaving hides it. Moving back to the player menu plays the back sound, while moving on to
 * confirm the photo plays the selfie sound. Each then runs its animated transition and reports
 * completion through the shared transition handling.
 */
using UnityEngine;

public class GuesserRetakePhotoState : GuesserPlayerSelectFlowState
{
    public GuesserRetakePhotoState(): base() {}
    protected override void SetStateType()
    {
        _stateType = PlayerSelectFlowStateType.RetakePhoto;
    }

    public override void Enter()
    {
        base.Enter();
        _playerSelectScreen.takePhotoContainer.EnterRetakePhoto();
    }

    /// <summary>
    /// The container's retake view is closed before the base exit runs, reversing the order used in
    /// Enter.
    /// </summary>
    public override void Exit()
    {
        _playerSelectScreen.takePhotoContainer.ExitRetakePhoto();

        base.Exit();
    }

    protected override void TransitionToPlayerMenu()
    {
        AudioManager.Singleton().nonGameplay.ButtonPressGuesserFeedback(ButtonSound.Back);
        DoTransition(_playerSelectScreen.transitionManager.TransitionRetakePhotoToPlayerSelection);
    }

    protected override void TransitionToConfirmPhoto()
    {
        AudioManager.Singleton().nonGameplay.ButtonPressGuesserFeedback(ButtonSound.Selfie);
        DoTransition(_playerSelectScreen.transitionManager.TransitionRetakePhotoToConfirmPhoto);
    }
}
