/*
 * Base class for components that apply per-device layout values when they are enabled at runtime.
 * OnEnable calls the subclass's Setup only when the serialized DeviceID matches VsUI's device and
 * the screen's shape fits the chosen orientation.
 */
using UnityEngine;
using TMPro;

namespace Weltafen
{
	public abstract class VsUI_ByDeviceBase : MonoBehaviour 
	{
		[SerializeField] DeviceID DeviceID;
		[SerializeField] Orientation ScreenOrientation;

		public enum Orientation
		{
			LANDSCAPE,
			PORTRAIT
		}
		
		protected virtual void Reset ()
		{
		}
		
		protected virtual void OnEnable ()
		{
			if (Application.isPlaying && DeviceID == VsUI.Singleton.GetDeviceID())
			{
				// A square screen, where width equals height, matches neither orientation, so
				// Setup is skipped.
				if (ScreenOrientation == Orientation.LANDSCAPE && Screen.width > Screen.height)
				{
					this.Setup();
				}
				else if (ScreenOrientation == Orientation.PORTRAIT && Screen.width < Screen.height)
				{
					this.Setup();
				}
			}
		}

		protected abstract void Setup();
	}
}
