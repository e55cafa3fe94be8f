/// <summary>
/// Deactivating state that adds nothing to SOLBEZOStateDeactivating.
/// </summary>
public class SOLBEZOStateDeactivating_Airplay : SOLBEZOStateDeactivating {

}
