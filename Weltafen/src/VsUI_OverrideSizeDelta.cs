/*
 * Only stores a size delta value; this class neither reads nor applies it.
 */
using UnityEngine;

namespace Weltafen
{
	public class VsUI_OverrideSizeDelta : MonoBehaviour 
	{	
		public Vector2 SizeDeltaOverride;
	}
}
