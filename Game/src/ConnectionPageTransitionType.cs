/// <summary>
/// Page transition kinds: four directions, adding or removing an overlay, or None.
/// </summary>
public enum ConnectionPageTransitionType
{
	None,
	Left,
	Right,
	Up,
	Down,
	Overlay,
	RemoveOverlay
}
