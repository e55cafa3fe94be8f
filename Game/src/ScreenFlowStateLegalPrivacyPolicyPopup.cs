/*
 * Popup state that spawns the privacy policy screen on this display type, sets it as managed
 * screen and popup, then enters through the base.
 */
using UnityEngine;

/*
    Popup for displaying the Privacy Policy
 */
public class ScreenFlowStateLegalPrivacyPolicyPopup : ScreenFlowStatePopup
{
    protected UILegalPrivacyPolicyPopup _privacyPolicyPopup;

    public ScreenFlowStateLegalPrivacyPolicyPopup() : base() {}

    public override void Enter()
    {
        _managedScreen = _managedPopup = _privacyPolicyPopup = UIManager.Doubleton(_displayType).SpawnScreen<UILegalPrivacyPolicyPopup>();
        base.Enter();
    }
}
