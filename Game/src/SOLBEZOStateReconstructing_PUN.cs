/// <summary>
/// Photon variant of the reconstructing state that adds nothing to its base.
/// </summary>
public class SOLBEZOStateReconstructing_PUN : SOLBEZOStateReconstructing
{
	public SOLBEZOStateReconstructing_PUN() : base()
	{

	}
}
