/// <summary>
/// Activating state that needs Wi-Fi to be available to proceed.
/// </summary>
public class SOLBEZOStateActivating_Airplay : SOLBEZOStateActivating {

    protected override bool NeededNetworkTypeEnabled() {
        return SOLBEZO.IsNetworkAvailable(NetworkingType.WifiConnection);
    }
}
