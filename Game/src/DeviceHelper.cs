/*
 * Works out which product type the app runs as, from the editor simulation or from the runtime
 * platform and build flags. Flips display types and device roles between their two values. Builds
 * a device ID and a cached readable device name, and sets the screen orientation.
 */
using UnityEngine;

public static class DeviceHelper
{
	private static string _deviceName = null;

	public static SOLBEZOProductType SOLBEZODecideProductType()
	{
		// The editor plays the device DebugConfig simulates; a build is the device its platform and build settings name.
		if (Application.isEditor)
		{
			return DebugConfig.Singleton().GetEditorSimulatedProductType();
		}
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer: return SOLBEZOProductType.iPhone;
			case RuntimePlatform.tvOS: return SOLBEZOProductType.AppleTV;
			// One macOS player binary maps to two product types, chosen by a build setting flag.
			case RuntimePlatform.OSXPlayer: return LorriNorBuildSettings.Singleton().isSteamBuild ? SOLBEZOProductType.MacSteam : SOLBEZOProductType.MacApple;
			case RuntimePlatform.WindowsPlayer: return SOLBEZOProductType.WindowsSteam;
			// Linux players are split the same way by a separate build flag.
			case RuntimePlatform.LinuxPlayer: return LorriNorBuildSettings.Singleton().linuxBuildIsForX1 ? SOLBEZOProductType.X1 : SOLBEZOProductType.AndroidPhone;
			// Any platform not listed, Android included, is treated as AndroidPhone.
			default: return SOLBEZOProductType.AndroidPhone;
		}
	}

	public static SOLBEZODisplayType GetOtherDisplayType(this SOLBEZODisplayType thisDisplayType)
	{
		// Any value other than Primary, not only Secondary, yields Primary.
		if (thisDisplayType == SOLBEZODisplayType.Primary) {
			return SOLBEZODisplayType.Secondary;
		} else {
			return SOLBEZODisplayType.Primary;
		}
	}
	public static SOLBEZODeviceRole GetOtherDeviceRole(this SOLBEZODeviceRole thisRole)
	{
		if (thisRole == SOLBEZODeviceRole.Input) {
			return SOLBEZODeviceRole.Display;
		} else {
			return SOLBEZODeviceRole.Input;
		}
	}



	public static string GetMyDeviceID() {
		var suffix = string.Empty;

		var deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
		// On X1 the install ID from InstallTracker replaces the hardware identifier.
		if (SOLBEZO.GetIntendedProductType() == SOLBEZOProductType.X1) {
			deviceUniqueIdentifier = InstallTracker.Singleton().installId;
		}

		// Hyphens are removed and the empty suffix adds nothing. For example, "ab-12-cd" becomes
		// "ab12cd".
		return deviceUniqueIdentifier.Replace("-", string.Empty) + suffix;
	}


	public static string GetDeviceName()
	{
		// The name is decided once per run and cached in _deviceName, so a later change in product
		// type does not change it.
		if (_deviceName == null)
		{
			_deviceName = DecideDeviceName();
		}

		return _deviceName;
	}

	private static string DecideDeviceName()
	{
		if (SOLBEZO.GetIntendedProductType() == SOLBEZOProductType.X1)
		{
			return "Xfinity X1";
		}

		string defaultDeviceName = SystemInfo.deviceName;
		// These placeholder names count as missing and fall back to the device model.
		if (string.IsNullOrEmpty(defaultDeviceName) || defaultDeviceName == "<unknown>" || defaultDeviceName == "n/a")
		{
			string defaultDeviceModel = SystemInfo.deviceModel;
			if (defaultDeviceModel == "n/a")
			{
				return "Unknown Device";
			}
			else
			{
				return defaultDeviceModel;
			}
		}
		else
		{
			return defaultDeviceName;
		}
	}



	public static void SetScreenOrientationPortrait() {
		Screen.orientation = ScreenOrientation.Portrait;
	}


	public static void SetScreenOrientationLandscapeWithAutorotate() {
		// Setting LandscapeLeft first forces the screen into landscape. AutoRotation then only
		// permits the two landscape orientations enabled below.
		Screen.orientation = ScreenOrientation.LandscapeLeft;

		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToPortrait = false;
	}
}
