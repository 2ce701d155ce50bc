using System;

using AlreNor.Types;

namespace AlreNor.Extensions
{
    /// <summary>
    /// Extensions pertaining to geometry and trigonometry
    /// </summary>
    public static class GeotrigEx
    {
        /// <summary>Returns the value held inside [min, max].</summary>
        public static double PinValue(double value, double min, double max)
        {
            // 25 in [1, 20] gives 20; -3 gives 1; 7 stays 7.
            return Math.Max(min, Math.Min(max, value));
        }

        /// <summary>Returns the distance between two points.</summary>
        public static double Distance(PointR p1, PointR p2)
        {
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Maps a point to the same relative place in one rectangle as it has in another.
        /// </summary>
        public static PointR MapPoint(PointR point, RectangleR from, RectangleR to)
        {
            // A point 60% across "from" lands 60% across "to".
            return new PointR(
                MapValue(point.X, from.X, from.X + from.Width, to.X, to.X + to.Width, false),
                MapValue(point.Y, from.Y, from.Y + from.Height, to.Y, to.Y + to.Height, false));
        }

        /// <summary>
        /// Maps a value linearly from one range onto another, held inside the target range when
        /// pinned. The target range may run downwards (toLow greater than toHigh).
        /// </summary>
        public static double MapValue(double value, double fromLow, double fromHigh, double toLow, double toHigh, bool pinned)
        {
            // 5 in [0, 10] onto [100, 200] gives 150; onto [200, 100] it gives 150 too, and 0 gives
            // 200.
            double mapped = toLow + (value - fromLow) * (toHigh - toLow) / (fromHigh - fromLow);
            if (pinned)
            {
                mapped = PinValue(mapped, Math.Min(toLow, toHigh), Math.Max(toLow, toHigh));
            }
            return mapped;
        }

        /// <summary>
        /// Rotates a point around another by the given radians. With y running down the screen,
        /// a positive angle turns clockwise.
        /// </summary>
        public static PointR RotatePoint(PointR point, PointR around, double radians)
        {
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);
            double dx = point.X - around.X;
            double dy = point.Y - around.Y;
            return new PointR(around.X + dx * cos - dy * sin, around.Y + dx * sin + dy * cos);
        }
    }
}
