/*
 * Sequences the moves between the player select screen's states (new photo, retake photo, confirm
 * photo, player selection, confirm player) by calling animation methods on the screen's three
 * containers. Each method first passes SetupTransition the completion event of one animation it
 * starts, then starts all its animations at once. Only that one event is passed on; the other
 * animations' own ends are not.
 */
using UnityEngine;

public class GuesserPlayerSelectTransitionManager : TransitionManager
{
    protected UIGuesserPlayerSelectScreen _playerSelectScreen;

    /// <summary>
    /// Every transition dereferences this screen and its containers, so it must not be null.
    /// </summary>
    public GuesserPlayerSelectTransitionManager(UIGuesserPlayerSelectScreen playerSelectScreen)
    {
        _playerSelectScreen = playerSelectScreen;
    }

    public void TransitionNewPhotoToConfirmPhoto()
    {
        // The question-mark container's animate-in end marks this transition's end, not the
        // photostream leaving.
        SetupTransition(_playerSelectScreen.confirmPhotoContainer.questionMarkContainer.OnAnimateInComplete);
        _playerSelectScreen.confirmPhotoContainer.AnimateInConfirmPhoto();
        _playerSelectScreen.takePhotoContainer.AnimatePhotostreamOut();
    }

    public void TransitionConfirmPhotoToNewPhoto()
    {
        SetupTransition(_playerSelectScreen.confirmPhotoContainer.questionMarkContainer.OnAnimateOutComplete);
        _playerSelectScreen.confirmPhotoContainer.AnimateOutConfirmPhoto();
        _playerSelectScreen.takePhotoContainer.TakeNewPhotoAnimateIn();
    }

    /// <summary>
    /// Same steps as TransitionNewPhotoToConfirmPhoto.
    /// </summary>
    public void TransitionRetakePhotoToConfirmPhoto()
    {
        SetupTransition(_playerSelectScreen.confirmPhotoContainer.questionMarkContainer.OnAnimateInComplete);
        _playerSelectScreen.confirmPhotoContainer.AnimateInConfirmPhoto();
        _playerSelectScreen.takePhotoContainer.AnimatePhotostreamOut();
    }

    public void TransitionConfirmPhotoToRetakePhoto()
    {
        SetupTransition(_playerSelectScreen.confirmPhotoContainer.questionMarkContainer.OnAnimateOutComplete);
        _playerSelectScreen.confirmPhotoContainer.AnimateOutConfirmPhoto();
        _playerSelectScreen.takePhotoContainer.RetakePhotoAnimateIn();
    }

    public void TransitionConfirmPhotoToPlayerSelection()
    {
        SetupTransition(_playerSelectScreen.confirmPhotoContainer.questionMarkContainer.OnAnimateOutComplete);
        _playerSelectScreen.confirmPhotoContainer.AnimateOutConfirmPhoto();
        // false: no button is lent out here, so every button grows back.
        _playerSelectScreen.playerMenuContainer.AnimatePlayerSelectIn(false);
    }

    public void TransitionPlayerSelectionToConfirmPlayer()
    {
        SetupTransition(_playerSelectScreen.confirmPhotoContainer.OnConfirmPlayerAnimationComplete);
        // Borrows the button for the player in tempPlayerData; this must run before
        // AnimatePlayerSelectOut so the borrowed index is set when the other buttons are picked to
        // shrink.
        _playerSelectScreen.confirmPhotoContainer.ConfirmPlayer(PlayerDataManager.Singleton().tempPlayerData);
        _playerSelectScreen.confirmPhotoContainer.AnimateScrimIn();
        _playerSelectScreen.playerMenuContainer.AnimatePlayerSelectOut(true);
    }

    public void TransitionConfirmPlayerToPlayerSelection()
    {
        SetupTransition(_playerSelectScreen.confirmPhotoContainer.OnReturnWidgetAnimationComplete);
        _playerSelectScreen.confirmPhotoContainer.ReturnWidgetToPlayerMenu();
        _playerSelectScreen.confirmPhotoContainer.AnimateScrimOut();
        // true skips the borrowed button, which ReturnWidgetToPlayerMenu flies back instead.
        _playerSelectScreen.playerMenuContainer.AnimatePlayerSelectIn(true);
    }

    public void TransitionConfirmPlayerToRetakePhoto()
    {
        SetupTransition(_playerSelectScreen.confirmPhotoContainer.OnAnimateTempWidgetOutComplete);
        // The borrow is cleared here because the button is shrunk away rather than returned, so
        // HandleReturnWidgetAnimationComplete does not run on this path.
        _playerSelectScreen.playerMenuContainer.ReturnBorrowedWidget();
        _playerSelectScreen.confirmPhotoContainer.AnimateTempWidgetOut();
        _playerSelectScreen.confirmPhotoContainer.AnimateScrimOut();
        _playerSelectScreen.takePhotoContainer.RetakePhotoAnimateIn();
    }

    public void TransitionPlayerSelectionToNewPhoto()
    {
        SetupTransition(_playerSelectScreen.playerMenuContainer.OnMoveOffscreenComplete);
        _playerSelectScreen.playerMenuContainer.AnimatePlayerSelectOut(false);
        _playerSelectScreen.takePhotoContainer.TakeNewPhotoAnimateIn();
    }

    public void TransitionNewPhotoToPlayerSelection()
    {
        SetupTransition(_playerSelectScreen.playerMenuContainer.OnMoveOnscreenComplete);
        _playerSelectScreen.playerMenuContainer.AnimatePlayerSelectIn(false);
        _playerSelectScreen.takePhotoContainer.AnimatePhotostreamOut();
    }

    public void TransitionRetakePhotoToPlayerSelection()
    {
        // Unlike TransitionNewPhotoToPlayerSelection, this passes the photostream's exit event
        // rather than the buttons' return event.
        SetupTransition(_playerSelectScreen.takePhotoContainer.OnAnimatePhotostreamOutComplete);
        _playerSelectScreen.takePhotoContainer.AnimatePhotostreamOut();
        _playerSelectScreen.playerMenuContainer.AnimatePlayerSelectIn(false);
    }
}
