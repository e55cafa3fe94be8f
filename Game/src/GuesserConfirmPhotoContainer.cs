/*
 * Shows the player confirmation overlay: it fades a scrim image in and out, drives the
 * question-mark container, and flies a player widget borrowed from the player menu to a fixed
 * confirmation spot and back. ConfirmPlayer must run before ReturnWidgetToPlayerMenu or
 * AnimateTempWidgetOut, because those two reuse the widget and the starting world position and
 * scale that it stores. Each tween chain ends by raising one of three UnityEvents, which the
 * transition manager hands to SetupTransition.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class GuesserConfirmPhotoContainer : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected RectTransform _photoConfirmationPos;

    [SerializeField]
    protected QuestionMarkContainer _questionMarkContainer;

    [SerializeField]
    protected Image _scrim;

    [Header("Config")]
    [SerializeField]
    protected float _photoConfirmationScale;

    [SerializeField]
    protected float _scrimOpacity;
    
    [Header("Animations")]
    [SerializeField]
    protected float _confirmAnimInTime;

    [SerializeField]
    protected float _confirmAnimOutTime;

    [SerializeField]
    protected float _animateScrimInTime;

    [SerializeField]
    protected float _animateScrimOutTime;

    /// <summary>
    /// World position and uniform x scale captured in ConfirmPlayer and restored by
    /// ReturnWidgetToPlayerMenu.
    /// </summary>
    protected Vector3 _originalWidgetPos;

    protected float _originalWidgetScale;

    protected PlayerPhotoDisplayButton _tempWidget;

    public UnityEvent OnConfirmPlayerAnimationComplete;

    public UnityEvent OnReturnWidgetAnimationComplete;

    public UnityEvent OnAnimateTempWidgetOutComplete;

    public QuestionMarkContainer questionMarkContainer
    {
        get { return _questionMarkContainer; }
    }

    public void TransitionConfirmPlayerToRetakePhoto()
    {
        UIGuesserPlayerSelectScreen.Singleton().playerMenuContainer.ReturnBorrowedWidget();
        AnimateTempWidgetOut();
        AnimateScrimOut();
        UIGuesserPlayerSelectScreen.Singleton().takePhotoContainer.RetakePhotoAnimateIn();
    }

    public void ConfirmPlayer(PlayerData player)
    {
        PlayerPhotoDisplayButton tempWidget = UIGuesserPlayerSelectScreen.Singleton().playerMenuContainer.GetPlayerWidgetFromID(player.playerID);
        // Snaps the widget back to its cached grid spot first, since the menu's bounce wave may
        // have it mid-jump; otherwise the stored return position would be off the grid.
        tempWidget.GoToDefaultAnchoredPosition();

        _originalWidgetPos = tempWidget.transform.position;
        _originalWidgetScale = tempWidget.transform.localScale.x;

        tempWidget.transform.DOMove( _photoConfirmationPos.position, _confirmAnimInTime );
        // Move and scale share one duration, and only the scale tween carries the completion
        // callback.
        tempWidget.transform.DOScale( _photoConfirmationScale, _confirmAnimInTime ).OnComplete( HandleConfirmPlayerComplete );

        _tempWidget = tempWidget;
    }

    protected void HandleConfirmPlayerComplete()
    {
        OnConfirmPlayerAnimationComplete.Invoke();
    }

    public void ReturnWidgetToPlayerMenu()
    {
        _tempWidget.transform.DOMove(_originalWidgetPos, _confirmAnimOutTime);
        _tempWidget.transform.DOScale(_originalWidgetScale, _confirmAnimOutTime).OnComplete(HandleReturnWidgetAnimationComplete);
    }

    protected void HandleReturnWidgetAnimationComplete()
    {
        // The borrow is cleared only once the widget is back, so the menu may destroy its crowd
        // again on the next EnterPlayerMenu.
        UIGuesserPlayerSelectScreen.Singleton().playerMenuContainer.ReturnBorrowedWidget();
        OnReturnWidgetAnimationComplete.Invoke();
    }

    public void AnimateTempWidgetOut()
    {
        // Shrinks the widget to zero where it is instead of returning it, so the caller must
        // release the borrow itself.
        _tempWidget.transform.DOScale(0f, _confirmAnimOutTime).OnComplete(HandleAnimateTempWidgetOutComplete);
    }

    protected void HandleAnimateTempWidgetOutComplete()
    {
        OnAnimateTempWidgetOutComplete.Invoke();
    }

    public void AnimateInConfirmPhoto()
    {
        _questionMarkContainer.AnimateIn();
        AnimateScrimIn();
    }

    public void AnimateOutConfirmPhoto()
    {
        _questionMarkContainer.AnimateOut();
        AnimateScrimOut();
    }

    public void AnimateScrimIn()
    {
        _scrim.DOFade(_scrimOpacity, _animateScrimInTime);
    }

    public void AnimateScrimOut()
    {
        _scrim.DOFade(0f, _animateScrimOutTime);
    }
}
