/*
 * Shows the challenge-won popup. The call-to-action text gets a device name spliced in. The top
 * text, progress bar and bottom text burst out of the challenge card to their laid-out spots while
 * growing from zero scale, and they shrink back into the card on outro. Init caches each element's
 * layout position, then stacks all three on the card's anchored position at zero scale. The intro
 * and outro methods add staggered move and scale tweens into the base popup's sequences.
 * GenerateDisplayableDeviceName chooses where the name comes from and caps its length.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class UIVersusChallengeWonPopup : UIVersusGuesserFeedbackPopup
{
    [Header("Challenge Won References")]
    [SerializeField] protected TextMeshProUGUI _callToActionText;
    [SerializeField] protected RectTransform _topTextTransform;
    [SerializeField] protected RectTransform _progressBarTransform;
    [SerializeField] protected RectTransform _bottomTextTransform;

    protected Vector2 _topTextCachedAnchoredPosition;
    protected Vector2 _progressBarCachedAnchoredPosition;
    protected Vector2 _bottomTextCachedAnchoredPosition;

    [Header("Challenge Won Settings")]
    [SerializeField] protected string _textToReplaceWithDeviceName = "[deviceName]";
    /// <summary>
    /// The cap is applied after trimming. A longer name is cut to this many characters and then
    /// gets an ellipsis.
    /// </summary>
    [SerializeField, Range(0, 100)] protected readonly int _maxDeviceNameLength = 25;

    [Header("Challenge Won Intro Animation")]
    [SerializeField] protected float _topTextIntroPreDelay = 0.2f;
    [SerializeField] protected DOTweenValues _topTextTranslateInValues = new DOTweenValues(0.5f, Ease.OutElastic);
    [SerializeField] protected float _progressBarIntroPreDelay = 0.4f;
    [SerializeField] protected DOTweenValues _progressBarTranslateInValues = new DOTweenValues(0.5f, Ease.OutElastic);
    [SerializeField] protected float _bottomTextIntroPreDelay = 0.5f;
    [SerializeField] protected DOTweenValues _bottomTextTranslateInValues = new DOTweenValues(0.5f, Ease.OutElastic);

    [Header("Challenge Won Outro Animation")]
    [SerializeField] protected float _topTextOutroPreDelay = 0.2f;
    [SerializeField] protected DOTweenValues _topTextTranslateOutValues = new DOTweenValues(0.5f, Ease.OutElastic);
    [SerializeField] protected float _progressBarOutroPreDelay = 0.4f;
    [SerializeField] protected DOTweenValues _progressBarTranslateOutValues = new DOTweenValues(0.5f, Ease.OutElastic);
    [SerializeField] protected float _bottomTextOutroPreDelay = 0.5f;
    [SerializeField] protected DOTweenValues _bottomTextTranslateOutValues = new DOTweenValues(0.5f, Ease.OutElastic);

    public override void Init(VsGuesserPopupData popupData)
    {
        base.Init(popupData);

        _callToActionText.text = _callToActionText.text.Replace(_textToReplaceWithDeviceName, GenerateDisplayableDeviceName());

        _topTextCachedAnchoredPosition = _topTextTransform.anchoredPosition;
        _progressBarCachedAnchoredPosition = _progressBarTransform.anchoredPosition;
        _bottomTextCachedAnchoredPosition = _bottomTextTransform.anchoredPosition;

        // All three elements start on the card's anchored position at zero scale. The intro then
        // reads as them emerging from the card.
        _topTextTransform.anchoredPosition = _challengeCard.rectTransform.anchoredPosition;
        _progressBarTransform.anchoredPosition = _challengeCard.rectTransform.anchoredPosition;
        _bottomTextTransform.anchoredPosition = _challengeCard.rectTransform.anchoredPosition;

        _topTextTransform.localScale = _progressBarTransform.localScale = _bottomTextTransform.localScale = Vector3.zero;
    }

    protected override void DoIntroAnimation()
    {
        base.DoIntroAnimation();

        AudioManager.Singleton().passPurchase.PassSlam();

        _introSequence.Insert(_topTextIntroPreDelay, _topTextTransform.DOAnchorPos(_topTextCachedAnchoredPosition, _topTextTranslateInValues, false));
        _introSequence.Insert(_progressBarIntroPreDelay, _progressBarTransform.DOAnchorPos(_progressBarCachedAnchoredPosition, _progressBarTranslateInValues, false));
        _introSequence.Insert(_bottomTextIntroPreDelay, _bottomTextTransform.DOAnchorPos(_bottomTextCachedAnchoredPosition, _bottomTextTranslateInValues, false));

        // Each scale tween reuses the same tween values and offset as its move. Each element
        // therefore grows in step with its slide.
        _introSequence.Insert(_topTextIntroPreDelay, _topTextTransform.DOScale(1, _topTextTranslateInValues));
        _introSequence.Insert(_progressBarIntroPreDelay, _progressBarTransform.DOScale(1, _progressBarTranslateInValues));
        _introSequence.Insert(_bottomTextIntroPreDelay, _bottomTextTransform.DOScale(1, _bottomTextTranslateInValues));
    }

    public override void DoOutroAnimation()
    {
        base.DoOutroAnimation();

        // The target is the card's anchored position, read when the outro starts. The elements
        // shrink back into the card rather than to any cached spot.
        _outroSequence.Insert(_topTextOutroPreDelay, _topTextTransform.DOAnchorPos(_challengeCard.rectTransform.anchoredPosition, _topTextTranslateOutValues, false));
        _outroSequence.Insert(_progressBarOutroPreDelay, _progressBarTransform.DOAnchorPos(_challengeCard.rectTransform.anchoredPosition, _progressBarTranslateOutValues, false));
        _outroSequence.Insert(_bottomTextOutroPreDelay, _bottomTextTransform.DOAnchorPos(_challengeCard.rectTransform.anchoredPosition, _bottomTextTranslateOutValues, false));

        _outroSequence.Insert(_topTextOutroPreDelay, _topTextTransform.DOScale(0, _topTextTranslateOutValues));
        _outroSequence.Insert(_progressBarOutroPreDelay, _progressBarTransform.DOScale(0, _progressBarTranslateOutValues));
        _outroSequence.Insert(_bottomTextOutroPreDelay, _bottomTextTransform.DOScale(0, _bottomTextTranslateOutValues));
    }

    protected string GenerateDisplayableDeviceName()
    {
        string name;

        // The name source is chosen in order: a local secondary display uses this device's own
        // name. Otherwise the connected device's name is used. If neither is available, a fixed
        // fallback is used.
        if (SOLBEZO.HasLocalSecondaryDisplay())
        {
            name = DeviceHelper.GetDeviceName();
        }
        else if (SOLBEZO.GetConnectedDeviceOption() != null)
        {
            name = SOLBEZO.GetConnectedDeviceOption().deviceName;
        }
        else
        {
            name = "your Phone";
        }

        // For example, with a cap of 25, a 30-character trimmed name is cut to its first 25
        // characters. Any trailing spaces from the cut are trimmed, then "..." is added, so the
        // result is at most 28 characters.
        name = name.Trim();

        if (name.Length > _maxDeviceNameLength)
        {
            name = name.Remove(_maxDeviceNameLength);
            name = name.Trim();
            name += "...";
        }

        return name;
    }
}
