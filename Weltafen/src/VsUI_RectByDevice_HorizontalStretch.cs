using UnityEngine;

namespace Weltafen
{
	public class VsUI_RectByDevice_HorizontalStretch : VsUI_ByDeviceBase
	{
		[SerializeField] float Left;
		[SerializeField] float Right;
		[SerializeField] float PositionY;
		[SerializeField] float Height;

		/// <summary>
		/// The Left and Right fields go into offsetMin's x and offsetMax's x; the height and Y position are
		/// then applied on top.
		/// </summary>
		protected override void Setup()
		{
			(this.transform as RectTransform).offsetMin = new Vector2(Left, (this.transform as RectTransform).offsetMin.y);
			(this.transform as RectTransform).offsetMax = new Vector2(-Right, (this.transform as RectTransform).offsetMax.y);
			(this.transform as RectTransform).sizeDelta = new Vector2((this.transform as RectTransform).sizeDelta.x, Height);
			(this.transform as RectTransform).anchoredPosition = new Vector3((this.transform as RectTransform).anchoredPosition.x, PositionY);
		}
	}
}
