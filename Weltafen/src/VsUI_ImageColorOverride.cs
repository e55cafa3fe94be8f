/*
 * Stores a colour next to the required Image; this class itself does not apply it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Weltafen
{
	[RequireComponent(typeof(Image))]
	public class VsUI_ImageColorOverride : MonoBehaviour 
	{	
		public Color OverrideColor;
	}
}
