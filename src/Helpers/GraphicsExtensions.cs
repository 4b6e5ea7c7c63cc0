using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Solrenia.Core.RDPClient.Helpers
{
    /// <summary>
    /// Drawing helpers for System.Drawing.Graphics.
    /// </summary>
    public static class GraphicsExtensions
    {
        /// <summary>
        /// Fills a rectangle whose corners are quarter circles of the given radius. The radius is
        /// limited to half the shorter side; zero or less fills a plain rectangle.
        /// </summary>
        public static void FillRoundedRectangle(this Graphics graphics, Brush brush, Rectangle bounds, int cornerRadius)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException(nameof(graphics));
            }

            if (brush == null)
            {
                throw new ArgumentNullException(nameof(brush));
            }

            int radius = Math.Min(cornerRadius, Math.Min(bounds.Width, bounds.Height) / 2);
            if (radius <= 0)
            {
                graphics.FillRectangle(brush, bounds);
                return;
            }

            int diameter = radius * 2;
            using (GraphicsPath path = new GraphicsPath())
            {
                // Clockwise from the top-left corner: arc, edge, arc, edge...
                path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
                path.AddLine(bounds.Left + radius, bounds.Top, bounds.Right - radius, bounds.Top);
                path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270, 90);
                path.AddLine(bounds.Right, bounds.Top + radius, bounds.Right, bounds.Bottom - radius);
                path.AddArc(bounds.Right - diameter, bounds.Bottom - diameter, diameter, diameter, 0, 90);
                path.AddLine(bounds.Right - radius, bounds.Bottom, bounds.Left + radius, bounds.Bottom);
                path.AddArc(bounds.Left, bounds.Bottom - diameter, diameter, diameter, 90, 90);
                path.CloseFigure();
                graphics.FillPath(brush, path);
            }
        }
    }
}
