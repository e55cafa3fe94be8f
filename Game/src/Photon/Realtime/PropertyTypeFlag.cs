/*
 * Flags enum. GameAndActor is 3, which is Game (1) combined bitwise with Actor (2).
 */
using System;

namespace Photon.Realtime
{
	[Flags]
	public enum PropertyTypeFlag : byte
	{
		None = 0,
		Game = 1,
		Actor = 2,
		GameAndActor = 3
	}
}
