using UnityEngine;
using UnityEngine.UI;


namespace Weltafen
{
	/// <summary>
	/// Attach beside a Button; a click opens the Weltafen screen through VsUI.Singleton.
	/// </summary>
	public class VsUI_Button_Weltafen : MonoBehaviour
	{
		// ------------------------------------------------------------------
		// Button_Weltafen ---------------------------------------

		private Button m_button_weltafen;

		private void Start()
		{
			// The listener is added in Start, so clicks before the first frame do nothing.
			m_button_weltafen = gameObject.GetComponent <Button>();
			m_button_weltafen.onClick.AddListener (Button_Weltafen);
		}

		// ------------------------------------------------------------------
		// Button_Weltafen ---------------------------------------

		private void Button_Weltafen()
		{
			VsUI.Singleton.OpenWeltafen();
		}
	}
}
