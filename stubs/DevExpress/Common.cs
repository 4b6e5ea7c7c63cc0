// Stand-in for DevExpress: the small shared types of DevExpress.Utils and the interfaces that join
// editors to their layout control (StyleController) and bar manager (MenuManager).
using System.Drawing;
using System.IO;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public enum SvgImageColorizationMode { Default, None, CommonPalette, Full }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum Locations { Default, Left, Top, Right, Bottom }

    public enum FormatType { None, Numeric, DateTime, Custom }

    /// <summary>
    /// Look of an element (editor text, layout item caption): a font and colours that are used
    /// only where the matching Options flag is set.
    /// </summary>
    public class AppearanceObject
    {
        public AppearanceObject()
        {
            Options = new AppearanceOptions();
        }

        public Font Font { get; set; }

        public Color ForeColor { get; set; }

        public Color BackColor { get; set; }

        public AppearanceOptions Options { get; }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }

        public bool UseForeColor { get; set; }

        public bool UseBackColor { get; set; }
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>Implemented by bar managers that editors take as MenuManager.</summary>
    public interface IDXMenuManager
    {
    }

    /// <summary>Implemented by popup menus that a DropDownButton takes as DropDownControl.</summary>
    public interface IDXDropDownControl
    {
        void ShowPopup(System.Drawing.Point screenPoint);
    }
}

namespace DevExpress.Utils.Svg
{
    /// <summary>
    /// An SVG document kept as text; rendered as a blank image of the asked size (there is no SVG
    /// renderer here).
    /// </summary>
    public class SvgImage
    {
        public SvgImage(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                Text = reader.ReadToEnd();
            }
        }

        public string Text { get; }

        public Image Render(Size size)
        {
            return new Bitmap(size.Width > 0 ? size.Width : 16, size.Height > 0 ? size.Height : 16);
        }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>Implemented by the layout control that editors take as StyleController.</summary>
    public interface IStyleController
    {
    }
}
