using System;
using System.Globalization;

public static class DateTimeExtensions
{
    // Unix time in whole seconds, as invariant text: the form the anti-cheat clock saves. An
    // Unspecified time counts as local, as ToUniversalTime takes it.
    public static string GetTimestamp(this DateTime dateTime)
    {
        return new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
    }

    // DeltaDNA's event timestamp format, in UTC, e.g. "2024-03-01 17:05:09.250".
    public static string AsDeltaDNATimestamp(this DateTime dateTime)
    {
        return dateTime.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
    }
}
