/*
 * Drives an on-screen backspace key that fires once on press and then repeats while held. Pointer
 * handlers start and end a touch. The owner must call UpdateButton each frame with elapsed time.
 * That call advances a hold counter through a delay phase and then a repeat phase, invoking
 * OnBackspaceFired on each fire. Init records the laid-out position as the visible one and hides
 * the button. Show and Hide slide it between that position and an offscreen marker with DOTween,
 * and toggle whether presses are accepted.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BackspaceButton : RectTransformBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    [Header("References")]
    [SerializeField]
    protected RectTransform _buttonImage;
    [SerializeField]
    protected ColorChanger _colorChanger;

    [Header("Position References")]
    [SerializeField]
    protected RectTransform _offscreenPos;

    [Header("Hold-to-delete Timing")]
    [SerializeField]
    protected float _secondsBeforeRepeatingBackspace;
    [SerializeField]
    protected float _secondsPerBackspace;

    [Header("Slide In And Out Animations")]
    [SerializeField]
    protected float _animateMoveTime;

    [Header("Bounce Animations")]
    [SerializeField]
    protected float _bounceScale;
    [SerializeField]
    protected float _animateBounceTime;

    [Header("Touch Feedback Animations")]
    [SerializeField]
    protected float _animateTouchTime;
    [SerializeField]
    protected Vector2 _animateTouchScale;

    //Tracking
    protected bool _isHeldDown;
    protected bool _isRepeating;
    /// <summary>
    /// Shared by both phases: it counts toward the initial delay while held, then toward each
    /// repeat, and is reset to zero at every transition and fire.
    /// </summary>
    protected float _heldDownCounter;
    /// <summary>
    /// False until Show runs; while false, pointer-down is ignored, but release and exit still end
    /// any touch.
    /// </summary>
    protected bool _interactable;

    protected Vector2 _visibleAnchoredPos;
    protected Vector2 _hiddenAnchoredPos;

    //---For Player Input---//
    //Callbacks
    public Action OnBackspaceFired = () => {};

    //---------------------------------------------------//
    public ColorChanger colorChanger
    {
        get { return _colorChanger; }
    }

    public void Init()
    {
        // Must run before Hide moves the button away, because the current anchored position is
        // what Show later slides back to.
        _visibleAnchoredPos = rectTransform.anchoredPosition;

        Hide();
    }

    /// <summary>
    /// With a 0.5 s delay and a 0.1 s interval, a press fires at once, then again at roughly 0.6 s,
    /// 0.7 s and so on while held.
    /// </summary>
    public void UpdateButton(float deltaTime)
    {
        if (_isHeldDown)
        {
            _heldDownCounter += deltaTime;
            if (_heldDownCounter >= _secondsBeforeRepeatingBackspace)
            {
                _heldDownCounter = 0;
                _isHeldDown = false;
                _isRepeating = true;
            }
        }
        
        // Runs in the same call right after the switch, so the frame that ends the delay also
        // counts toward the first repeat.
        if (_isRepeating)
        {
            _heldDownCounter += deltaTime;
            if (_heldDownCounter >= _secondsPerBackspace)
            {
                _heldDownCounter = 0;
                FireBackspace();
            }
        }
    }

    //---Manage backspace firing---//
    private void FireBackspace()
    {
        OnBackspaceFired();
    }

    //---Handle touching backspace button---//
    private void BeginTouch()
    {
        // The first backspace fires immediately on press; the timer in UpdateButton only adds the
        // repeats.
        _isHeldDown = true;
        FireBackspace();
        AnimateBeginTouch();
    }

    private void EndTouch()
    {
        if (_isHeldDown || _isRepeating)
        {
            _heldDownCounter = 0;
            _isHeldDown = false;
            _isRepeating = false;
        }

        // Scales back to normal even when no touch was active, since Disable also reaches this
        // path.
        AnimateEndTouch();
    }

    //---Animations---//
    private void AnimateBeginTouch()
    {
        _buttonImage.DOScale(new Vector3(_animateTouchScale.x, _animateTouchScale.y, 1.0f), _animateTouchTime);
    }

    private void AnimateEndTouch()
    {
        _buttonImage.DOScale(1.0f, _animateTouchTime);
    }

    public void Hide()
    {
        Disable();
        // Disabling first stops any held repeat before the slide. The target is the offscreen
        // marker's position, adjusted by RectTransformHelper for this transform.
        rectTransform.DOAnchorPos(RectTransformHelper.GetAdjustedAnchoredPosition(_offscreenPos, rectTransform), _animateMoveTime);
    }

    public void Show()
    {
        Enable();
        rectTransform.DOAnchorPos(_visibleAnchoredPos, _animateMoveTime);
    }

    public void Bounce()
    {
        // Skips the bounce while any tween on the image is running, such as a touch scale.
        if (!DOTween.IsTweening(_buttonImage))
        { 
            // From() snaps the image to the bounce scale and tweens it back to its current scale.
            _buttonImage.DOScale(new Vector3(_bounceScale, _bounceScale, _bounceScale), _animateBounceTime).From();
        }
    }

    protected void Enable()
    {
        _interactable = true;
    }

    protected void Disable()
    {
        _interactable = false;
        EndTouch();
    }

    //---Interface Handlers---//
    public void OnPointerDown(PointerEventData eventData)
    {
        if (_interactable)
        {
            BeginTouch();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        EndTouch();
    }

    /// <summary>
    /// Dragging the pointer off the button counts as a release and stops any repeat.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        EndTouch();
    }
}
