/// <summary>
/// Seven button sounds. None is 4, so the zero default is Default.
/// </summary>
public enum ButtonSound
{
	Default,
	Back,
	Selfie,
	PlayPack,
	None,
	PackInfoPopupClosed,
	Bork
}
