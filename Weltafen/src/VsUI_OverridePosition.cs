/*
 * Copies the RectTransform's anchored position into Position when the component is reset in the
 * editor and again on every enable.
 */
using UnityEngine;

namespace Weltafen
{
	public class VsUI_OverridePosition : MonoBehaviour 
	{
		public Vector2 Position;

		void OnEnable ()
		{
			Position = (this.transform as RectTransform).anchoredPosition;
		}

		void Reset()
		{
			Position = (this.transform as RectTransform).anchoredPosition;
		}
	}
}
