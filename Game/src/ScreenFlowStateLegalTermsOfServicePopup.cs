/*
 * Screen flow state whose Enter spawns the terms-of-service popup on this state's display and
 * stores it as both the managed screen and the managed popup before base entry runs.
 */
using UnityEngine;

public class ScreenFlowStateLegalTermsOfServicePopup : ScreenFlowStatePopup
{
    protected UILegalTermsOfServicePopup
        _termsOfServicePopup;

    public ScreenFlowStateLegalTermsOfServicePopup ()
    {

    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _termsOfServicePopup = UIManager.Doubleton(
                _displayType).SpawnScreen<UILegalTermsOfServicePopup>();
        
        base.Enter();
    }
}
