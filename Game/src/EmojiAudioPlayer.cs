/*
 * Plays emoji voice sounds from three public lists, either by picking a category first or through
 * one flat index that spans all three lists. With the flat index, a caller can choose a sound with
 * GetRandomEmojiIndex and later play exactly that sound with PlayGuesserEmojiSoundFromIndex.
 */
using System.Collections.Generic;
using UnityEngine;

public class EmojiAudioPlayer : AudioPlayer
{
    #region serialized

    [Header("References")]
    public List<AudioSource> _exclamationEmojis;
    public List<AudioSource> _laughEmojis;
    public List<AudioSource> _phraseEmojis;

    #endregion serialized

    #region public methods

    public void RandomEmoji()
    {
        // Each category has a 1-in-3 chance whatever its size, so sounds in a short list play more
        // often here than they do through GetRandomEmojiIndex.
        int randomEmojiType = Random.Range(0, 3); //3 = the number of "if" cases we have here to choose from
        switch (randomEmojiType)
        {
            case 0:
                RandomExclamation();
                break;
            case 1:
                RandomLaugh();
                break;
            case 2:
                RandomPhrase();
                break;
            default:
                RandomExclamation();
                break;
        }
    }

    public void RandomExclamation()
    {
        PlayRandomGuesserSound(_exclamationEmojis, true);
    }

    public void RandomLaugh()
    {
        PlayRandomGuesserSound(_laughEmojis, true);
    }

    public void RandomPhrase()
    {
        PlayRandomGuesserSound(_phraseEmojis, true);
    }

    public int GetRandomEmojiIndex()
    {
        // When all lists are empty this yields 0, which GetEmojiSoundFromIndex turns into null, so
        // the play method then does nothing.
        return Random.Range(0, GetTotalEmojiCount());
    }

    /// <summary>
    /// Maps a flat index onto the lists in the order exclamation, laugh, phrase. With counts 4, 3
    /// and 5, index 5 gives _laughEmojis[1], index 9 gives _phraseEmojis[2], and 12 or more gives
    /// null.
    /// </summary>
    public AudioSource GetEmojiSoundFromIndex(int index)
    {
        AudioSource emojiSound = null;
        if(index < _exclamationEmojis.Count)
        {
            emojiSound = _exclamationEmojis[index];
        }
        else if(index < _exclamationEmojis.Count + _laughEmojis.Count)
        {
            index -= _exclamationEmojis.Count;
            emojiSound = _laughEmojis[index];
        }
        else if(index < _exclamationEmojis.Count + _laughEmojis.Count + _phraseEmojis.Count)
        {
            index -= (_exclamationEmojis.Count + _laughEmojis.Count);
            emojiSound = _phraseEmojis[index];
        }
        return emojiSound;
    }

    public void PlayGuesserEmojiSoundFromIndex(int index)
    {
        AudioSource emojiSoundToPlay = GetEmojiSoundFromIndex(index);
        if(emojiSoundToPlay != null)
        {
            PlayGuesserSound(emojiSoundToPlay);
        }
    }

    #endregion public methods

    #region protected methods

    protected int GetTotalEmojiCount()
    {
        return _exclamationEmojis.Count + _laughEmojis.Count + _phraseEmojis.Count;
    }

    #endregion protected methods
}
