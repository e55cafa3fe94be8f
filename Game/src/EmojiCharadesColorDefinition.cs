/*
 * Serializable struct that ties an EmojiCharadesColor to a text Color, a primary Color and a
 * secondary Color.
 */
using System;
using UnityEngine;

[Serializable]
public struct EmojiCharadesColorDefinition
{
	public EmojiCharadesColor emojiCharadesColor;

	public Color textColor;

	public Color primaryColor;

	public Color secondaryColor;
}
