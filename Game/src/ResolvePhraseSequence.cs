/*
 * Plays the transition between phrases on the typer gameplay screen. When a phrase is scored or
 * skipped, a cloned phrase-info panel and a dummy keyboard take over the old content and animate
 * away while the real panel and keyboard are rebuilt and animated in. Init must run first: it
 * finds the gameplay screen, creates the clone and subscribes to keyboard population.
 * ResolvePhrase picks the scored or skipped animations and then rebuilds the keyboard. Two flags,
 * set when the new phrase finishes animating in and when the keyboard finishes loading, gate the
 * call that tells the screen the resolve is done, and both are reset afterwards so the next
 * resolve starts clean.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ResolvePhraseSequence : RectTransformBehaviour
{
    [Header("Scored: Phrase Info Animations")]
    [SerializeField]
    protected float _phraseInfoFlipTime;
    [SerializeField]
    protected Ease _phraseInfoFlipOutEase;
    [SerializeField]
    protected Ease _phraseInfoFlipInEase;

    [Header("Scored: Typed Emoji Animations")]
    [SerializeField]
    protected float _guessedEmojiScaleOutTime;

    [Header("Scored: Score Display Animations")]
    [SerializeField]
    protected AnimationCurve _emojiVortexScoreBounceCurve;
    [SerializeField]
    protected float _emojiVortexScoreBounceTime;
    [SerializeField]
    protected Vector3 _emojiVortexScoreScale;

    [Header("Keyboard Out Animations")]
    [SerializeField]
    protected float _emojiWipeTime;
    [SerializeField]
    protected float _emojiWipeFadeoutTime;

    protected TyperPhraseInfoContainer _dummyPhraseInfo;
    protected DummyKeyboardGrid _dummyEmojiKeyboard;
    protected List<EmojiDisplayGridEntry> _dummyEmojiDisplayGridEntries;
    /// <summary>
    /// Set by HandleNewPhraseComplete and cleared, together with _keyboardResolveComplete, only
    /// once both are true.
    /// </summary>
    protected bool _phraseResolveComplete;
    protected bool _keyboardResolveComplete;

    protected ColorChanger _colorChanger;

    protected UITyperGameplayScreen _typerGameplayScreen;

    public ColorChanger colorChanger
    {
        get { return _colorChanger; }
    }

    public void Init(SOLBEZODisplayType displayType)
    {
        SetDisplayType(displayType);

        _typerGameplayScreen = UITyperGameplayScreen.Doubleton(_displayType);

        SetupDummyPhraseInfoContainer();

        // The same handler is also hooked onto the last keyboard button in NewKeyboard, so
        // keyboard completion can arrive by either route.
        _typerGameplayScreen.emojiKeyboardGrid.OnKeyboardPopulationComplete += HandleKeyboardAnimateInComplete;
    }

    public void SetupDummyPhraseInfoContainer()
    {
        // The clone sits under the same parent as the live panel and stays invisible at scale zero
        // until a swap resets its scale.
        _dummyPhraseInfo = Instantiate(_typerGameplayScreen.phraseInfoContainer);
        _dummyPhraseInfo.gameObject.name = "DummyPhraseInfo";
        _dummyPhraseInfo.rectTransform.SetParent(_typerGameplayScreen.phraseInfoContainer.transform.parent);
        _dummyPhraseInfo.rectTransform.localScale = Vector3.zero;

        _colorChanger = _dummyPhraseInfo.colorChanger;
    }

    public void ResolvePhrase(bool scored)
    {
        if (scored)
        {
            PhraseScored();
        }
        else
        {
            PhraseSkipped();
        }

        // Runs after the scored or skipped branch, so the old keyboard has already been copied
        // into the dummy or cleared before it is rebuilt.
        NewKeyboard();
    }

    public void NewKeyboard()
    {
        _typerGameplayScreen.BuildKeyboardFromCurrentPhrase();
        // A zero duration snaps the real keyboard back to x = 0, undoing the off-screen offset
        // DestroyKeyboard gave it.
        _typerGameplayScreen.emojiKeyboardGrid.GetRectTransform()
            .DOAnchorPosX(0, 0);

        // The keyboard half counts as finished once the last button's emoji display has loaded.
        _typerGameplayScreen.emojiKeyboardGrid.GetLastEmojiKeyboardButton().SubscribeToOnEmojiDisplayLoadComplete(HandleKeyboardAnimateInComplete);
    }

    private void HandleKeyboardAnimateInComplete()
    {
        _keyboardResolveComplete = true;
        CheckResolveSequenceCompletion();
    }

    public void PhraseScored()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);

        AnimateScoredPhraseOut();
        DestroyKeyboard(true);
    }

    private void AnimateScoredPhraseOut()
    {
        TyperScoreDisplay scoreDisplay = _typerGameplayScreen.topBar.scoreDisplay;
        // The displayed score is only refreshed when this bounce ends, in
        // HandleScoreBounceComplete.
        scoreDisplay.rectTransform.DOScale(_emojiVortexScoreScale, _emojiVortexScoreBounceTime)
            .SetEase(_emojiVortexScoreBounceCurve)
            .OnComplete(HandleScoreBounceComplete);

        SwapPhraseInfoForDummy();

        _typerGameplayScreen.phraseInfoContainer.gameObject.SetActive(false);

        _dummyPhraseInfo.rectTransform.localScale = Vector3.one;
        // The clone, holding the old text, flips shut on Y, and only when it finishes does the
        // real panel flip open with the new phrase.
        _dummyPhraseInfo.rectTransform.DOScaleY(0, _phraseInfoFlipTime)
            .SetEase(_phraseInfoFlipOutEase)
            .OnComplete(AnimateNewPhraseInAfterScored);

        Sequence emojiOutSequence = DOTween.Sequence();

        // The guessed emoji are handed over and all squashed to zero height in parallel through
        // Join. The appended callback destroys them after the longest tween, or at once if the
        // list is empty.
        _dummyEmojiDisplayGridEntries = _typerGameplayScreen.emojiDisplayContainer.StealAllEmoji();
        for (int i = 0; i < _dummyEmojiDisplayGridEntries.Count; i++)
        {
            emojiOutSequence.Join(_dummyEmojiDisplayGridEntries[i].rectTransform.DOScale(new Vector3(1, 0, 1), _guessedEmojiScaleOutTime));
        }

        emojiOutSequence.AppendCallback(HandleEmojiDisplayOutComplete);
    }

    private void HandleScoreBounceComplete()
    {
        _typerGameplayScreen.UpdateScoreDisplay();
    }

    private void HandleEmojiDisplayOutComplete()
    {
        for (int i = 0; i < _dummyEmojiDisplayGridEntries.Count; i++)
        {
            Destroy(_dummyEmojiDisplayGridEntries[i].gameObject);
        }

        _dummyEmojiDisplayGridEntries.Clear();
    }

    private void AnimateNewPhraseInAfterScored()
    {
        _typerGameplayScreen.phraseInfoContainer.gameObject.SetActive(true);
        // From() animates from Y scale 0 up to the panel's current scale.
        _typerGameplayScreen.phraseInfoContainer.rectTransform.DOScaleY(0, _phraseInfoFlipTime)
            .From()
            .SetEase(_phraseInfoFlipInEase)
            .OnComplete(HandleNewPhraseComplete);
    }

    public void PhraseSkipped()
    {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Failure);

        // On a skip, the old phrase slides out and the new one slides in at the same time, with no
        // wait between them.
        AnimateSkippedPhraseOut();
        DestroyKeyboard(false);
        AnimateNewPhraseInAfterSkipped();
    }

    private void AnimateSkippedPhraseOut()
    {
        SwapPhraseInfoForDummy();

        // SetRelative moves the clone left by its own width, so width 600 at x 0 ends at -600.
        _dummyPhraseInfo.rectTransform.DOAnchorPosX(-_dummyPhraseInfo.rectTransform.rect.width, _emojiWipeTime)
            .SetRelative();
        _dummyPhraseInfo.FadeOut(_emojiWipeFadeoutTime);

        _dummyEmojiDisplayGridEntries = _typerGameplayScreen.emojiDisplayContainer.StealAllEmoji();
        // Cleanup is tied only to the first entry's fade-out event. With no entries nothing is
        // hooked and nothing needs destroying.
        if (_dummyEmojiDisplayGridEntries.Count > 0)
        {
            _dummyEmojiDisplayGridEntries[0].OnFadeOutComplete += HandleEmojiDisplayOutComplete;
            for (int i = 0; i < _dummyEmojiDisplayGridEntries.Count; i++)
            {
                _dummyEmojiDisplayGridEntries[i].FadeOut();
            }
        }
    }

    private void AnimateNewPhraseInAfterSkipped()
    {
        _typerGameplayScreen.phraseInfoContainer.gameObject.SetActive(true);
        // The new panel starts one width to the left, so x 0 and width 600 slides from -600 to 0
        // over one second.
        float fromX = _typerGameplayScreen.phraseInfoContainer.rectTransform.anchoredPosition.x - _typerGameplayScreen.phraseInfoContainer.rectTransform.rect.width;
        _typerGameplayScreen.phraseInfoContainer.rectTransform.DOAnchorPosX(fromX, 1)
            .From()
            .OnComplete(HandleNewPhraseComplete);
    }

    private void HandleNewPhraseComplete()
    {
        _phraseResolveComplete = true;
        CheckResolveSequenceCompletion();
    }

    private void SwapPhraseInfoForDummy()
    {
        // Stops any tween still running on the clone from an earlier resolve before its scale and
        // position are reset.
        _dummyPhraseInfo.rectTransform.DOKill();
        _dummyPhraseInfo.rectTransform.localScale = Vector3.one;
        _dummyPhraseInfo.rectTransform.anchoredPosition = _typerGameplayScreen.phraseInfoContainer.rectTransform.anchoredPosition;

        _dummyPhraseInfo.SetPhraseText(_typerGameplayScreen.phraseInfoContainer.GetPhraseText());
        _dummyPhraseInfo.SetSubcategoryText(_typerGameplayScreen.phraseInfoContainer.GetSubcategoryText());
        _dummyPhraseInfo.SetOpaque();

        _typerGameplayScreen.phraseInfoContainer.gameObject.SetActive(false);
    }

    private void DestroyKeyboard(bool scored)
    {
        // On devices that drop expensive animations the grid is simply cleared, with no dummy and
        // no wipe.
        if (MainController.Singleton().deviceModelQualityConfig.EliminateExpensiveAnimations())
        {
            _typerGameplayScreen.emojiKeyboardGrid.ClearGrid();
        }
        else
        {
            SwapEmojiKeyboardForDummy();
            RectTransform emojiKeyboardRectTransform = _typerGameplayScreen.emojiKeyboardGrid.GetRectTransform();

            float keyboardWidth = emojiKeyboardRectTransform.rect.width;
            // The real keyboard is parked one width to the left until NewKeyboard snaps it back to
            // 0.
            emojiKeyboardRectTransform.anchoredPosition = new Vector2(-keyboardWidth, emojiKeyboardRectTransform.anchoredPosition.y);

            // A scored phrase wipes the dummy right and a skipped one wipes it left, so width 800
            // ends at 800 or -800.
            if (!scored)
            {
                keyboardWidth = -keyboardWidth;
            }

            _dummyEmojiKeyboard.rectTransform.anchoredPosition = Vector2.zero;
            _dummyEmojiKeyboard.rectTransform.DOAnchorPosX(keyboardWidth, _emojiWipeTime);
            _dummyEmojiKeyboard.FadeOut(_emojiWipeFadeoutTime, HandleDestroyKeyboardComplete);
        }
    }

    public void SwapEmojiKeyboardForDummy()
    {
        // The dummy keyboard is created once on first use and reused by later resolves.
        if (_dummyEmojiKeyboard == null)
        {
            RectTransform dummyEmojiKeyboardRectTransform = new GameObject().AddComponent<RectTransform>();
            _dummyEmojiKeyboard = dummyEmojiKeyboardRectTransform.gameObject.AddComponent<DummyKeyboardGrid>();
            _dummyEmojiKeyboard.gameObject.name = "DummyEmojiKeyboard";
        }

        _typerGameplayScreen.emojiKeyboardGrid.PopulateDummyEmojiKeyboard(_dummyEmojiKeyboard);

        _dummyEmojiKeyboard.rectTransform.DOKill();
    }

    private void HandleDestroyKeyboardComplete()
    {
        _dummyEmojiKeyboard.ClearKeyboard();
    }

    private void CheckResolveSequenceCompletion()
    {
        // The phrase half and the keyboard half may finish in either order, and the screen is
        // notified only when the second one lands.
        if (_phraseResolveComplete && _keyboardResolveComplete)
        {
            _typerGameplayScreen.TyperResolvePhraseComplete();

            _phraseResolveComplete = false;
            _keyboardResolveComplete = false;
        }
    }
}
