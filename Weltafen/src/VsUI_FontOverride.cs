/*
 * Stores a font asset next to the required TextMeshProUGUI; this class itself does not apply it.
 */
using UnityEngine;
using TMPro;

namespace Weltafen
{
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class VsUI_FontOverride : MonoBehaviour 
	{	
		public TMP_FontAsset OverrideFont;
	}
}
