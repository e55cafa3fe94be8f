/*
 * Plays the pass-purchase sequence sounds: envelope enter and rumble, emoji rain and explosions,
 * the pass spin, slam and peek, and launcher cannon shots. Most of them go through the
 * guesser-side calls of AudioPlayer.
 */
using System.Collections.Generic;
using UnityEngine;

public class PassPurchaseAudioPlayer : AudioPlayer
{
    #region serialized

    [Header("References")]
    [SerializeField] protected AudioSource _envelopeEnter;
    [SerializeField] protected List<AudioSource> _emojiExplosion;
    [SerializeField] protected AudioSource _emojiRain;
    [SerializeField] protected AudioSource _passSpin;
    [SerializeField] protected AudioSource _passSlam;
    [SerializeField] protected List<AudioSource> _cannonExplosions;
    [SerializeField] protected AudioSource _envelopeRumble;
    [SerializeField] protected AudioSource _passPeek;

    #endregion serialized


    #region public methods

    public void EnvelopeEnter()
    {
        PlayGuesserSound(_envelopeEnter);
    }

    public void EmojiRain()
    {
        PlayGuesserSound(_emojiRain);
    }

    public void EmojiExplosion()
    {
        PlayGuesserSound(_emojiExplosion);
    }

    public void PassSpin()
    {
        PlayGuesserSound(_passSpin);
    }

    public void PassSlam()
    {
        PlayGuesserSound(_passSlam);
    }

    public void FireLauncher()
    {
        // Uses the random-pick call on the cannon list instead of the list overload used for
        // _emojiExplosion.
        PlayRandomGuesserSound(_cannonExplosions);
    }

    public void EnvelopeRumble()
    {        
        PlayGuesserSound(_envelopeRumble);
    }

    public void StopEnvelopeRumble()
    {
        // Stops the rumble source directly, so a rumble started by EnvelopeRumble can be cut
        // short.
        _envelopeRumble.Stop();
    }

    public void PassPeek(float delay)
    {
        // Bypasses the base class and starts the source after delay seconds, using Unity's
        // PlayDelayed.
        _passPeek.PlayDelayed(delay);
    }

    #endregion public methods
}
