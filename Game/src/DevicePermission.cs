/// <summary>
/// Two device permissions. Count follows them and equals 2, the number of permissions.
/// </summary>
public enum DevicePermission
{
	Camera,
	Microphone,
	Count
}
