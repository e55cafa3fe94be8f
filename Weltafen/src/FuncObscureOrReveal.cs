/*
 * Delegate type that takes one boolean flag, b_obscure, and returns nothing.
 */
namespace Weltafen {
    public delegate void FuncObscureOrReveal(bool b_obscure);
}
