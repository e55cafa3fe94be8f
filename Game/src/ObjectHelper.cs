public static class ObjectHelper
{
    /// <summary>
    /// True when the value is a T; the result is then the value, else T's default.
    /// </summary>
    public static bool TryCast<T>(object value, out T result)
    {
        if (value is T)
        {
            result = (T)value;
            return true;
        }

        result = default(T);
        return false;
    }
}
