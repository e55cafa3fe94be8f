/*
 * Wobbles a UI element around its starting anchored position using smooth Perlin noise, offsetting
 * each axis by up to the radius at a rate set by speed.
 */
using UnityEngine;

public class CuteJitter : RectTransformBehaviour {
	[SerializeField] protected float _radius;
	[SerializeField] protected float _speed;

	protected float _xSeed;
	protected float _ySeed;
	protected Vector2 _originalAnchoredPos;

	protected const float X_SEED_MIN = 0.0f;
	protected const float X_SEED_MAX = 100.0f;

	/// <summary>
	/// Non-overlapping seed ranges make x and y sample different noise rows, so the two axes move
	/// independently.
	/// </summary>
	protected const float Y_SEED_MIN = 200.0f;
	protected const float Y_SEED_MAX = 300.0f;

	public float radius { get { return _radius; } }
	public float speed { get { return _speed; } }

	void Start () {
		_originalAnchoredPos = rectTransform.anchoredPosition;
		_xSeed = Random.Range(X_SEED_MIN, X_SEED_MAX);
		_ySeed = Random.Range(Y_SEED_MIN, Y_SEED_MAX);
	}

	void Update () {
		Vector2 normalizedOffset = new Vector2();
		// Noise of roughly 0 to 1 maps to -1 to 1 and is then scaled by radius; for example, noise
		// 0.75 with radius 10 gives 5.
		normalizedOffset.x = (Mathf.PerlinNoise(Time.time * _speed, _xSeed) * 2.0f - 1.0f) * _radius;
		normalizedOffset.y = (Mathf.PerlinNoise(Time.time * _speed, _ySeed) * 2.0f - 1.0f) * _radius;
        rectTransform.anchoredPosition = _originalAnchoredPos + normalizedOffset;
	}

	public void SetRadius(float radius) { _radius = radius;	}
	public void SetSpeed(float speed) { _speed = speed;	}
}
