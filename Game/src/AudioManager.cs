/*
 * Holds the scene's audio players and the master mixer, exposes them through a static singleton,
 * and applies the saved music and sound-effect toggles at start-up. Awake registers the instance,
 * then Start reads the two PlayerPrefBool settings from GeneralConfig and applies them.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour 
{
    /// <summary>
    /// Unity mixer volumes are in decibels, and -80 dB is the mixer's lowest attenuation, used here
    /// as silence.
    /// </summary>
    public const float ZERO_VOLUME = -80f;
    
    #region Class Variables
    #region Audio Player References
    [Header("References")]
    [SerializeField] protected MusicPlayer _music = null;
    [SerializeField] protected EmojiAudioPlayer _emoji = null;
    [SerializeField] protected GameplayAudioPlayer _gameplay = null;
    [SerializeField] protected NonGameplayAudioPlayer _nonGameplay = null;
    [SerializeField] protected PassPurchaseAudioPlayer _passPurchase = null;
    [SerializeField] protected CompetitiveModeAudioPlayer _competitiveMode = null;

    // Getters
    public MusicPlayer music { get { return _music; } }
    public EmojiAudioPlayer emoji { get { return _emoji; } }
    public GameplayAudioPlayer gameplay { get { return _gameplay; } }
    public NonGameplayAudioPlayer nonGameplay { get { return _nonGameplay; } }
    public PassPurchaseAudioPlayer passPurchase { get { return _passPurchase; } }
    public CompetitiveModeAudioPlayer competitiveMode { get { return _competitiveMode; } }
    #endregion Audio Player References

    #region Mixer and Settings
    // Unity audio mixer, used for changing in-game volume levels for music, sound effects, etc.
    [SerializeField] protected AudioMixer _masterMixer = null;
    [Header("Settings")]
    [SerializeField] protected float _sfxVolume;
    [SerializeField] protected float _musicVolume;

    // Getters
    public AudioMixer masterMixer { get { return _masterMixer; } }
    public float sfxVolume { get { return _sfxVolume; } }
    public float musicVolume { get { return _musicVolume; } }
    #endregion Mixer Reference

    // Singleton reference
    protected static AudioManager _singleton;
    #endregion Class Variables

    #region Singleton
    // Static instance
    public static AudioManager Singleton() { return _singleton; }
    #endregion Singleton

    #region MonoBehaviour Methods
    private void Awake()
    {
        // Assigned in Awake, so Singleton() returns null before this object wakes; if several
        // instances exist, the last one to wake wins.
        _singleton = this;
    }

    private void Start()
    {
        // Applies the saved toggles once when the scene starts; later changes have to go through
        // SetSfxEnabled or the music player.
        SetAudioTogglesToLocalDefaults();
    }
    #endregion MonoBehaviour Methods

    #region Class Methods
    public void SetAudioTogglesToLocalDefaults()
    {
        PlayerPrefBool musicEnabledPref = GeneralConfig.Singleton().GetBoolPrefInfo(GeneralConfig.EmojiCharadesBoolPref.MusicEnabledToggle);
        PlayerPrefBool sfxEnabledPref = GeneralConfig.Singleton().GetBoolPrefInfo(GeneralConfig.EmojiCharadesBoolPref.SfxEnabledToggle);

        bool shouldMusicBeEnabled = musicEnabledPref.LoadValue();
        bool shouldSfxBeEnabled = sfxEnabledPref.LoadValue();

        // Muting music is left to the music player, while sound effects are muted on the mixer.
        _music.SetMusicEnabled(shouldMusicBeEnabled);
        SetSfxEnabled(shouldSfxBeEnabled);
    }

    /// <summary>
    /// Changes only the mixer and not the saved preference, so IsSfxEnabled reports the pref, which
    /// may differ from what is audible.
    /// </summary>
    public void SetSfxEnabled(bool value)
    {
        if (value)
        {
            // "sfxVol" must be an exposed parameter on the master mixer; otherwise SetFloat
            // returns false and nothing changes.
            _masterMixer.SetFloat("sfxVol", _sfxVolume);
        }
        else
        {
            _masterMixer.SetFloat("sfxVol", ZERO_VOLUME);
        }
    }

    public bool IsSfxEnabled()
    {
        // Reads the stored preference on each call rather than the mixer state.
        PlayerPrefBool sfxEnabledPref = GeneralConfig.Singleton().GetBoolPrefInfo(GeneralConfig.EmojiCharadesBoolPref.SfxEnabledToggle);
        return sfxEnabledPref.LoadValue();
    }
    #endregion Class Methods
}
