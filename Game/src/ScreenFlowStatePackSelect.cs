/*
 * Pack selection state that spawns the pack select screen. On the primary display it records pack
 * select as the reconstruction screen and saves it. A pack chosen on this device or opened by the
 * other device pushes the pack info popup, and the debug menu event pushes the debug menu popup.
 * Exit detaches all three handlers.
 */
using UnityEngine;

public class ScreenFlowStatePackSelect : ScreenFlowState
{
    protected UIPackSelectScreen _packSelectScreen;
    

    public ScreenFlowStatePackSelect()
    {

    }

    public override void Enter()
    {
        _managedScreen = _packSelectScreen = UIManager.Doubleton(_displayType)
            .SpawnScreen<UIPackSelectScreen>();

        base.Enter();

        if (_displayType == SOLBEZODisplayType.Primary) //keep secondary in sync indirectly
        {
            ReconstructionAbstractionHelper.SetScreenToPackSelect(ModeManager.Singleton().currentMode);
            ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);
        }

        _packSelectScreen.OnPackSelected += HandlePackSelected;
        _packSelectScreen.OnDebugMenuOpened += HandleDebugMenuOpened;
        _packSelectScreen.OnPackOpenedByOtherDevice += HandlePackSelectedByOtherDevice;
    }

    protected void HandlePackSelected (TriviaPack pack)
    {
        // A locked VIP pack without an active pass is only logged as an error; the info popup is
        // pushed either way.
        if (PackAvailabilityManager.Singleton().GetVipPackIDs().Contains(pack.packID) && !PassManager.Singleton().HasActivePass())
        {
            Debug.LogError("Should not be able to select a locked pack!");
        }

        screenFlowStateMachine.PushState(new ScreenFlowStatePackInfoPopup(pack));
    }

    protected void HandlePackSelectedByOtherDevice(TriviaPack pack)
    {
        // Same check as a local selection: a locked pack is logged, and the info popup is still
        // pushed.
        if (PackAvailabilityManager.Singleton().GetVipPackIDs().Contains(pack.packID) && !PassManager.Singleton().HasActivePass())
        {
            Debug.LogError("Should not be able to select a locked pack!");
        }

        screenFlowStateMachine.PushState(new ScreenFlowStatePackInfoPopup(pack));
    }

    protected void HandleDebugMenuOpened ()
    {
        //show pop up
        screenFlowStateMachine.PushState(new ScreenFlowStateDebugMenuPopup());
    }

    public override void Exit()
    {
        _packSelectScreen.OnPackSelected -= HandlePackSelected;
        _packSelectScreen.OnDebugMenuOpened -= HandleDebugMenuOpened;
        _packSelectScreen.OnPackOpenedByOtherDevice -= HandlePackSelectedByOtherDevice;
        base.Exit();
    }
}
