using System;

namespace AlreNor.Extensions
{
    /// <summary>
    /// Extensions pertaining to animation
    /// </summary>
    public static class AnimationEx
    {
        /// <summary>
        /// Returns the eased fraction, 0 to 1, of an animation that starts slowly and ends slowly.
        /// Times are in milliseconds; before the start it is 0 and after the end it is 1.
        /// </summary>
        public static double SlowInOut(long start, long now, long duration)
        {
            // Half a cosine wave: a quarter of the way through gives about 0.15, halfway 0.5.
            double t = duration > 0 ? Math.Max(0.0, Math.Min(1.0, (now - start) / (double)duration)) : 1.0;
            return (1.0 - Math.Cos(Math.PI * t)) / 2.0;
        }
    }
}
