/*
 * Plays the casual-mode splash. A logo, a mode banner and two emoji are each snapped to an
 * off-position Y and tweened back to where they were laid out, each on its own delay. When the
 * banner's tween starts, a delayed banner sound and camera shake follow. After a fixed wait all
 * four move to exit Y values, and completion is reported after a further wait. DoAnimation starts
 * AnimateIn, which schedules AnimateOut, which schedules AnimationComplete; every later step is
 * timed by inspector delays, not by tween completion. NextScreen then chooses pack select or
 * player select depending on whether the group is fresh.
 */
using UnityEngine;
using DG.Tweening;

public class CasualModeSplashAnimation : ModeSplashAnimation {
    [Header("References")]
    [SerializeField]
    protected RectTransform _emojiCharadesLogo;
    [SerializeField]
    protected RectTransform _modeBanner;
    [SerializeField]
    protected RectTransform _emoji1;
    [SerializeField]
    protected RectTransform _emoji2;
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
    [Header("ANIMATE IN SETTINGS")]
    [Header("Animate In Logo")]
    [SerializeField]
    protected float _logoAnimateInFromPosY;
    [SerializeField]
    protected DOTweenValues _logoAnimateInValues;
    [Header("Animate In Banner NOT USED")]
    [SerializeField]
    protected float _bannerScaleInFrom;
    [SerializeField]
    protected DOTweenValues _bannerScaleInValues;
    [Header("Animate In Banner USED")]
    [SerializeField]
    protected float _bannerAnimateInFromPosY;
    [SerializeField]
    protected DOTweenValues _bannerAnimateInValues;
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

    /// <summary>
    /// Rest positions captured by AnimateIn before each element is moved off; the in tweens return
    /// each element to the Y of its stored position.
    /// </summary>
    protected Vector2 _originalEmojiCharadesLogoPos;
    protected Vector2 _originalEmoji1Pos;
    protected Vector2 _originalEmoji2Pos;
    protected Vector2 _originalBannerPos;

    /// <summary>
    /// base.DoAnimation runs before any audio or tweens start; music is stopped and the enter sound
    /// played before the object is activated and the in phase begins.
    /// </summary>
    public override void DoAnimation(SOLBEZODisplayType displayType) {
        base.DoAnimation(displayType);
        AudioManager.Singleton().music.StopMusic();
        AudioManager.Singleton().competitiveMode.SplashScreenEnter();
        gameObject.SetActive(true);
        AnimateIn();
    }

    /// <summary>
    /// A fresh group goes to pack select, with pass info synced to the other device first. Any
    /// other group goes to the player select state that matches this device's role. In both
    /// branches the networked game state call is made before the local state machine is switched.
    /// </summary>
    public override void NextScreen(SOLBEZODisplayType displayType) {
        if (PlayerDataManager.Singleton().IsFreshGroup()) {
            PassManager.Singleton().SyncPassInfoToOtherDevice();
            SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetGameStatePackSelect();
            ScreenFlowStateMachine.Doubleton(displayType).SetState( new ScreenFlowStatePackSelect() );
        }
        else {
            SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallSetGameStatePlayerSelect();
            ScreenFlowStateMachine.Doubleton(displayType).SetState( ScreenFlowStateHelper.GetPlayerSelectState( ScreenFlowStateMachine.Doubleton(displayType).deviceRole ) );
        }
    }

    /// <summary>
    /// Positions are read at call time, so whatever anchored position each element holds when this
    /// runs becomes its rest target; only Y is changed and X is kept.
    /// </summary>
    protected void AnimateIn() {
        // LOGO
        Vector2 position = _originalEmojiCharadesLogoPos = _emojiCharadesLogo.anchoredPosition;
        position.y = _logoAnimateInFromPosY;
        _emojiCharadesLogo.anchoredPosition = position;

        _emojiCharadesLogo.DOAnchorPosY(_originalEmojiCharadesLogoPos.y, _logoAnimateInValues)
                          .SetDelay( _animateInLogoTime )
                          .OnStart( HandleAnimateInLogoStart );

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

        
        // The banner follows the same pattern as the emoji; it is not hidden here, and
        // HandleAnimateInBannerStart activates it when its delayed tween begins.
        position = _originalBannerPos = _modeBanner.anchoredPosition;
        position.y = _bannerAnimateInFromPosY;
        _modeBanner.anchoredPosition = position;  
        _modeBanner.DOAnchorPosY(_originalBannerPos.y, _bannerAnimateInValues)
                          .SetDelay( _animateInBannerTime )
                          .OnStart( HandleAnimateInBannerStart );
       
        // Timed from this call, not from the end of the in tweens, so _timeBeforeAnimatingOut has
        // to cover the longest in delay plus duration or elements begin leaving before they land.
        DOTweenInvoke(AnimateOut, _timeBeforeAnimatingOut);
    }

    protected void HandleAnimateInLogoStart() {
    }
    protected void HandleAnimateInEmojiStart() {
    }
    /// <summary>
    /// The shake delay counts from the banner tween's start. For example, a 0.5 banner delay and a
    /// 0.2 shake delay put the shake about 0.7 after AnimateIn.
    /// </summary>
    protected void HandleAnimateInBannerStart() {
        _modeBanner.gameObject.SetActive(true);
        DOTweenInvoke(DoCameraShake, _cameraShakeTimeAfterAnimateBannerInStart);
    }
    protected void DoCameraShake() {
        AudioManager.Singleton().nonGameplay.CasualModeSplashScreenBanner();
        CameraShaker.ShakeCamera(_displayType, _cameraShakeSettings, true);
    }
    /// <summary>
    /// Exit targets are absolute Y values from the inspector, not offsets from the stored rest
    /// positions, and each element waits its own delay counted from this call.
    /// </summary>
    protected void AnimateOut() {
        AudioManager.Singleton().nonGameplay.CasualModeSplashScreenElementsExit();
        _emojiCharadesLogo.DOAnchorPosY(_logoAnimateOutPosY, _logoAnimateOutValues)
                      .SetDelay(_animateOutLogoTime).OnStart(HandleAnimateOutElementStart);
        _modeBanner.DOAnchorPosY(_bannerAnimateOutPosY, _bannerAnimateOutValues)
                      .SetDelay(_animateOutBannerTime).OnStart(HandleAnimateOutElementStart);
        _emoji1.DOAnchorPosY(_emoji1AnimateOutPosY, _emoji1AnimateOutValues)
                      .SetDelay(_animateOutEmoji1Time).OnStart(HandleAnimateOutElementStart);
        _emoji2.DOAnchorPosY(_emoji2AnimateOutPosY, _emoji2AnimateOutValues)
                      .SetDelay(_animateOutEmoji2Time).OnStart(HandleAnimateOutElementStart);

        // Completion is timed from the start of the out phase, not from the end of the exit
        // tweens.
        DOTweenInvoke(AnimationComplete, _timeBeforeAnimationComplete);
    }
    protected void HandleAnimateOutElementStart() {

    }

    /// <summary>
    /// With the debug splash-screen flag on, listeners are not notified, so the splash stops after
    /// its out phase instead of moving on.
    /// </summary>
    protected void AnimationComplete() {
        if (!DebugConfig.Singleton().GetDebugModeSplashScreen()) {
            OnAnimationComplete.Invoke();
        }
    }
}
