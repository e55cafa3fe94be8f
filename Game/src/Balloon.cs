/*
 * A single tappable balloon that pops on its first tap and, if it hides a secret emoji, bounces
 * that emoji on later taps. Setup must run first: it assigns sprites and indices, fixes the emoji
 * sound and wires the pop button. A local press runs Tap and then sends the filler and balloon
 * indices over the network layer, while BalloonFiller.TapBalloon calls Tap directly. The device
 * role decides the feedback: the Display role plays audio and every other role triggers haptics.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Balloon : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected Image _balloonSprite;
    [SerializeField] protected Button _popButton;
    [SerializeField] protected CuteJitter _cuteJitter;
    [SerializeField] protected Image _secretEmojiImage;
    [SerializeField] protected TapBounce _secretEmojiTapBounce;

    [Header("Settings")]
    [SerializeField] protected float _popScaleTo;
    [SerializeField] protected DOTweenValues _popScaleValues;
    [SerializeField] protected DOTweenValues _popFadeValues;
    [SerializeField] protected float _popJitterRadius;
    [SerializeField] protected float _popJitterSpeed;
    [SerializeField] protected iOSHapticFeedback.iOSFeedbackType hapticFeedbackType;

    /// <summary>
    /// Once set, this stays true; it sends every later tap to the emoji-bounce branch.
    /// </summary>
    protected bool _popped;
    protected bool _hasEmoji;
    protected int _emojiSoundIndex;
    protected int _balloonFillerIndex;
    protected int _balloonIndex;


    /// <summary>
    /// index is this balloon's position in its filler's list and balloonFillerIndex identifies the
    /// filler; both are sent with each tap so the other device can find the same balloon. A null
    /// emoji sprite hides the emoji image.
    /// </summary>
    public void Setup(SOLBEZODisplayType displayType, Sprite balloonSprite, int index, int balloonFillerIndex, Sprite secretEmojiSprite)
    {
        this._displayType = displayType;
        _balloonSprite.sprite = balloonSprite;
        _balloonIndex = index;
        _balloonFillerIndex = balloonFillerIndex;
        if (secretEmojiSprite != null)
        {
            _secretEmojiImage.sprite = secretEmojiSprite;
            _hasEmoji = true;
            // The sound is chosen once here, so the pop and each later tap on the emoji play the
            // same sound.
            _emojiSoundIndex = AudioManager.Singleton().emoji.GetRandomEmojiIndex();
        }
        else
        {
            _secretEmojiImage.gameObject.SetActive(false);
            _hasEmoji = false;
        }

        // The listener is added on each call, so Setup is meant to run once per balloon.
        _popButton.onClick.AddListener(HandlePopButtonPressed);
    }

    protected void HandlePopButtonPressed()
    {
        Tap();
        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallTapBalloon(_balloonFillerIndex, _balloonIndex);
    }

    public void Tap()
    {
        if (!_popped)
        {
            switch(ScreenFlowStateMachine.Doubleton(_displayType).deviceRole)
            {
                case SOLBEZODeviceRole.Display:
                    if (_hasEmoji)
                    {
                        AudioManager.Singleton().nonGameplay.PopBalloonWithEmoji(_emojiSoundIndex);
                    }
                    else
                    {
                        AudioManager.Singleton().nonGameplay.PopBalloon();
                    }
                break;

                default:
                    iOSHapticFeedback.Instance.Trigger(hapticFeedbackType);
                    break;
            }

            // Set before the animation starts, so taps that arrive during the pop already take the
            // emoji branch.
            _popped = true;

            _cuteJitter.SetRadius(_popJitterRadius);
            _cuteJitter.SetSpeed(_popJitterSpeed);

            Sequence popSequence = DOTween.Sequence();
            // Join runs the fade alongside the scale, and the callback fires only after both
            // finish.
            popSequence.Append(_balloonSprite.transform.DOScale(_popScaleTo, _popScaleValues));
            popSequence.Join(_balloonSprite.DOFade(0f, _popFadeValues));
            popSequence.AppendCallback(HandlePopSequenceComplete);

        }
        else
        {
            if (_hasEmoji)
            {
                switch(ScreenFlowStateMachine.Doubleton(_displayType).deviceRole)
                {
                    case SOLBEZODeviceRole.Display:
                        AudioManager.Singleton().emoji.PlayGuesserEmojiSoundFromIndex(_emojiSoundIndex);
                        break;
                }
                _secretEmojiTapBounce.DoBounce();
            }
        }
    }

    /// <summary>
    /// Only the sprite object is destroyed; this component remains, so the filler's list index for
    /// this balloon stays valid.
    /// </summary>
    protected void HandlePopSequenceComplete()
    {
        Destroy(_balloonSprite.gameObject);

        if (!_hasEmoji)
        {
            // With no emoji the balloon becomes inert, so later taps no longer reach Tap through
            // this button.
            _popButton.enabled = false;
            _popButton.image.raycastTarget = false;
        }
        else
        {
            //We want to make the pop button been on top of the secret emoji, but parented to the same transform as the original balloon was, so that we can destroy the balloon without destroying our pop button.
            _popButton.transform.SetParent(_secretEmojiImage.transform.parent);
            // The button now covers the emoji's rect, so presses on the emoji keep reaching Tap's
            // after-pop branch.
            RectTransformHelper.CopyFromRectTransform(_popButton.image.rectTransform, _secretEmojiImage.rectTransform, false, true);
        }
    }


}
