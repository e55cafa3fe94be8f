/*
 * Serializable GIF rendition. Every field is a string, including the dimensions and the size.
 */
using System;

[Serializable]
public struct JSONGif
{
	public string width;

	public string height;

	public string mp4;

	public string mp4_size;
}
