using System;

public static class ActionExtensions
{
    /// <summary>
    /// Invokes the callback unless nobody is listening.
    /// </summary>
    public static void SafeInvoke<T>(this Action<T> action, T value)
    {
        if (action != null)
        {
            action(value);
        }
    }
}
