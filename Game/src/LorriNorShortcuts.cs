/*
 * Saves screenshots to numbered PNG paths built from static folder and prefix strings. The counter
 * is kept in PlayerPrefs under "ScreenShotIndex".
 */
using UnityEngine;

public class LorriNorShortcuts : MonoBehaviour
{

	public static string screenshotFolderName = "Screenshots";
	public static string screenshotFilenamePrefix = "/EmojiCharades-";
	public static string editorScreenshotFolderPrefix = "Assets/";
	
	
	
	public static void TakeScreenshot()
	{
		string destinationPath = GetNextScreenshotFilename(true);
		ScreenCapture.CaptureScreenshot(destinationPath);
	}

	public static string GetNextScreenshotFilename(bool increment = false)
	{
		int lastScreenShotIndex = PlayerPrefs.GetInt("ScreenShotIndex", 0);
		// The path uses the stored index before any increment. For example, index 7 gives
		// Screenshots/EmojiCharades-0007.png, and 8 is stored afterwards.
		string destinationPath = screenshotFolderName + screenshotFilenamePrefix + lastScreenShotIndex.ToString("0000") + ".png";

		if (increment)
		{
			lastScreenShotIndex ++;
			PlayerPrefs.SetInt("ScreenShotIndex", lastScreenShotIndex);
		}

		return destinationPath;
	}
}
