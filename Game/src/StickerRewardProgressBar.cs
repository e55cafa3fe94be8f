/*
 * Drives a radial progress bar whose fill is tier score over the tier's threshold, with an info
 * marker riding the edge of the fill. On the controlling display,
 * GenerateAndPlayProgressFillAnimation builds a DOTween sequence that moves round points into the
 * tier score one at a time, updating the text, syncing over the network and tweening the fill
 * after each point. A receiving display gets the same values through
 * ReceiveProgressBarNetworkUpdate and tweens to them. PlayRewardAnimation then shrinks the marker
 * and tints the bar. Init must run before Reset, since Reset restores the colour that Init
 * captured.
 */
#pragma warning disable 0108

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[ExecuteInEditMode]
public class StickerRewardProgressBar : ImageBehaviour {

    [Header("References")]
    [SerializeField]
    protected StickerRewardProgressInfo _rewardProgressInfo;
    [SerializeField]
    protected Image _rewardFillImage;

    [Header("Configuration")]
    [SerializeField]
    protected float _distanceFromCenter;

    protected Color _startColor;

    protected PlayerData _playerData;
    protected StickerRewardTier _stickerRewardTier;

    protected float _incrementTime;

    protected Sequence _fillSequence;
    protected Sequence _rewardSequence;

    public System.Action OnFillAnimationComplete = () => { };
    public System.Action OnRewardAnimationComplete = () => { };

    protected Vector2 _progressInfoPosition = new Vector2();

    public void Init (PlayerData playerData, StickerRewardTier stickerRewardTier) {
        // Save the data we want
        _playerData = playerData;
        _stickerRewardTier = stickerRewardTier;

        // The colour is captured once so Reset can undo the reward tint applied by
        // PlayRewardAnimation.
        _startColor = image.color;

        image.fillAmount = CurrentFillAmount();

        UpdateProgressInfoLocation();
        UpdateProgressInfoText();
    }

    public void Reset(StickerRewardTier stickerRewardTier) {
        _stickerRewardTier = stickerRewardTier;

        image.color = _startColor;
        image.fillAmount = CurrentFillAmount();

        UpdateProgressInfoLocation();
        UpdateProgressInfoText();

        // The reward fill is hidden at zero scale until PlayRewardAnimation grows it to 1.
        _rewardFillImage.rectTransform.localScale = new Vector3(0, 0, 1);
        _rewardProgressInfo.rectTransform.localScale = Vector3.one;
        _rewardProgressInfo.image.color = _startColor;
    }

    private void Update() {
        // Under ExecuteInEditMode this keeps the marker on the fill edge while the fill amount is
        // edited in the editor.
        if (!Application.isPlaying) {
            UpdateProgressInfoLocation();
        }
    }

    protected void UpdateProgressInfoLocation () {
        if (image != null) {
            if (_rewardProgressInfo != null) {
                // The fill maps onto an angle measured clockwise from the top: fill 0 places the
                // marker at (0, d), and fill 0.25 (90°) places it at (d, 0).
                _progressInfoPosition.y = _distanceFromCenter * Mathf.Cos (image.fillAmount * Mathf.Deg2Rad * 360);
                _progressInfoPosition.x = _distanceFromCenter * Mathf.Sin (image.fillAmount * Mathf.Deg2Rad * 360);
                _rewardProgressInfo.rectTransform.anchoredPosition = _progressInfoPosition;
            }
        } else {
            Debug.LogError("Must have reference to an image script to update the progress info location");
        }
    }

    protected void UpdateProgressInfoText () {
        _rewardProgressInfo.UpdateTextDisplay(_playerData.tierScore, _stickerRewardTier.scoreThreshold);
    }

    public void GenerateAndPlayProgressFillAnimation() {
        
        // The number of steps is the lesser of the points still needed for the tier and the points
        // this round. For example, threshold 10, tier score 7 and round score 5 give 3 steps.
        int fillAmount = _stickerRewardTier.scoreThreshold - _playerData.tierScore;
        if (fillAmount > _playerData.roundScore) {
            fillAmount = _playerData.roundScore;
        }

        if (fillAmount > 0) {
            // Calculate speed based on how big the sequence is so it never runs more than X seconds
            _incrementTime = ResultsScreenConfig.Singleton().progressMaxTotalAnimationTime / (fillAmount);
            // Total time is spread over the steps and then clamped, so a few steps are not too
            // slow and many steps are not too fast.
            _incrementTime = Mathf.Clamp(_incrementTime, ResultsScreenConfig.Singleton().progressMinIncrementTime, ResultsScreenConfig.Singleton().progressMaxIncrementTime);

            _fillSequence = DOTween.Sequence();

            for (int i = 0; i < fillAmount; i++) {
                _fillSequence.AppendCallback(_playerData.PullRoundScorePointIntoTierScore);
                _fillSequence.AppendInterval(0.0334f);
                _fillSequence.AppendCallback(UpdateProgressInfoText);
                _fillSequence.AppendCallback(SyncCurrentValuesOverNetwork);
                // tierScore is read when the sequence is built, not when it plays, so i + 1
                // supplies the step's offset. With tier score 7 and threshold 10, step 0 targets 8
                // / 10 = 0.8.
                _fillSequence.Append(image.DOFillAmount((_playerData.tierScore + i + 1) / (float)_stickerRewardTier.scoreThreshold, _incrementTime).OnUpdate(UpdateProgressInfoLocation).SetEase(ResultsScreenConfig.Singleton().progressIncrementEase));

            }
            _fillSequence.AppendCallback(HandleFillAnimationComplete);
        } else {
            // With nothing to add, completion fires at once, inside this call.
            HandleFillAnimationComplete();
        }
    }

    public void PlayRewardAnimation () {
        _rewardSequence = DOTween.Sequence();

        _rewardFillImage.color = ResultsScreenConfig.Singleton().progressRewardColor;

        // The marker shrinks while the marker and the bar tint to the reward colour together, and
        // only after that does the reward fill grow.
        _rewardSequence.Append(_rewardProgressInfo.rectTransform.DOScale(0, ResultsScreenConfig.Singleton().progressRewardColorTime).SetEase(ResultsScreenConfig.Singleton().progressRewardColorEase));
        _rewardSequence.Join(_rewardProgressInfo.image.DOColor (ResultsScreenConfig.Singleton ().progressRewardColor, ResultsScreenConfig.Singleton ().progressRewardColorTime).SetEase (ResultsScreenConfig.Singleton ().progressRewardColorEase));
        _rewardSequence.Join(image.DOColor (ResultsScreenConfig.Singleton ().progressRewardColor, ResultsScreenConfig.Singleton ().progressRewardColorTime).SetEase (ResultsScreenConfig.Singleton ().progressRewardColorEase));

        _rewardSequence.Append(_rewardFillImage.rectTransform.DOScale(1, ResultsScreenConfig.Singleton().progressRewardFillTime).SetEase(ResultsScreenConfig.Singleton().progressRewardFillEase));

        _rewardSequence.AppendCallback(HandleRewardAnimationComplete);
    }

    protected void SyncCurrentValuesOverNetwork () {
        // Sends the scores after each pulled point along with the step time, so the receiver's
        // tween lasts as long as the local one.
        SOLBEZONetworkLayer.Doubleton (_displayType).SOLBEZOCallIncrementStickerRewardProgressBar( _playerData.roundScore, _playerData.tierScore, _incrementTime);
    }

    public void ReceiveProgressBarNetworkUpdate (int roundScore, int tierScore, float incrementTime) {
        if (_fillSequence != null) {
            // Any local sequence is killed so it cannot fight the incoming values. This path never
            // raises OnFillAnimationComplete.
            _fillSequence.Kill();
        }

        _playerData.SetRoundScore (roundScore);
        _playerData.SetTierScore (tierScore);

        UpdateProgressInfoText();

        _fillSequence = DOTween.Sequence();

        _fillSequence.Append(image.DOFillAmount(CurrentFillAmount(), incrementTime).OnUpdate(UpdateProgressInfoLocation).SetEase(ResultsScreenConfig.Singleton().progressIncrementEase));
    }

    protected void HandleFillAnimationComplete () {
        OnFillAnimationComplete();
    }

    protected void HandleRewardAnimationComplete () {
        OnRewardAnimationComplete();
    }

    protected float CurrentFillAmount () {
        // A threshold of 0 gives a float infinity or NaN rather than an exception.
        return _playerData.tierScore / (float)_stickerRewardTier.scoreThreshold;
    }
}
