/*
 * Shows a popup asking the user to allow location access. On Android, Go To Settings opens this
 * app's details screen in system settings through Java interop calls. When the app resumes, Resume
 * checks the fine-location permission again and moves on to ChallengesAndPrizes once VersusManager
 * reports it allowed. Closing the popup instead queues m_GoToPage, which callers can change
 * through SetGoToPage before the user closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using Newtonsoft.Json;
using AndroidRuntimePermissionsNamespace;

namespace Weltafen
{
	public class VsUIPage_TurnOnLocationPopUp : VsUIPage_Base, iVsUIPage
	{
		/// <summary>
		/// The close button's destination. It starts as ChallengesAndPrizes until SetGoToPage
		/// replaces it.
		/// </summary>
		VsUIPage m_GoToPage = VsUIPage.ChallengesAndPrizes;

		// CONSTRUCTORS

		public VsUIPage_TurnOnLocationPopUp() : base() {}

		// PUBLIC METHODS

		public void InitCustom()
		{
			this.GetButtonAndAddListener(m_tr_panel, "Button_GoToSettings", this.Button_GoToSettings);
			this.GetButtonAndAddListener(m_tr_panel, "Button_ClosePopUp", this.Button_ClosePopUp);
		}

		private void Button_GoToSettings()
		{
			// On any other platform, the button does nothing.
			if (Application.platform == RuntimePlatform.Android)
			{
				AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject ajo = unity.GetStatic<AndroidJavaObject>("currentActivity");
			
			    string package = ajo.Call<string>("getPackageName");
				AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri");
			    // Builds a package URI naming this app, so the settings intent opens this app's
			    // details page.
			    AndroidJavaObject ajo_uri = uri.CallStatic<AndroidJavaObject>("fromParts", "package", package, null);
			    AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", new object[] { "android.settings.APPLICATION_DETAILS_SETTINGS", ajo_uri });
			    intent.Call<AndroidJavaObject>("addCategory", new object[] { "android.intent.category.DEFAULT" });
			    // Per the inline note, 268435456 is the new-task flag, written as its raw integer
			    // value.
			    intent.Call<AndroidJavaObject>("setFlags", new object[] { /*Intent.FLAG_ACTIVITY_NEW_TASK*/ 268435456 });
			    ajo.Call("startActivity", intent);
			}
		}

		public void Button_ClosePopUp()
		{
			VsUI.Singleton.QueuePage(m_GoToPage, true);
		}

		// IVSUIPAGE IMPLEMENATION

		public void EnterFrom(VsUIPage from)
		{
			this.Show();
		}

		public void ExitTo(VsUIPage to)
		{
			this.Hide();
		}

		public void SetGoToPage(VsUIPage page)
		{
			m_GoToPage = page;
		}

		public override void Resume()
		{
			// The check runs on every Resume, so a permission granted in system settings is
			// noticed when the user returns.
			AndroidRuntimePermissions.Permission accessFineLocation = AndroidRuntimePermissions.CheckPermission("android.permission.ACCESS_FINE_LOCATION");
			if (accessFineLocation == AndroidRuntimePermissions.Permission.Granted)
			{
				VersusManager.Singleton.SetAllowedLocationPermission();
			}

			// This tests the manager's stored flag, not only the fresh check, so permission
			// allowed earlier also leads on. This path always goes to ChallengesAndPrizes,
			// regardless of m_GoToPage.
			if (VersusManager.Singleton.HasAllowedLocationPermission)
			{
				VsUI.Singleton.QueuePage(VsUIPage.ChallengesAndPrizes, true);
			}
		}

		// PUBLIC PROPERTIES

		// Text component references
		public TextMeshProUGUI TitleText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Title"); } }
		public TextMeshProUGUI ExplanationText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Explanation"); } }

		// Button component references
		public Button CloseButton { get { return this.GetChildComponent<Button>("Button_ClosePopUp"); } }
		public Button GoToSettingsButton { get { return this.GetChildComponent<Button>("Button_GoToSettings"); } }

		public Image OverlayBackground { get { return this.GetChildComponent<Image>("Image_OverlayBackground"); } }
		public Image PopupBackground { get { return this.GetChildComponent<Image>("Panel"); } }
		public Image PopupBorder { get { return this.GetChildComponent<Image>("Image_PopupBorder"); } }
	}
}
