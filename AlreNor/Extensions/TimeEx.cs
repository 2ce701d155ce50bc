using System;

namespace AlreNor.Extensions
{
    /// <summary>
    /// Extensions pertaining to time
    /// </summary>
    public static class TimeEx
    {
        /// <summary>Returns current time in 100-nanosecond ticks.</summary>
        public static long NowTicks
        {
            // Local wall-clock time, so a difference of two readings includes any clock or
            // daylight-saving change between them.
            get { return DateTime.Now.Ticks; }
        }

        /// <summary>Returns current time in milliseconds.</summary>
        public static long NowMs
        {
            // Integer division truncates: 15,000 ticks give 1 ms.
            get { return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond; }
        }

        /// <summary>Returns current time in seconds.</summary>
        public static double NowSec
        {
            // Seconds since year 1 are near 6.4e10, where a double resolves only about 7.6 µs;
            // subtract ticks first and convert the difference for finer intervals.
            get { return DateTime.Now.Ticks / (double)TimeSpan.TicksPerSecond; }
        }

        /// <summary>Converts ticks to seconds, returning seconds as a double.</summary>
        public static double Ticks2Sec(long ticks)
        {
            // Casting before dividing keeps the fraction: 5,000,000 ticks give 0.5 s.
            return ticks / (double)TimeSpan.TicksPerSecond;
        }

        /// <summary>
        /// Converts ticks to seconds, returning seconds as a double
        /// rounded to the specified digits.
        /// </summary>
        public static double Ticks2Sec(long ticks, int digits)
        {
            // Math.Round rounds midpoints to even and throws ArgumentOutOfRangeException unless
            // digits is 0 to 15.
            return Math.Round(ticks / (double)TimeSpan.TicksPerSecond, digits);
        }

        /// <summary>Converts ticks to milliseconds, returning milliseconds as a double.</summary>
        public static double Ticks2Ms(long ticks)
        {
            return ticks / (double)TimeSpan.TicksPerMillisecond;
        }

        /// <summary>
        /// Converts ticks to milliseconds, returning milliseconds as a double
        /// rounded to the specified digits.
        /// </summary>
        public static double Ticks2Ms(long ticks, int digits)
        {
            return Math.Round(ticks / (double)TimeSpan.TicksPerMillisecond, digits);
        }

        /// <summary>Converts ticks to minutes, returning minutes as a double.</summary>
        public static double Ticks2Min(long ticks)
        {
            return ticks / (double)TimeSpan.TicksPerMinute;
        }

        /// <summary>
        /// Converts ticks to minutes, returning minutes as a double
        /// rounded to the specified digits.
        /// </summary>
        public static double Ticks2Min(long ticks, int digits)
        {
            return Math.Round(ticks / (double)TimeSpan.TicksPerMinute, digits);
        }

        /// <summary>Converts seconds to ticks, returning ticks as a long.</summary>
        public static long Sec2Ticks(double sec)
        {
            // The cast truncates toward zero, so 1.00000005 s gives 10,000,000 ticks; values
            // beyond the long range give an unspecified result.
            return (long)(sec * TimeSpan.TicksPerSecond);
        }

        /// <summary>Converts milliseconds to ticks, returning ticks as a long.</summary>
        public static long Ms2Ticks(double ms)
        {
            return (long)(ms * TimeSpan.TicksPerMillisecond);
        }

        /// <summary>Converts minutes to ticks, returning ticks as a long.</summary>
        public static long Min2Ticks(double min)
        {
            return (long)(min * TimeSpan.TicksPerMinute);
        }
    }
}
