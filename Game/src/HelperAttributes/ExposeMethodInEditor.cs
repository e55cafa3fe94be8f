using System;

namespace HelperAttributes {

	/// <summary>
	/// Can only be placed on methods.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ExposeMethodInEditor : Attribute {}     //Use this on a method to display a button in the inspect to invoke the method.
}
