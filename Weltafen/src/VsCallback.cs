/*
 * Delegate type that takes no arguments and returns nothing.
 */
namespace Weltafen {
public delegate void VsCallback();
}
