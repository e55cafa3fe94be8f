/*
 * Plays the sound cues of a competitive-mode sequence, from the splash screen through the wheel,
 * team setup, scale, sky, lights and play-again screen, by handing serialized sources to the
 * AudioPlayer base class. Almost every method forwards one field to the guesser-side play call in
 * a single line. List fields go to the list overload, so that call decides which entry sounds. The
 * scale apotheosis and footstep loops are started and stopped in pairs tied to a
 * RectTransformBehaviour. The splash enter sound can also be cut off directly on its source.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompetitiveModeAudioPlayer : AudioPlayer
{
    #region serialized

    /// <summary>
    /// Each field is assigned in the inspector; a method whose field is left unassigned passes null
    /// on to the base class.
    /// </summary>
    [Header("References")]
    [SerializeField] protected AudioSource _splashScreenEnter;
    [SerializeField] protected List<AudioSource> _splashScreenSlamBanner;
    [SerializeField] protected AudioSource _splashScreenEmojiEnter;
    [SerializeField] protected AudioSource _splashScreenElementExit;
    [SerializeField] protected AudioSource _wheelTick;
    [SerializeField] protected AudioSource _wheelThud;
    [SerializeField] protected AudioSource _teamSetupText;
    [SerializeField] protected List<AudioSource> _teamChosen;
    [SerializeField] protected AudioSource _scaleBlip;
    [SerializeField] protected List < AudioSource> _scaleBump;
    [SerializeField] protected AudioSource _scaleLaunch;
    [SerializeField] protected AudioSource _scaleApotheosisLoop;
    [SerializeField] protected AudioSource _arriveInTheSky;
    [SerializeField] protected AudioSource _replaceCloudEmoji;
    [SerializeField] protected AudioSource _replaceSkyEmoji;
    [SerializeField] protected AudioSource _showPlayAgainScreen;
    [SerializeField] protected List<AudioSource> _lightsOff;
    [SerializeField] protected List<AudioSource> _lightsOn;
    [SerializeField] protected List<AudioSource> _announcerCard;
    [SerializeField] protected AudioSource _footsteps;

    #endregion serialized

    #region public methods

    public void WheelTick()
    {
        PlayGuesserSound(_wheelTick);
    }

    public void WheelThud()
    {
        PlayGuesserSound(_wheelThud);
    }

    public void TeamSetupText()
    {
        PlayGuesserSound(_teamSetupText);
    }

    public void TeamChosen()
    {
        PlayGuesserSound(_teamChosen);
    }

    public void ScaleBlip()
    {
        PlayGuesserSound(_scaleBlip);
    }

    public void ScaleBump()
    {
        PlayGuesserSound(_scaleBump);
    }

    public void ScaleLaunch()
    {
        PlayGuesserSound(_scaleLaunch);
    }

    /// <summary>
    /// Pair this with StopScaleApotheosisLoop, which hands the same source to StopLoopingSound;
    /// pass the same transform to both.
    /// </summary>
    public void ScaleApotheosisLoop(RectTransformBehaviour parentTransform)
    {
        PlayLoopingGuesserSound(_scaleApotheosisLoop, parentTransform);
    }

    public void StopScaleApotheosisLoop(RectTransformBehaviour parentTransform)
    {
        StopLoopingSound(_scaleApotheosisLoop, parentTransform);
    }

    public void ArriveInTheSky()
    {
        PlayGuesserSound(_arriveInTheSky);
    }

    public void ReplaceCloudemoji()
    {
        PlayGuesserSound(_replaceCloudEmoji);
    }

    public void ReplaceSkyEmoji()
    {
        PlayGuesserSound(_replaceSkyEmoji);
    }

    public void ShowPlayAgainScreen()
    {
        PlayGuesserSound(_showPlayAgainScreen);
    }

    public void LightsOff()
    {
        PlayGuesserSound(_lightsOff);
    }

    public void LightsOn()
    {
        PlayGuesserSound(_lightsOn);
    }

    public void AnnouncerCard()
    {
        PlayGuesserSound(_announcerCard);
    }

    /// <summary>
    /// Uses the same start/stop pairing as the apotheosis loop, so StopFootsteps must receive the
    /// transform used here.
    /// </summary>
    public void Footsteps(RectTransformBehaviour parentTransform)
    {
        PlayLoopingGuesserSound(_footsteps, parentTransform);
    }

    public void StopFootsteps(RectTransformBehaviour parentTransform)
    {
        StopLoopingSound(_footsteps, parentTransform);
    }

    public void SplashScreenEnter()
    {
        PlayGuesserSound(_splashScreenEnter);
    }

    /// <summary>
    /// Calls Stop on the source itself rather than going through the base class, so only this one
    /// splash sound is halted.
    /// </summary>
    public void SplashScreenEnterStop()
    {
        _splashScreenEnter.Stop();
    }

    public void SplashScreenSlamBanner()
    {
        PlayGuesserSound(_splashScreenSlamBanner);
    }

    public void SplashScreenEmojiEnter()
    {
        PlayGuesserSound(_splashScreenEmojiEnter);
    }

    public void SplashScreenElementExit()
    {
        PlayGuesserSound(_splashScreenElementExit);
    }

    #endregion public methods
}
