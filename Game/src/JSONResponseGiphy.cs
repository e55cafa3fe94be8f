/*
 * Serializable response that holds a result data struct next to an error struct.
 */
using System;

[Serializable]
public struct JSONResponseGiphy
{
	public JSONResultGiphy data;

	public JSONError error;
}
