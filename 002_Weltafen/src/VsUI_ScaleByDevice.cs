using TMPro;
using UnityEngine;

namespace Weltafen
{
	public class VsUI_ScaleByDevice : VsUI_ByDeviceBase
	{
		[SerializeField] float ScaleValue;

		// OVERRIDES

		protected override void Setup()
		{
			// The scale multiplies rather than replaces, so each enable on a matching device
			// compounds it, for example 0.8 twice gives 0.64.
			this.transform.localScale *= ScaleValue;
		}
	}
}
