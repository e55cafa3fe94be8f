/*
 * Delegate type that chooses a Unity Sprite from a single boolean input.
 */
using UnityEngine;
namespace Weltafen {
public delegate Sprite FuncGetSpriteFromBoolean(bool b_input);
}
