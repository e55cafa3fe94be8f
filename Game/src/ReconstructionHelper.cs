using UnityEngine;

///
/// Handles setting up the device to use a reconstructed screen and game state from another device (used during reconnection)
/// Note: Overriden by more specific helpers
///
public abstract class ReconstructionHelper
{
    protected SOLBEZODeviceRole _deviceRole;
    protected SOLBEZODisplayType _displayType;

    protected bool _processingBothScreensLocally;

    protected abstract GameMode GetGameMode();
    /// <summary>
    /// Runs before any state is built, so the pack and active player are ready for the new screens.
    /// </summary>
    protected abstract void DoPreReconstructionSetup(); // put any code that must happen immediately before a screen reconstructor begins here
    protected abstract ScreenFlowState GenerateTyperScreenFlowState();
    protected abstract ScreenFlowState GenerateGuesserScreenFlowState();
    protected abstract void DoPostReconstructionCleanup(); // put any code that is to happen after screen reconstruction here (for example, notification singletons for knowing when screen and game state have been successfully reconstructed)

    public void DoReconstruction(SOLBEZODeviceRole deviceRole, SOLBEZODisplayType displayType)
    {
        _deviceRole = deviceRole;
        _displayType = displayType;
        
        // A secondary network layer means both screens run on this one device, so the typer path
        // must build the guesser state too.
        _processingBothScreensLocally = SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Secondary) != null;

        // Only the Primary display drives reconstruction; when both screens are local, the
        // secondary is set up from the typer path.
        if(_displayType != SOLBEZODisplayType.Secondary)
        {
            ModeManager.Singleton().SetCurrentMode(GetGameMode());
            ChooseReconstructionAction();
        }
    }

    private void ChooseReconstructionAction()
    {
        DoPreReconstructionSetup();

        // The Input role is the typer device; any other role reconstructs the guesser.
        if(_deviceRole == SOLBEZODeviceRole.Input)
        {
            SetupTyper();
        }
        else
        {
            SetupGuesser();
        }

        DoPostReconstructionCleanup();
    }

    private void SetupTyper()
    {
        if(DebugConfig.Singleton().GetLogReconstructionStateMachine()) { Debug.Log("SetupTyper"); }

        ScreenFlowState typerScreenFlowState = GenerateTyperScreenFlowState();
        if(_processingBothScreensLocally)
        {
            ScreenFlowState guesserScreenFlowState = GenerateGuesserScreenFlowState();
            // The guesser state is set before the typer state so the local secondary screen is
            // ready when the typer screen starts.
            ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Secondary).SetState(guesserScreenFlowState);
        }
        ScreenFlowStateMachine.Doubleton(_displayType).SetState(typerScreenFlowState);
    }

    private void SetupGuesser()
    {
        if(DebugConfig.Singleton().GetLogReconstructionStateMachine()) { Debug.Log("SetupGuesser"); }

        ScreenFlowState guesserScreenFlowState = GenerateGuesserScreenFlowState();
        // Goes through SetStateFromNetworkCall because the guesser's state came from the other
        // device, unlike the typer's direct SetState.
        ScreenFlowStateMachine.Doubleton(_displayType).SetStateFromNetworkCall(guesserScreenFlowState);

        // Only the Primary guesser screen changes orientation; a local secondary screen keeps the
        // device's orientation.
        if(_displayType == SOLBEZODisplayType.Primary)
        {
            DeviceHelper.SetScreenOrientationLandscapeWithAutorotate();
        }
    }
}
