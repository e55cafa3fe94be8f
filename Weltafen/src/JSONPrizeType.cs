/*
 * Serializable prize type record holding an identifier and a name.
 */
using System;
namespace Weltafen {
[Serializable]
public struct JSONPrizeType {
	public string prizeTypeId;
	public string name;
}
}
