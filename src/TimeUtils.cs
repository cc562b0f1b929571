/*
 * Gives the current Unix time in whole seconds, taken from UTC.
 */
using System;

public class TimeUtils
{
    /// <summary>
    /// 当前时间戳（秒）
    /// </summary>
    public static long GetTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
