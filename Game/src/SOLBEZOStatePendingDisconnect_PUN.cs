/// <summary>
/// Photon variant of the pending-disconnect state that adds nothing to its base.
/// </summary>
public class SOLBEZOStatePendingDisconnect_PUN : SOLBEZOStatePendingDisconnect
{
	public SOLBEZOStatePendingDisconnect_PUN() : base()
	{

	}
}
