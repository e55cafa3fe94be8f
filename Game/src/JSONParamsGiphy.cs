/*
 * Serializable request parameters: API key, integer result limit, rating string and format string.
 */
using System;

[Serializable]
public struct JSONParamsGiphy
{
	public string api_key;

	public int limit;

	public string rating;

	public string fmt;
}
