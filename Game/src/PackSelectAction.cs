/// <summary>
/// Nine pack-select actions, from scrolling to purchases completing or being canceled.
/// </summary>
public enum PackSelectAction
{
	PackSelectScrolled,
	PackButtonWiggled,
	PackButtonHighlighted,
	PackOpened,
	PackClosed,
	PackPlayButtonPressed,
	PurchaseStarted,
	PurchaseCompleted,
	PurchaseCanceled
}
