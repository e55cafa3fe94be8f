/*
 * Serializable data holder pairing an emoji sprite with a second sprite, emojiToOrderAfter.
 */
using System;

[Serializable]
public class CustomEmoji
{
    public UnityEngine.Sprite sprite;
    public UnityEngine.Sprite emojiToOrderAfter;
}
