/*
 * Sets the RectTransform's sizeDelta to Width and Height on a matching device and orientation.
 * Reset seeds both values from the current sizeDelta, so adding the component changes nothing.
 */
using TMPro;
using UnityEngine;

namespace Weltafen
{
	public class VsUI_RectByDevice : VsUI_ByDeviceBase
	{
		[SerializeField] float Width;
		[SerializeField] float Height;

		// OVERRIDES

		protected override void Reset()
		{
			base.Reset();
			Width = (this.transform as RectTransform).sizeDelta.x;
			Height = (this.transform as RectTransform).sizeDelta.y;
		}

		protected override void Setup()
		{
			(this.transform as RectTransform).sizeDelta = new Vector2(Width, Height);
		}
	}
}
