using System.Drawing;

namespace AlreNor.Windows
{
    /// <summary>
    /// This class provides extensions to the Font object.
    /// </summary>
    public static class FontEx
    {
        /// <summary>
        /// Determines if a font name, size, and style exists. Our Exists function is weaker
        /// than the .NET Font.FontFamily.IsStyleAvailable(), which requires GetDC to return DC
        /// that we can't get. The .NET Font class, however, on new Font(name,size,style)
        /// does not return an Font.Exists False, even if the face doesn't support the requested
        /// style. It instead provides a default font and size with FontStyle.Regular.
        /// </summary>
        public static bool Exists(string name, float size, System.Drawing.FontStyle style)
        {
            // GDI+ may substitute another face or style instead of throwing, so the checks below
            // compare what was actually created.
            Font f = new Font(name, size, style);
            // The name comparison is case-sensitive and the size is compared exactly as a float;
            // any difference counts as "not found".
            bool exists = ((f.Name == name) && (f.SizeInPoints == size) && (f.Style == style));
            // Disposes the font right away to release the GDI+ handle.
            f.Dispose();
            return exists;
        }
    }
}
