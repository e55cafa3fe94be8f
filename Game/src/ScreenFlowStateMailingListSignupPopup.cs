/*
 * Screen flow state whose Enter spawns the mailing list signup popup on this state's display and
 * stores it as both the managed screen and the managed popup.
 */
using UnityEngine;

public class ScreenFlowStateMailingListSignupPopup : ScreenFlowStatePopup
{
    protected UIMailingListSignupPopup _mailingListSignupPopup;
    

    public ScreenFlowStateMailingListSignupPopup()
    {

    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _mailingListSignupPopup = UIManager.Doubleton(_displayType)
            .SpawnScreen<UIMailingListSignupPopup>();

        base.Enter();
    }
}
