using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Solrenia.Core.RDPClient.Helpers
{
    /// <summary>
    /// Post-processing of scanned pages: straightening (deskew) and trimming of the background border.
    /// </summary>
    public static class ScanHelper
    {
        private const double MaxSkewDegrees = 20.0;
        private const double CoarseStepDegrees = 0.5;
        private const double FineStepDegrees = 0.05;
        private const double MinSkewDegrees = 0.1;
        private const int AnalysisSide = 1000;
        private const int MinDarkPoints = 50;

        /// <summary>
        /// Finds the skew of the page and, when it is larger than a tenth of a degree, replaces
        /// <paramref name="image"/> (disposing the old one) with the image rotated back around its
        /// centre. The canvas grows to hold the whole rotated image; the new corners are white.
        /// </summary>
        /// <remarks>
        /// The dark pixels (Otsu threshold of the luminance, sampled so the longer side counts at most
        /// about 1000 samples) are projected onto rows at each candidate angle from -20 to +20 degrees
        /// (steps of 0.5, then 0.05 around the best); the angle whose row histogram has the largest sum
        /// of squares (the sharpest profile: straight text lines or edges) is the skew.
        /// </remarks>
        public static void DeskewImage(ref Bitmap image)
        {
            if (image == null) return;

            var angle = FindSkewAngle(image);
            if (Math.Abs(angle) < MinSkewDegrees) return;

            var rotated = Rotate(image, -angle);
            var old = image;
            image = rotated;
            old.Dispose();
        }

        /// <summary>
        /// Returns a new bitmap cut to the bounding box of the foreground. A pixel whose luminance
        /// (0-255, over white where it is transparent) is above <paramref name="tolerance"/> is
        /// background. Specks do not count: 8-connected foreground components of fewer than
        /// <paramref name="minimumArea"/> pixels are ignored. With no foreground left, the result is
        /// a copy of the whole image. The input is never returned and is left to the caller.
        /// </summary>
        public static Bitmap Crop(Bitmap image, int tolerance, int minimumArea)
        {
            if (image == null) throw new ArgumentNullException(nameof(image));

            var width = image.Width;
            var height = image.Height;
            var luminance = ReadLuminance(image);

            var mask = new bool[width * height];
            var any = false;
            for (var i = 0; i < mask.Length; i++)
            {
                if (luminance[i] <= tolerance)
                {
                    mask[i] = true;
                    any = true;
                }
            }

            var bounds = any ? ForegroundBounds(mask, width, height, minimumArea) : Rectangle.Empty;
            if (bounds.IsEmpty)
            {
                bounds = new Rectangle(0, 0, width, height);
            }
            return CopyArea(image, bounds);
        }

        /// <summary>
        /// The skew in degrees, in the sense of Graphics.RotateTransform (clockwise on screen);
        /// 0 when there are too few dark pixels to tell.
        /// </summary>
        private static double FindSkewAngle(Bitmap image)
        {
            var width = image.Width;
            var height = image.Height;
            var luminance = ReadLuminance(image);

            // Sample every step-th pixel of every step-th row; the bins are step pixels wide so that
            // the sampled rows do not alias at angle 0.
            var step = Math.Max(1, (Math.Max(width, height) + AnalysisSide - 1) / AnalysisSide);
            var sampleHistogram = new int[256];
            var sampleCount = 0;
            for (var y = 0; y < height; y += step)
            {
                var row = y * width;
                for (var x = 0; x < width; x += step)
                {
                    sampleHistogram[luminance[row + x]]++;
                    sampleCount++;
                }
            }
            var threshold = OtsuThreshold(sampleHistogram, sampleCount);

            var darkCount = 0;
            for (var i = 0; i <= threshold; i++) darkCount += sampleHistogram[i];
            // Nothing to measure on a blank page, nor when "dark" is nearly everything.
            if (darkCount < MinDarkPoints || sampleCount - darkCount < MinDarkPoints) return 0;

            var xs = new float[darkCount];
            var ys = new float[darkCount];
            var n = 0;
            for (var y = 0; y < height; y += step)
            {
                var row = y * width;
                for (var x = 0; x < width; x += step)
                {
                    if (luminance[row + x] <= threshold)
                    {
                        xs[n] = (float)x / step;
                        ys[n] = (float)y / step;
                        n++;
                    }
                }
            }

            var sampledWidth = (double)width / step;
            var sampledHeight = (double)height / step;
            // Row coordinates at any candidate angle lie within -width..width+height (in samples).
            var offset = (int)Math.Ceiling(sampledWidth) + 2;
            var histogram = new int[(int)Math.Ceiling(sampledWidth * 2 + sampledHeight) + 4];

            var best = 0.0;
            var bestScore = double.MinValue;
            for (var a = -MaxSkewDegrees; a <= MaxSkewDegrees + 1e-9; a += CoarseStepDegrees)
            {
                var score = ProjectionScore(xs, ys, n, a, histogram, offset);
                if (score > bestScore || (score == bestScore && Math.Abs(a) < Math.Abs(best)))
                {
                    bestScore = score;
                    best = a;
                }
            }

            var coarse = best;
            for (var a = coarse - CoarseStepDegrees; a <= coarse + CoarseStepDegrees + 1e-9; a += FineStepDegrees)
            {
                if (Math.Abs(a) > MaxSkewDegrees + 1e-9) continue;
                var score = ProjectionScore(xs, ys, n, a, histogram, offset);
                if (score > bestScore)
                {
                    bestScore = score;
                    best = a;
                }
            }
            return best;
        }

        /// <summary>
        /// Sum of squares of the histogram of the points' row coordinates (y cos a - x sin a).
        /// The total is fixed, so a larger sum of squares is a larger variance: sharper rows.
        /// </summary>
        private static double ProjectionScore(float[] xs, float[] ys, int count, double degrees, int[] histogram, int offset)
        {
            var radians = degrees * Math.PI / 180.0;
            var cos = (float)Math.Cos(radians);
            var sin = (float)Math.Sin(radians);
            Array.Clear(histogram, 0, histogram.Length);
            var last = histogram.Length - 1;
            for (var i = 0; i < count; i++)
            {
                var bin = (int)(ys[i] * cos - xs[i] * sin + offset + 0.5f);
                if (bin < 0) bin = 0;
                else if (bin > last) bin = last;
                histogram[bin]++;
            }
            double sum = 0;
            for (var i = 0; i < histogram.Length; i++)
            {
                double h = histogram[i];
                sum += h * h;
            }
            return sum;
        }

        /// <summary>
        /// Otsu's threshold: the luminance t that best splits the histogram into two classes
        /// (&lt;= t and &gt; t) by maximising the between-class variance.
        /// </summary>
        private static int OtsuThreshold(int[] histogram, int total)
        {
            double sumAll = 0;
            for (var i = 0; i < 256; i++) sumAll += (double)i * histogram[i];

            double sumBelow = 0;
            long countBelow = 0;
            var bestVariance = -1.0;
            var threshold = 127;
            for (var t = 0; t < 256; t++)
            {
                countBelow += histogram[t];
                if (countBelow == 0) continue;
                var countAbove = total - countBelow;
                if (countAbove == 0) break;
                sumBelow += (double)t * histogram[t];
                var meanBelow = sumBelow / countBelow;
                var meanAbove = (sumAll - sumBelow) / countAbove;
                var variance = (double)countBelow * countAbove * (meanBelow - meanAbove) * (meanBelow - meanAbove);
                if (variance > bestVariance)
                {
                    bestVariance = variance;
                    threshold = t;
                }
            }
            return threshold;
        }

        /// <summary>
        /// The image rotated by <paramref name="degrees"/> (clockwise on screen) around its centre,
        /// on a white canvas large enough to hold all of it, at the same resolution.
        /// </summary>
        private static Bitmap Rotate(Bitmap image, double degrees)
        {
            var width = image.Width;
            var height = image.Height;
            var radians = degrees * Math.PI / 180.0;
            var cos = Math.Abs(Math.Cos(radians));
            var sin = Math.Abs(Math.Sin(radians));
            var newWidth = (int)Math.Ceiling(width * cos + height * sin - 1e-6);
            var newHeight = (int)Math.Ceiling(width * sin + height * cos - 1e-6);

            var result = new Bitmap(newWidth, newHeight, PixelFormat.Format24bppRgb);
            CopyResolution(image, result);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.Clear(Color.White);
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.TranslateTransform(newWidth / 2f, newHeight / 2f);
                graphics.RotateTransform((float)degrees);
                graphics.TranslateTransform(-width / 2f, -height / 2f);
                graphics.DrawImage(image, new Rectangle(0, 0, width, height));
            }
            return result;
        }

        /// <summary>
        /// The bounding box of the foreground components of at least <paramref name="minimumArea"/>
        /// pixels (8-connected); empty when there is none. Clears <paramref name="mask"/>.
        /// </summary>
        private static Rectangle ForegroundBounds(bool[] mask, int width, int height, int minimumArea)
        {
            int left = width, top = height, right = -1, bottom = -1;

            if (minimumArea <= 1)
            {
                for (var y = 0; y < height; y++)
                {
                    var row = y * width;
                    for (var x = 0; x < width; x++)
                    {
                        if (!mask[row + x]) continue;
                        if (x < left) left = x;
                        if (x > right) right = x;
                        if (y < top) top = y;
                        if (y > bottom) bottom = y;
                    }
                }
            }
            else
            {
                var stack = new int[1024];
                for (var start = 0; start < mask.Length; start++)
                {
                    if (!mask[start]) continue;

                    // Flood fill one component, clearing the mask as it goes.
                    int cLeft = width, cTop = height, cRight = -1, cBottom = -1;
                    var count = 0;
                    var sp = 0;
                    stack[sp++] = start;
                    mask[start] = false;
                    while (sp > 0)
                    {
                        var p = stack[--sp];
                        var px = p % width;
                        var py = p / width;
                        count++;
                        if (px < cLeft) cLeft = px;
                        if (px > cRight) cRight = px;
                        if (py < cTop) cTop = py;
                        if (py > cBottom) cBottom = py;

                        for (var dy = -1; dy <= 1; dy++)
                        {
                            var ny = py + dy;
                            if (ny < 0 || ny >= height) continue;
                            for (var dx = -1; dx <= 1; dx++)
                            {
                                var nx = px + dx;
                                if (nx < 0 || nx >= width) continue;
                                var q = ny * width + nx;
                                if (!mask[q]) continue;
                                mask[q] = false;
                                if (sp == stack.Length) Array.Resize(ref stack, stack.Length * 2);
                                stack[sp++] = q;
                            }
                        }
                    }

                    if (count < minimumArea) continue;
                    if (cLeft < left) left = cLeft;
                    if (cRight > right) right = cRight;
                    if (cTop < top) top = cTop;
                    if (cBottom > bottom) bottom = cBottom;
                }
            }

            if (right < 0) return Rectangle.Empty;
            return Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
        }

        /// <summary>
        /// A new bitmap holding <paramref name="area"/> of the image, in its pixel format where that
        /// can be cloned, otherwise as 32bpp ARGB.
        /// </summary>
        private static Bitmap CopyArea(Bitmap image, Rectangle area)
        {
            try
            {
                return image.Clone(area, image.PixelFormat);
            }
            catch (Exception)
            {
                var result = new Bitmap(area.Width, area.Height, PixelFormat.Format32bppArgb);
                CopyResolution(image, result);
                using (var graphics = Graphics.FromImage(result))
                {
                    graphics.DrawImage(image, new Rectangle(0, 0, area.Width, area.Height), area, GraphicsUnit.Pixel);
                }
                return result;
            }
        }

        /// <summary>
        /// Gives <paramref name="target"/> the resolution of <paramref name="source"/> when it has one
        /// (under Mono an image made in memory may report 0 dpi, which SetResolution refuses).
        /// </summary>
        private static void CopyResolution(Image source, Bitmap target)
        {
            if (source.HorizontalResolution > 0 && source.VerticalResolution > 0)
            {
                target.SetResolution(source.HorizontalResolution, source.VerticalResolution);
            }
        }

        /// <summary>
        /// The luminance (0-255, ITU-R BT.601 weights) of every pixel, row by row, with transparent
        /// pixels seen over white. Any pixel format is read by drawing it onto a 32bpp ARGB copy.
        /// </summary>
        private static byte[] ReadLuminance(Bitmap image)
        {
            var width = image.Width;
            var height = image.Height;
            var result = new byte[width * height];

            using (var copy = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                using (var graphics = Graphics.FromImage(copy))
                {
                    graphics.Clear(Color.White);
                    graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                    graphics.PixelOffsetMode = PixelOffsetMode.Half;
                    graphics.DrawImage(image, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
                }

                var data = copy.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                try
                {
                    var stride = Math.Abs(data.Stride);
                    var row = new byte[stride];
                    for (var y = 0; y < height; y++)
                    {
                        Marshal.Copy(IntPtr.Add(data.Scan0, y * data.Stride), row, 0, stride);
                        var index = y * width;
                        for (var x = 0; x < width; x++)
                        {
                            var b = row[x * 4];
                            var g = row[x * 4 + 1];
                            var r = row[x * 4 + 2];
                            result[index + x] = (byte)((r * 299 + g * 587 + b * 114 + 500) / 1000);
                        }
                    }
                }
                finally
                {
                    copy.UnlockBits(data);
                }
            }
            return result;
        }
    }
}
