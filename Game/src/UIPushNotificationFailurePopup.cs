/*
 * Abstract scaling popup that asks the user to turn on push notifications in the device settings.
 * On entry it wires the settings button and puts Application.productName in place of the
 * placeholder in the text. RegisterCallbacks adds fixed and declined handlers, and ExitScreen
 * clears them. Closing raises declined. When the app resumes with notifications enabled while the
 * popup is open and active, it raises fixed and plays the outro.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

public abstract class UIPushNotificationFailurePopup : UIScalingPopup
{
    [Header("References")]
    [SerializeField] protected Button _goToSettingsButton = default;
    [SerializeField] protected TextMeshProUGUI _explanationText = default;

    [Header("Settings")]
    [SerializeField] protected string _textToReplaceWithGameName = "[Game Name]";

    protected UnityEvent _onFixed = new UnityEvent();
    protected UnityEvent _onDeclined = new UnityEvent();
    
    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        _goToSettingsButton.onClick.AddListener(HandleGoToSettingsButtonPressed);

        // Works on the current text, so once the placeholder is replaced, later entries leave the
        // text unchanged.
        _explanationText.text = _explanationText.text.Replace(_textToReplaceWithGameName, Application.productName);
    }

    public void RegisterCallbacks(UnityAction fixedCallback, UnityAction declinedCallback)
    {
        _onFixed.AddListener(fixedCallback);
        _onDeclined.AddListener(declinedCallback);
    }

    protected void HandleGoToSettingsButtonPressed()
    {
        GCDeviceSettingsUtility.Singleton().OpenAppSettings();
    }

    protected override void HandleCloseButtonPressed()
    {
        // Declined handlers run before the base removes the close listeners and raises
        // OnPopupClosed.
        _onDeclined.Invoke();

        base.HandleCloseButtonPressed();
    }

    public override void ExitScreen()
    {
        _onFixed.RemoveAllListeners();
        _onDeclined.RemoveAllListeners();

        base.ExitScreen();
    }
    
    protected void HandleSettingsFixed()
    {
        _onFixed.Invoke();
        DoOutroAnimation();
    }

    /// <summary>
    /// Unity calls this with false when the app comes back to the foreground, such as after a visit
    /// to the settings app.
    /// </summary>
    protected void OnApplicationPause(bool paused)
    {
        if(paused == false)
        {
            CheckIfSettingFixed();
        }
    }

    protected void CheckIfSettingFixed()
    {
        if(PushNotificationHelper.GetPushNotificationsEnabled() == true && _openAndActive == true)
        {
            HandleSettingsFixed();
        }
    }
}
