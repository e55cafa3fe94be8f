/// <summary>
/// Connection pages are numbered in bands. None is -1, Opening and Instructions are 0 and 1, device
/// pages are 20 to 26, and overlays are 40 to 44.
/// </summary>
public enum ConnectionPageType
{
	None = -1,
	Opening = 0,
	Instructions = 1,
	DeviceHome = 20,
	DeviceAppleTV = 21,
	DeviceComputer = 22,
	DevicePhone = 23,
	DeviceAirplay = 24,
	DeviceChromecast = 25,
	DeviceXfinity = 26,
	OverlayAllDevices = 40,
	OverlayDontSeeDevice = 41,
	OverlayPurchaseX1Explanation = 42,
	OverlayCantFindATVStore = 43,
	OverlayPassInfo = 44
}
