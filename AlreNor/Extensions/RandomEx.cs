using System;

namespace AlreNor.Extensions
{
    /// <summary>
    /// Extensions pertaining to random numbers
    /// </summary>
    public static class RandomEx
    {
        /// <summary>One generator for the process, so quick successive calls don't repeat.</summary>
        private static readonly Random _random = new Random();

        /// <summary>Returns a random integer in [min, max], both bounds included.</summary>
        public static int Integer(int min, int max)
        {
            // Random is not thread-safe, so calls are serialized.
            lock (_random)
            {
                return _random.Next(min, max + 1);
            }
        }

        /// <summary>Returns a random double in [min, max).</summary>
        public static double Double(double min, double max)
        {
            lock (_random)
            {
                return min + _random.NextDouble() * (max - min);
            }
        }
    }
}
