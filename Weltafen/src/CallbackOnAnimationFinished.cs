/*
 * Delegate type for a callback that takes no arguments and returns nothing.
 */
namespace Weltafen {
    public delegate void CallbackOnAnimationFinished();
}
