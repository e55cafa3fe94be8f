/// <summary>
/// Casual-mode screens from PlayerSelect to PassPurchaseAnim, with None at zero.
/// </summary>
public enum CasualModeReconstructionScreen
{
	None,
	PlayerSelect,
	PackSelect,
	Gameplay,
	PassPurchaseAnim
}
