/*
 * A pause button that registers one instance per display type in two static slots, primary and
 * secondary, which Doubleton returns. On Start it binds the click to a networked pause attempt,
 * adds platform-specific input button names that also trigger it, removes navigation on set-top
 * boxes, finds its notification badge and registers itself. A secondary instance stays visible but
 * non-interactable on the guesser gameplay screen and is hidden anywhere else. Callers can give
 * the badge its own sorting canvas, which Update keeps forcing on, and remove it again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class PauseMenuOpenButton : InputListenerButton {
    protected NotificationBadge _notificationBadge = null;
    protected Canvas _notificationBadgeCanvas = null;

    public NotificationBadge notificationBadge { get { return _notificationBadge;} }

    /// <summary>
    /// Primary until SetupDoubleton reads it from the parent screen.
    /// </summary>
    protected SOLBEZODisplayType _displayType = SOLBEZODisplayType.Primary;
    protected UIScreen _parentScreen = null;
    /// <summary>
    /// One slot per display; a later Start overwrites the instance stored earlier.
    /// </summary>
    protected static PauseMenuOpenButton _doubletonPrimary = null;
    protected static PauseMenuOpenButton _doubletonSecondary = null;

    //Button handler
    public void HandleButtonPressed()
    {
        //TryAction is pretty decisive in which display type to perform actions, so we won't worry about it here
        NetworkedConflictHelper.TryAction(SOLBEZODisplayType.Primary, NetworkedAction.Pause);
    }

    protected override void Start() {
        base.Start();

        if (Application.isPlaying) {
            onClick.AddListener(HandleButtonPressed);

            // X1 listens for Submit, other non-Android products use the close-button string, and
            // Android adds no input name.
            if (SOLBEZO.GetIntendedProductType() == SOLBEZOProductType.X1)
            {
                _activationInputButtonStrings.Add("Submit");
            }
            else if(!SOLBEZO.IsAndroid(SOLBEZO.GetProductCategory()))
            {
                _activationInputButtonStrings.Add(CloseButton.GetCloseButtonString());
            }

            if (SOLBEZO.IsSetTopBox()) {
                // Mode None keeps the button out of directional navigation.
                Navigation navigation = new Navigation() {
                    mode = Navigation.Mode.None
                };

                this.navigation = navigation;
            }

            _notificationBadge = GetComponentInChildren<NotificationBadge>();

            // Must run before the secondary check below, because it sets _displayType and
            // _parentScreen.
            SetupDoubleton();

            //Handle disabling if this instance isn't the active doubleton
            if(_displayType == SOLBEZODisplayType.Secondary)
            {
                //Disable the button if this isn't on the correct screen
                if(_parentScreen is UIGuesserGameplayScreen)
                {
                    interactable = false;
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    //Setup
    protected void SetupDoubleton()
    {
        _parentScreen = GetComponentInParent<UIScreen>();

        //Get the display type from the parent UI element
        if(_parentScreen != null)
        {
            _displayType = _parentScreen.GetDisplayType();
        }
        else
        {
            _displayType = SOLBEZODisplayType.Primary;
            Debug.LogError("Could not find a parent ui screen. Defaulting display type to primary.");
        }

        //Set doubleton
        if(_displayType == SOLBEZODisplayType.Primary)
        {
            _doubletonPrimary = this;
        }
        else
        {
            _doubletonSecondary = this;
        }
    }

    protected override void OnDestroy() {
        onClick.RemoveListener(HandleButtonPressed);

        //Clear doubleton
        if(_displayType == SOLBEZODisplayType.Primary && Doubleton(_displayType) == this)
        {
            // A slot is cleared only while it still points to this instance, so destroying an
            // older button does not unregister a newer one.
            _doubletonPrimary = null;
        }
        else if(_displayType != SOLBEZODisplayType.Primary && Doubleton(_displayType) == this)
        {
            _doubletonSecondary = null;
        }

        base.OnDestroy();
    }

    public Vector3 GetNotificationBadgeWorldPosition()
    {
        if(_notificationBadge != null)
        {
            return _notificationBadge.rectTransform.position;
        }

        // Falls back to the world origin when there is no badge.
        return Vector3.zero;
    }

    public Canvas AssignNotificationBadgeCanvasComponent(int sortingOrder)
    {
        if(_notificationBadge != null)
        {
            // Adds a new Canvas on each call, with override sorting so the badge draws at the
            // given order regardless of its parent canvas; returns null when there is no badge.
            Canvas toReturn = _notificationBadge.gameObject.AddComponent<Canvas>();
            toReturn.overrideSorting = true;
            toReturn.sortingOrder = sortingOrder;
            _notificationBadgeCanvas = toReturn;
            return toReturn;
        }

        return null;
    }

    public void DestroyNotificationBadgeCanvasComponent()
    {
        if(_notificationBadgeCanvas != null)
        {
            // The removal happens at the end of the frame; afterwards Unity's overloaded null
            // check treats the field as null, so Update stops touching it.
            Destroy(_notificationBadgeCanvas);
        }
    }

    protected override void Update()
    {
        base.Update();

        //X1 has to keep force updating the sorting canvases
        if (_notificationBadgeCanvas != null && !_notificationBadgeCanvas.overrideSorting)
        {
            _notificationBadgeCanvas.overrideSorting = true;
        }
    }

    protected override void PerformHapticFeedback()
    {
        // Replaces the base feedback with a medium impact.
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
    }

    //Doubleton
    public static PauseMenuOpenButton Doubleton(SOLBEZODisplayType myDisplayType)
    {
        // Any non-primary display type maps to the secondary slot.
        return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
    }
}
