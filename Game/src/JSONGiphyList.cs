/*
 * Serializable wrapper that holds a GIF's fixed_height rendition.
 */
using System;

[Serializable]
public struct JSONGiphyList
{
	public JSONGif fixed_height;
}
