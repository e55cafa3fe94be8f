/*
 * Animates a heart image with a repeating heartbeat pulse and exposes its optional trail renderer
 * and canvas to callers. Awake sets the trail's sorting layer and order, hides the trail, and in
 * play mode starts the heartbeat loop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FeedbackRequestHeartBubble : ImageBehaviour {
	[Header("Canvas")]
	[SerializeField] protected Canvas _canvas;
	[SerializeField] protected string _trailSortingLayerName = "Default";

	[Header("Trail Renderer")]
	[SerializeField] protected TrailRenderer _trailRenderer;
	[SerializeField] protected int _trailSortingOrder;
	[SerializeField] protected float _postHeartbeatSeconds;

	[Header("Heartbeat Animation")]
	[SerializeField] protected DOTweenValues _heartbeatTweenValues = new DOTweenValues(0.2f, Ease.Linear);
	[SerializeField] protected float _heartbeatGrowScale = 0.1f;
	[SerializeField] protected int _hearbeatVibrato = 10;
	[SerializeField] protected int _heartbeatRepeats = 1;
	[SerializeField] protected float _preHeartbeatSeconds = 1.0f;

	protected Sequence _activeSequence;

	protected override void Awake() {
		base.Awake();
		// The trail and canvas are optional; the getters below return 0 when they are absent.
		if (_trailRenderer != null) {
			_trailRenderer.sortingLayerName = _trailSortingLayerName;
			_trailRenderer.sortingOrder = _trailSortingOrder;
			_trailRenderer.gameObject.SetActive(false);
		}

		if (Application.isPlaying) {
			StartHeartbeatLoopAnimation();
		}
	}

	public void KillActiveSequence() {
		if(_activeSequence != null) {
			_activeSequence.Kill();
		}
	}

	public Sequence StartHeartbeatLoopAnimation() {
		// Killing the previous sequence first keeps restarted loops from stacking on the same
		// rect.
		KillActiveSequence();

		Sequence heartbeatSequence = DOTween.Sequence();
		heartbeatSequence.AppendInterval(_preHeartbeatSeconds);
		for(int i = 0; i < _heartbeatRepeats; i++) {
			heartbeatSequence.Append(rectTransform.DOPunchScale(_heartbeatGrowScale, _heartbeatTweenValues, _hearbeatVibrato));
		}
		heartbeatSequence.AppendInterval(_postHeartbeatSeconds);
		// Each endless cycle waits the pre delay, plays one punch scale per repeat, then waits the
		// post delay; with zero repeats it only waits.
		heartbeatSequence.SetLoops(-1);

		_activeSequence = heartbeatSequence;

		return heartbeatSequence;
	}

	public void SetTrailRendererActive(bool active) {
		_trailRenderer.gameObject.SetActive(active);
	}

	public float GetTrailRendererTimeDelay() {
		if(_trailRenderer != null) {
			return _trailRenderer.time;
		}
		return 0.0f;
	}

	public int GetCanvasSortingOrder() {
		if(_canvas != null) {
			return _canvas.sortingOrder;
		}
		return 0;
	}
}
