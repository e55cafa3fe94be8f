/// <summary>
/// Picks the screen flow state that matches a device role.
/// </summary>
public static class ScreenFlowStateHelper
{
    /// <summary>
    /// The Input device (typer) gets the typer player select; any other role gets the guesser's.
    /// </summary>
    public static ScreenFlowState GetPlayerSelectState(SOLBEZODeviceRole deviceRole)
    {
        if (deviceRole == SOLBEZODeviceRole.Input)
        {
            return new ScreenFlowStateTyperPlayerSelect();
        }

        return new ScreenFlowStateGuesserPlayerSelect();
    }
}
