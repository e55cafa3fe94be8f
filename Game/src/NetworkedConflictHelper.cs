using UnityEngine;

/// <summary>
/// Two-device lock for actions that open something on one device and a matching state on the
/// other (pause, play pack, choose mode, purchase pass), so both devices cannot start one at once.
/// 1. TryAction locks the asking display and sends DeterminePermission.
/// 2. The other device grants only when it is not locked itself, and then locks too.
/// 3. On a grant the action is performed, the other device is told to show its feedback state and
///    is sent SendReceiptOfAction; a refusal just frees the asking display.
/// 4. The other device answers ActionReceivedByOtherDevice, and both displays are freed.
/// Without a network layer there is nobody to ask, so the action is performed at once.
/// Lock state is kept per display type, because a local secondary display runs in this process.
/// </summary>
public static class NetworkedConflictHelper
{
    private static readonly bool[] _locked = new bool[2];
    private static readonly ScreenFlowState[] _disabledStates = new ScreenFlowState[2];
    private static PassType _purchasePassType;

    public static void SetPurchasePassType(PassType passType)
    {
        _purchasePassType = passType;
    }

    public static void TryAction(SOLBEZODisplayType displayType, NetworkedAction action)
    {
        SOLBEZONetworkLayer networkLayer = SOLBEZONetworkLayer.Doubleton(displayType);
        if (networkLayer == null)
        {
            PerformAction(displayType, action);
        }
        else if (_locked[(int)displayType])
        {
            Debug.LogFormat("NetworkedConflictHelper: {0} refused, another action is pending on {1}.", action, displayType);
        }
        else
        {
            Lock(displayType);
            networkLayer.SOLBEZOCallDeterminePermission(action);
        }
    }

    /// <summary>
    /// Runs on the device being asked.
    /// </summary>
    public static void DeterminePermission(SOLBEZODisplayType displayType, NetworkedAction action)
    {
        bool allowAction = !_locked[(int)displayType];
        if (allowAction)
        {
            Lock(displayType);
        }

        SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallReceivePermissionFromOtherDevice(action, allowAction);
    }

    /// <summary>
    /// Runs on the asking device. Calls arrive in the order sent, so the feedback state is up on
    /// the other device before it handles the receipt request.
    /// </summary>
    public static void ReceivePermissionFromOtherDevice(SOLBEZODisplayType displayType, NetworkedAction action, bool allowAction)
    {
        if (!allowAction)
        {
            ReenableInteractivity(displayType);
            return;
        }

        PerformAction(displayType, action);

        SOLBEZONetworkLayer networkLayer = SOLBEZONetworkLayer.Doubleton(displayType);
        switch (action)
        {
            case NetworkedAction.Pause:
                networkLayer.SOLBEZOCallPushGameStatePauseMenuFeedback();
                break;
            case NetworkedAction.ChooseMode:
                networkLayer.SOLBEZOCallPushGameStateChooseModePopup();
                break;
            case NetworkedAction.PurchasePass:
                networkLayer.SOLBEZOCallPushPurchaseFeedbackPopup();
                break;
        }

        networkLayer.SOLBEZOCallSendReceiptOfAction(action);
    }

    /// <summary>
    /// Runs on the device that granted the action: confirms it has caught up with it.
    /// </summary>
    public static void SendReceiptOfAction(SOLBEZODisplayType displayType, NetworkedAction action)
    {
        SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallActionReceivedByOtherDevice(action);
    }

    /// <summary>
    /// Runs on the asking device once both sides have the action: frees itself and the other.
    /// </summary>
    public static void ActionReceivedByOtherDevice(SOLBEZODisplayType displayType, NetworkedAction action)
    {
        ReenableInteractivity(displayType);
        SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallReenableInteractivity();
    }

    /// <summary>
    /// Frees the display. The screen disabled by the lock is made interactive again only if it is
    /// still on top; a screen covered meanwhile regains input when it is enabled again.
    /// </summary>
    public static void ReenableInteractivity(SOLBEZODisplayType displayType)
    {
        int index = (int)displayType;
        ScreenFlowState disabledState = _disabledStates[index];
        ScreenFlowStateMachine stateMachine = ScreenFlowStateMachine.Doubleton(displayType);
        if (disabledState != null && stateMachine != null && stateMachine.GetState() == disabledState)
        {
            disabledState.SetUIScreenInteractiviy(true);
        }

        _disabledStates[index] = null;
        _locked[index] = false;
    }

    public static void ResetLocks()
    {
        ReenableInteractivity(SOLBEZODisplayType.Primary);
        ReenableInteractivity(SOLBEZODisplayType.Secondary);
    }

    private static void Lock(SOLBEZODisplayType displayType)
    {
        int index = (int)displayType;
        _locked[index] = true;

        ScreenFlowStateMachine stateMachine = ScreenFlowStateMachine.Doubleton(displayType);
        _disabledStates[index] = stateMachine != null ? stateMachine.GetState() as ScreenFlowState : null;
        if (_disabledStates[index] != null)
        {
            _disabledStates[index].SetUIScreenInteractiviy(false);
        }
    }

    private static void PerformAction(SOLBEZODisplayType displayType, NetworkedAction action)
    {
        ScreenFlowStateMachine stateMachine = ScreenFlowStateMachine.Doubleton(displayType);
        switch (action)
        {
            case NetworkedAction.Pause:
                stateMachine.PushState(new ScreenFlowStatePauseMenuPopup(stateMachine.GetState()));
                break;
            case NetworkedAction.PlayPack:
                // The pack popup may have closed while permission was asked.
                if (UIPackInfoPopup.Doubleton(displayType) != null)
                {
                    UIPackInfoPopup.Doubleton(displayType).PlayPack();
                }
                break;
            case NetworkedAction.ChooseMode:
                stateMachine.PushState(new ScreenFlowStateChooseModePopup());
                break;
            case NetworkedAction.PurchasePass:
                stateMachine.PushState(new ScreenFlowStatePurchasePopup(_purchasePassType));
                break;
            default:
                Debug.LogErrorFormat("NetworkedConflictHelper: {0} is not an action it can perform.", action);
                break;
        }
    }
}
