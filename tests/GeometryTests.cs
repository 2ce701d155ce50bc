using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using AlreNor.Extensions;
using AlreNor.Types;
using Xunit;

namespace PointingMagnifier.Tests
{
    /// <summary>
    /// TriangleR and the geometry, random and animation helpers that it, the lens and the
    /// optimizers rest on.
    /// </summary>
    public class GeometryTests
    {
        /// <summary>
        /// A right triangle with legs of 10 along the axes, so points with x + y &lt; 10 and both
        /// coordinates positive lie inside.
        /// </summary>
        [Fact]
        public void TriangleContainsRotatesAndRoundTripsThroughText()
        {
            TriangleR t = new TriangleR(0, 0, 10, 0, 0, 10);
            Assert.True(t.Contains(new PointR(2, 2)));
            Assert.False(t.Contains(new PointR(8, 8)));
            Assert.False(t.Contains(new PointR(5, 0))); // on an edge is not strictly inside

            // A quarter turn about the origin takes (10,0) to (0,10) and (0,10) to (-10,0), which
            // the next checks hold to nine decimals.
            t.RotateBy(new PointR(0, 0), Math.PI / 2);
            Assert.Equal(10, t.V2.Y, 9);
            Assert.Equal(0, t.V2.X, 9);
            Assert.Equal(-10, t.V3.X, 9);
            Assert.True(t.Contains(new PointR(-2, 2)));

            TriangleR u = new TriangleR(1.5, -2, 3, 4.25, -6, 7);
            Assert.Equal("{V1=(1.5,-2), V2=(3,4.25), V3=(-6,7)}", u.ToString());
            Assert.Equal(u, TriangleR.FromString(u.ToString()));
            // Text that does not parse gives Empty rather than throwing.
            Assert.Equal(TriangleR.Empty, TriangleR.FromString("not a triangle"));

            // The text is the same where the decimal separator is a comma.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German writes 1.5 as "1,5". Unchanged text here means ToString and FromString do not
            // follow the thread's culture. The finally restores the culture so later tests on this
            // thread keep theirs.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("{V1=(1.5,-2), V2=(3,4.25), V3=(-6,7)}", u.ToString());
                Assert.Equal(u, TriangleR.FromString(u.ToString()));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TriangleScalesAboutItsCentroid()
        {
            TriangleR t = new TriangleR(0, 0, 6, 0, 0, 6);
            PointR centroid = t.Centroid;
            // The centroid of (0,0), (6,0), (0,6) is (2,2). Doubling about it gives (-2,-2),
            // (10,-2), (-2,10), hence width 12 and the bounds below.
            t.ScaleBy(2f);
            Assert.Equal(12, t.Width, 9);
            Assert.Equal(centroid.X, t.Centroid.X, 9);
            Assert.Equal(centroid.Y, t.Centroid.Y, 9);
            Assert.Equal(new RectangleR(-2, -2, 12, 12), t.Bounds);
        }

        [Fact]
        public void MapPointKeepsTheRelativePlace()
        {
            // CursorForm's example: a 300-px lens over radius 50 maps a point 30 px right of the
            // centre to 10 px right of it.
            RectangleR lens = (RectangleR)new Rectangle(100, 100, 300, 300);
            RectangleR source = new RectangleR(200, 200, 100, 100);
            Assert.Equal(new Point(260, 250), (Point)GeotrigEx.MapPoint((PointR)new Point(280, 250), lens, source));
            // The reverse mapping takes the point back, so the two maps are inverses.
            Assert.Equal(new Point(280, 250), (Point)GeotrigEx.MapPoint(new PointR(260, 250), source, lens));
        }

        [Fact]
        public void MapValueAndPinValueHoldTheirRanges()
        {
            // Ecosystem maps generation 1..100 onto 8..1 mutations.
            Assert.Equal(8, GeotrigEx.MapValue(1, 1, 100, 8, 1, true));
            Assert.Equal(1, GeotrigEx.MapValue(100, 1, 100, 8, 1, true));
            Assert.Equal(1, GeotrigEx.MapValue(500, 1, 100, 8, 1, true));
            // Unclamped, the line runs on past its end: 8 - 499 * 7 / 99 is about -27.3.
            Assert.Equal(8 - 499 * 7 / 99.0, GeotrigEx.MapValue(500, 1, 100, 8, 1, false), 9);
            Assert.Equal(20, GeotrigEx.PinValue(25, 1, 20));
            Assert.Equal(1, GeotrigEx.PinValue(-3, 1, 20));
            Assert.Equal(7, GeotrigEx.PinValue(7, 1, 20));
            // A 3-4-5 right triangle.
            Assert.Equal(5, GeotrigEx.Distance(new PointR(1, 1), new PointR(4, 5)));
        }

        [Fact]
        public void RectangleContainsItsLeftAndTopEdgesOnly()
        {
            RectangleR box = new RectangleR(10, 0, 20, 10.5);
            Assert.True(box.Contains(new PointR(10, 0)));
            Assert.True(box.Contains(new PointR(29.9, 10.4)));
            // The right edge at x = 30 and the bottom edge at y = 10.5 lie outside.
            Assert.False(box.Contains(new PointR(30, 5)));
            Assert.False(box.Contains(new PointR(15, 10.5)));
            // The cast gives 10.2 → 10, 19.8 → 20 and 10.4 → 10, so each field is rounded, not cut
            // off.
            Assert.Equal(new Rectangle(10, 0, 20, 10), (Rectangle)new RectangleR(10.2, 0, 19.8, 10.4));
            Assert.Equal(new RectangleF(10, 0, 20, 10.5f), (RectangleF)box);
        }

        [Fact]
        public void RandomIntegerIncludesBothBounds()
        {
            bool sawMin = false, sawMax = false;
            // With three equally likely values, missing either end in 1000 draws has odds of about
            // (2/3)^1000.
            for (int i = 0; i < 1000; i++)
            {
                int n = RandomEx.Integer(3, 5);
                Assert.InRange(n, 3, 5);
                sawMin |= n == 3;
                sawMax |= n == 5;
                Assert.InRange(RandomEx.Double(2, 3), 2, 3);
            }
            Assert.True(sawMin && sawMax);
            // Equal bounds return that one value.
            Assert.Equal(4, RandomEx.Integer(4, 4));
        }

        [Fact]
        public void SlowInOutStartsAndEndsSlowly()
        {
            // A time before the start gives 0, and any time past start + duration gives 1.
            Assert.Equal(0, AnimationEx.SlowInOut(1000, 900, 200));
            Assert.Equal(0, AnimationEx.SlowInOut(1000, 1000, 200));
            // Halfway through, at 100 of 200, the curve is at one half.
            Assert.Equal(0.5, AnimationEx.SlowInOut(1000, 1100, 200), 9);
            Assert.Equal(1, AnimationEx.SlowInOut(1000, 1200, 200), 9);
            Assert.Equal(1, AnimationEx.SlowInOut(1000, 5000, 200), 9);
            double early = AnimationEx.SlowInOut(0, 20, 200);
            double middle = AnimationEx.SlowInOut(0, 110, 200) - AnimationEx.SlowInOut(0, 90, 200);
            // The first 20 ms must move less than a quarter of the 20 ms around the middle.
            Assert.True(early < middle / 4);
        }
    }
}
