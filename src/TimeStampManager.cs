using System;

/// <summary>
/// Unix time stamps for analytics events.
/// </summary>
public class TimeStampManager
{
    /// <summary>
    /// Now as a Unix time stamp, in seconds when bSecond is set, else in milliseconds.
    /// </summary>
    public static long GetTimeStamp(bool bSecond)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        return bSecond ? now.ToUnixTimeSeconds() : now.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// A time stamp in seconds as local time "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    public static string NormalizeTimpstamp0(long timeStamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(timeStamp).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss");
    }
}
