/*
 * A one-shot text popup that flies in, pauses, flies out and then destroys its own GameObject.
 * Awake makes it invisible. PlayAnimation places it at its start position and scale, makes it
 * visible and runs one DOTween sequence: the in stage, the idle pause, the out stage, then
 * HandleAnimationComplete.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(TextMeshProUGUI), typeof(CanvasGroup))]
public class PreviousPhraseCompleteText : RectTransformBehaviour
{
	[Header("References")]

	[SerializeField] protected TextMeshProUGUI _textComponent;
	[SerializeField] protected CanvasGroup _canvasGroupComponent;

	[Header("Animations")]

	[Header("InScale")]
	[SerializeField] protected float _animateInScaleTime;
	[SerializeField]  protected Vector3 _animateInScaleStart;
	[SerializeField]  protected Vector3 _animateInScaleEnd;
	[SerializeField]  protected Ease _animateInScaleEase;

	[Header("InPosition")]
	[SerializeField] protected float _animateInPositionTime;
	[SerializeField]  protected Vector2 _animateInPositionStart;
	[SerializeField]  protected Vector2 _animateInPositionEnd;
	[SerializeField]  protected Ease _animateInPositionEase;

	[Header("IdlePause")]
	[SerializeField] protected float _idlePauseTime;

	[Header("OutScale")]
	[SerializeField] protected float _animateOutScaleTime;
	[SerializeField]  protected Vector3 _animateOutScaleEnd;
	[SerializeField]  protected Ease _animateOutScaleEase;

	[Header("OutPosition")]
	[SerializeField] protected float _animateOutPositionTime;
	[SerializeField]  protected Vector2 _animateOutPositionEnd;
	[SerializeField]  protected Ease _animateOutPositionEase;

	protected Sequence _animationSequence;

	protected override void Awake()
	{
		// Hidden until PlayAnimation, so the prefab does not flash at its authored layout when it
		// is instantiated.
		_canvasGroupComponent.alpha = 0.0f;
		base.Awake();
	}

	public void PlayAnimation()
	{
		rectTransform.anchoredPosition = _animateInPositionStart;
		rectTransform.localScale = _animateInScaleStart;
		_canvasGroupComponent.alpha = 1.0f;

		// Calling this again kills the running sequence and restarts from the start values instead
		// of stacking tweens.
		_animationSequence?.Kill();
		_animationSequence = DOTween.Sequence();
		_animationSequence.Append(rectTransform.DOAnchorPos(_animateInPositionEnd, _animateInPositionTime).SetEase(_animateInPositionEase));
		// The stage length is the longer of the position and scale times.
		_animationSequence.Join(rectTransform.DOScale(_animateInScaleEnd, _animateInScaleTime).SetEase(_animateInScaleEase));
		// Total time is in stage, plus _idlePauseTime, plus out stage; for example, 0.5 + 1 + 0.5
		// = 2 s before the object is destroyed.
		_animationSequence.AppendInterval(_idlePauseTime);
		_animationSequence.Append(rectTransform.DOAnchorPos(_animateOutPositionEnd, _animateOutPositionTime).SetEase(_animateOutPositionEase));
		_animationSequence.Join(rectTransform.DOScale(_animateOutScaleEnd, _animateOutScaleTime).SetEase(_animateOutScaleEase));
		_animationSequence.AppendCallback(() => { HandleAnimationComplete(); });
	}

	public void HandleAnimationComplete()
	{
		Destroy(this.gameObject);
	}
}
