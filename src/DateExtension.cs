/*
 * Converts between DateTime and whole seconds since the Unix epoch, building the epoch with the
 * given DateTimeKind; Convert.ToInt64 rounds any fractional seconds.
 */
using System;

public static class DateExtension
{
    public static long ToUnixTimestamp(this DateTime target)
    {
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, target.Kind);
        long seconds = Convert.ToInt64((target - epoch).TotalSeconds);
        return seconds;
    }

    public static DateTime ToDateTime(DateTimeKind kind, long timestamp)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, kind).AddSeconds(timestamp);
    }
}
