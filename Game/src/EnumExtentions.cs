using System;

public static class EnumExtentions
{
    /// <summary>
    /// Converts between enums that share value names, e.g. a store's failure reason to the game's.
    /// A name the target enum lacks gives the target's "Unknown" value if it has one, else throws.
    /// </summary>
    public static T ConvertTo<T>(this Enum value) where T : struct
    {
        T result;
        if (Enum.TryParse<T>(value.ToString(), out result) || Enum.TryParse<T>("Unknown", out result))
        {
            return result;
        }

        throw new ArgumentException(string.Format("{0}.{1} has no counterpart in {2}", value.GetType().Name, value, typeof(T).Name));
    }
}
