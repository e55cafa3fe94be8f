/*
 * Callback type that takes a success flag and a Unity Texture2D.
 */
using UnityEngine;
namespace Weltafen {
public delegate void CallbackWebTexture (bool success, Texture2D textureWeb);
}
