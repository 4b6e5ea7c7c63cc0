// Stand-in for DevExpress.Utils.SvgImageCollection: named SVG images that GetImage renders as
// bitmaps of the asked size (through SvgImage.Render, so blank ones: there is no SVG renderer and
// the colorization mode changes nothing). Reads no environment variables.
using DevExpress.Utils.Svg;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public class SvgImageCollection : Component, ISupportInitialize
    {
        private readonly Dictionary<string, SvgImage> images = new Dictionary<string, SvgImage>();

        public SvgImageCollection()
        {
        }

        public SvgImageCollection(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>The size used when GetImage is asked for an empty size.</summary>
        public Size ImageSize { get; set; } = new Size(16, 16);

        /// <summary>Adds an image under a name; a second image with the same name replaces it.</summary>
        public void Add(string name, SvgImage image)
        {
            images[name] = image;
        }

        /// <summary>The named image as a bitmap of the given size, or null for an unknown name.</summary>
        public Image GetImage(string name, Size size, SvgImageColorizationMode colorizationMode)
        {
            if (name == null || !images.TryGetValue(name, out SvgImage image) || image == null)
            {
                return null;
            }
            return image.Render(size.IsEmpty ? ImageSize : size);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
