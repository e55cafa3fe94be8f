/*
 * Shows the phrase that was just resolved as a bar tinted by whether it was scored or skipped, and
 * animates it with DOTween. Init may run only once: it fills the texts, picks the color and starts
 * the intro sequence. The intro first moves the gameplay emoji into this bar's container, then
 * slides and scales the bar in. Unless this is the final phrase, it then pauses, raises the static
 * OnStartTransitionToScreenBottom event, swaps the emoji for the fun fact and moves to a resting
 * spot. PlayOutroAnimation later kills the intro wherever it is, moves the bar out and destroys
 * it.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

[RequireComponent (typeof(CanvasGroup))]
public class PreviousPhraseBar : RectTransformBehaviour
{
	
	[Header("References")]

	[SerializeField] protected CanvasGroup _canvasGroupComponent;
	[SerializeField] protected Image _backgroundImage;
	[SerializeField] protected TextMeshProUGUI _phraseTitleText;
	[SerializeField] protected TextMeshProUGUI _previousPhraseText;
	[SerializeField] protected TextMeshProUGUI _funFactText;
	[SerializeField] protected EmojiDisplayContainer _emojiDisplayContainer;

	[Header("Configuration")]

	[SerializeField] protected Color _scoredBackgroundColor;
	[SerializeField] protected Color _skippedBackgroundColor;
	/// <summary>
	/// FormerlySerializedAs keeps values that were saved under the older field name; this title is
	/// shown while the intro plays.
	/// </summary>
	[SerializeField] [FormerlySerializedAs("_currentlyPhraseTitle")] protected string _currentPhraseTitle;
	/// <summary>
	/// Replaces the current title when ToggleFunFact runs.
	/// </summary>
	[SerializeField] protected string _previousPhraseTitle;

	[Header("Animations")]

	[Header("IntroInScale")]
	[SerializeField] protected float _introInScaleTime;
	[SerializeField]  protected Vector3 _introInScaleStart;
	[SerializeField]  protected Vector3 _introInScaleEnd;
	[SerializeField]  protected Ease _introInScaleEase;

	[Header("IntroInPosition")]
	[SerializeField] protected float _introInPositionTime;
	[SerializeField]  protected Vector2 _introInPositionStart;
	[SerializeField]  protected Vector2 _introInPositionEnd;
	[SerializeField]  protected Ease _introInPositionEase;

	[Header("IntroIdlePause")]
	[SerializeField] protected float _introIdlePauseTime;

	[Header("IntroOutScale")]
	[SerializeField] protected float _introOutScaleTime;
	/// <summary>
	/// The out stages have no start values; they tween from wherever the intro-in stage left the
	/// transform.
	/// </summary>
	[SerializeField]  protected Vector3 _introOutScaleEnd;
	[SerializeField]  protected Ease _introOutScaleEase;

	[Header("IntroOutPosition")]
	[SerializeField] protected float _introOutPositionTime;
	[SerializeField]  protected Vector2 _introOutPositionEnd;
	[SerializeField]  protected Ease _introOutPositionEase;

	[Header("OutroScale")]
	[SerializeField] protected float _outroScaleTime;
	[SerializeField]  protected Vector3 _outroScaleEnd;
	[SerializeField]  protected Ease _outroScaleEase;

	[Header("OutroPosition")]
	[SerializeField] protected float _outroPositionTime;
	[SerializeField]  protected Vector2 _outroPositionEnd;
	[SerializeField]  protected Ease _outroPositionEase;

	/// <summary>
	/// Static, so it is shared by every bar, and it starts as an empty lambda so invoking it does
	/// not throw when nobody has subscribed.
	/// </summary>
	public static Action OnStartTransitionToScreenBottom = () => { };

	/// <summary>
	/// Allows Init to run only once, and lets PlayOutroAnimation run only after Init.
	/// </summary>
	protected bool _init;

	protected TriviaPackEntry _triviaPackEntry;

	/// <summary>
	/// Source container whose emoji are migrated into this bar when the intro starts.
	/// </summary>
	protected EmojiDisplayContainer _gameplayEmojiDisplayContainer;
	protected Sequence _introSequence;
	protected Sequence _outroSequence;

	protected override void Awake()
	{
		_canvasGroupComponent.alpha = 0.0f;
		base.Awake();

		// Cleared so the prefab's own text does not show before Init fills it.
		_previousPhraseText.text = String.Empty;
		_funFactText.text = String.Empty;
	}

	public void Init(bool scored, TriviaPackEntry triviaPackEntry, EmojiDisplayContainer gameplayEmojiDisplayContainer, bool finalPhrase)
	{
		// A second call only logs an error and changes nothing.
		if (_init == false)
		{
			_triviaPackEntry = triviaPackEntry;
			_gameplayEmojiDisplayContainer = gameplayEmojiDisplayContainer;

			_phraseTitleText.text = _currentPhraseTitle;
			_previousPhraseText.text = _triviaPackEntry.wordPhrase;
			_funFactText.text = _triviaPackEntry.funFact;

			if (scored)
			{
				_backgroundImage.color = _scoredBackgroundColor;
			}
			else 
			{
				
				_backgroundImage.color = _skippedBackgroundColor;
			}

			_init = true;
			// The intro starts only after the texts and color are set, so the first visible frame
			// already shows the right content.
			PlayIntroAnimation(finalPhrase);
		}
		else
		{
			Debug.LogError("This " + GetType() + " has already been Init!");
		}
	}

	protected void PlayIntroAnimation(bool finalPhrase)
	{
		// Snaps to the start values before alpha becomes 1, so no frame shows the prefab's own
		// position or scale.
		rectTransform.anchoredPosition = _introInPositionStart;
		rectTransform.localScale = _introInScaleStart;
		_canvasGroupComponent.alpha = 1.0f;

		_introSequence = DOTween.Sequence();

		// This callback sits at time zero, so the emoji move across as the bar begins to move.
		_introSequence.AppendCallback(() => { AttachEmoji(); });

		_introSequence.Append(rectTransform.DOAnchorPos(_introInPositionEnd, _introInPositionTime).SetEase(_introInPositionEase));
		// Join runs the scale alongside the position, so the stage lasts as long as the longer
		// tween; for example, 0.4 s for position and 0.6 s for scale gives a 0.6 s stage.
		_introSequence.Join(rectTransform.DOScale(_introInScaleEnd, _introInScaleTime).SetEase(_introInScaleEase));

		// For the final phrase the sequence ends here. The bar stays at _introInPositionEnd with
		// its emoji and without the fun fact, and the event is not raised.
		if (finalPhrase == false)
		{
			_introSequence.AppendInterval(_introIdlePauseTime);

			// Both callbacks run at the same moment, right after the pause and before the out
			// motion begins.
			_introSequence.AppendCallback(() => { StartTransitionToScreenBottom(); });
			_introSequence.AppendCallback(() => { ToggleFunFact(); });

			_introSequence.Append(rectTransform.DOAnchorPos(_introOutPositionEnd, _introOutPositionTime).SetEase(_introOutPositionEase));
			_introSequence.Join(rectTransform.DOScale(_introOutScaleEnd, _introOutScaleTime).SetEase(_introOutScaleEase));
		}
	}

	protected void AttachEmoji()
	{
		_emojiDisplayContainer.MigrateAllEmoji(_gameplayEmojiDisplayContainer);
	}

	protected void StartTransitionToScreenBottom()
	{
		OnStartTransitionToScreenBottom();
	}

	/// <summary>
	/// Despite the name, this only goes one way: it sets the previous-phrase title, hides the emoji
	/// and shows the fun fact.
	/// </summary>
	protected void ToggleFunFact()
	{
		_phraseTitleText.text = _previousPhraseTitle;
		_emojiDisplayContainer.gameObject.SetActive(false);
		_funFactText.gameObject.SetActive(true);
	}

	public void PlayOutroAnimation()
	{
		if (_init)
		{
			// Killing the intro stops it where it is, so the outro tweens from the current
			// position and scale. Intro callbacks not yet reached, such as the event and the fun
			// fact swap, never run.
			_introSequence?.Kill();

			_outroSequence = DOTween.Sequence();

			_outroSequence.Append(rectTransform.DOAnchorPos(_outroPositionEnd, _outroPositionTime).SetEase(_outroPositionEase));
			_outroSequence.Join(rectTransform.DOScale(_outroScaleEnd, _outroScaleTime).SetEase(_outroScaleEase));
			// Appended after the joined tweens, so the bar is destroyed when the longer of the two
			// outro tweens finishes.
			_outroSequence.AppendCallback(() => { HandleOutroComplete(); });
		}
		else
		{
			Debug.LogError("Cannot play outro animation until the object has been init");
		}
	}

	public void HandleOutroComplete()
	{
		Destroy(this.gameObject);
	}
}
