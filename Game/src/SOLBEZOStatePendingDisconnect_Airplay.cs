/// <summary>
/// Airplay pending-disconnect state that adds nothing beyond a public constructor.
/// </summary>
public class SOLBEZOStatePendingDisconnect_Airplay : SOLBEZOStatePendingDisconnect
{
	public SOLBEZOStatePendingDisconnect_Airplay() : base()
	{
	}
}
