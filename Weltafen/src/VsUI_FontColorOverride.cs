/*
 * Stores a colour next to the required TextMeshProUGUI; this class itself does not apply it.
 */
using UnityEngine;
using TMPro;

namespace Weltafen
{
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class VsUI_FontColorOverride : MonoBehaviour 
	{	
		public Color OverrideColor;
	}
}
