/*
 * Empty marker placed in a grid so that an entry can follow its laid-out position.
 */
using UnityEngine;

public class EmojiGridAnchor : RectTransformBehaviour
{
}
