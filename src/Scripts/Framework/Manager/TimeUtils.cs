/*
 * Formats a remaining time in seconds as a countdown string, rounding up and treating a negative
 * value as zero.
 */
using System;

namespace FSGameFrameWork
{
    public static class TimeUtils
    {
        /// <summary>
        /// 倒计时文本，mm:ss，超过一小时 hh:mm:ss
        /// </summary>
        public static string GetFormatCountDownStr(double seconds)
        {
            // Because of Ceiling, 59.2 shows 01:00 rather than 00:59, and -3 shows 00:00.
            TimeSpan time = TimeSpan.FromSeconds(Math.Ceiling(Math.Max(0, seconds)));
            if (time.TotalHours >= 1)
            {
                // TotalHours is cast to int, so 3725 seconds gives 01:02:05 and 25 hours gives
                // 25:00:00 instead of wrapping round.
                return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
            }
            return string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
        }
    }
}
