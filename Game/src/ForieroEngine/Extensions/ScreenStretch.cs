/*
 * Six screen stretch modes: None, one axis, both axes, or fitting to width or height.
 */
namespace ForieroEngine.Extensions
{
	public enum ScreenStretch
	{
		None,
		Width,
		Height,
		Both,
		FitToWidth,
		FitToHeight
	}
}
