/*
 * Sets anchoredPosition to PositionX and PositionY when the device and orientation match. Reset
 * seeds both values from the current anchored position, so a newly added component keeps the
 * object where it is.
 */
using TMPro;
using UnityEngine;

namespace Weltafen
{
	public class VsUI_PositionByDevice : VsUI_ByDeviceBase
	{
		[SerializeField] float PositionX;
		[SerializeField] float PositionY;

		// OVERRIDES

		protected override void Reset()
		{
			PositionX = (this.transform as RectTransform).anchoredPosition.x;
			PositionY = (this.transform as RectTransform).anchoredPosition.y;
		}

		protected override void Setup()
		{
			(this.transform as RectTransform).anchoredPosition = new Vector2(PositionX, PositionY);
		}
	}
}
