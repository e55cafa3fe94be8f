// Stand-in for Prime31's Action extension methods (Prime31 plugin utilities): invoke a delegate unless it is null.
using System;

namespace Prime31
{
    public static class ActionExtensions
    {
        public static void fire(this Action action)
        {
            if (action != null)
            {
                action();
            }
        }

        public static void fire<T>(this Action<T> action, T arg)
        {
            if (action != null)
            {
                action(arg);
            }
        }

        public static void fire<T, U>(this Action<T, U> action, T arg1, U arg2)
        {
            if (action != null)
            {
                action(arg1, arg2);
            }
        }
    }
}
