using System;
using System.Drawing;

namespace AlreNor.Types
{
    /// <summary>
    /// RectangleR is a double version of Rectangle.
    /// </summary>
    public struct RectangleR
    {
        /// <summary>
        /// Creates a RectangleR from its location and size.
        /// </summary>
        /// <param name="x">The left edge.</param>
        /// <param name="y">The top edge.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public RectangleR(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>Gets or sets the left edge.</summary>
        public double X { get; set; }

        /// <summary>Gets or sets the top edge.</summary>
        public double Y { get; set; }

        /// <summary>Gets or sets the width.</summary>
        public double Width { get; set; }

        /// <summary>Gets or sets the height.</summary>
        public double Height { get; set; }

        /// <summary>
        /// Determines whether a point lies inside the rectangle. As with Rectangle, the left and
        /// top edges are inside and the right and bottom edges are not.
        /// </summary>
        /// <param name="pt">The point to test.</param>
        /// <returns>True if the point is inside the rectangle.</returns>
        public bool Contains(PointR pt)
        {
            return X <= pt.X && pt.X < X + Width && Y <= pt.Y && pt.Y < Y + Height;
        }

        /// <summary>
        /// Converts to a Rectangle, rounding the location and the size.
        /// </summary>
        public static explicit operator Rectangle(RectangleR r)
        {
            return new Rectangle((int)Math.Round(r.X), (int)Math.Round(r.Y), (int)Math.Round(r.Width), (int)Math.Round(r.Height));
        }

        /// <summary>
        /// Converts to a RectangleF.
        /// </summary>
        public static explicit operator RectangleF(RectangleR r)
        {
            return new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);
        }

        /// <summary>
        /// Converts from a Rectangle.
        /// </summary>
        public static explicit operator RectangleR(Rectangle r)
        {
            return new RectangleR(r.X, r.Y, r.Width, r.Height);
        }
    }
}
