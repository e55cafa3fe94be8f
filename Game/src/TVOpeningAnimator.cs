/*
 * Plays the display's opening tutorial as a chain of DOTween sequences: after a start delay, the
 * scrim pulls back, the logo moves and scales while the welcome text fades, the couch, typer and
 * guesser groups fade in one by one, then the top and bottom bars slide on and menu music starts.
 * Each phase builds a new sequence in _animationSequence, records its index in _currentPhaseIndex
 * when it starts, and by default starts the next phase from its OnComplete. A single click jumps
 * ahead one phase and a double click starts every remaining phase at once. Pause and Resume act on
 * the current sequence, and click handling ends once the last phase starts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using TMPro;
using HelperAttributes;

public class TVOpeningAnimator : RectTransformBehaviour
{
    /// <summary>
    /// Seconds; a second click must arrive within this much frame time after the first to count as
    /// a double click.
    /// </summary>
    private const float DOUBLE_CLICK_INTERVAL = 0.3f;

    /// <summary>
    /// Phase 0 is the initial wait set up by Init; phases 1 to 6 are the animated steps handled by
    /// DoPhase.
    /// </summary>
    private const int NUM_PHASES = 7;

    #region FIELDS
    #region Serialized
    [Header("Sequencing")]
    [SerializeField] protected float _delayBeforeStartAnimation;
    [SerializeField] protected float _delayBeforeFirstSound;
    [SerializeField] protected float _delayBeforeMoveLogo;
    [SerializeField] protected float _delayBeforeShowCouch;
    [SerializeField] protected float _delayBeforeShowTyper;
    [SerializeField] protected float _delayBeforeShowGuesser;
    [SerializeField] protected float _delayBeforeShowBottomBar;
    
    [Header("Initial Scrim")]
    [SerializeField] protected RectTransform _scrimObject;
    [SerializeField] protected RectTransform _scrimStartPoint;
    [SerializeField] protected RectTransform _scrimEndPoint;
    [SerializeField] protected DOTweenValues _moveScrimValues;
    
    [Header("WelcomeText")]
    [SerializeField] protected TextMeshProUGUI _welcomeText;
    [SerializeField] protected DOTweenValues _fadeOutWelcomeTextValues;

    [Header("Logo")]
    [SerializeField] protected RectTransform _logo;

    [SerializeField] protected RectTransform _logoContainer;
    [SerializeField] protected RectTransform _logoStartPoint;
    [SerializeField] protected RectTransform _logoEndPoint;

    [SerializeField] protected float _logoStartScale;

    [SerializeField] protected DOTweenValues _moveLogoValues;
    [SerializeField] protected DOTweenValues _scaleLogoValues;

    [Header("What Is Emoji Charades Elements")]
    [SerializeField] protected CanvasGroup _couchCanvasGroup;
    [SerializeField] protected CanvasGroup _typerCanvasGroup;
    [SerializeField] protected CanvasGroup _guesserCanvasGroup;

    [SerializeField] protected DOTweenValues _fadeInValues;

    [Header("Top Bar")]
    [SerializeField] protected RectTransform _topBar;
    [SerializeField] protected RectTransform _topBarStartPoint;
    [SerializeField] protected RectTransform _topBarEndPoint;

    [SerializeField] protected DOTweenValues _moveTopBarValues;

    [Header("Bottom Bar")]
    [SerializeField] protected RectTransform _bottomBar;
    [SerializeField] protected RectTransform _bottomBarOffscreenPoint;
    [SerializeField] protected RectTransform _bottomBarOnscreenPoint;

    [SerializeField] protected DOTweenValues _moveBottomBarValues;

    [Header("Miscellany")]
    [SerializeField] protected PauseMenuOpenButton _pauseButton;
    #endregion

    #region Private / Protected
    /// <summary>
    /// Holds only the most recently built phase sequence; Pause, Resume, NextPhase and SkipToEnd
    /// act on this one.
    /// </summary>
    protected Sequence _animationSequence;

    protected bool _clickDown;

    /// <summary>
    /// Set from each phase's OnStart, so it changes when a sequence begins playing, not when it is
    /// built.
    /// </summary>
    protected int _currentPhaseIndex;

    /// <summary>
    /// Frame time accumulated since the first click of a possible double click.
    /// </summary>
    protected float _timeSinceLastClick;
    protected bool _countingClick;

    protected bool _paused;

    /// <summary>
    /// Set when the last phase starts and stops click handling in Update; ResetScreen leaves it as
    /// it is.
    /// </summary>
    protected bool _tutorialComplete;
    #endregion
    #endregion
    #region METHODS
    // Fire up the animator. This will force the screen to reset first.
    public void Init()
    {
        // Logs the tutorial screen before the reset and start delay.
        AnalyticsManager.Singleton().EnterScreen( AnalyticsManager.ScreenName.displayTutorial, SOLBEZODeviceRole.Display.ToString(), true );

        // Puts every element back at its start position before the delayed start is scheduled.
        ResetScreen();

        // An empty sequence used as a timer; its OnComplete starts the animation, and NextPhase or
        // SkipToEnd clear that callback when they take over.
        _animationSequence = DOTween.Sequence()
            .AppendInterval(_delayBeforeStartAnimation)
            .OnComplete( BeginAnimation );

        // Keeps a pause requested before Init in effect on the new sequence.
        if(_paused)
        {
            _animationSequence.Pause();
        }
    }

    public void Pause()
    {
        if(!_paused)
        {
            if(_animationSequence != null)
            {
                _animationSequence.Pause();
            }

            _paused = true;
        }
    }

    public void Resume()
    {
        if(_paused)
        {
            if(_animationSequence != null)
            {
                _animationSequence.Play();
            }

            _paused = false;
        }
    }

    //-------------
    // Unity Events
    //-------------

    protected void Update()
    {
        // Debug keys: R resets the layout and T starts the animation, both even while paused.
        if ( DebugConfig.Singleton().GetKeyboardDebugTVOpeningAnimation() )
        {
            if ( Input.GetKeyDown( KeyCode.R ) )
            {
                ResetScreen();
            }

            if ( Input.GetKeyDown( KeyCode.T ) )
            {
                BeginAnimation();
            }
        }

        // We disable this while paused
        // Once tutorial is at its end, we don't need to look for clicks anymore
        if(!_paused && !_tutorialComplete)
        {
            // Input is read first so DetectSingleOrDoubleClick sees this frame's press.
            UpdateInput();
            DetectSingleOrDoubleClick();
        }
    }

    protected void UpdateInput()
    {
        if(SOLBEZO.IsPersonalComputer())
        {
            // True only on the frame the left mouse button goes down; other platforms use the
            // Submit input instead.
            _clickDown = Input.GetMouseButtonDown(0);
        }
        else
        {
            _clickDown = Input.GetButtonDown("Submit");
        }
    }

    protected void DetectSingleOrDoubleClick()
    {
        // The timer advances before this frame's click is checked, so a click arriving in the
        // frame the interval runs out counts as a new first click after the single click fires.
        if(_countingClick)
        {
            _timeSinceLastClick += Time.deltaTime;

            if(_timeSinceLastClick >= DOUBLE_CLICK_INTERVAL )
            {
                // A single click is acted on only once the interval passes with no second click,
                // so each step forward lags the click by about 0.3 seconds.
                SingleClick();

                _countingClick = false;
            }
        }

        if(_clickDown)
        {
            if(_countingClick)
            {
                // Example: first click at 0 s and a second at 0.2 s give a timer of 0.2, under
                // 0.3, so this is a double click.
                if(_timeSinceLastClick < DOUBLE_CLICK_INTERVAL)
                {
                    DoubleClick();

                    _countingClick = false;
                }
            }
            else
            {
                _countingClick = true;
            }
            
            // Restarting the timer here also covers the first click of a new pair.
            _timeSinceLastClick = 0;
        }
    }

    protected void SingleClick()
    {
        NextPhase();
    }

    protected void DoubleClick()
    {
        // Logs the skip before starting the remaining phases.
        AnalyticsManager.Singleton().ButtonTap( AnalyticsManager.ButtonName.skip, AnalyticsManager.ScreenName.displayTutorial, SOLBEZODeviceRole.Display );

        SkipToEnd();
    }

    // Set everything back up to the initial state.
    protected void ResetScreen()
    {
        // Turned back on only by the final phase's closing callback.
        _pauseButton.interactable = false;

        if(_animationSequence != null)
        {
            // Stops the current phase so its OnComplete cannot start the next one against the
            // reset layout.
            _animationSequence.Kill();
            _animationSequence = null;
        }

        AudioManager.Singleton().music.StopMusic();

        _currentPhaseIndex = 0;

        // Each element is placed at a marker rect's position converted to its own anchored
        // position by RectTransformHelper.
        _bottomBar.anchoredPosition = RectTransformHelper.GetAdjustedAnchoredPosition( _bottomBarOffscreenPoint, _bottomBar );
        _topBar.anchoredPosition = RectTransformHelper.GetAdjustedAnchoredPosition( _topBarStartPoint, _topBar );

        _guesserCanvasGroup.alpha =
        _typerCanvasGroup.alpha =
        _couchCanvasGroup.alpha = 0;

        _welcomeText.gameObject.SetActive(true);
        _welcomeText.alpha = 1;

        _logoContainer.anchoredPosition = RectTransformHelper.GetAdjustedAnchoredPosition( _logoStartPoint, _logoContainer );
        _logo.transform.localScale = Vector3.one * _logoStartScale;

        _scrimObject.anchoredPosition = RectTransformHelper.GetAdjustedAnchoredPosition( _scrimStartPoint, _scrimObject );
        _scrimObject.gameObject.SetActive(true);
    }

    // Move to the next part of the tutorial
    protected void NextPhase()
    {
        // Clears the pending chain so the current phase does not also start the next one on
        // completion.
        _animationSequence.OnComplete( null );

        if(_currentPhaseIndex == 0)
        {
            // From the start wait, the scrim and logo phases start silently without chaining, and
            // the couch phase starts with sound and chains on, so all three begin together.
            DoPhase(1, true, false);
            DoPhase(2, true, false);
            DoPhase(3, false, true);
        }
        else if(_currentPhaseIndex == 1)
        {
            DoPhase(2, true, false);
            DoPhase(3, false, true);
        }
        else
        {
            // At phase 6 this asks for phase 7, which DoPhase ignores.
            DoPhase(_currentPhaseIndex + 1, false, true);
        }
    }

    // Skip to the end of whatever part of the tutorial we're in and start the normal menu music
    protected void SkipToEnd()
    {
        // Stops the current phase chaining, since every remaining phase is started below.
        _animationSequence.OnComplete( null );

        // Example: from phase 3, phases 4 and 5 start silently and phase 6 starts with audio, all
        // at once and none chaining.
        for( int i = (_currentPhaseIndex + 1); i < NUM_PHASES; i++ )
        {
            if(i < NUM_PHASES - 1)
            {
                DoPhase( i, true, false );
            }
            else
            {
                // Only the final phase plays audio, so the skip ends with the menu music and not a
                // burst of every phase's sound.
                DoPhase( i, true, true );
            }
        }
    }

    /// <summary>
    /// dontChainNextStep stops the phase starting its successor on completion; allowAudio controls
    /// its sound. Indices outside 1 to 6 do nothing.
    /// </summary>
    protected void DoPhase(int phaseIndex, bool dontChainNextStep, bool allowAudio)
    {
        if(phaseIndex == 1)
        {
            PullBackScrim( dontChainNextStep, allowAudio );
        }
        else if(phaseIndex == 2)
        {
            MoveLogo( dontChainNextStep, allowAudio );
        }
        else if(phaseIndex == 3)
        {
            ShowCouch( dontChainNextStep, allowAudio );
        }
        else if(phaseIndex == 4)
        {
            ShowTyper( dontChainNextStep, allowAudio );
        }
        else if(phaseIndex == 5)
        {
            ShowGuesser( dontChainNextStep, allowAudio );
        }
        else if(phaseIndex == 6)
        {
            ShowBottomBar( dontChainNextStep, allowAudio );
        }
    }

    // First phase; pull back the scrim.
    protected void BeginAnimation()
    {
        // Reached from Init's start-delay sequence or the T debug key; a non-null sequence
        // triggers a reset so the phases begin from the start layout.
        if(_animationSequence != null)
        {
            ResetScreen();
        }

        PullBackScrim();
    }

    // Second phase; pull back the scrim.
    protected void PullBackScrim(bool dontChainNextStep = false, bool allowAudio = true)
    {
        // The sound callback is inserted at a fixed time in the sequence, so it fires at that
        // point during the scrim move.
        _animationSequence = DOTween.Sequence()
            .Join
            (
                _scrimObject.DOAnchorPos( RectTransformHelper.GetAdjustedAnchoredPosition( _scrimEndPoint, _scrimObject ), _moveScrimValues )
            )
            .InsertCallback
            (
                _delayBeforeFirstSound,
                () =>
                {
                    if(allowAudio)
                    {
                        AudioManager.Singleton().nonGameplay.PlayerSelectFeedback( SOLBEZODisplayType.Primary );
                    }
                }
            );

        if(!dontChainNextStep)
        {
            // Appended after the move, so the delay before the logo phase counts from the end of
            // the scrim tween; the next phase always runs chained with audio.
            _animationSequence.AppendInterval(_delayBeforeMoveLogo)
                .OnComplete
                (
                    () =>
                    {
                        MoveLogo( false, true );
                    }
                );
        }

        // The phase index changes only once this sequence starts playing.
        _animationSequence.OnStart( () => _currentPhaseIndex = 1 );
    }

    // Third phase; move and scale the logo from the start to the end; fade out the welcome text.
    protected void MoveLogo(bool dontChainNextStep = false, bool allowAudio = true)
    {
        // The three joined tweens run in parallel; the welcome text fade uses only the duration
        // from its values.
        _animationSequence = DOTween.Sequence()
            .Join
            (
                _logoContainer.DOAnchorPos( RectTransformHelper.GetAdjustedAnchoredPosition( _logoEndPoint, _logoContainer ), _moveLogoValues )
            )
            .Join
            (
                _logo.DOScale( 1f, _scaleLogoValues )
            )
            .Join
            (
                _welcomeText.DOFade( 0, _fadeOutWelcomeTextValues.duration )
            );

        if(!dontChainNextStep)
        {
            _animationSequence.AppendInterval(_delayBeforeShowCouch)
                .OnComplete
                (
                    () =>
                    {
                        // Each chained phase starts the next with chaining and audio on, whatever
                        // flags it was started with.
                        ShowCouch( false, true );
                    }
                );
        }

        _animationSequence.OnStart( () => _currentPhaseIndex = 2 );
    }

    // Fourth phase; fade in the couch element and play its sound.
    protected void ShowCouch(bool dontChainNextStep = false, bool allowAudio = true)
    {
        _animationSequence = DOTween.Sequence()
            .Append
            (
                _couchCanvasGroup.DOFade( 1f, _fadeInValues )
                    .OnStart( () =>
                        {
                            if(allowAudio)
                            {
                                AudioManager.Singleton().nonGameplay.CasualModeSplashScreenEnter();
                            }

                            _currentPhaseIndex = 3;
                        }
                    )
            );


        if(!dontChainNextStep)
        {
            _animationSequence.AppendInterval(_delayBeforeShowTyper)
                .OnComplete
                (
                    () =>
                    {
                        ShowTyper( false, true );
                    }
                );
        }
    }

    // Fifth phase; fade in the typer element and play its sound
    protected void ShowTyper(bool dontChainNextStep = false, bool allowAudio = true)
    {
        _animationSequence = DOTween.Sequence()
            .Append
            (
                _typerCanvasGroup.DOFade( 1f, _fadeInValues )
                    .OnStart( () =>
                        {
                            if(allowAudio)
                            {
                                AudioManager.Singleton().nonGameplay.CasualModeSplashScreenBanner();
                            }
                            
                            _currentPhaseIndex = 4;
                        }
                    )
            );

        if(!dontChainNextStep)
        {
            _animationSequence.AppendInterval(_delayBeforeShowGuesser)
                .OnComplete
                (
                    () =>
                    {
                        ShowGuesser( false, true );
                    }
                );
        }
    }

    // Sixth phase; fade in the guesser element and play its sound
    protected void ShowGuesser(bool dontChainNextStep = false, bool allowAudio = true)
    {
        _animationSequence = DOTween.Sequence()
            .Append
            (
                _guesserCanvasGroup.DOFade( 1f, _fadeInValues )
                    .OnStart( () =>
                        {
                            if(allowAudio)
                            {
                                AudioManager.Singleton().nonGameplay.CasualModeSplashScreenElementsExit();
                            }
                            
                            _currentPhaseIndex = 5;
                        }
                    )
            );

        if(!dontChainNextStep)
        {
            _animationSequence.AppendInterval(_delayBeforeShowBottomBar)
                .OnComplete
                (
                    () =>
                    {
                        ShowBottomBar( false, true );
                    }
                );
        }
    }

    // Seventh phase; slide on the bottom and top bars and start the menu music
    protected void ShowBottomBar(bool dontChainNextStep = false, bool allowAudio = true)
    {
        // Both bars slide in parallel.
        _animationSequence = DOTween.Sequence()
            .Join
            (
                _bottomBar.DOAnchorPos( RectTransformHelper.GetAdjustedAnchoredPosition( _bottomBarOnscreenPoint, _bottomBar ), _moveBottomBarValues )
            )
            .Join
            (
                _topBar.DOAnchorPos( RectTransformHelper.GetAdjustedAnchoredPosition( _topBarEndPoint, _topBar ), _moveTopBarValues )
            )
            .OnStart( () =>
                {
                    if(allowAudio)
                    {
                        PlayMenuMusic();
                    }
                    
                    _currentPhaseIndex = (NUM_PHASES - 1);

                    // Marks the end of the tutorial as soon as this phase starts, so clicks during
                    // the slide are ignored.
                    _tutorialComplete = true;
                } )
            .AppendCallback
            (
                () => 
                {
                    // Runs after both bar tweens finish: the pause button becomes usable and the
                    // launch screen is logged.
                    _pauseButton.interactable = true;
                    
                    AnalyticsManager.Singleton().EnterScreen( AnalyticsManager.ScreenName.displayLaunchScreen, SOLBEZODeviceRole.Display.ToString(), true );
                }
            );
    }

    protected void PlayMenuMusic()
    {
        // Plays a banner sound with the menu music; used only when the last phase has audio.
        AudioManager.Singleton().competitiveMode.SplashScreenSlamBanner();
        AudioManager.Singleton().music.MenuMusic();
    }
    #endregion
}
