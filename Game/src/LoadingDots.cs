/*
 * Animates child graphics as a row of pulsing dots. Each dot's scale cycles between full size and
 * _shrinkScale on a sine wave, and the phases are spread evenly so the pulse travels along the
 * row. Awake gathers the dots and gives each its starting phase. Update advances every phase each
 * frame by deltaTime divided by the period, wrapping at the 0 or 1 edge, with _reverse choosing
 * the direction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingDots : RectTransformBehaviour {
	
	[Header("Config")]
	[SerializeField] protected bool _reverse;
	
	[SerializeField] protected float _periodTimeLength = 1.0f;
	[SerializeField] protected float _shrinkScale = 0.5f;
	
	//Members
	protected List<MaskableGraphic> _dots = new List<MaskableGraphic>();
	
	/// <summary>
	/// Holds one phase between 0 and 1 per dot, index-matched to _dots; one full phase unit is one
	/// pulse.
	/// </summary>
	protected List<float> _dotLerpValues = new List<float>();
	
	//MonoBehaviour Implementation
	protected override void Awake() {
		base.Awake();
		
		GetComponentsInChildren(false, _dots);
		MaskableGraphic selfGraphic = GetComponent<MaskableGraphic>();
		if (selfGraphic != null) {
			// GetComponentsInChildren also returns this object's own graphic, which is not a dot.
			_dots.Remove(selfGraphic);
		}
		
		for (int i = 0; i < _dots.Count; ++i) {
			// Phases are evenly spaced, for example 4 dots get 0, 0.25, 0.5 and 0.75.
			float lerpValue = (float)i / (float)_dots.Count;
			_dotLerpValues.Add(lerpValue);
			_dots[i].rectTransform.localScale = GetScaleFromLerpValue(lerpValue);
		}
	}
	protected void Update() {
		float animationStepValue = Time.deltaTime / _periodTimeLength;
		
		for (int i = 0; i < _dots.Count; ++i) {
			if (!_reverse) {
				_dotLerpValues[i] -= animationStepValue;
				if (_dotLerpValues[i] <= 0.0f) {
					// The wrap keeps the overshoot, so -0.02 becomes 0.98 rather than snapping to
					// 1.
					_dotLerpValues[i] = 1.0f + _dotLerpValues[i];
				}
			}
			else {
				_dotLerpValues[i] += animationStepValue;
				if (_dotLerpValues[i] >= 1.0f) {
					_dotLerpValues[i] = _dotLerpValues[i] - 1.0f;
				}
			}

			_dots[i].rectTransform.localScale = GetScaleFromLerpValue(_dotLerpValues[i]);
		}
	}
	
	//Private Implementation
	protected Vector3 GetScaleFromLerpValue(float lerpValue) {
		float scaleValue = SineLerp(1.0f, _shrinkScale, lerpValue);
		
		return new Vector3(scaleValue, scaleValue, scaleValue);
	}
	protected float SineLerp(float a, float b, float t) {
		// Maps sine to 0..1, so t=0 gives the midpoint, t=0.25 gives b (_shrinkScale) and t=0.75
		// gives a (full size).
		return Mathf.Lerp(a, b, 0.5f * (1.0f + Mathf.Sin(2*Mathf.PI*t)));
	}
}
