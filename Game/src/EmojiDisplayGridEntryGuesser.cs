/*
 * Guesser-side display grid entry that adds nothing to its base class.
 */
using UnityEngine;
using DG.Tweening;

public class EmojiDisplayGridEntryGuesser : EmojiDisplayGridEntry
{
}
