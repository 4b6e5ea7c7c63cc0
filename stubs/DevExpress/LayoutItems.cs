// Stand-in for DevExpress.XtraLayout (the items): layout items and groups as plain objects that
// keep what the designer sets, place (at their designed rectangles, fitted by the LayoutControl to
// its size), hide or disable the controls they hold, and paint their captions, labels, separators
// and group frames on the LayoutControl. Reads no environment variables.
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraLayout.Utils;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LayoutPadding = DevExpress.XtraLayout.Utils.Padding;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never }

    /// <summary>Space around an item's content, in the order left, right, top, bottom.</summary>
    public struct Padding
    {
        public Padding(int all) : this(all, all, all, all)
        {
        }

        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Right { get; set; }

        public int Top { get; set; }

        public int Bottom { get; set; }
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, Custom }

    public enum TextAlignModeItem { UseParentOptions, AutoSize, CustomSize }

    /// <summary>The image options of a group caption or a label item (kept, not drawn).</summary>
    public class LayoutImageOptions
    {
        public SvgImage SvgImage { get; set; }

        public SvgImageColorizationMode SvgImageColorizationMode { get; set; }

        public Size SvgImageSize { get; set; }

        public DefaultBoolean AllowGlyphSkinning { get; set; } = DefaultBoolean.Default;
    }

    /// <summary>
    /// What every layout item and group shares: where the designer put it (Location within its
    /// group, Size), its caption and whether it is shown.
    /// </summary>
    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        private string text = string.Empty;
        private bool textVisible = true;
        private Size textSize;
        private LayoutVisibility visibility = LayoutVisibility.Always;
        private bool enabled = true;
        private Point location;
        private Size size;
        private Locations textLocation = Locations.Default;

        protected BaseLayoutItem()
        {
            AppearanceItemCaption = new AppearanceObject();
        }

        public string Name { get; set; }

        public string CustomizationFormText { get; set; }

        public bool AllowHotTrack { get; set; } = true;

        /// <summary>The group that holds this item; null for a root group.</summary>
        public LayoutControlGroup Parent { get; internal set; }

        public AppearanceObject AppearanceItemCaption { get; }

        public LayoutPadding Padding { get; set; } = new LayoutPadding(2);

        public LayoutPadding Spacing { get; set; } = new LayoutPadding(0);

        public string Text
        {
            get => text;
            set
            {
                text = value ?? string.Empty;
                Changed();
            }
        }

        public bool TextVisible
        {
            get => textVisible;
            set
            {
                textVisible = value;
                Changed();
            }
        }

        public Size TextSize
        {
            get => textSize;
            set
            {
                textSize = value;
                Changed();
            }
        }

        public Locations TextLocation
        {
            get => textLocation;
            set
            {
                textLocation = value;
                Changed();
            }
        }

        public Point Location
        {
            get => location;
            set
            {
                location = value;
                Changed();
            }
        }

        public Size Size
        {
            get => size;
            set
            {
                size = value;
                Changed();
            }
        }

        /// <summary>
        /// Never hides the item's control and caption (for a group, everything in it); Always shows
        /// them again unless a group around the item is hidden.
        /// </summary>
        public LayoutVisibility Visibility
        {
            get => visibility;
            set
            {
                visibility = value;
                UpdateControlsVisible(true);
                Changed();
            }
        }

        /// <summary>
        /// False disables the item's control (for a group, every control in it); True enables
        /// again the controls that this disabled.
        /// </summary>
        public bool Enabled
        {
            get => enabled;
            set
            {
                enabled = value;
                UpdateControlsEnabled(IsEnabledInLayout);
                Changed();
            }
        }

        /// <summary>True when this item and every group around it have Visibility Always.</summary>
        internal bool IsVisibleInLayout =>
            visibility == LayoutVisibility.Always && (Parent == null || Parent.IsVisibleInLayout);

        internal bool IsEnabledInLayout => enabled && (Parent == null || Parent.IsEnabledInLayout);

        /// <summary>The layout control that shows this item, through its groups.</summary>
        internal virtual LayoutControl OwnerControl => Parent?.OwnerControl;

        /// <summary>
        /// Hides the controls of hidden items. With showVisible set, controls of items that are
        /// visible in the layout are shown again.
        /// </summary>
        internal virtual void UpdateControlsVisible(bool showVisible)
        {
        }

        internal virtual void UpdateControlsEnabled(bool value)
        {
        }

        /// <summary>
        /// Places the item's control (for a group, its items' controls) on the layout control;
        /// origin is the designed client origin of the group that holds it.
        /// </summary>
        internal virtual void Arrange(LayoutControl owner, Point origin)
        {
        }

        /// <summary>Paints the item; origin is the designed client origin of its group.</summary>
        internal virtual void Paint(Graphics g, LayoutControl owner, Point origin)
        {
        }

        /// <summary>The item's designed bounds, in designer units relative to the Root group.</summary>
        internal Rectangle DesignBounds(Point origin)
        {
            return new Rectangle(origin.X + location.X, origin.Y + location.Y, size.Width, size.Height);
        }

        /// <summary>The item's designed bounds less its padding and spacing.</summary>
        internal Rectangle ContentBounds(Point origin)
        {
            Rectangle r = DesignBounds(origin);
            int left = Padding.Left + Spacing.Left;
            int top = Padding.Top + Spacing.Top;
            int right = Padding.Right + Spacing.Right;
            int bottom = Padding.Bottom + Spacing.Bottom;
            return new Rectangle(
                r.X + left,
                r.Y + top,
                Math.Max(0, r.Width - left - right),
                Math.Max(0, r.Height - top - bottom));
        }

        internal Font CaptionFont(LayoutControl owner)
        {
            return AppearanceItemCaption.Options.UseFont && AppearanceItemCaption.Font != null
                ? AppearanceItemCaption.Font
                : owner.Font;
        }

        internal static void DrawText(Graphics g, string value, Font font, Color color, Rectangle bounds)
        {
            using (var brush = new SolidBrush(color))
            using (var format = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip))
            {
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Near;
                g.DrawString(value, font, brush, bounds, format);
            }
        }

        internal void Changed()
        {
            OwnerControl?.ItemChanged();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            UpdateControlsVisible(false);
            Changed();
        }
    }

    /// <summary>An item that holds one control, with a caption beside it.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        private Control control;
        private bool disabledByLayout;

        public Control Control
        {
            get => control;
            set
            {
                control = value;
                disabledByLayout = false;
                UpdateControlsVisible(false);
                if (!IsEnabledInLayout)
                {
                    UpdateControlsEnabled(false);
                }
                Changed();
            }
        }

        public Size MinSize { get; set; }

        public Size MaxSize { get; set; }

        public SizeConstraintsType SizeConstraintsType { get; set; }

        public TextAlignModeItem TextAlignMode { get; set; }

        /// <summary>Gap between the caption and the control.</summary>
        public int TextToControlDistance { get; set; } = 5;

        internal override void UpdateControlsVisible(bool showVisible)
        {
            if (control == null)
            {
                return;
            }
            bool visible = IsVisibleInLayout;
            if (!visible)
            {
                control.Visible = false;
            }
            else if (showVisible)
            {
                control.Visible = true;
            }
        }

        /// <summary>
        /// Disables the control, or enables it again if it was the layout that disabled it (a
        /// control that its own code disabled stays disabled).
        /// </summary>
        internal override void UpdateControlsEnabled(bool value)
        {
            if (control == null)
            {
                return;
            }
            if (!value)
            {
                if (control.Enabled)
                {
                    control.Enabled = false;
                    disabledByLayout = true;
                }
            }
            else if (disabledByLayout)
            {
                control.Enabled = true;
                disabledByLayout = false;
            }
        }

        /// <summary>
        /// Splits the item's designed content into the caption's part (TextSize on the side of
        /// TextLocation) and the control's part (the rest, less TextToControlDistance).
        /// </summary>
        private Rectangle ControlBounds(Point origin, out Rectangle caption)
        {
            Rectangle content = ContentBounds(origin);
            caption = Rectangle.Empty;
            if (!TextVisible || Text.Length == 0)
            {
                return content;
            }
            int width = Math.Min(TextSize.Width, content.Width);
            int height = Math.Min(TextSize.Height, content.Height);
            int dx = Math.Min(content.Width, width + TextToControlDistance);
            int dy = Math.Min(content.Height, height + TextToControlDistance);
            switch (TextLocation)
            {
                case Locations.Top:
                    caption = new Rectangle(content.X, content.Y, content.Width, height);
                    return new Rectangle(content.X, content.Y + dy, content.Width, content.Height - dy);
                case Locations.Bottom:
                    caption = new Rectangle(content.X, content.Bottom - height, content.Width, height);
                    return new Rectangle(content.X, content.Y, content.Width, content.Height - dy);
                case Locations.Right:
                    caption = new Rectangle(content.Right - width, content.Y, width, content.Height);
                    return new Rectangle(content.X, content.Y, content.Width - dx, content.Height);
                default:
                    caption = new Rectangle(content.X, content.Y, width, content.Height);
                    return new Rectangle(content.X + dx, content.Y, content.Width - dx, content.Height);
            }
        }

        internal override void Arrange(LayoutControl owner, Point origin)
        {
            if (control != null && control.Parent == owner)
            {
                control.Bounds = owner.ToClient(ControlBounds(origin, out _));
            }
        }

        internal override void Paint(Graphics g, LayoutControl owner, Point origin)
        {
            if (!IsVisibleInLayout || !TextVisible || Text.Length == 0)
            {
                return;
            }
            ControlBounds(origin, out Rectangle caption);
            Color color = control != null && !control.Enabled ? SystemColors.GrayText : owner.ForeColor;
            DrawText(g, Text, CaptionFont(owner), color, owner.ToClient(caption));
        }
    }

    /// <summary>Blank space in the layout.</summary>
    public class EmptySpaceItem : BaseLayoutItem
    {
    }

    /// <summary>An item that shows its Text as a label.</summary>
    public class SimpleLabelItem : BaseLayoutItem
    {
        public SimpleLabelItem()
        {
            ImageOptions = new LayoutImageOptions();
        }

        public LayoutImageOptions ImageOptions { get; }

        internal override void Paint(Graphics g, LayoutControl owner, Point origin)
        {
            if (!IsVisibleInLayout || !TextVisible || Text.Length == 0)
            {
                return;
            }
            Color color = IsEnabledInLayout ? owner.ForeColor : SystemColors.GrayText;
            DrawText(g, Text, CaptionFont(owner), color, owner.ToClient(ContentBounds(origin)));
        }
    }

    /// <summary>A thin line between items.</summary>
    public class SimpleSeparator : BaseLayoutItem
    {
        public SimpleSeparator()
        {
            Padding = new LayoutPadding(0);
        }

        internal override void Paint(Graphics g, LayoutControl owner, Point origin)
        {
            if (!IsVisibleInLayout)
            {
                return;
            }
            Rectangle r = owner.ToClient(ContentBounds(origin));
            using (var pen = new Pen(SystemColors.ControlDark))
            {
                if (r.Width >= r.Height)
                {
                    int y = r.Top + r.Height / 2;
                    g.DrawLine(pen, r.Left, y, r.Right - 1, y);
                }
                else
                {
                    int x = r.Left + r.Width / 2;
                    g.DrawLine(pen, x, r.Top, x, r.Bottom - 1);
                }
            }
        }
    }

    /// <summary>
    /// A group of items. Item locations are relative to the group's client area: inside the
    /// border and caption when GroupBordersVisible, inside Padding when only
    /// EnableIndentsWithoutBorders is True.
    /// </summary>
    public class LayoutControlGroup : BaseLayoutItem
    {
        private const int CaptionHeight = 22;
        private LayoutControl rootOwner;
        private bool groupBordersVisible = true;

        public LayoutControlGroup()
        {
            Items = new LayoutGroupItemCollection(this);
            CaptionImageOptions = new LayoutImageOptions();
            AppearanceGroup = new AppearanceObject();
            Padding = new LayoutPadding(10);
            Spacing = new LayoutPadding(2);
        }

        public LayoutGroupItemCollection Items { get; }

        public LayoutImageOptions CaptionImageOptions { get; }

        public AppearanceObject AppearanceGroup { get; }

        public DefaultBoolean EnableIndentsWithoutBorders { get; set; } = DefaultBoolean.Default;

        public bool GroupBordersVisible
        {
            get => groupBordersVisible;
            set
            {
                groupBordersVisible = value;
                Changed();
            }
        }

        internal override LayoutControl OwnerControl => Parent != null ? Parent.OwnerControl : rootOwner;

        /// <summary>Set by LayoutControl.Root.</summary>
        internal void SetRootOwner(LayoutControl owner)
        {
            rootOwner = owner;
        }

        internal override void UpdateControlsVisible(bool showVisible)
        {
            foreach (BaseLayoutItem item in Items)
            {
                item.UpdateControlsVisible(showVisible);
            }
        }

        internal override void UpdateControlsEnabled(bool value)
        {
            foreach (BaseLayoutItem item in Items)
            {
                item.UpdateControlsEnabled(value && item.Enabled);
            }
        }

        /// <summary>The designed client origin of this group's items (see the class summary).</summary>
        private Point ClientOrigin(Point origin)
        {
            var client = new Point(origin.X + Location.X, origin.Y + Location.Y);
            if (groupBordersVisible)
            {
                client.Offset(1 + Padding.Left + Spacing.Left, (TextVisible ? CaptionHeight : 1) + Padding.Top + Spacing.Top);
            }
            else if (EnableIndentsWithoutBorders == DefaultBoolean.True)
            {
                client.Offset(Padding.Left, Padding.Top);
            }
            return client;
        }

        internal override void Arrange(LayoutControl owner, Point origin)
        {
            Point client = ClientOrigin(origin);
            foreach (BaseLayoutItem item in Items)
            {
                item.Arrange(owner, client);
            }
        }

        internal override void Paint(Graphics g, LayoutControl owner, Point origin)
        {
            if (!IsVisibleInLayout)
            {
                return;
            }
            Rectangle designed = DesignBounds(origin);
            Rectangle bounds = owner.ToClient(designed);
            if (groupBordersVisible && bounds.Width > 1 && bounds.Height > 1)
            {
                if (TextVisible && Text.Length > 0)
                {
                    int captionHeight = owner.ToClient(new Rectangle(designed.X, designed.Y, designed.Width, CaptionHeight)).Height;
                    using (var brush = new SolidBrush(SystemColors.ControlLight))
                    {
                        g.FillRectangle(brush, bounds.X, bounds.Y, bounds.Width, captionHeight);
                    }
                    Font font = AppearanceGroup.Options.UseFont && AppearanceGroup.Font != null
                        ? AppearanceGroup.Font
                        : owner.Font;
                    var captionBounds = new Rectangle(bounds.X + 6, bounds.Y, bounds.Width - 12, captionHeight);
                    DrawText(g, Text, font, IsEnabledInLayout ? owner.ForeColor : SystemColors.GrayText, captionBounds);
                }
                using (var pen = new Pen(SystemColors.ControlDark))
                {
                    g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                }
            }
            Point client = ClientOrigin(origin);
            foreach (BaseLayoutItem item in Items)
            {
                item.Paint(g, owner, client);
            }
        }
    }

    /// <summary>The items of a group; adding one makes the group its Parent.</summary>
    public class LayoutGroupItemCollection : Collection<BaseLayoutItem>
    {
        private readonly LayoutControlGroup group;

        internal LayoutGroupItemCollection(LayoutControlGroup group)
        {
            this.group = group;
        }

        public void AddRange(BaseLayoutItem[] items)
        {
            foreach (BaseLayoutItem item in items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            if (item == null)
            {
                return;
            }
            base.InsertItem(index, item);
            Attach(item);
        }

        protected override void SetItem(int index, BaseLayoutItem item)
        {
            Detach(this[index]);
            base.SetItem(index, item);
            if (item != null)
            {
                Attach(item);
            }
        }

        protected override void RemoveItem(int index)
        {
            BaseLayoutItem item = this[index];
            base.RemoveItem(index);
            Detach(item);
        }

        protected override void ClearItems()
        {
            foreach (BaseLayoutItem item in this)
            {
                Detach(item);
            }
            base.ClearItems();
        }

        private void Attach(BaseLayoutItem item)
        {
            item.Parent = group;
            item.UpdateControlsVisible(false);
            if (!item.IsEnabledInLayout)
            {
                item.UpdateControlsEnabled(false);
            }
            group.Changed();
        }

        private void Detach(BaseLayoutItem item)
        {
            if (item != null && item.Parent == group)
            {
                item.Parent = null;
            }
            group.Changed();
        }
    }
}
