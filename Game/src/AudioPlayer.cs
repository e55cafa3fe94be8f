using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// This is the parent class for any object an audio source (or many audio sources) that needs to know if a Game Cast Network is connected and needs to play sounds for an iPad if so.
/// For example, the typing sound should play if a SOLBEZO is not connected, but if it is connected, it should only play on the guessers TV (local secondary display), not the actual typers iPad.
/// </summary>
public abstract class AudioPlayer : MonoBehaviour 
{
    	#region Typer Methods
    // Plays each of the given audio sources, but only if no local secondary display is connected or typer sounds are allowed while casting
    protected void PlayTyperSound(List<AudioSource> audioSources, bool playOneShot = false)
    {
        for(int i = 0; i < audioSources.Count; i++)
        {
            PlayTyperSound(audioSources[i], playOneShot);
        }
    }

    protected void PlayTyperSound(AudioSource audioSource, bool playOneShot = false)
    {
        // The debug flag overrides the casting check, so typer sounds can still be tested while a
        // secondary display is attached.
        if (!SOLBEZO.HasLocalSecondaryDisplay() || DebugConfig.Singleton().GetAllowTyperSoundsWhenCasting())
        {
            PlaySound(audioSource, playOneShot);
        }
    }
    #endregion Typer Methods

    #region Guesser Methods
    // Plays a random audio source from the given list
	protected void PlayRandomGuesserSound(List<AudioSource> audioSources, bool playOneShot = false)
    {
        // The integer upper bound is exclusive, so any index in the list can be chosen; an empty
        // list throws.
        PlayGuesserSound(audioSources[Random.Range(0, audioSources.Count)], playOneShot);
    }

    // Plays each of the given audio sources
    protected void PlayGuesserSound(List<AudioSource> audioSources, bool playOneShot = false)
    {
        for(int i = 0; i < audioSources.Count; i++)
        {
            PlayGuesserSound(audioSources[i], playOneShot);
        }
    }

    // Plays the given audio source
    protected void PlayGuesserSound(AudioSource audioSource, bool playOneShot = false)
    {
        PlaySound(audioSource, playOneShot);
    }

    // Will allow the audio source to loop while playing, and register the audio source with the rect transform to stop it from playing once it's been deactivated
    protected void PlayLoopingGuesserSound(AudioSource audioSource, RectTransformBehaviour parentTransform, bool playOneShot = false)
    {
        PlayGuesserSound(audioSource, playOneShot);
        // The transform stops the sound when it deactivates, so a loop does not keep playing after
        // its UI is gone.
        parentTransform.RegisterLoopingAudio(audioSource);
    }
    #endregion Guesser Methods

    #region Both Methods
    // Plays each of the given audio sources, only on the secondary display while casting
    protected void PlayBothSound(List<AudioSource> audioSources, SOLBEZODisplayType displayType, bool playOneShot = false)
    {
        for(int i = 0; i < audioSources.Count; i++)
        {
            PlayBothSound(audioSources[i], displayType, playOneShot);
        }
    }

    protected void PlayBothSound(AudioSource audioSource, SOLBEZODisplayType displayType, bool playOneShot = false)
    {
        // With the debug flag on, the sound plays on every display, regardless of display type.
        if (DebugConfig.Singleton().GetAllowTyperSoundsWhenCasting())
        {
            PlaySound(audioSource, playOneShot);
        }
        else if (SOLBEZO.HasLocalSecondaryDisplay())
        {
            if (displayType == SOLBEZODisplayType.Secondary)
            {
                PlaySound(audioSource, playOneShot);
            }
        }
        else
        {
            // If there is no SOLBEZO, just play the sound
            PlaySound(audioSource, playOneShot);
        }
    }
    #endregion Both Methods

    #region General Methods
    protected void PlaySound(AudioSource audioSource, bool playOneShot = false)
    {
        // Make sure it's valid and is actually serialized
        if (audioSource != null)
        {
            if (playOneShot)
            {
                // PlayOneShot lets repeated plays overlap instead of restarting the clip, as Play
                // would.
                audioSource.PlayOneShot(audioSource.clip);
            }
            else
            {
                audioSource.Play();
            }
        }
    }

    protected void StopLoopingSound(AudioSource audioSource, RectTransformBehaviour parentTransform)
    {
        // Unlike PlaySound, there is no null check here, so a missing source throws.
        audioSource.Stop();
        parentTransform.DeregisterLoopingAudio(audioSource);
    }
    #endregion General Methods
}
