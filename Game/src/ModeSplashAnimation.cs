/*
 * Base for mode splash animations: DoAnimation stores the display type, subclasses must implement
 * NextScreen, and OnAnimationComplete starts as an empty action.
 */
using System;
using UnityEngine;

public abstract class ModeSplashAnimation : RectTransformBehaviour
{
	public Action OnAnimationComplete = () => { };
	
	public virtual void DoAnimation( SOLBEZODisplayType displayType )
	{
		_displayType = displayType;
	}

	public abstract void NextScreen( SOLBEZODisplayType displayType );
}
