/*
 * Generic yes/no alert state. It stores texts, actions and display options at construction and
 * applies them to a freshly spawned UIAlertPopup on Enter, before the popup base enters. Both
 * constructors build the same state; the second takes the three texts from a
 * PauseScreenConfig.PopupInfo.
 */
using UnityEngine;

/*
    Alert popup to lock game if users really want that as an option (away from device for instance)
 */
public class ScreenFlowStateAlertPopup : ScreenFlowStatePopup
{
    protected UIAlertPopup _alertPopup;

    protected string _descriptionText;
    protected string _yesText;
    protected string _noText;
    protected System.Action _yesAction;
    /// <summary>
    /// False by default, so the scrim is turned off unless the caller asks for it.
    /// </summary>
    protected bool _scrim;
    protected System.Action _noAction;
    protected bool _rotate90DegreesOnTyper = false;

    public ScreenFlowStateAlertPopup(string descriptionText, string yesText, string noText, System.Action yesAction, bool scrim = false, System.Action noAction = null, bool rotate90DegreesOnTyper = false)
    {
        _descriptionText = descriptionText;
        _yesText = yesText;
        _noText = noText;
        _yesAction = yesAction;
        _scrim = scrim;
        _noAction = noAction;
        _rotate90DegreesOnTyper = rotate90DegreesOnTyper;
    }

    public ScreenFlowStateAlertPopup(PauseScreenConfig.PopupInfo popupInfo, System.Action yesAction, bool scrim = false, System.Action noAction = null, bool rotate90DegreesOnTyper = false)
    {
        _descriptionText = popupInfo.descriptionText;
        _yesText = popupInfo.yesText;
        _noText = popupInfo.noText;
        _yesAction = yesAction;
        _scrim = scrim;
        _noAction = noAction;
        _rotate90DegreesOnTyper = rotate90DegreesOnTyper;
    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _alertPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIAlertPopup>();
        _alertPopup.SetUpPopup(_descriptionText, _yesText, _noText, _yesAction, _noAction);
        // Rotation needs both the flag and an Input device role. For example, a caller passing
        // rotate90DegreesOnTyper true on a device with any other role gets an unrotated popup.
        if (_rotate90DegreesOnTyper && screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Input)
        {
            _alertPopup.ApplyRotation(-90f);
        }
        if (!_scrim)
        {
            _alertPopup.TurnOffScrim();
        }
        base.Enter();
    }
}
