/*
 * Plays menu and connection sounds: button presses, connection results, player and pack selection,
 * gameplay lead-in, the post-gameplay transition, the casual-mode splash screen, balloon pops and
 * monetization popups. Button presses are keyed by a ButtonSound value, which
 * GetButtonSoundAudioSource maps to a serialized source. That source is then sent through
 * PlayBothSound with a display type, or to the guesser only. PopBalloonWithEmoji combines a pop
 * from this player with an indexed sound from the AudioManager singleton's emoji player.
 */
using System.Collections.Generic;
using UnityEngine;

public class NonGameplayAudioPlayer : AudioPlayer
{
    #region serialized

    [Header("Button Sounds")]
    [SerializeField] protected AudioSource _defaultButtonSound;
    [SerializeField] protected AudioSource _backButtonSound;
    [SerializeField] protected AudioSource _selfieButtonSound;
    [SerializeField] protected AudioSource _playPackButtonSound;
    [SerializeField] protected AudioSource _borkButtonSound;

    [Header("Connection")]
    [SerializeField] protected AudioSource _connectionSuccessful;
    [SerializeField] protected AudioSource _connectionFailed;

    [Header("Player Select")]
    [SerializeField] protected List<AudioSource> _playerSelectFeedback;

    [Header("Pack Select")]
    [SerializeField] protected AudioSource _enterPackInfoPopup;
    [SerializeField] protected AudioSource _closePackInfoPopup;

    [Header("Gameplay Lead In")]
    [SerializeField] protected AudioSource _gameplayLeadInStinger;

    [Header("Screen Transitions")]
    [SerializeField] protected AudioSource _postGameplayTransition;

    [Header("Casual Mode Splash Screen")]
    [SerializeField] protected AudioSource _casualModeSplashScreenEnter;
    [SerializeField] protected List<AudioSource> _casualModeSplashScreenBanner;
    [SerializeField] protected AudioSource _casualModeSplashScreenElementsExit;

    [Header("Balloon Pop")]
    [SerializeField] protected List<AudioSource> _balloonPops;

    [Header("Monetization Popups")]
    [SerializeField] protected AudioSource _allPacksUnlockedPopup;
    [SerializeField] protected AudioSource _passExpiredPopup;
    #endregion serialized

    #region public methods

    /// <summary>
    /// None plays nothing here, although the mapping below would turn it into the default sound.
    /// </summary>
    public void ButtonPress(ButtonSound buttonSound, SOLBEZODisplayType displayType = SOLBEZODisplayType.Primary)
    {
        if (buttonSound != ButtonSound.None)
        {
            PlayBothSound(GetButtonSoundAudioSource(buttonSound), displayType);
        }
    }

    public void ButtonPressGuesserFeedback(ButtonSound buttonSound)
    {
        if (buttonSound != ButtonSound.None)
        {
            // Uses the same mapping as ButtonPress but plays on the guesser side only, with no
            // display type.
            PlayGuesserSound(GetButtonSoundAudioSource(buttonSound));
        }
    }

    public void ConnectionSuccessful()
    {
        // Uses plain PlaySound, unlike the guesser or both-side calls used elsewhere in this
        // class.
        PlaySound(_connectionSuccessful);
    }

    public void ConnectionFailed()
    {
        PlaySound(_connectionFailed);
    }

    public void PlayerSelectFeedback(SOLBEZODisplayType displayType)
    {
        PlayBothSound(_playerSelectFeedback, displayType);
    }

    public void EnterPackInfoPopup(SOLBEZODisplayType displayType)
    {
        PlayBothSound(_enterPackInfoPopup, displayType);
    }

    public void PlayGameplayLeadInStinger()
    {
        PlayGuesserSound(_gameplayLeadInStinger);
    }

    public void PostGameplayTransition()
    {
        PlayGuesserSound(_postGameplayTransition);
    }

    #endregion public methods

    #region protected methods

    protected AudioSource GetButtonSoundAudioSource(ButtonSound buttonSound)
    {
        switch (buttonSound)
        {
            case ButtonSound.Default:
                return _defaultButtonSound;
            case ButtonSound.Back:
                return _backButtonSound;
            case ButtonSound.Selfie:
                return _selfieButtonSound;
            case ButtonSound.PlayPack:
                return _playPackButtonSound;
            case ButtonSound.PackInfoPopupClosed:
                // The pack-info close sound is reached only through this button mapping, not
                // through a method of its own like EnterPackInfoPopup.
                return _closePackInfoPopup;
            case ButtonSound.Bork:
                return _borkButtonSound;
            // None and any unlisted value fall back to the default button sound.
            case ButtonSound.None:
            default:
                return _defaultButtonSound;
        }
    }

    #endregion protected methods

    public void CasualModeSplashScreenEnter()
    {
        PlayGuesserSound(_casualModeSplashScreenEnter);
    }

    public void CasualModeSplashScreenBanner()
    {
        PlayGuesserSound(_casualModeSplashScreenBanner);
    }

    public void CasualModeSplashScreenElementsExit()
    {
        PlayGuesserSound(_casualModeSplashScreenElementsExit);
    }

    public void PopBalloon()
    {
        PlayGuesserSound(_balloonPops);
    }

    /// <summary>
    /// The index is a flat index into the emoji player's lists, such as one from its
    /// GetRandomEmojiIndex; an out-of-range index plays only the pop.
    /// </summary>
    public void PopBalloonWithEmoji(int emojiSoundIndex)
    {
        // The pop starts before the emoji sound, and both start within this one call.
        PopBalloon();
        AudioManager.Singleton().emoji.PlayGuesserEmojiSoundFromIndex(emojiSoundIndex);
    }

    public void AllPacksUnlockedPopup()
    {
        PlayGuesserSound(_allPacksUnlockedPopup);
    }
}
