// Stand-in for the WIA automation library (WIA.DeviceManager and what hangs off it): one scanner
// that scans an image file. Reads STANDIN_SCANNER_IMAGE: set to an existing image file, one
// scanner is listed; otherwise none. A transfer from its item returns that image, with the item's
// intent (colour, grayscale, text), brightness and contrast applied, encoded in the format asked
// for. Collections are 1-based as in WIA.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace WIA
{
    public enum WiaDeviceType
    {
        UnspecifiedDeviceType = 0,
        ScannerDeviceType = 1,
        CameraDeviceType = 2,
        VideoDeviceType = 3
    }

    /// <summary>Lists the WIA devices.</summary>
    public class DeviceManager
    {
        public DeviceInfos DeviceInfos
        {
            get
            {
                var list = new List<DeviceInfo>();
                if (StandInScanner.IsPresent)
                {
                    list.Add(new DeviceInfo());
                }
                return new DeviceInfos(list);
            }
        }
    }

    /// <summary>Base of the 1-based WIA collections.</summary>
    public abstract class WiaCollection<T> : IEnumerable
    {
        protected readonly List<T> items;

        protected WiaCollection(List<T> items)
        {
            this.items = items;
        }

        public int Count => items.Count;

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        /// <summary>A 1-based position (a number or a string of digits), or what <see cref="Matches"/> accepts.</summary>
        protected T Find(object index)
        {
            if (index is string text && !int.TryParse(text, out _))
            {
                foreach (var item in items)
                {
                    if (Matches(item, text)) return item;
                }
                throw new ArgumentException("No such item: " + text);
            }
            var position = Convert.ToInt32(index);
            if (position < 1 || position > items.Count)
            {
                throw new ArgumentException("Index out of range: " + position);
            }
            return items[position - 1];
        }

        protected virtual bool Matches(T item, string key) => false;
    }

    public class DeviceInfos : WiaCollection<DeviceInfo>
    {
        internal DeviceInfos(List<DeviceInfo> items)
            : base(items)
        {
        }

        /// <summary>By 1-based position or by DeviceID.</summary>
        public DeviceInfo this[object Index] => Find(Index);

        protected override bool Matches(DeviceInfo item, string key) => item.DeviceID == key;
    }

    public class DeviceInfo
    {
        internal DeviceInfo()
        {
            Properties = new Properties(new List<Property>
            {
                new Property(StandInScanner.WIA_DIP_DEV_ID, "Unique Device ID", StandInScanner.DeviceID),
                new Property(StandInScanner.WIA_DIP_DEV_NAME, "Name", StandInScanner.Name),
                new Property(StandInScanner.WIA_DIP_DEV_TYPE, "Type", (int)WiaDeviceType.ScannerDeviceType),
            });
        }

        public string DeviceID => StandInScanner.DeviceID;

        public WiaDeviceType Type => WiaDeviceType.ScannerDeviceType;

        public Properties Properties { get; }

        public Device Connect()
        {
            if (!StandInScanner.IsPresent)
            {
                throw new InvalidOperationException("The scanner is offline.");
            }
            return new Device(Properties);
        }
    }

    public class Device
    {
        internal Device(Properties properties)
        {
            Properties = properties;
            Items = new Items(new List<Item> { new Item() });
        }

        public string DeviceID => StandInScanner.DeviceID;

        public WiaDeviceType Type => WiaDeviceType.ScannerDeviceType;

        public Properties Properties { get; }

        public Items Items { get; }
    }

    public class Items : WiaCollection<Item>
    {
        internal Items(List<Item> items)
            : base(items)
        {
        }

        /// <summary>By 1-based position.</summary>
        public Item this[int Index] => Find(Index);
    }

    /// <summary>The scanner's flatbed.</summary>
    public class Item
    {
        internal Item()
        {
            var size = StandInScanner.ImageSize();
            Properties = new Properties(new List<Property>
            {
                new Property(StandInScanner.WIA_IPS_CUR_INTENT, "Current Intent", StandInScanner.WIA_INTENT_IMAGE_TYPE_COLOR),
                new Property(StandInScanner.WIA_IPS_XRES, "Horizontal Resolution", StandInScanner.Resolution),
                new Property(StandInScanner.WIA_IPS_YRES, "Vertical Resolution", StandInScanner.Resolution),
                new Property(StandInScanner.WIA_IPS_XPOS, "Horizontal Start Position", 0),
                new Property(StandInScanner.WIA_IPS_YPOS, "Vertical Start Position", 0),
                new Property(StandInScanner.WIA_IPS_XEXTENT, "Horizontal Extent", size.Width),
                new Property(StandInScanner.WIA_IPS_YEXTENT, "Vertical Extent", size.Height),
                new Property(StandInScanner.WIA_IPS_BRIGHTNESS, "Brightness", 0),
                new Property(StandInScanner.WIA_IPS_CONTRAST, "Contrast", 0),
            });
        }

        public string ItemID => StandInScanner.DeviceID + @"\0000\Root\Flatbed";

        public Properties Properties { get; }

        /// <summary>Scans one page and returns it as an <see cref="ImageFile"/> in the format <paramref name="FormatID"/>.</summary>
        public object Transfer(string FormatID)
        {
            return StandInScanner.Scan(this, FormatID);
        }
    }

    public class Properties : WiaCollection<Property>
    {
        internal Properties(List<Property> items)
            : base(items)
        {
        }

        /// <summary>By name, by property ID (a number or its digits) or by 1-based position when no ID matches.</summary>
        public Property this[object Index]
        {
            get
            {
                if (!(Index is string name && !int.TryParse(name, out _)))
                {
                    var id = Convert.ToInt32(Index);
                    var byId = items.Find(p => p.PropertyID == id);
                    if (byId != null) return byId;
                }
                return Find(Index);
            }
        }

        protected override bool Matches(Property item, string key) => item.Name == key;
    }

    public class Property
    {
        private object value;

        internal Property(int id, string name, object value)
        {
            PropertyID = id;
            Name = name;
            this.value = value;
        }

        public int PropertyID { get; }

        public string Name { get; }

        public object get_Value() => value;

        /// <summary>
        /// Any value is stored as given, with no range, list or read-only check, whereas WIA
        /// rejects a value that the property does not allow.
        /// </summary>
        public void set_Value(ref object pvResult)
        {
            value = pvResult;
        }
    }

    /// <summary>A scanned image: its encoded bytes and what they are.</summary>
    public class ImageFile
    {
        internal ImageFile(byte[] data, string formatId, string extension, int width, int height)
        {
            FileData = new Vector(data);
            FormatID = formatId;
            FileExtension = extension;
            Width = width;
            Height = height;
        }

        public Vector FileData { get; }

        public string FormatID { get; }

        public string FileExtension { get; }

        public int Width { get; }

        public int Height { get; }
    }

    /// <summary>The bytes of an <see cref="ImageFile"/>.</summary>
    public class Vector
    {
        private readonly byte[] data;

        internal Vector(byte[] data)
        {
            this.data = data;
        }

        public int Count => data.Length;

        /// <summary>A copy of the bytes, as a byte[].</summary>
        public object get_BinaryData() => (byte[])data.Clone();
    }

    internal static class StandInScanner
    {
        internal const string Name = "Stand-in Scanner";
        internal const string DeviceID = "{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}\\0000";
        internal const int Resolution = 100;

        internal const int WIA_DIP_DEV_ID = 2;
        internal const int WIA_DIP_DEV_TYPE = 5;
        internal const int WIA_DIP_DEV_NAME = 7;
        internal const int WIA_IPS_CUR_INTENT = 6146;
        internal const int WIA_IPS_XRES = 6147;
        internal const int WIA_IPS_YRES = 6148;
        internal const int WIA_IPS_XPOS = 6149;
        internal const int WIA_IPS_YPOS = 6150;
        internal const int WIA_IPS_XEXTENT = 6151;
        internal const int WIA_IPS_YEXTENT = 6152;
        internal const int WIA_IPS_BRIGHTNESS = 6154;
        internal const int WIA_IPS_CONTRAST = 6155;
        internal const int WIA_INTENT_IMAGE_TYPE_COLOR = 0x1;
        internal const int WIA_INTENT_IMAGE_TYPE_GRAYSCALE = 0x2;
        internal const int WIA_INTENT_IMAGE_TYPE_TEXT = 0x4;

        private static readonly Dictionary<Guid, Tuple<ImageFormat, string>> formats = new Dictionary<Guid, Tuple<ImageFormat, string>>
        {
            [ImageFormat.Bmp.Guid] = Tuple.Create(ImageFormat.Bmp, "bmp"),
            [ImageFormat.Png.Guid] = Tuple.Create(ImageFormat.Png, "png"),
            [ImageFormat.Jpeg.Guid] = Tuple.Create(ImageFormat.Jpeg, "jpg"),
            [ImageFormat.Gif.Guid] = Tuple.Create(ImageFormat.Gif, "gif"),
            [ImageFormat.Tiff.Guid] = Tuple.Create(ImageFormat.Tiff, "tif"),
        };

        internal static string ImagePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("STANDIN_SCANNER_IMAGE");
                return !string.IsNullOrEmpty(path) && File.Exists(path) ? path : null;
            }
        }

        internal static bool IsPresent => ImagePath != null;

        internal static Size ImageSize()
        {
            using (var image = Image.FromFile(RequirePath()))
            {
                return image.Size;
            }
        }

        /// <summary>
        /// The page at the item's resolution (the image is the page at 100 dpi), cut to its start
        /// position and extents, with intent, brightness and contrast (-1000..1000) applied.
        /// </summary>
        internal static ImageFile Scan(Item item, string formatId)
        {
            if (!Guid.TryParse(formatId, out var guid) || !formats.TryGetValue(guid, out var format))
            {
                throw new ArgumentException("Unsupported format: " + formatId);
            }
            var props = item.Properties;
            int Read(int id) => Convert.ToInt32(props[id].get_Value());

            using (var page = Image.FromFile(RequirePath()))
            {
                var xScale = Read(WIA_IPS_XRES) / (double)Resolution;
                var yScale = Read(WIA_IPS_YRES) / (double)Resolution;
                var scaled = new Size(Math.Max(1, (int)Math.Round(page.Width * xScale)), Math.Max(1, (int)Math.Round(page.Height * yScale)));
                var region = Rectangle.Intersect(new Rectangle(Read(WIA_IPS_XPOS), Read(WIA_IPS_YPOS), Read(WIA_IPS_XEXTENT), Read(WIA_IPS_YEXTENT)), new Rectangle(Point.Empty, scaled));
                if (region.Width <= 0 || region.Height <= 0)
                {
                    throw new ArgumentException("The scan region lies outside the page.");
                }

                using (var scan = new Bitmap(region.Width, region.Height, PixelFormat.Format24bppRgb))
                {
                    using (var g = Graphics.FromImage(scan))
                    using (var attributes = new ImageAttributes())
                    {
                        attributes.SetColorMatrix(ColourMatrix(Read(WIA_IPS_CUR_INTENT), Read(WIA_IPS_BRIGHTNESS), Read(WIA_IPS_CONTRAST)));
                        g.Clear(Color.White);
                        g.DrawImage(page, new Rectangle(-region.X, -region.Y, scaled.Width, scaled.Height), 0, 0, page.Width, page.Height, GraphicsUnit.Pixel, attributes);
                    }
                    if ((Read(WIA_IPS_CUR_INTENT) & WIA_INTENT_IMAGE_TYPE_TEXT) != 0)
                    {
                        Threshold(scan);
                    }

                    using (var ms = new MemoryStream())
                    {
                        scan.Save(ms, format.Item1);
                        return new ImageFile(ms.ToArray(), formatId, format.Item2, scan.Width, scan.Height);
                    }
                }
            }
        }

        /// <summary>Grays the image unless the intent is colour, then scales by contrast and shifts by brightness.</summary>
        private static ColorMatrix ColourMatrix(int intent, int brightness, int contrast)
        {
            var gray = (intent & (WIA_INTENT_IMAGE_TYPE_GRAYSCALE | WIA_INTENT_IMAGE_TYPE_TEXT)) != 0;
            var c = 1f + Math.Max(-1000, Math.Min(1000, contrast)) / 1000f;
            var b = Math.Max(-1000, Math.Min(1000, brightness)) / 1000f;
            var offset = b + (1f - c) / 2f;
            float[] row(float r, float gr, float bl) => new[] { r * c, gr * c, bl * c, 0f, 0f };
            var m = gray
                ? new[] { row(0.299f, 0.299f, 0.299f), row(0.587f, 0.587f, 0.587f), row(0.114f, 0.114f, 0.114f) }
                : new[] { row(1f, 0f, 0f), row(0f, 1f, 0f), row(0f, 0f, 1f) };
            return new ColorMatrix(new[] { m[0], m[1], m[2], new[] { 0f, 0f, 0f, 1f, 0f }, new[] { offset, offset, offset, 0f, 1f } });
        }

        /// <summary>Black and white for the text intent: each (already gray) pixel at or above half is white.</summary>
        private static void Threshold(Bitmap scan)
        {
            var rect = new Rectangle(Point.Empty, scan.Size);
            var data = scan.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            try
            {
                var bytes = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                for (var y = 0; y < data.Height; y++)
                {
                    for (var x = 0; x < data.Width; x++)
                    {
                        var i = y * data.Stride + x * 3;
                        var v = (byte)(bytes[i] >= 128 ? 255 : 0);
                        bytes[i] = bytes[i + 1] = bytes[i + 2] = v;
                    }
                }
                Marshal.Copy(bytes, 0, data.Scan0, bytes.Length);
            }
            finally
            {
                scan.UnlockBits(data);
            }
        }

        private static string RequirePath()
        {
            return ImagePath ?? throw new InvalidOperationException("No scanner: STANDIN_SCANNER_IMAGE is not set to an existing image file.");
        }
    }
}
