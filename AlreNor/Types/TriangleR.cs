using System;
using System.Drawing;
using System.Globalization;
using System.Drawing.Drawing2D;

using AlreNor;
using AlreNor.Extensions;

namespace AlreNor.Types
{
    /// <summary>
    /// TriangleR is a double version of Triangle.
    /// </summary>
    public struct TriangleR
    {
        /// <summary>
        /// All six coordinates are zero. FromString also returns this when parsing fails, so a
        /// failure looks the same as a parsed all-zero triangle.
        /// </summary>
        public static readonly TriangleR Empty = new TriangleR(0, 0, 0, 0, 0, 0);

        /// <summary>Vertex 1.</summary>
        private PointR _v1;
        /// <summary>Vertex 2.</summary>
        private PointR _v2;
        /// <summary>Vertex 3.</summary>
        private PointR _v3;

        /// <summary>
        /// Creates a TriangleR from three points.
        /// </summary>
        /// <param name="v1">Vertex 1.</param>
        /// <param name="v2">Vertex 2.</param>
        /// <param name="v3">Vertex 3.</param>
        public TriangleR(PointR v1, PointR v2, PointR v3)
        {
            _v1 = v1;
            _v2 = v2;
            _v3 = v3;
        }

        /// <summary>
        /// Creates a TriangleR from six doubles.
        /// </summary>
        /// <param name="v1x">Vertex 1 x.</param>
        /// <param name="v1y">Vertex 1 y.</param>
        /// <param name="v2x">Vertex 2 x.</param>
        /// <param name="v2y">Vertex 2 y.</param>
        /// <param name="v3x">Vertex 3 x.</param>
        /// <param name="v3y">Vertex 3 y.</param>
        public TriangleR(double v1x, double v1y, double v2x, double v2y, double v3x, double v3y)
        {
            _v1 = new PointR(v1x, v1y);
            _v2 = new PointR(v2x, v2y);
            _v3 = new PointR(v3x, v3y);
        }

        /// <summary>
        /// Creates an equilateral triangle from a base center and side length.
        /// </summary>
        /// <param name="baseCenter">The center of the triangle's base.</param>
        /// <param name="sideLength">The length of one side (sqrt(sideLength * sideLength - 1/2 * sideLength * 1/2 * sideLength)
        /// is its justified height).</param>
        public TriangleR(PointR baseCenter, double sideLength)
            : this(baseCenter, sideLength, Math.Sqrt(sideLength * sideLength - .5 * sideLength * (.5 * sideLength)))
        { }

        /// <summary>
        /// Creates an isosceles triangle from a base center, base length and height.
        /// </summary>
        /// <param name="baseCenter">The center of the triangle's base.</param>
        /// <param name="baseLength">The length of the bottom side.</param>
        /// <param name="height">The height of the triangle.</param>
        public TriangleR(PointR baseCenter, double baseLength, double height)
        {
            // Y grows downward here, so the apex sits height above the base. Base center (10,10),
            // base 4 and height 3 give (8,10), (10,7) and (12,10). The equilateral constructor
            // passes height sqrt(s² - (s/2)²); side 2 gives sqrt(3) ≈ 1.732.
            _v1 = new PointR(baseCenter.X - baseLength / 2.0, baseCenter.Y);
            _v2 = new PointR(baseCenter.X, baseCenter.Y - height);
            _v3 = new PointR(baseCenter.X + baseLength / 2.0, baseCenter.Y);
        }

        /// <summary>
        /// Creates a triangle from an existing triangle.
        /// </summary>
        /// <param name="t">The TriangleR used to create this shape.</param>
        public TriangleR(TriangleR t)
        {
            _v1 = t._v1;
            _v2 = t._v2;
            _v3 = t._v3;
        }

        /// <summary>
        /// Return a string representation of the triangle.
        /// </summary>
        /// <returns>A string showing the triangle's vertices.</returns>
        public override string ToString()
        {
            // The invariant culture keeps the decimal point, so the commas only separate numbers.
            return String.Format(CultureInfo.InvariantCulture, "{{V1=({0},{1}), V2=({2},{3}), V3=({4},{5})}}",
                _v1.X, _v1.Y, _v2.X, _v2.Y, _v3.X, _v3.Y);
        }

        /// <summary>
        /// Creates a triangle from the string representation produced by ToString.
        /// </summary>
        /// <param name="s">The string representation.</param>
        /// <returns>Returns a Triangle created by using the string.</returns>
        public static TriangleR FromString(string s)
        {
            // tri is assigned only after all six numbers parse, so a partly read string never
            // yields a partly set triangle.
            TriangleR tri = TriangleR.Empty;

            PointR v1 = PointR.Empty;
            PointR v2 = PointR.Empty;
            PointR v3 = PointR.Empty;

            try
            {
                // Expects the ToString layout: +4 skips the four characters "V1=(" to reach x,
                // which ends at the next comma, and y runs to the closing parenthesis. Each label
                // is searched from the start of the string, so only its first occurrence counts.
                int iv1 = s.IndexOf("V1"),     // find V1
                    icom = s.IndexOf(',', iv1 + 4); // find first comma
                // The invariant culture matches ToString, so the decimal point is read the same
                // way whatever the current culture.
                v1.X = Double.Parse(s.Substring(iv1 + 4, icom - (iv1 + 4)), CultureInfo.InvariantCulture);

                iv1 = icom + 1;                 // find last paren after comma
                icom = s.IndexOf(')', iv1);
                v1.Y = Double.Parse(s.Substring(iv1, icom - iv1), CultureInfo.InvariantCulture);


                iv1 = s.IndexOf("V2");     // find V2
                icom = s.IndexOf(',', iv1 + 4); // find first comma
                v2.X = Double.Parse(s.Substring(iv1 + 4, icom - (iv1 + 4)), CultureInfo.InvariantCulture);

                iv1 = icom + 1;                 // find last paren after comma
                icom = s.IndexOf(')', iv1);
                v2.Y = Double.Parse(s.Substring(iv1, icom - iv1), CultureInfo.InvariantCulture);


                iv1 = s.IndexOf("V3");     // find V3
                icom = s.IndexOf(',', iv1 + 4); // find first comma
                v3.X = Double.Parse(s.Substring(iv1 + 4, icom - (iv1 + 4)), CultureInfo.InvariantCulture);

                iv1 = icom + 1;                 // find last paren after comma
                icom = s.IndexOf(')', iv1);
                v3.Y = Double.Parse(s.Substring(iv1, icom - iv1), CultureInfo.InvariantCulture);
                

                tri = new TriangleR(v1, v2, v3);
            }
            catch
            { }

            return tri;
        }

        /// <summary>
        /// Gets or sets the first vertex.
        /// </summary>
        public PointR V1
        {
            get
            {
                return _v1;
            }
            set
            {
                _v1 = value;
            }
        }

        /// <summary>
        /// Gets or sets the second vertex.
        /// </summary>
        public PointR V2
        {
            get
            {
                return _v2;
            }
            set
            {
                _v2 = value;
            }
        }

        /// <summary>
        /// Gets or sets the third vertex.
        /// </summary>
        public PointR V3
        {
            get
            {
                return _v3;
            }
            set
            {
                _v3 = value;
            }
        }

        /// <summary>
        /// Gets a read-only center of triangle.
        /// </summary>
        public PointR Centroid
        {
            get
            {
                // The mean of the vertices; (0,0), (3,0) and (0,3) give (1,1).
                return new PointR((_v1.X + _v2.X + _v3.X) / 3.0, (_v1.Y + _v2.Y + _v3.Y) / 3.0);
            }
        }

        /// <summary>
        /// Gets the left-most extent of the triangle.
        /// </summary>
        public double Left
        {
            get
            {
                return Math.Min(Math.Min(_v1.X, _v2.X), _v3.X);
            }
        }

        /// <summary>
        /// Gets the top-most extent of the triangle.
        /// </summary>
        public double Top
        {
            get
            {
                return Math.Min(Math.Min(_v1.Y, _v2.Y), _v3.Y);
            }
        }

        /// <summary>
        /// Gets the right-most extent of the triangle.
        /// </summary>
        public double Right
        {
            get
            {
                return Math.Max(Math.Max(_v1.X, _v2.X), _v3.X);
            }
        }

        /// <summary>
        /// Gets the bottom-most extent of the triangle.
        /// </summary>
        public double Bottom
        {
            get
            {
                return Math.Max(Math.Max(_v1.Y, _v2.Y), _v3.Y);
            }
        }

        /// <summary>
        /// Gets the extent of the triangle horizontally.
        /// </summary>
        public double Width
        {
            get
            {
                return Right - Left;
            }
        }

        /// <summary>
        /// Gets the extent of the triangle's bounding box vertically.
        /// </summary>
        public double Height
        {
            get
            {
                // The bounding box height, not the height passed to the isosceles constructor,
                // though the two agree for that shape while it is unrotated.
                return Bottom - Top;
            }
        }

        /// <summary>
        /// Gets the Rectangle bounds of the triangle.
        /// </summary>
        public RectangleR Bounds
        {
            get
            {
                return new RectangleR(Left, Top, Width, Height);
            }
        }

        /// <summary>
        /// Gets a representative GraphicsPath of this TriangleR.
        /// </summary>
        public GraphicsPath Path
        {
            get
            {
                // A new path is built on each call, and GraphicsPath is IDisposable, so the caller
                // owns and disposes it. The vertices are converted to PointF and lose double
                // precision. The CloseSubpath flag on the last point draws the edge back to V1.
                return new GraphicsPath(new PointF[] { _v1, _v2, _v3 }, new byte[] {
					(byte)PathPointType.Start, (byte)PathPointType.Line, (byte)PathPointType.Line | (byte)PathPointType.CloseSubpath });
            }
        }

        /// <summary>
        /// Translates the triangle by the specified displacements.
        /// </summary>
        /// <param name="dx">The x distance to translate.</param>
        /// <param name="dy">The y distance to translate.</param>
        public void TranslateBy(double dx, double dy)
        {
            // TriangleR is a struct, so calling this on a copy, such as a value read from a
            // property, moves only the copy.
            _v1.X += dx;
            _v2.X += dx;
            _v3.X += dx;

            _v1.Y += dy;
            _v2.Y += dy;
            _v3.Y += dy;
        }

        /// <summary>
        /// Translates the triangle to the specified location.
        /// </summary>
        /// <param name="x">The absolute x value to translate to.</param>
        /// <param name="y">The absolute y value to translate to.</param>
        public void TranslateTo(double x, double y)
        {
            PointR c = Centroid;
            // Moves the centroid, not a vertex or the bounds corner, to (x, y).
            TranslateBy(x - c.X, y - c.Y);
        }

        /// <summary>
        /// Rotates the triangle around the center.
        /// </summary>
        /// <param name="radians">The radians to rotate by.</param>
        public void RotateBy(double radians)
        {
            RotateBy(Centroid, radians);
        }

        /// <summary>
        /// Rotates the triangle around a specified center by the specified radians.
        /// </summary>
        /// <param name="around">The point around which to rotate.</param>
        /// <param name="radians">The radians to rotate by.</param>
        public void RotateBy(PointR around, double radians)
        {
            _v1 = GeotrigEx.RotatePoint(_v1, around, radians);
            _v2 = GeotrigEx.RotatePoint(_v2, around, radians);
            _v3 = GeotrigEx.RotatePoint(_v3, around, radians);
        }

        /// <summary>
        /// Scales the triangle to the percentage of its original size.
        /// </summary>
        /// <param name="percent">The percent to which the triangle is to be scaled.</param>
        public void ScaleBy(float percent)
        {
            // The centroid is saved first because TranslateTo(0, 0) moves it. Scaling about the
            // origin leaves the centroid at the origin, so the restore puts it back exactly where
            // it was.
            PointR cent = Centroid;
            TranslateTo(0, 0); // do relative to (0, 0) to make manipulations easier to understand
            // percent is used as a plain factor: 0.5 halves each side and 2 doubles it.
            _v1.X *= percent;  // scale
            _v1.Y *= percent;
            _v2.X *= percent;
            _v2.Y *= percent;
            _v3.X *= percent;
            _v3.Y *= percent;
            TranslateTo(cent.X, cent.Y); // restore
        }

        /// <summary>
        /// Determines whether a point lies strictly inside the triangle.
        /// </summary>
        /// <param name="pt">The point to test.</param>
        /// <returns>True if the point is inside the triangle.</returns>
        public bool Contains(PointR pt)
        {
            // div is twice the signed area. Dividing by it makes a, b and c barycentric weights
            // that sum to 1, so the test works for either vertex winding. For example, (0,0),
            // (4,0) and (0,4) with the point (1,1) give div 16 and weights 0.5, 0.25 and 0.25.
            double div = (_v2.X - _v1.X) * (_v3.Y - _v1.Y) - (_v3.X - _v1.X) * (_v2.Y - _v1.Y);
            double a = ((_v2.X - pt.X) * (_v3.Y - pt.Y) - (_v3.X - pt.X) * (_v2.Y - pt.Y)) / div;
            double b = ((_v3.X - pt.X) * (_v1.Y - pt.Y) - (_v1.X - pt.X) * (_v3.Y - pt.Y)) / div;
            double c = ((_v1.X - pt.X) * (_v2.Y - pt.Y) - (_v2.X - pt.X) * (_v1.Y - pt.Y)) / div;
            // The strict comparisons leave points on an edge or a vertex outside. For a degenerate
            // triangle div is 0 and the three numerators sum to 0, so they cannot all give
            // positive results and the answer is false.
            return a > 0 && b > 0 && c > 0;
        }

        public static bool operator ==(TriangleR t1, TriangleR t2)
        {
            // Vertex order matters: the same three points listed in a different order are not
            // equal.
            return t1.V1 == t2.V1 && t1.V2 == t2.V2 && t1.V3 == t2.V3;
        }

        public static bool operator !=(TriangleR t1, TriangleR t2)
        {
            return t1.V1 != t2.V1 || t1.V2 != t2.V2 || t1.V3 != t2.V3;
        }

        public override bool Equals(object obj)
        {
            if (obj is TriangleR)
            {
                TriangleR t = (TriangleR)obj;
                return V1 == t.V1 && V2 == t.V2 && V3 == t.V3;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The hash is taken from the six coordinates as ToString prints them, in vertex order,
            // matching the order-sensitive Equals.
            return ToString().GetHashCode();
        }
    }
}
