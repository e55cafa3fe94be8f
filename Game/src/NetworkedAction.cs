/// <summary>
/// Five networked actions, from Pause at 0 to AwardPass at 4.
/// </summary>
public enum NetworkedAction
{
	Pause,
	PlayPack,
	ChooseMode,
	PurchasePass,
	AwardPass
}
