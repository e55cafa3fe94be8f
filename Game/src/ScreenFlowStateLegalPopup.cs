/*
 * Popup state with two buttons that are wired to its handlers before entering. Pressing either one
 * pushes a new terms of service or privacy policy popup state onto the same state machine, with a
 * fresh state created for each press.
 */
using UnityEngine;

/*
    Popup for displaying the two types of legal documents we need (Privacy Policy and ToS)
 */
public class ScreenFlowStateLegalPopup : ScreenFlowStatePopup
{
    protected UILegalPopup _legalPopup;

    public ScreenFlowStateLegalPopup() : base() {}

    public override void Enter()
    {
        _managedScreen = _managedPopup = _legalPopup = UIManager.Doubleton(_displayType).SpawnScreen<UILegalPopup>();
        _legalPopup.AddListenersToButtonClickEvents(HandleTermsOfServiceButtonPressed, HandlePrivacyPolicyButtonPressed);
        base.Enter();
    }

    protected void HandleTermsOfServiceButtonPressed()
    {
        screenFlowStateMachine.PushState(new ScreenFlowStateLegalTermsOfServicePopup());
    }

    protected void HandlePrivacyPolicyButtonPressed()
    {
        screenFlowStateMachine.PushState(new ScreenFlowStateLegalPrivacyPolicyPopup());
    }
}
