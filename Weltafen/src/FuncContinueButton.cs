/*
 * Delegate type that takes no arguments and returns no value.
 */
namespace Weltafen {
    public delegate void FuncContinueButton();
}
