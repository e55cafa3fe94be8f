/*
 * Switches between looping music tracks and keeps the active one in _currentMusicSource. It also
 * controls the mixer's music volume. The screen-specific methods call PlayMusic, which stops the
 * previous track when switching. RandomGameplayMusic draws from a shuffle bag that avoids
 * repeating the last gameplay track. Pause, resume, stop and the low-pass filter toggles all act
 * on whichever source is current. Volume goes through the mixer parameter "musicVol", and a lock
 * holds it at -80 while remembering the latest requested level for unlock.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : AudioPlayer
{
    #region serialized

    [Header("Connection Screen Music")]
    [SerializeField] protected AudioSource _connectionScreenMusic;

    [Header("Menu Music")]
    [SerializeField] protected AudioSource _menuMusic;

    [Header("Gameplay Music")]
    [SerializeField] protected List<AudioSource> _gameplayMusic;

    [Header("Competitive Idle")]
    [SerializeField] protected AudioSource _competitiveIdle;

    [Header("Pass Purchase Music")]
    [SerializeField] protected AudioSource _passPurchaseMusic;

    #endregion serialized

    #region public properties

    public AudioSource CurrentMusicSource
    {
        get { return _currentMusicSource; }
    }

    #endregion public properties

    #region protected properties

    /// <summary>
    /// Shuffle bag of gameplay tracks not yet drawn in this cycle; it is refilled from
    /// _gameplayMusic when it runs empty.
    /// </summary>
    protected List<AudioSource> _viableGameplayMusicOptions;
    /// <summary>
    /// Updated only when PlayMusic actually starts the drawn track.
    /// </summary>
    protected AudioSource _lastSelectedGameplayMusic;
    protected bool _typerMusicLockedWhileConnected = false;
    /// <summary>
    /// The last level requested through SetMusicEnabled, which UnlockTyperMusic applies; it stays 0
    /// until SetMusicEnabled first runs.
    /// </summary>
    protected float _targetMusicVol;

    #endregion protected properties

    #region public methods
    protected AudioSource _currentMusicSource;

    /// <summary>
    /// Only toggles an AudioLowPassFilter that is already on the current source's GameObject; with
    /// no current source or no filter it does nothing.
    /// </summary>
    public void EnableLowPassFilter()
    {
        if (_currentMusicSource != null)
        {
            AudioLowPassFilter audioLowPassFilter = _currentMusicSource.gameObject.GetComponent<AudioLowPassFilter>();
            if (audioLowPassFilter != null)
            {
                audioLowPassFilter.enabled = true;
            }
        }
    }

    public void DisableLowPassFilter()
    {
        if (_currentMusicSource != null)
        {
            AudioLowPassFilter audioLowPassFilter = _currentMusicSource.gameObject.GetComponent<AudioLowPassFilter>();
            if (audioLowPassFilter != null)
            {
                audioLowPassFilter.enabled = false;
            }
        }
    }

    public void ConnectionScreenMusic()
    {
        PlayMusic(_connectionScreenMusic);
    }

    public void MenuMusic()
    {
        PlayMusic(_menuMusic);
    }

    public void CompetitiveIdle()
    {
        PlayMusic(_competitiveIdle);
    }

    public void PassPurchaseMusic()
    {
        PlayMusic(_passPurchaseMusic);
    }

    public void RandomGameplayMusic(bool dontInterruptCurrentGameplayMusic)
    {
        bool needToResetMusicList = false;
        if (_viableGameplayMusicOptions == null)
        {
            _viableGameplayMusicOptions = new List<AudioSource>();
        }

        if (_viableGameplayMusicOptions.Count <= 0)
        {
            //Reset the list to only include music that wasn't selected last time, and then select randomly from the remaining music
            needToResetMusicList = true;
            _viableGameplayMusicOptions.AddRange(_gameplayMusic);
            if (_lastSelectedGameplayMusic != null)
            {
                _viableGameplayMusicOptions.Remove(_lastSelectedGameplayMusic);
            }
        }

        int musicIndex = -1;
        AudioSource selectedAudioSource = null;
        // This happens when the only track is the one played last, or when the list is empty; a
        // lone track therefore repeats through the fallback.
        if (_viableGameplayMusicOptions.Count <= 0)
        {
            if (_gameplayMusic.Count > 0)
            {
                Debug.LogError("There are no Viable Gameplay Music Options to choose from. Selecting from the base Gameplay Music list randomly.");
                musicIndex = Random.Range(0, _gameplayMusic.Count);
                selectedAudioSource = _gameplayMusic[musicIndex];
            }
            else
            {
                Debug.LogError("There are no gameplay music tracks to select from. Playing nothing.");
            }
        }
        else
        {
            // Example: with tracks A, B and C and B played last, the refill gives A, C. Drawing A
            // leaves C, then B is added back, giving C, B. So B cannot play twice in a row but
            // rejoins this cycle.
            musicIndex = Random.Range(0, _viableGameplayMusicOptions.Count);
            selectedAudioSource = _viableGameplayMusicOptions[musicIndex];
            // The drawn track leaves the bag even when PlayMusic declines to start it.
            _viableGameplayMusicOptions.RemoveAt(musicIndex);
            if (needToResetMusicList && _viableGameplayMusicOptions.Contains(_lastSelectedGameplayMusic) == false && _lastSelectedGameplayMusic != null)
            {
                _viableGameplayMusicOptions.Add(_lastSelectedGameplayMusic);
            }
        }
        if (selectedAudioSource != null)
        {
            bool didPlayMusic = PlayMusic(selectedAudioSource, dontInterruptCurrentGameplayMusic);
            if (didPlayMusic)
            {
                _lastSelectedGameplayMusic = selectedAudioSource;
            }
        }
    }

    public void ResumeMusic()
    {
        if (_currentMusicSource != null)
        {
            _currentMusicSource.UnPause();
        }
    }

    public void PauseMusic()
    {
        if (_currentMusicSource != null)
        {
            _currentMusicSource.Pause();
        }
    }

    public void StopMusic()
    {
        if (_currentMusicSource != null)
        {
            StopMusic(_currentMusicSource);
        }
    }

    /// <summary>
    /// Returns if the music was played or not. The idea is that we will not interrupt currently playing music (and therefore return false) if both:
    /// A) The new music is a gameplay music track, and B) The current music is a different gameplay music track (and so it is still playing)
    /// </summary>
    protected bool PlayMusic(AudioSource music, bool dontInterruptCurrentGameplayMusic = false)
    {
        bool shouldPlayMusic = true;
        if (_currentMusicSource != null)
        {
            bool musicIsDifferent = false;
            if (dontInterruptCurrentGameplayMusic)
            {
                // With the flag set, the current source counts as different only if it is not a
                // gameplay track. A gameplay track that is still playing is therefore kept, while
                // one that has stopped is replaced.
                musicIsDifferent = !_gameplayMusic.Contains(_currentMusicSource);
            }
            else
            {
                // Without the flag, asking for the source that is already current restarts it only
                // if it has stopped.
                musicIsDifferent = _currentMusicSource != music;
            }
            if (musicIsDifferent)
            {
                StopMusic(_currentMusicSource);
            }
            else if (_currentMusicSource.isPlaying)
            {
                shouldPlayMusic = false;
            }
        }

        if (shouldPlayMusic)
        {
            DisableLowPassFilter(); //Reset the low pass filter for a clean state (as we usually won't want it on when new music is playing)
            _currentMusicSource = music;
            // Forces looping on every source played here, whatever its inspector setting.
            _currentMusicSource.loop = true;
            _currentMusicSource.Play();
        }

        return shouldPlayMusic;
    }

    protected void StopMusic(AudioSource music)
    {
        music.Stop();
    }

    public void SetMusicEnabled(bool value)
    {
        if (value)
        {
            _targetMusicVol = AudioManager.Singleton().musicVolume;
        }
        else
        {
            // -80 dB is the bottom of Unity's mixer range, which silences the group.
            _targetMusicVol = -80f;
        }
        // While locked, only the target is stored, and UnlockTyperMusic applies it later.
        if (!_typerMusicLockedWhileConnected)
        {
            AudioManager.Singleton().masterMixer.SetFloat("musicVol", _targetMusicVol);
        }
    }

    public void LockTyperMusicWhileConnected()
    {
        AudioManager.Singleton().masterMixer.SetFloat("musicVol", -80f);
        _typerMusicLockedWhileConnected = true;
    }

    public void UnlockTyperMusic()
    {
        if (_typerMusicLockedWhileConnected)
        {
            AudioManager.Singleton().masterMixer.SetFloat("musicVol", _targetMusicVol);
            _typerMusicLockedWhileConnected = false;
        }
    }

    public bool IsMusicEnabled()
    {
        PlayerPrefBool musicEnabledPlayerPrefBool = GeneralConfig.Singleton().GetBoolPrefInfo(GeneralConfig.EmojiCharadesBoolPref.MusicEnabledToggle);
        // Reads the saved preference on each call; the result does not reflect the current mixer
        // level or the lock.
        return musicEnabledPlayerPrefBool.LoadValue();
    }

    #endregion public methods
}
