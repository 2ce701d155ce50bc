using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreNor.Windows
{
    /// <summary>
    /// This class copies pixels from the screen and from bitmaps.
    /// </summary>
    public static class DrawingEx
    {
        /// <summary>
        /// Returns a bitmap of the given screen area. Where part of the area lies off the screens,
        /// the alignment says where the pixels that are there go: a Left or Top alignment packs them
        /// to that edge, a Right or Bottom one to the other, and Center or Middle keeps each pixel at
        /// its own place. The rest stays transparent.
        /// </summary>
        public static Bitmap ScrapePixelsFromScreen(Rectangle area, ContentAlignment alignment)
        {
            Bitmap bmp = new Bitmap(Math.Max(1, area.Width), Math.Max(1, area.Height));
            Rectangle onScreen = Rectangle.Intersect(area, SystemInformation.VirtualScreen);
            if (onScreen.Width > 0 && onScreen.Height > 0)
            {
                int x = onScreen.X - area.X;
                int y = onScreen.Y - area.Y;
                if ((alignment & (ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft)) != 0)
                    x = 0;
                else if ((alignment & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0)
                    x = area.Width - onScreen.Width;
                if ((alignment & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0)
                    y = 0;
                else if ((alignment & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0)
                    y = area.Height - onScreen.Height;
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.CopyFromScreen(onScreen.Location, new Point(x, y), onScreen.Size);
                }
            }
            return bmp;
        }

        /// <summary>
        /// Returns a bitmap of the screen area with the given top-left corner and size.
        /// </summary>
        public static Bitmap ScrapePixelsFromScreen(Point location, Size size, ContentAlignment alignment)
        {
            return ScrapePixelsFromScreen(new Rectangle(location, size), alignment);
        }

        /// <summary>
        /// Returns a picture of a whole screen, sized by the display scaling at its centre, so that
        /// the screen point (x, y) lies at pixel (x, y) times the scaling.
        /// </summary>
        public static Bitmap Screenshot(Screen screen)
        {
            Rectangle bounds = screen.Bounds;
            Bitmap bmp = ScrapePixelsFromScreen(bounds, ContentAlignment.MiddleCenter);
            double scaling = ControlPanelEx.GetDisplayScaling(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
            if (scaling == 1.0)
            {
                return bmp;
            }
            Bitmap scaled = new Bitmap(bmp, (int)(bounds.Width * scaling), (int)(bounds.Height * scaling));
            bmp.Dispose();
            return scaled;
        }

        /// <summary>
        /// Returns a bitmap of the given area of a bitmap. Any part of the area outside the source
        /// stays transparent.
        /// </summary>
        public static Bitmap ScrapePixelsFromBitmap(Bitmap source, Rectangle area)
        {
            Bitmap bmp = new Bitmap(Math.Max(1, area.Width), Math.Max(1, area.Height));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.DrawImage(source, new Rectangle(0, 0, area.Width, area.Height), area, GraphicsUnit.Pixel);
            }
            return bmp;
        }
    }
}
