// Stand-in for the one DirectShow camera that AForge.Video.DirectShow and DirectShowLib see.
// Reads STANDIN_CAMERA_IMAGE: the image file the camera films. Unset, empty or not an existing
// file: no camera is listed.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace AForge.StandIn
{
    internal static class StandInCamera
    {
        internal const string Name = "Stand-in Camera";

        internal const string MonikerString = @"@device:sw:{860BB310-5D01-11D0-BD3B-00A0C911CE86}\standin-camera";

        /// <summary>The image file, or null when there is no camera.</summary>
        internal static string ImagePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("STANDIN_CAMERA_IMAGE");
                return !string.IsNullOrEmpty(path) && File.Exists(path) ? path : null;
            }
        }

        internal static bool IsPresent => ImagePath != null;

        /// <summary>Brightness, contrast, sharpness and backlight compensation, kept in memory.</summary>
        internal static readonly DirectShowLib.StandInVideoProcAmp ProcAmp = new DirectShowLib.StandInVideoProcAmp();

        /// <summary>The image's own size, read from the file.</summary>
        internal static Size ImageSize()
        {
            using (var image = Image.FromFile(RequirePath()))
            {
                return image.Size;
            }
        }

        /// <summary>A 24 bpp copy of the image scaled to <paramref name="size"/>; the file is not kept open.</summary>
        internal static Bitmap LoadFrame(Size size)
        {
            using (var image = Image.FromFile(RequirePath()))
            {
                var frame = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
                using (var g = Graphics.FromImage(frame))
                using (var edges = new ImageAttributes())
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // Mirrored edges: otherwise scaling blends the black of the new frame into its border.
                    edges.SetWrapMode(WrapMode.TileFlipXY);
                    g.DrawImage(image, new Rectangle(Point.Empty, size), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, edges);
                }
                return frame;
            }
        }

        private static string RequirePath()
        {
            return ImagePath ?? throw new InvalidOperationException("No camera: STANDIN_CAMERA_IMAGE is not set to an existing image file.");
        }
    }
}
