/// <summary>
/// Device role: Display at 0 or Input at 1.
/// </summary>
public enum SOLBEZODeviceRole
{
	Display,
	Input
}
