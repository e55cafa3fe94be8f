/// <summary>
/// Connected state that fails out when Wi-Fi is reported unavailable.
/// </summary>
public class SOLBEZOStateConnected_Airplay : SOLBEZOStateConnected {

    public override void WifiAvailabilityChanged(bool available) {
        if (!available) {
            FailOut();
        }
    }
}
