/*
 * Animates the change from one connection page to the next, then finishes it when the tween ends.
 * DoTransitionAnimation stores both pages and the type in fields, makes both pages
 * non-interactable, and starts a slide or a fade. That tween's completion callback,
 * HandleTransitionComplete, reads the fields to destroy the outgoing page, re-enable the incoming
 * one and clear the state. The fields hold one transition at a time, so starting another before
 * completion overwrites them.
 */
using DG.Tweening;
using UnityEngine;

public class ConnectionPageTransitionAnimator : RectTransformBehaviour
{
    [Header("Settings")]
    [SerializeField] protected DOTweenValues _directionalTransitionValues;
    [SerializeField] protected DOTweenValues _overlayTransitionValues;

    protected ConnectionPage _fromPage;
    protected ConnectionPage _toPage;
    protected ConnectionPageTransitionType _currentTransitionType;


    public void DoTransitionAnimation(ConnectionPage fromPage, ConnectionPage toPage, ConnectionPageTransitionType transitionType)
    {
        _fromPage = fromPage;
        _toPage = toPage;
        _currentTransitionType = transitionType;
        
        if (fromPage != null)
        {
            fromPage.SetInteractable(false);
        }

        toPage.SetInteractable(false);

        switch (transitionType)
        {
            case ConnectionPageTransitionType.Left:
                DoDirectionalTransition(fromPage, toPage, Vector2.left);
                break;

            case ConnectionPageTransitionType.Right:
                DoDirectionalTransition(fromPage, toPage, Vector2.right);
                break;

            case ConnectionPageTransitionType.Overlay:
                DoOverlayTransition(fromPage, toPage, true);
                break;

            case ConnectionPageTransitionType.RemoveOverlay:
                DoOverlayTransition(fromPage, toPage, false);
                break;

            // None and unknown types skip animation. The new page snaps to the centre and
            // completion runs at once, so the outgoing page is still destroyed.
            case ConnectionPageTransitionType.None:
            default:
                Debug.LogFormat("transition type '{0}' not yet implemented.", transitionType);
                toPage.rectTransform.anchoredPosition = Vector2.zero;
                HandleTransitionComplete();
                break;
        }
    }

    protected float GetScreenWidth()
    {
        return rectTransform.rect.width;
    }

    protected float GetScreenHeight()
    {
        return rectTransform.rect.height;
    }

    protected void DoDirectionalTransition(ConnectionPage fromPage, ConnectionPage toPage, Vector2 direction)
    {
        // Only the x component counts. A direction with zero x starts no tween and never reaches
        // the completion handler. Example with width 1080 and Vector2.left: the new page starts at
        // x = -1080 and slides to 0, while the old page slides to +1080.
        if (Mathf.Abs(direction.x) > 0f)
        {
            Vector2 finalFromPos = new Vector2(GetScreenWidth(), 0f);
            if (direction.x < 0f)
            {
                finalFromPos.x *= -1f;
            }

            toPage.rectTransform.anchoredPosition = finalFromPos;

            // Only the incoming page's tween is hooked to completion.
            toPage.rectTransform.DOAnchorPos(Vector2.zero, _directionalTransitionValues).OnComplete(HandleTransitionComplete);
            fromPage.rectTransform.DOAnchorPos(new Vector2(finalFromPos.x * -1f, 0f), _directionalTransitionValues);
        }
    }

    protected void DoOverlayTransition(ConnectionPage fromPage, ConnectionPage toPage, bool fadeIn)
    {
        if (fadeIn)
        {
            toPage.canvasGroup.alpha = 0f;

            toPage.canvasGroup.DOFade(1f, _overlayTransitionValues).OnComplete(HandleTransitionComplete);
        }
        else
        {
            fromPage.canvasGroup.DOFade(0f, _overlayTransitionValues).OnComplete(HandleTransitionComplete);
        }
    }

    protected void HandleTransitionComplete()
    {
        // Overlay keeps the page underneath alive. Every other type destroys the outgoing page,
        // including RemoveOverlay, where the outgoing page is the faded-out overlay itself.
        if (_currentTransitionType != ConnectionPageTransitionType.Overlay && _fromPage != null)
        {
            Destroy(_fromPage.gameObject);
        }

        _toPage.SetInteractable(true);
        _fromPage = _toPage = null;
        _currentTransitionType = ConnectionPageTransitionType.None;
    }
}
