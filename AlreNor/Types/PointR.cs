using System;
using System.Drawing;

namespace AlreNor.Types
{
    /// <summary>
    /// PointR is a double version of Point.
    /// </summary>
    public struct PointR
    {
        public static readonly PointR Empty = new PointR(0, 0);

        /// <summary>
        /// Creates a PointR from two doubles.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        public PointR(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Gets or sets the x coordinate.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the y coordinate.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Converts to a PointF, so a PointR can stand wherever a PointF is wanted.
        /// </summary>
        public static implicit operator PointF(PointR p)
        {
            return new PointF((float)p.X, (float)p.Y);
        }

        /// <summary>
        /// Converts from an integer Point.
        /// </summary>
        public static explicit operator PointR(Point p)
        {
            return new PointR(p.X, p.Y);
        }

        /// <summary>
        /// Converts to an integer Point, rounding each coordinate to the nearest integer.
        /// </summary>
        public static explicit operator Point(PointR p)
        {
            return new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
        }

        public static bool operator ==(PointR p1, PointR p2)
        {
            return p1.X == p2.X && p1.Y == p2.Y;
        }

        public static bool operator !=(PointR p1, PointR p2)
        {
            return !(p1 == p2);
        }

        public override bool Equals(object obj)
        {
            return obj is PointR && this == (PointR)obj;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode();
        }
    }
}
