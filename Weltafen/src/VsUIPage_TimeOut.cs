/*
 * Shows a time-out popup that remembers which page it was entered from. EnterFrom stores that page
 * and shows the panel. The Continue button queues the stored page again, and the close button
 * calls CloseWeltafen. InitCustom must run before either button responds, because it is what
 * attaches both listeners to children of m_tr_panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using Newtonsoft.Json;

namespace Weltafen
{
	public class VsUIPage_TimeOut : VsUIPage_Base, iVsUIPage
	{
		/// <summary>
		/// Set only by EnterFrom. Until the page has been entered, this holds the enum's default
		/// value, and Continue would queue that value.
		/// </summary>
		VsUIPage m_previous_page;

		// CONSTRUCTORS

		public VsUIPage_TimeOut() : base() {}

		// PUBLIC METHODS

		public void InitCustom()
		{
			this.GetButtonAndAddListener(m_tr_panel, "Button_Continue", this.Button_Continue);
			this.GetButtonAndAddListener(m_tr_panel, "Button_ClosePopUp", this.Button_Close);
		}

		public void Button_Continue()
		{
			// The false argument differs from the true that the location popup passes when it
			// queues a page.
			VsUI.Singleton.QueuePage(m_previous_page, false);
		}

		public void Button_Close()
		{
			VsUI.Singleton.CloseWeltafen();
		}

		// IVSUIPAGE IMPLEMENATION

		public void EnterFrom(VsUIPage _from)
		{
			m_previous_page = _from;
			this.Show();
		}

		public void ExitTo(VsUIPage _to)
		{
			this.Hide();
		}

		// PUBLIC PROPERTIES

		// Text component references
		public TextMeshProUGUI TitleText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Title"); } }
		/// <summary>
		/// Each of these properties calls GetChildComponent on every read instead of caching the
		/// result.
		/// </summary>
		public TextMeshProUGUI ExplanationText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Explanation"); } }

		// Button component references
		public Button ContinueButton { get { return this.GetChildComponent<Button>("Button_Continue"); } }
		public Button CloseButton { get { return this.GetChildComponent<Button>("Button_ClosePopUp"); } }

		public Image OverlayBackground { get { return this.GetChildComponent<Image>("Image_OverlayBackground"); } }
		public Image PopupBackground { get { return this.GetChildComponent<Image>("Panel"); } }
		public Image PopupBorder { get { return this.GetChildComponent<Image>("Image_PopupBorder"); } }
	}
}
