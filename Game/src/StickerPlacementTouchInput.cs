/*
 * Holds a single shared touch counter with no logic of its own.
 */
using UnityEngine;

public static class StickerPlacementTouchInput
{
	public static int registeredTouches = 0;
}
