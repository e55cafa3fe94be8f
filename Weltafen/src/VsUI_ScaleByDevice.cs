using TMPro;
using UnityEngine;

namespace Weltafen
{
	public class VsUI_ScaleByDevice : VsUI_ByDeviceBase
	{
		[SerializeField] float ScaleValue;

		private Vector3? baseScale;

		// OVERRIDES

		protected override void Setup()
		{
			// The scale multiplies the original scale, so each enable on a matching device
			// gives the same result, for example 0.8 twice still gives 0.8.
			if (baseScale == null) baseScale = this.transform.localScale;
			this.transform.localScale = baseScale.Value * ScaleValue;
		}
	}
}
