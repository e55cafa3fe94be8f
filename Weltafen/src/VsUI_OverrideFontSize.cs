/*
 * Each time the component is enabled, records the text's current font size into FontSize,
 * replacing any value set in the inspector.
 */
using UnityEngine;
using TMPro;

namespace Weltafen
{
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class VsUI_OverrideFontSize : MonoBehaviour 
	{	
		public float FontSize;

		void OnEnable ()
		{
			FontSize = this.GetComponent<TextMeshProUGUI>().fontSize;
		}
	}
}
