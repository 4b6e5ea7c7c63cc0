// Stand-in for DevExpress XtraEditors buttons: SimpleButton over a Windows Forms Button with
// ImageOptions (an SVG image is shown at SvgImageSize where ImageOptions.Location puts it), and
// DropDownButton, which shows its DropDownControl under itself from its arrow. Reads no
// environment variables.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Svg;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation
    {
        Default,
        TopCenter,
        TopLeft,
        TopRight,
        MiddleCenter,
        MiddleLeft,
        MiddleRight,
        BottomCenter,
        BottomLeft,
        BottomRight,
    }

    public enum ImageAlignToText
    {
        None,
        LeftTop,
        LeftCenter,
        LeftBottom,
        RightTop,
        RightCenter,
        RightBottom,
        TopLeft,
        TopCenter,
        TopRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
    }

    public enum DropDownArrowStyle
    {
        Default,
        Show,
        SplitButton,
        Hide,
    }

    /// <summary>The image of a button: an SVG image drawn at SvgImageSize.</summary>
    public class SimpleButtonImageOptions
    {
        private readonly SimpleButton owner;
        private SvgImage svgImage;
        private Size svgImageSize;
        private ImageLocation location;
        private ImageAlignToText imageToTextAlignment;

        internal SimpleButtonImageOptions(SimpleButton owner)
        {
            this.owner = owner;
        }

        public SvgImage SvgImage
        {
            get => svgImage;
            set
            {
                svgImage = value;
                owner.ApplyImageOptions();
            }
        }

        /// <summary>The size the SVG image is drawn at; empty means 16x16.</summary>
        public Size SvgImageSize
        {
            get => svgImageSize;
            set
            {
                svgImageSize = value;
                owner.ApplyImageOptions();
            }
        }

        /// <summary>
        /// This stub only stores SvgImageSize's companion SvgImageColorizationMode, and the render
        /// ignores it. DevExpress uses it to tint the SVG with skin colors.
        /// </summary>
        public SvgImageColorizationMode SvgImageColorizationMode { get; set; }

        /// <summary>
        /// This stub only stores AllowGlyphSkinning, and the button never reads it. In DevExpress,
        /// a true value paints the glyph in the skin's foreground color.
        /// </summary>
        public DefaultBoolean AllowGlyphSkinning { get; set; } = DefaultBoolean.Default;

        /// <summary>Where the image sits in the button.</summary>
        public ImageLocation Location
        {
            get => location;
            set
            {
                location = value;
                owner.ApplyImageOptions();
            }
        }

        /// <summary>Where the image sits next to the text (used when Location is Default).</summary>
        public ImageAlignToText ImageToTextAlignment
        {
            get => imageToTextAlignment;
            set
            {
                imageToTextAlignment = value;
                owner.ApplyImageOptions();
            }
        }

    }

    /// <summary>A push button with ImageOptions.</summary>
    public class SimpleButton : Button
    {
        private Image renderedSvg;

        public SimpleButton()
        {
            ImageOptions = new SimpleButtonImageOptions(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SimpleButtonImageOptions ImageOptions { get; }

        /// <summary>
        /// This stub only stores StyleController and never applies it. DevExpress takes the
        /// control's appearance and border settings from the controller.
        /// </summary>
        [DefaultValue(null)]
        public IStyleController StyleController { get; set; }

        protected override Size DefaultSize => new Size(75, 23);

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            ApplyImageOptions();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                renderedSvg?.Dispose();
                renderedSvg = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>Puts the options' image on the button where Location / ImageToTextAlignment say.</summary>
        internal void ApplyImageOptions()
        {
            if (ImageOptions == null)
            {
                return;
            }
            Image shown = null;
            if (ImageOptions.SvgImage != null)
            {
                renderedSvg?.Dispose();
                var size = ImageOptions.SvgImageSize.IsEmpty ? new Size(16, 16) : ImageOptions.SvgImageSize;
                renderedSvg = ImageOptions.SvgImage.Render(size);
                shown = renderedSvg;
            }
            Image = shown;
            switch (ImageOptions.Location)
            {
                case ImageLocation.TopCenter:
                case ImageLocation.TopLeft:
                case ImageLocation.TopRight:
                    SetImagePlace(Align(ImageOptions.Location), TextImageRelation.ImageAboveText);
                    break;
                case ImageLocation.BottomCenter:
                case ImageLocation.BottomLeft:
                case ImageLocation.BottomRight:
                    SetImagePlace(Align(ImageOptions.Location), TextImageRelation.TextAboveImage);
                    break;
                case ImageLocation.MiddleRight:
                    SetImagePlace(ContentAlignment.MiddleRight, TextImageRelation.TextBeforeImage);
                    break;
                case ImageLocation.MiddleLeft:
                    SetImagePlace(ContentAlignment.MiddleLeft, TextImageRelation.ImageBeforeText);
                    break;
                case ImageLocation.MiddleCenter:
                    SetImagePlace(ContentAlignment.MiddleCenter, TextImageRelation.Overlay);
                    break;
                default:
                    SetImagePlace(ContentAlignment.MiddleCenter, Relation(ImageOptions.ImageToTextAlignment));
                    break;
            }
        }

        private void SetImagePlace(ContentAlignment imageAlign, TextImageRelation relation)
        {
            ImageAlign = imageAlign;
            TextImageRelation = relation;
        }

        private static ContentAlignment Align(ImageLocation location)
        {
            switch (location)
            {
                case ImageLocation.TopLeft:
                    return ContentAlignment.TopLeft;
                case ImageLocation.TopRight:
                    return ContentAlignment.TopRight;
                case ImageLocation.BottomLeft:
                    return ContentAlignment.BottomLeft;
                case ImageLocation.BottomRight:
                    return ContentAlignment.BottomRight;
                case ImageLocation.BottomCenter:
                    return ContentAlignment.BottomCenter;
                default:
                    return ContentAlignment.TopCenter;
            }
        }

        private static TextImageRelation Relation(ImageAlignToText alignment)
        {
            switch (alignment)
            {
                case ImageAlignToText.RightTop:
                case ImageAlignToText.RightCenter:
                case ImageAlignToText.RightBottom:
                    return TextImageRelation.TextBeforeImage;
                case ImageAlignToText.TopLeft:
                case ImageAlignToText.TopCenter:
                case ImageAlignToText.TopRight:
                    return TextImageRelation.ImageAboveText;
                case ImageAlignToText.BottomLeft:
                case ImageAlignToText.BottomCenter:
                case ImageAlignToText.BottomRight:
                    return TextImageRelation.TextAboveImage;
                default:
                    return TextImageRelation.ImageBeforeText;
            }
        }
    }

    /// <summary>
    /// A button with a drop-down arrow. Clicking the arrow (the whole button when
    /// DropDownArrowStyle is Show) shows DropDownControl under the button; elsewhere it clicks.
    /// </summary>
    public class DropDownButton : SimpleButton
    {
        private const int ArrowWidth = 16;
        private DropDownArrowStyle dropDownArrowStyle;
        private Point? lastMouseUp;

        public DropDownButton()
        {
            Padding = new Padding(0, 0, ArrowWidth, 0);
        }

        [DefaultValue(null)]
        public IDXDropDownControl DropDownControl { get; set; }

        public DropDownArrowStyle DropDownArrowStyle
        {
            get => dropDownArrowStyle;
            set
            {
                dropDownArrowStyle = value;
                Padding = new Padding(0, 0, value == DropDownArrowStyle.Hide ? 0 : ArrowWidth, 0);
                Invalidate();
            }
        }

        /// <summary>Shows DropDownControl under the button.</summary>
        private void ShowDropDown()
        {
            DropDownControl?.ShowPopup(PointToScreen(new Point(0, Height)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (dropDownArrowStyle == DropDownArrowStyle.Hide)
            {
                return;
            }
            var arrow = ArrowBounds;
            if (dropDownArrowStyle != DropDownArrowStyle.Show)
            {
                using (var pen = new Pen(SystemColors.ControlDark))
                {
                    e.Graphics.DrawLine(pen, arrow.Left, 4, arrow.Left, Height - 5);
                }
            }
            DropDownArrowButton.DrawArrow(e.Graphics, arrow, Enabled);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // Remembered for OnClick, which does not carry the position.
            lastMouseUp = mevent.Location;
            base.OnMouseUp(mevent);
        }

        protected override void OnClick(System.EventArgs e)
        {
            var fromMouse = lastMouseUp.HasValue;
            var onArrow = fromMouse && ArrowBounds.Contains(lastMouseUp.Value);
            lastMouseUp = null;
            var showsDropDown = dropDownArrowStyle == DropDownArrowStyle.Show || (onArrow && dropDownArrowStyle != DropDownArrowStyle.Hide);
            if (showsDropDown && DropDownControl != null)
            {
                ShowDropDown();
                return;
            }
            base.OnClick(e);
        }

        private Rectangle ArrowBounds => new Rectangle(Width - ArrowWidth - 2, 0, ArrowWidth, Height);
    }
}
