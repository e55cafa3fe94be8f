using UnityEngine;

public class PackSelectDebugShortcuts
{
    //Update
    public void UpdateDebugShortcuts(SOLBEZODisplayType displayType, MonetizationUIPackSelect monetizationUI)
    {        
        SpawnDebugPassPurchaseAnimator(displayType, monetizationUI);
        UpdateDebugPackExpirationPopup(displayType);
        UpdateDebugStoreAvailabilitySetup(monetizationUI);
    }

    //Shortcut methods
    protected void UpdateDebugPackExpirationPopup(SOLBEZODisplayType displayType)
    {
        if(Input.GetKeyDown(KeyCode.P) && displayType == SOLBEZODisplayType.Primary)
        {
            ScreenFlowStateMachine.Doubleton(displayType).PushState(new ScreenFlowStatePassExpirationPopup());
            // The same state push is also sent through the network layer.
            SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallPushGameStatePassExpirationPopup();
        }
    }

    protected void UpdateDebugStoreAvailabilitySetup(MonetizationUIPackSelect monetizationUI)
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            monetizationUI.SetupPassPurchaseStore(false);
        }
        else if (Input.GetKeyDown(KeyCode.I))
        {
            monetizationUI.SetupPassPurchaseStore(true);
        }
    }

    //Animator
    public void SpawnDebugPassPurchaseAnimator(SOLBEZODisplayType displayType, MonetizationUIPackSelect monetizationUI)
    {
        if (Input.GetKeyDown(KeyCode.R) && monetizationUI.passPurchaseAnimatorPrefab != null)
        {
            PassPurchaseAnimator existingAnimator = monetizationUI.GetComponentInChildren<PassPurchaseAnimator>();
            if(existingAnimator != null)
            {
                // The existing animator is destroyed first, so repeated presses replace it with a
                // new one; the destroy takes effect at the end of the frame.
                Object.Destroy(existingAnimator.gameObject);
            }

            PassPurchaseAnimator animator = Object.Instantiate(monetizationUI.passPurchaseAnimatorPrefab, monetizationUI.transform);
            // The new animator is told which display it belongs to.
            animator.SetDisplayType(displayType);
        }
    }
}
