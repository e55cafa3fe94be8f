/// <summary>
/// Active state that fails out when Wi-Fi becomes unavailable.
/// </summary>
public class SOLBEZOStateActive_Airplay : SOLBEZOStateActive {

    public override void WifiAvailabilityChanged(bool available) {
        if (!available) {
            FailOut();
        }
    }
}
