/*
 * Serializable result: type, id and slug strings plus the images rendition list.
 */
using System;

[Serializable]
public struct JSONResultGiphy
{
	public string type;

	public string id;

	public string slug;

	public JSONGiphyList images;
}
