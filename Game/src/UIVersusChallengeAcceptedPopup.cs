/*
 * Shows the challenge-accepted popup. The prompt shows the challenge's win condition, and three
 * text blocks slide in from marker positions alongside the base popup's background fade and card
 * scale. Init records each text's laid-out anchored position as its intro target, moves the text
 * onto its start marker, and then records that position in anchored terms as its outro target.
 * DoIntroAnimation and DoOutroAnimation insert staggered anchor tweens into the sequences the base
 * class creates. Init must therefore run before either animation, or the cached targets are all
 * zero.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class UIVersusChallengeAcceptedPopup : UIVersusGuesserFeedbackPopup
{
    [Header("Challenge Accepted References")]
    [SerializeField] protected TextMeshProUGUI _challengePromptText;
    [SerializeField] protected RectTransform _topTextTransform;
    [SerializeField] protected RectTransform _bottomText1Transform;
    [SerializeField] protected RectTransform _bottomText2Transform;
    /// <summary>
    /// These are markers whose world positions set where each text starts. Through the cached outro
    /// values, they also set where each text returns to on exit.
    /// </summary>
    [SerializeField] protected RectTransform _topTextStartPosition;
    [SerializeField] protected RectTransform _bottomText1StartPosition;
    [SerializeField] protected RectTransform _bottomText2StartPosition;

    /// <summary>
    /// These are layout positions from the scene, read in Init before the texts are moved. The
    /// intro tweens return each text to its position here.
    /// </summary>
    protected Vector2 _topTextCachedAnchoredPosition;
    protected Vector2 _bottomText1CachedAnchoredPosition;
    protected Vector2 _bottomText2CachedAnchoredPosition;

    /// <summary>
    /// These are the start markers expressed in each text's anchored space. They are read after the
    /// move so the outro can tween back using the same coordinates as the intro.
    /// </summary>
    protected Vector2 _topTextCachedOutroAnchoredPosition;
    protected Vector2 _bottomText1CachedOutroAnchoredPosition;
    protected Vector2 _bottomText2CachedOutroAnchoredPosition;

    [Header("Challenge Accepted Intro Animation")]
    [SerializeField] protected float _topTextIntroPreDelay = 0.2f;
    [SerializeField] protected DOTweenValues _topTextTranslateInValues = new DOTweenValues(0.5f, Ease.OutElastic);
    [SerializeField] protected float _bottomText1IntroPreDelay = 0.4f;
    [SerializeField] protected DOTweenValues _bottomText1TranslateInValues = new DOTweenValues(0.5f, Ease.OutElastic);
    [SerializeField] protected float _bottomText2IntroPreDelay = 0.5f;
    [SerializeField] protected DOTweenValues _bottomText2TranslateInValues = new DOTweenValues(0.5f, Ease.OutElastic);

    [Header("Challenge Accepted Outro Animation")]
    [SerializeField] protected float _topTextOutroPreDelay = 0.2f;
    [SerializeField] protected DOTweenValues _topTextTranslateOutValues = new DOTweenValues(0.5f, Ease.OutElastic);
    [SerializeField] protected float _bottomText1OutroPreDelay = 0.4f;
    [SerializeField] protected DOTweenValues _bottomText1TranslateOutValues = new DOTweenValues(0.5f, Ease.OutElastic);
    [SerializeField] protected float _bottomText2OutroPreDelay = 0.5f;
    [SerializeField] protected DOTweenValues _bottomText2TranslateOutValues = new DOTweenValues(0.5f, Ease.OutElastic);

    public override void Init(VsGuesserPopupData popupData)
    {
        base.Init(popupData);

        _challengePromptText.text = _popupData.challengeWinCondition;

        _topTextCachedAnchoredPosition = _topTextTransform.anchoredPosition;
        _bottomText1CachedAnchoredPosition = _bottomText1Transform.anchoredPosition;
        _bottomText2CachedAnchoredPosition = _bottomText2Transform.anchoredPosition;

        // Assigning the world position lets a marker sit under a different parent from its text.
        // Reading anchoredPosition just afterwards converts the result into the text's own
        // anchored space.
        _topTextTransform.position = _topTextStartPosition.position;
        _bottomText1Transform.position = _bottomText1StartPosition.position;
        _bottomText2Transform.position = _bottomText2StartPosition.position;

        _topTextCachedOutroAnchoredPosition = _topTextTransform.anchoredPosition;
        _bottomText1CachedOutroAnchoredPosition = _bottomText1Transform.anchoredPosition;
        _bottomText2CachedOutroAnchoredPosition = _bottomText2Transform.anchoredPosition;
    }

    protected override void DoIntroAnimation()
    {
        base.DoIntroAnimation();

        AudioManager.Singleton().passPurchase.PassPeek(0);

        // Insert places each tween at an absolute time in the sequence, not after the previous
        // one. This lets the three slides overlap.
        _introSequence.Insert(_topTextIntroPreDelay, _topTextTransform.DOAnchorPos(_topTextCachedAnchoredPosition, _topTextTranslateInValues, false));
        _introSequence.Insert(_bottomText1IntroPreDelay, _bottomText1Transform.DOAnchorPos(_bottomText1CachedAnchoredPosition, _bottomText1TranslateInValues, false));
        _introSequence.Insert(_bottomText2IntroPreDelay, _bottomText2Transform.DOAnchorPos(_bottomText2CachedAnchoredPosition, _bottomText2TranslateInValues, false));
    }

    public override void DoOutroAnimation()
    {
        base.DoOutroAnimation();

        // These offsets count from the start of the outro sequence built by the base call. They
        // run alongside its background fade-out and card shrink.
        _outroSequence.Insert(_topTextOutroPreDelay, _topTextTransform.DOAnchorPos(_topTextCachedOutroAnchoredPosition, _topTextTranslateOutValues, false));
        _outroSequence.Insert(_bottomText1OutroPreDelay, _bottomText1Transform.DOAnchorPos(_bottomText1CachedOutroAnchoredPosition, _bottomText1TranslateOutValues, false));
        _outroSequence.Insert(_bottomText2OutroPreDelay, _bottomText2Transform.DOAnchorPos(_bottomText2CachedOutroAnchoredPosition, _bottomText2TranslateOutValues, false));
    }
}
