/*
 * Button that shrinks to a configured press scale when the pointer goes down and scales back to
 * one when it comes up, with timings and eases read from the ConnectionScreenConfig singleton.
 * Both handlers are hooked to the base class's pointer events in Awake.
 */
#region Namespaces
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

#endregion

/// <summary>
/// Class that plays a feedback effect on a button when it is clicked
/// </summary>
public class FeedbackButton : CallbackButton
{
    #region Public Properties
    #endregion

    #region Protected Properties
    [Header("Settings")]

    [SerializeField]
    protected bool _disableFeedback;

    protected bool _pointerDown;

    #endregion 

    #region Public Methods
    #endregion

    #region Protected Methods

    protected override void Awake()
    {
        base.Awake();

        onPointerDown.AddListener(() => HandleDeviceButtonMouseDown());
        onPointerUp.AddListener(() => HandleDeviceButtonMouseUp());
    }

    protected  void HandleDeviceButtonMouseDown()
    {
        _pointerDown = true;

        // The press tween is skipped when feedback is off or the button is not interactable,
        // though _pointerDown is still set above.
        if(!_disableFeedback && interactable)
        {
            transform.DOScale(ConnectionScreenConfig.Singleton().deviceButtonPressScale, ConnectionScreenConfig.Singleton().deviceButtonPressInTime)
               .SetEase(ConnectionScreenConfig.Singleton().deviceButtonPressInEase);
        }
    }

    protected void HandleDeviceButtonMouseUp()
    {
        // A release without an earlier press on this button does nothing, so stray pointer-up
        // events leave the scale untouched.
        if (_pointerDown)
        {
            _pointerDown = false;

            if (!_disableFeedback)
            {
                transform.DOScale(Vector3.one, ConnectionScreenConfig.Singleton().deviceButtonPressOutTime)
                .SetEase(ConnectionScreenConfig.Singleton().deviceButtonPressOutEase);
            }
        }
    }
    #endregion
}
