/*
 * Plays the competitive-mode splash. A logo and two emoji are snapped to off-position Y values and
 * tweened back to their laid-out positions, each on its own delay. The banner is hidden, then
 * scales in from a set size once its delay has passed. A delayed slam step swaps the splash audio
 * for menu music, shakes the camera, applies cloud bubble settings and punch-scales the logo.
 * After a fixed wait all four elements move to exit Y values, and completion is reported after
 * another wait. DoAnimation starts the chain AnimateIn, then AnimateOut, then AnimationComplete,
 * and NextScreen goes to team setup.
 */
using UnityEngine;
using DG.Tweening;

public class CompetitiveModeSplashAnimation : ModeSplashAnimation {
    [Header("References")]
    [SerializeField]
    protected RectTransform _emojiCharadesLogo;
    [SerializeField]
    protected RectTransform _competitiveModeBanner;
    [SerializeField]
    protected RectTransform _emoji1;
    [SerializeField]
    protected RectTransform _emoji2;
    [SerializeField]
    protected EmojiCloud _emojiCharadesCloud;
    [Header("Sequencing Settings: In")]
    [SerializeField]
    protected float _animateInLogoTime;
    [SerializeField]
    protected float _animateInBannerTime;
    [SerializeField]
    protected float _animateInEmoji1Time;
    [SerializeField]
    protected float _animateInEmoji2Time;
    [SerializeField]
    protected float _timeBeforeAnimatingOut;
    [Header("Sequencing Settings: Out")]
    [SerializeField]
    protected float _animateOutLogoTime;
    [SerializeField]
    protected float _animateOutBannerTime;
    [SerializeField]
    protected float _animateOutEmoji1Time;
    [SerializeField]
    protected float _animateOutEmoji2Time;
    [SerializeField]
    protected float _timeBeforeAnimationComplete;
    [Header("Camera Shake Settings")]
    [SerializeField]
    protected float _cameraShakeTimeAfterAnimateBannerInStart;
    [SerializeField]
    protected CameraShaker.CameraShakeSettings _cameraShakeSettings;
    [Header("Logo Punch Settings")]
    [SerializeField]
    protected EmojiCloud.EmojiCloudBubbleSettings _cloudBubbleSettings;
    [SerializeField]
    protected float _logoScalePunchAmount;
    [SerializeField]
    protected DOTweenValues _logoScalePunchValues;
    [Header("ANIMATE IN SETTINGS")]
    [Header("Animate In Logo")]
    [SerializeField]
    protected float _logoAnimateInFromPosY;
    [SerializeField]
    protected DOTweenValues _logoAnimateInValues;
    [Header("Animate In Banner")]
    [SerializeField]
    protected float _bannerScaleInFrom;
    [SerializeField]
    protected DOTweenValues _bannerScaleInValues;
    [Header("Animate In Emoji 1")]
    [SerializeField]
    protected float _emoji1AnimateInFromPosY;
    [SerializeField]
    protected DOTweenValues _emoji1AnimateInValues;
    [Header("Animate In Emoji 2")]
    [SerializeField]
    protected float _emoji2AnimateInFromPosY;
    [SerializeField]
    protected DOTweenValues _emoji2AnimateInValues;
    [Header("ANIMATE OUT SETTINGS")]
    [Header("Animate Out Logo")]
    [SerializeField]
    protected float _logoAnimateOutPosY;
    [SerializeField]
    protected DOTweenValues _logoAnimateOutValues;
    [Header("Animate Out Banner")]
    [SerializeField]
    protected float _bannerAnimateOutPosY;
    [SerializeField]
    protected DOTweenValues _bannerAnimateOutValues;
    [Header("Animate Out Emoji 1")]
    [SerializeField]
    protected float _emoji1AnimateOutPosY;
    [SerializeField]
    protected DOTweenValues _emoji1AnimateOutValues;
    [Header("Animate Out Emoji 2")]
    [SerializeField]
    protected float _emoji2AnimateOutPosY;
    [SerializeField]
    protected DOTweenValues _emoji2AnimateOutValues;

    protected Vector2 _originalEmojiCharadesLogoPos;
    protected Vector2 _originalEmoji1Pos;
    protected Vector2 _originalEmoji2Pos;

    public override void DoAnimation(SOLBEZODisplayType displayType) {
        base.DoAnimation(displayType);
        AudioManager.Singleton().music.StopMusic();
        AudioManager.Singleton().competitiveMode.SplashScreenEnter();
        gameObject.SetActive(true);
        AnimateIn();
    }

    public override void NextScreen(SOLBEZODisplayType displayType) {
        CompetitiveModeScreenFlowHelper.GoToTeamSetup( displayType );
    }


    /// <summary>
    /// Rest positions are read when this runs, so each element must be at its laid-out position
    /// beforehand; only Y is moved and X is kept.
    /// </summary>
    protected void AnimateIn() {
        // LOGO
        Vector2 position = _originalEmojiCharadesLogoPos = _emojiCharadesLogo.anchoredPosition;
        position.y = _logoAnimateInFromPosY;
        _emojiCharadesLogo.anchoredPosition = position;

        // Unlike the emoji tweens, the logo tween has no start callback, so it plays no enter
        // sound of its own.
        _emojiCharadesLogo.DOAnchorPosY(_originalEmojiCharadesLogoPos.y, _logoAnimateInValues)
                          .SetDelay( _animateInLogoTime );

        // EMOJI 1
        position = _originalEmoji1Pos = _emoji1.anchoredPosition;
        position.y = _emoji1AnimateInFromPosY;
        _emoji1.anchoredPosition = position;

        _emoji1.DOAnchorPosY(_originalEmoji1Pos.y, _emoji1AnimateInValues)
                          .SetDelay( _animateInEmoji1Time )
                          .OnStart( HandleAnimateInEmojiStart );

        // EMOJI 2
        position = _originalEmoji2Pos = _emoji2.anchoredPosition;
        position.y = _emoji2AnimateInFromPosY;
        _emoji2.anchoredPosition = position;

        _emoji2.DOAnchorPosY(_originalEmoji2Pos.y, _emoji2AnimateInValues)
                          .SetDelay( _animateInEmoji2Time )
                          .OnStart( HandleAnimateInEmojiStart );

        // Hidden until HandleAnimateInBannerStart activates it when the delayed scale tween
        // starts.
        _competitiveModeBanner.gameObject.SetActive(false);

        // From() makes the banner scale from _bannerScaleInFrom back to its current scale. For
        // example, a value of 3 shrinks it from three times its size down to its laid-out size.
        _competitiveModeBanner.DOScale( _bannerScaleInFrom, _bannerScaleInValues)
                          .From()
                          .SetDelay( _animateInBannerTime )
                          .OnStart( HandleAnimateInBannerStart );

        // Timed from this call, not from the end of the in tweens, so this delay has to exceed the
        // longest in delay plus duration.
        DOTweenInvoke(AnimateOut, _timeBeforeAnimatingOut);
    }

    protected void HandleAnimateInEmojiStart() {
        AudioManager.Singleton().competitiveMode.SplashScreenEmojiEnter();
    }
    protected void HandleAnimateInBannerStart() {
        _competitiveModeBanner.gameObject.SetActive(true);
        // The slam delay counts from the banner tween's start, not from AnimateIn.
        DOTweenInvoke(DoCameraShake, _cameraShakeTimeAfterAnimateBannerInStart);
    }
    /// <summary>
    /// The enter sound is stopped before the slam sound and menu music start, so this step marks
    /// the switch from splash audio to menu music.
    /// </summary>
    protected void DoCameraShake() {
        AudioManager.Singleton().competitiveMode.SplashScreenEnterStop();
        AudioManager.Singleton().competitiveMode.SplashScreenSlamBanner();
        AudioManager.Singleton().music.MenuMusic();
        CameraShaker.ShakeCamera(_displayType, _cameraShakeSettings, true);
        // The cloud bubble settings and the logo scale punch land at the same moment as the camera
        // shake.
        _emojiCharadesCloud.SetSettings(_cloudBubbleSettings);
        _emojiCharadesLogo.DOPunchScale( _logoScalePunchAmount, _logoScalePunchValues );
    }
    /// <summary>
    /// All exit targets are absolute Y values from the inspector; the banner, which scaled in,
    /// leaves by moving on Y.
    /// </summary>
    protected void AnimateOut() {
        AudioManager.Singleton().competitiveMode.SplashScreenElementExit();
        _emojiCharadesLogo.DOAnchorPosY(_logoAnimateOutPosY, _logoAnimateOutValues)
                      .SetDelay(_animateOutLogoTime).OnStart(HandleAnimateOutElementStart);
        _competitiveModeBanner.DOAnchorPosY(_bannerAnimateOutPosY, _bannerAnimateOutValues)
                      .SetDelay(_animateOutBannerTime).OnStart(HandleAnimateOutElementStart);
        _emoji1.DOAnchorPosY(_emoji1AnimateOutPosY, _emoji1AnimateOutValues)
                      .SetDelay(_animateOutEmoji1Time).OnStart(HandleAnimateOutElementStart);
        _emoji2.DOAnchorPosY(_emoji2AnimateOutPosY, _emoji2AnimateOutValues)
                      .SetDelay(_animateOutEmoji2Time).OnStart(HandleAnimateOutElementStart);

        DOTweenInvoke(AnimationComplete, _timeBeforeAnimationComplete);
    }
    protected void HandleAnimateOutElementStart() {

    }

    /// <summary>
    /// With the debug splash-screen flag on, listeners are not notified, so the splash stops after
    /// its out phase.
    /// </summary>
    protected void AnimationComplete() {
        if (!DebugConfig.Singleton().GetDebugModeSplashScreen()) {
            OnAnimationComplete.Invoke();
        } 
    }
}
