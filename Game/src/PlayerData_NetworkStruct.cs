/*
 * Serializable player record: an integer id plus a long named lastModifiedBinary.
 */
using System;

[Serializable]
public struct PlayerData_NetworkStruct
{
	public int playerID;

	public long lastModifiedBinary;
}
