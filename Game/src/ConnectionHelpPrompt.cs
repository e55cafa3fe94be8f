/*
 * Collapsible help prompt with a press-animated button. Awake records the layout element's
 * configured min height as the open size and collapses it to zero; ShowPrompt and HidePrompt then
 * tween the min height between zero and that size, using timings and eases from
 * ConnectionScreenConfig. The button's pointer down and up scale this object in and back out, and
 * a click is forwarded through OnButtonPressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class ConnectionHelpPrompt : MonoBehaviour
{
    /// <summary>
    /// Starts as an empty delegate so HandleButtonPressed can invoke it when nothing has
    /// subscribed.
    /// </summary>
    public Action OnButtonPressed = () => {};

    #region FIELDS
    #region Serialized
    [Header("References")]
    [SerializeField] protected CallbackButton _button;
    [SerializeField] protected LayoutElement _layoutElement;
    #endregion
    #region Private / Protected
    /// <summary>
    /// Open height, taken from the min height set on the layout element before Awake zeroes it.
    /// </summary>
    protected float _fullElementHeight;

    protected Tweener _activeLayoutTweener;
    protected Tweener _activeButtonTweener;

    protected bool _subscribedToEvents;
    protected bool _pointerDown;

    /// <summary>
    /// Guards ShowPrompt and HidePrompt, so a repeated call in the same state does not restart the
    /// tween.
    /// </summary>
    protected bool _shown;
    #endregion
    #endregion
    #region METHODS
    // Maintain a reference to the full size; tell the prompt not to take up any space initially
    protected void Awake()
    {
        // Must be read before the next line sets it to zero, or the open size is lost.
        _fullElementHeight = _layoutElement.minHeight;

        _layoutElement.minHeight = 0;

        _button.onClick.AddListener( HandleButtonPressed );
        _button.onPointerDown.AddListener( HandleButtonMouseDown );
        _button.onPointerUp.AddListener( HandleButtonMouseUp );
    }

    /// <summary>
    /// Removes the same three listeners Awake added, so the button holds no handlers of this object
    /// after it is gone.
    /// </summary>
    protected void OnDestroy()
    {
        _button.onClick.RemoveListener( HandleButtonPressed );
        _button.onPointerDown.RemoveListener( HandleButtonMouseDown );
        _button.onPointerUp.RemoveListener( HandleButtonMouseUp );
    }

    //-------------------
    // API
    //-------------------

    // Slide open the min-height for us to show the help prompt
    public void ShowPrompt()
    {
        if(!_shown)
        {
            _shown = true;

            PlayIntroAnimation();
        }
    }

    public void HidePrompt()
    {
        if(_shown)
        {
            _shown = false;

            PlayOutroAnimation();
        }
    }

    //-------------------
    // Animation
    //-------------------

    // Expand the min-height to its full size
    protected void PlayIntroAnimation()
    {
        // Kill the running open or close tween first so two tweens never drive min height at once;
        // the new tween starts from whatever height the old one reached.
        if(_activeLayoutTweener != null)
        {
            _activeLayoutTweener.Kill();
        }

        // Only the height animates; the width target is the current min width.
        _activeLayoutTweener = _layoutElement.DOMinSize( new Vector2( _layoutElement.minWidth, _fullElementHeight ), ConnectionScreenConfig.Singleton().connectionHelpPromptInTime )
            .SetEase( ConnectionScreenConfig.Singleton().connectionHelpPromptInEase );
    }

    // Collapse the min-height back to zero
    protected void PlayOutroAnimation()
    {
        if(_activeLayoutTweener != null)
        {
            _activeLayoutTweener.Kill();
        }

        _activeLayoutTweener = _layoutElement.DOMinSize( new Vector2( _layoutElement.minWidth, 0 ), ConnectionScreenConfig.Singleton().connectionHelpPromptOutTime )
            .SetEase( ConnectionScreenConfig.Singleton().connectionHelpPromptOutEase );
    }
    #endregion

    #region Events
    // Send the event that we were pressed
    protected void HandleButtonPressed()
    {
        OnButtonPressed();
    }

    // Scale the button down to play a 'push-in' effect
    protected void HandleButtonMouseDown()
    {
        if(_activeButtonTweener != null)
        {
            _activeButtonTweener.Kill();
        }

        _pointerDown = true;

        // Scales this component's own transform, not just the button's, so the whole prompt pushes
        // in.
        _activeButtonTweener = transform.DOScale( ConnectionScreenConfig.Singleton().deviceButtonPressScale, ConnectionScreenConfig.Singleton().deviceButtonPressInTime )
            .SetEase( ConnectionScreenConfig.Singleton().deviceButtonPressInEase );
    }

    // Scale the button back to 1 to complete the 'push-in' effect
    protected void HandleButtonMouseUp()
    {
        // Only scale back after a recorded pointer down, so a pointer up alone starts no tween.
        if(_pointerDown)
        {
            if(_activeButtonTweener != null)
            {
                _activeButtonTweener.Kill();
            }

            _pointerDown = false;

            _activeButtonTweener = transform.DOScale( Vector3.one, ConnectionScreenConfig.Singleton().deviceButtonPressOutTime )
                .SetEase( ConnectionScreenConfig.Singleton().deviceButtonPressOutEase );
        }
    }
    #endregion
}
