/*
 * Gives a navigation button tilt and zoom feedback while it is selected. Init wraps the button in
 * a generated pivot object and gives that pivot the button's layout. One frame later it works out
 * which tilt axes apply from the neighbouring navigation buttons. Selecting starts a DOTween scale
 * sequence on the button and its internal content layers and subscribes to remote touch and click
 * events; touch movement sets a target rotation that Update eases the pivot towards. Deselecting
 * unsubscribes, eases the rotation back and scales down; each new animation kills the previous
 * sequence.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using EasyInput.Core;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SetTopBoxButtonFeedback : SelectableFeedback, ISelectHandler, IDeselectHandler
{
    /// <summary>
    /// Supplies the neighbour lookups, per-button override settings and the internal content layers
    /// animated with the button.
    /// </summary>
    protected NavigationButton _navigationButton;
    protected SelectableFeedbackPivot _pivot;
    /// <summary>
    /// Read after the button is reparented under the pivot; ResetRotation makes it the pivot's
    /// target again, and touch tilts are composed on top of it.
    /// </summary>
    protected Quaternion _originalRotation;

    protected bool _lerpingRotation;
    protected Quaternion _targetRotation;
    /// <summary>
    /// Multiplied by Time.deltaTime in UpdateLerps; set to the up rate on select or touch start and
    /// to the slower down rate on reset.
    /// </summary>
    protected float _rotationLerpRate;
    /// <summary>
    /// Both flags stay false until FindRowsAndColumns runs a frame after Init;
    /// GetAxisConstrainedEulerAngles zeroes the Euler axis of whichever one is false.
    /// </summary>
    protected bool _canTiltVertically;
    protected bool _canTiltHorizontally;
    protected bool _selected;
    /// <summary>
    /// True from OnSelect until the inserted callback runs or a newer animation kills the sequence;
    /// while true, OnDeselect leaves the scale-down to HandleSelectedScaleComplete.
    /// </summary>
    protected bool _scalingUpToSelected;

    /// <summary>
    /// Angle in degrees below which the pivot snaps to the target instead of lerping, so the
    /// approach finishes.
    /// </summary>
    protected float _rotationLerpThreshold;

    /// <summary>
    /// Touch displacement at the moment of selection, subtracted in AppleTVRemoteFeedback so the
    /// tilt starts at zero instead of jumping to where the finger already was.
    /// </summary>
    protected Vector2 touchPositionWhenSelected = Vector2.zero;

    /// <summary>
    /// The sequence most recently built by DoButtonAnimation, kept so the next call can kill it.
    /// </summary>
    protected Sequence _activeAnimationSequence;
    
    /// <summary>
    /// The order matters: InitializeValues must read the rotation after SetupPivot has reparented
    /// the button, and the neighbour lookup is deferred by a frame through LateStart.
    /// </summary>
    public void Init(NavigationButton navigationButton)
    {
        _navigationButton = navigationButton;

        SetupPivot();

        InitializeValues();

        StartCoroutine(LateStart());
    }

    /// <summary>
    /// Creates an object named after this one and puts it in this object's place under the same
    /// parent, then moves this object under it, stretched to fill. Tilt rotations are applied to
    /// this pivot, not to the button.
    /// </summary>
    private void SetupPivot()
    {
        GameObject pivotObject = new GameObject(string.Format("{0}Pivot", gameObject.name));

        RectTransform pivotRectTransform = pivotObject.AddComponent<RectTransform>();
        SelectableFeedbackPivot pivot = pivotObject.AddComponent<SelectableFeedbackPivot>();

        pivotRectTransform.SetParent(transform.parent);
        // Taking the same sibling index keeps the button's draw order and slot in the parent.
        pivotRectTransform.SetSiblingIndex(transform.GetSiblingIndex());
        pivot.Init(this, pivotRectTransform);

        pivotRectTransform.localScale = Vector3.one;
        // Keeps the button's x and y and sets z to minus the configured distance; a distance of 50
        // gives z = -50.
        pivotRectTransform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -NavigationButtonConfig.Singleton().navButtonPivotDistance);
        RectTransformHelper.CopyFromRectTransform(pivotRectTransform, rectTransform, false, true);
        // The target starts equal to the pivot's current rotation, so UpdateLerps does nothing
        // until a touch changes it.
        _targetRotation = pivotRectTransform.localRotation;

        // worldPositionStays is true, so the button keeps its on-screen position until it is
        // stretched to fill the pivot.
        transform.SetParent(pivotRectTransform, true);
        RectTransform selectableRectTransform = GetComponent<RectTransform>();
        RectTransformHelper.StretchToFillParent(selectableRectTransform, null);

        // The pivot now holds the button's slot in any parent layout, so the LayoutElement
        // settings are copied onto it and removed from the button.
        LayoutElement originalLayoutElement = GetComponent<LayoutElement>();

        if (originalLayoutElement != null)
        {
            LayoutElement pivotLayoutElement = pivotObject.AddComponent<LayoutElement>();
            CopyComponentHelper.CopyLayoutElementFrom(pivotLayoutElement, originalLayoutElement);

            Destroy(originalLayoutElement);
        }

        _pivot = pivot;
    }

    protected void InitializeValues()
    {
        _originalRotation = transform.localRotation;
        _rotationLerpThreshold = NavigationButtonConfig.Singleton().rotationLerpThreshold;
    }
    
    private IEnumerator LateStart()
    {
        //We wait one frame here so that the navbutton references are set first
        yield return null;

        // The tilt axes are set before AutoSelect, which can trigger OnSelect and the touch
        // handling that depends on them.
        FindRowsAndColumns();
        AutoSelect();
    }

    /// <summary>
    /// A navigation button above or below enables vertical tilt, and one to the left or right
    /// enables horizontal tilt; a button in a single row gets only horizontal tilt (rotation about
    /// y).
    /// </summary>
    private void FindRowsAndColumns()
    {
        if (IsSelectableANavigationButton(_navigationButton.FindSelectableOnDown()) ||
            IsSelectableANavigationButton(_navigationButton.FindSelectableOnUp()))
        {
            _canTiltVertically = true;
        }

        if (IsSelectableANavigationButton(_navigationButton.FindSelectableOnLeft()) ||
            IsSelectableANavigationButton(_navigationButton.FindSelectableOnRight()))
        {
            _canTiltHorizontally = true;
        }

        //If the button is alone, enable tilting both ways
        if (!_canTiltVertically && !_canTiltHorizontally)
        {
            _canTiltVertically = _canTiltHorizontally = true;
        }
    }

    private bool IsSelectableANavigationButton(Selectable selectable)
    {
        return selectable != null && selectable is NavigationButton;
    }
    
    private void AutoSelect()
    {
        // Selects this button only when nothing is selected yet and PackSelectSyncingManager is
        // not active for the inherited _displayType.
        if (!PackSelectSyncingManager.Active(_displayType) && EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    private void Update()
    {
        UpdateLerps();
    }

    /// <summary>
    /// Above the threshold each frame moves a fraction rate*deltaTime of the remaining rotation;
    /// rate 10 at 0.016 s covers 16% per frame, which never reaches the target exactly, hence the
    /// snap below the threshold.
    /// </summary>
    protected void UpdateLerps()
    {
        //Lerp to target rotation
        if (_pivot.rectTransform.localRotation != _targetRotation)
        {
            if (Mathf.Abs(Quaternion.Angle(_pivot.rectTransform.localRotation, _targetRotation)) > _rotationLerpThreshold )
            {
                _pivot.rectTransform.localRotation = Quaternion.Lerp(_pivot.rectTransform.localRotation, _targetRotation, _rotationLerpRate * Time.deltaTime);
            }
            else
            {
                _pivot.rectTransform.localRotation = _targetRotation;
            }
        }
    }

    public void OnSelect(BaseEventData data)
    {
        base.OnSelect(data);
        
        // Cancels a pending DoClickUpFeedback so it cannot overwrite the select animation started
        // below.
        StopAllCoroutines();
        
        Sequence animationSequence = DoButtonAnimation(GetSelectedScale(), NavigationButtonConfig.Singleton().navButtonScaleUpTime, GetSelectedInternalContentMaxScale(), GetSelectedInternalContentMaxDistance());
        // The callback sits at a fraction of the scale-up time; for example a percent of 0.8 and a
        // time of 0.25 s put it at 0.2 s.
        animationSequence.InsertCallback(NavigationButtonConfig.Singleton().navButtonRequiredLerpPercent * NavigationButtonConfig.Singleton().navButtonScaleUpTime, HandleSelectedScaleComplete);

        _scalingUpToSelected = true;
        
        _lerpingRotation = false;
        _rotationLerpRate = NavigationButtonConfig.Singleton().navButtonRotationLerpUpRate;

        // Baseline for the touch already in progress when selection happened.
        touchPositionWhenSelected = EasyInputHelper.mInstance.GetCurrentTouch().currentTouchPosition - EasyInputHelper.mInstance.GetCurrentTouch().originalTouchPosition;

        // Makes the selected, enlarged button draw above its siblings.
        _pivot.rectTransform.SetAsLastSibling();

        // These are static events, so each subscription must be matched by StopListeningToTouches
        // in OnDeselect or OnDestroy, or the handlers keep running.
        ListenToTouches();

        _selected = true;
    }

    /// <summary>
    /// Runs partway through the scale-up; if the button was deselected in the meantime, the skipped
    /// scale-down happens here.
    /// </summary>
    protected void HandleSelectedScaleComplete()
    {
        _scalingUpToSelected = false;

        if (!_selected)
        {
            ResetScale();
        }
    }

    public void OnDeselect(BaseEventData data)
    {
        StopAllCoroutines();
        
        if (!_scalingUpToSelected)
        {
            ResetScale();
        }
        
        StopListeningToTouches();

        _selected = false;

        ResetRotation();
    }

    /// <summary>
    /// In each of these three getters a per-button override wins over the config default.
    /// </summary>
    protected float GetSelectedScale()
    {
        return _navigationButton.overrideDefaultScaleUpSize ? _navigationButton.scaleUpSizeOverride : NavigationButtonConfig.Singleton().navButtonSelectionScale;
    }
    
    protected float GetSelectedInternalContentMaxScale()
    {
        return _navigationButton.overrideDefaultInternalContentSettings ? _navigationButton.internalContentMaxScaleSizeOverride : NavigationButtonConfig.Singleton().navButtonInternalContentSelectedMaxScale;
    }
    
    protected float GetSelectedInternalContentMaxDistance()
    {
        return _navigationButton.overrideDefaultInternalContentSettings ? _navigationButton.internalContentMaxParallaxDistanceOverride : NavigationButtonConfig.Singleton().navButtonInternalContentSelectedMaxDistance;
    }

    /// <summary>
    /// Uses t = (index + 1) / count, so the last layer gets the full b value; with four layers, a =
    /// 1 and b = 1.2 give 1.05, 1.1, 1.15 and 1.2.
    /// </summary>
    protected float GetInternalContentProportionalValue(int index, int listCount, float aValue, float bValue)
    {
        return Mathf.Lerp(aValue, bValue, ((float)index + 1) / (float)listCount);
    }
    
    private void ListenToTouches()
    {
        EasyInputHelper.On_Touch += AppleTVRemoteFeedback;
        EasyInputHelper.On_TouchEnd += ResetRotation;
        EasyInputHelper.On_TouchStart += HandleTouchStart;
        EasyInputHelper.On_ClickStart += OnClickDown;
        EasyInputHelper.On_ClickEnd += OnClickUp;
    }
    private void StopListeningToTouches()
    {
        EasyInputHelper.On_Touch -= AppleTVRemoteFeedback;
        EasyInputHelper.On_TouchEnd -= ResetRotation;
        EasyInputHelper.On_TouchStart -= HandleTouchStart;
        EasyInputHelper.On_ClickStart -= OnClickDown;
        EasyInputHelper.On_ClickEnd -= OnClickUp;
    }

    private void ResetScale()
    {
        DoButtonAnimation(1f, NavigationButtonConfig.Singleton().navButtonScaleDownTime, 1f, 0);
    }

    /// <summary>
    /// Overload matching the On_TouchEnd event signature.
    /// </summary>
    private void ResetRotation(InputTouch inputTouch)
    {
        ResetRotation();
    }

    /// <summary>
    /// Eases back to the original rotation at the down rate and clears the baseline, so the next
    /// touch is measured only from its own origin.
    /// </summary>
    private void ResetRotation()
    {
        _lerpingRotation = true;
        _rotationLerpRate = NavigationButtonConfig.Singleton().navButtonRotationLerpDownRate;
        _targetRotation = _originalRotation;
        touchPositionWhenSelected = Vector2.zero;
    }

    /// <summary>
    /// A new touch on the remote switches back to the faster up rate, so the tilt follows the
    /// finger quickly.
    /// </summary>
    private void HandleTouchStart(InputTouch inputTouch)
    {
        _lerpingRotation = false;
        _rotationLerpRate = NavigationButtonConfig.Singleton().navButtonRotationLerpUpRate;
    }

    /// <summary>
    /// The displacement from the touch origin, minus the baseline, is scaled to degrees and clamped
    /// per axis. Y movement becomes a negated x rotation and x movement a y rotation. With 20
    /// degrees per unit, a maximum of 10 and a delta of (0.3, -0.1), the result is (6, -2), giving
    /// Euler angles (2, 6, z).
    /// </summary>
    public void AppleTVRemoteFeedback(InputTouch inputTouch)
    {
        
        Vector2 frameDelta = inputTouch.currentTouchPosition - inputTouch.originalTouchPosition;
        frameDelta -= touchPositionWhenSelected;
        frameDelta *= NavigationButtonConfig.Singleton().navButtonAnglesToRotatePerUnit;
        frameDelta.x = Mathf.Clamp(frameDelta.x, -NavigationButtonConfig.Singleton().navButtonMaxAnglesToRotate,
                                                  NavigationButtonConfig.Singleton().navButtonMaxAnglesToRotate);
        frameDelta.y = Mathf.Clamp(frameDelta.y, -NavigationButtonConfig.Singleton().navButtonMaxAnglesToRotate,
                                                  NavigationButtonConfig.Singleton().navButtonMaxAnglesToRotate);

        Vector3 appliedConstrainedEulerAngles = GetAxisConstrainedEulerAngles(new Vector3(-frameDelta.y, frameDelta.x, transform.localEulerAngles.z));
        _targetRotation = _originalRotation * Quaternion.Euler(appliedConstrainedEulerAngles);
    }

    /// <summary>
    /// Only the A button reacts; it shrinks to the click-down values over the scale-up time,
    /// replacing the select sequence.
    /// </summary>
    private void OnClickDown(ButtonClick buttonClick)
    {
        if(buttonClick.button == ButtonClick.ButtonTypes.A)
        {
            DoButtonAnimation(NavigationButtonConfig.Singleton().navButtonClickDownScale, NavigationButtonConfig.Singleton().navButtonScaleUpTime, NavigationButtonConfig.Singleton().navButtonInternalContentClickDownMaxScale, NavigationButtonConfig.Singleton().navButtonInternalContentClickDownMaxDistance);    
        }
    }

    private void OnClickUp(ButtonClick buttonClick)
    {
        if(buttonClick.button == ButtonClick.ButtonTypes.A)
        {
            StartCoroutine(DoClickUpFeedback());
        }
    }

    /// <summary>
    /// After one frame it restores the selected scale and content values.
    /// </summary>
    private IEnumerator DoClickUpFeedback()
    {
        yield return null;
        
        DoButtonAnimation(GetSelectedScale(), NavigationButtonConfig.Singleton().navButtonScaleUpTime, GetSelectedInternalContentMaxScale(), GetSelectedInternalContentMaxDistance());        
    }

    /// <summary>
    /// Killing the old sequence also stops its select callback, so _scalingUpToSelected is cleared.
    /// The button scale is appended, and each layer's scale and z position are joined so they all
    /// run in parallel over the same time. Null layers are skipped but still count in the
    /// proportional step.
    /// </summary>
    protected Sequence DoButtonAnimation(float buttonTargetScale, float buttonScaleTime, float maxInternalContentScale, float maxInternalContentDistance)
    {
        //Do the zoom in
        if (_activeAnimationSequence != null)
        {
            _activeAnimationSequence.Kill();
            _scalingUpToSelected = false;
        }

        _activeAnimationSequence = DOTween.Sequence();

        _activeAnimationSequence.Append(transform.DOScale(buttonTargetScale, buttonScaleTime));
        for (int i = 0; i < _navigationButton.internalContentLayers.Count; i++)
        {
            if (_navigationButton.internalContentLayers[i] != null)
            {
                _activeAnimationSequence.Join(_navigationButton.internalContentLayers[i].DOScale(GetInternalContentProportionalValue(i, _navigationButton.internalContentLayers.Count, 1f, maxInternalContentScale), buttonScaleTime));
                Vector3 internalContentTargetPosition = new Vector3
                    (
                    _navigationButton.internalContentLayers[i].localPosition.x,
                    _navigationButton.internalContentLayers[i].localPosition.y,
                    GetInternalContentProportionalValue(i, _navigationButton.internalContentLayers.Count, 0, maxInternalContentDistance)
                    );

                _activeAnimationSequence.Join(_navigationButton.internalContentLayers[i].DOAnchorPos3D(internalContentTargetPosition, buttonScaleTime));
            }
        }

        return _activeAnimationSequence;
    }

    private Vector3 GetAxisConstrainedScale(float scaleAmount)
    {
        Vector3 appliedScale = new Vector3(scaleAmount, scaleAmount, scaleAmount);
        
        if (!_canTiltHorizontally)
        {
            appliedScale.y = 1f;
        }

        if (!_canTiltVertically)
        {
            appliedScale.x = 1f;
        }
        
        return appliedScale;
    }

    /// <summary>
    /// Zeroes the y rotation when horizontal tilt is off and the x rotation when vertical tilt is
    /// off; z passes through unchanged.
    /// </summary>
    private Vector3 GetAxisConstrainedEulerAngles(Vector3 eulerAngles)
    {
        if (!_canTiltHorizontally)
        {
            eulerAngles.y = 0f;
        }

        if (!_canTiltVertically)
        {
            eulerAngles.x = 0f;
        }

        return eulerAngles;
    }

    /// <summary>
    /// Toggling the pivot also hides or shows the button, since the button is now its child.
    /// </summary>
    public void SetActive(bool active)
    {
        _pivot.gameObject.SetActive(active);
    }

    /// <summary>
    /// Unsubscribes only when selected, matching the point where ListenToTouches was called, then
    /// destroys the generated pivot.
    /// </summary>
    private void OnDestroy()
    {
        if (_selected)
        {
            StopListeningToTouches();
        }

        if (_pivot != null)
        {
            Destroy(_pivot.gameObject);
        }
    }
}
