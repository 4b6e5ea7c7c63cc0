// Stand-in for DevExpress.XtraBars.FluentDesignSystem: a plain Form with a title bar control
// docked at its top (the form's text and its title bar items, which raise ItemClick when clicked)
// and a container panel for the content. Reads no environment variables.
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors.Repository;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.FluentDesignSystem
{
    /// <summary>The bar manager of a fluent design form.</summary>
    public class FluentFormDefaultManager : BarManager
    {
        public FluentFormDefaultManager()
        {
        }

        public FluentFormDefaultManager(IContainer container) : base(container)
        {
        }
    }

    /// <summary>The panel that holds a fluent design form's content.</summary>
    public class FluentDesignFormContainer : Panel
    {
    }

    /// <summary>The form icon options (kept; there is no SVG renderer for an icon).</summary>
    public class FluentDesignFormIconOptions
    {
        public SvgImage SvgImage { get; set; }

        public DefaultBoolean ColorizeInactiveIcon { get; set; } = DefaultBoolean.Default;

        public SvgImageColorizationMode SvgImageColorizationMode { get; set; }
    }

    public class FluentDesignForm : Form
    {
        private FluentDesignFormControl fluentDesignFormControl;

        public FluentDesignForm()
        {
            IconOptions = new FluentDesignFormIconOptions();
        }

        public FluentDesignFormIconOptions IconOptions { get; }

        /// <summary>The content panel.</summary>
        public FluentDesignFormContainer ControlContainer { get; set; }

        /// <summary>The title bar; it is docked at the top of the form.</summary>
        public FluentDesignFormControl FluentDesignFormControl
        {
            get => fluentDesignFormControl;
            set
            {
                fluentDesignFormControl = value;
                if (value != null)
                {
                    value.Dock = DockStyle.Top;
                }
            }
        }
    }

    /// <summary>
    /// The title bar of a fluent design form: paints the form's text on the left and the captions
    /// of TitleItemLinks on the right; a click on a caption raises that item's ItemClick.
    /// </summary>
    public class FluentDesignFormControl : Control, ISupportInitialize
    {
        private const int LinkMargin = 8;
        private FluentDesignForm form;

        public FluentDesignFormControl()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.ActiveCaption;
            ForeColor = SystemColors.ActiveCaptionText;
            Height = 31;
        }

        public FluentDesignForm FluentDesignForm
        {
            get => form;
            set
            {
                if (form != null)
                {
                    form.TextChanged -= FormTextChanged;
                }
                form = value;
                if (form != null)
                {
                    form.TextChanged += FormTextChanged;
                }
                Invalidate();
            }
        }

        public FluentFormDefaultManager Manager { get; set; }

        public BarCollection<BarItem> Items { get; } = new BarCollection<BarItem>();

        public BarCollection<RepositoryItem> RepositoryItems { get; } = new BarCollection<RepositoryItem>();

        /// <summary>The items shown in the title bar.</summary>
        public BarCollection<BarItem> TitleItemLinks { get; } = new BarCollection<BarItem>();

        private void FormTextChanged(object sender, System.EventArgs e)
        {
            Invalidate();
        }

        /// <summary>Where each title item's caption goes, right to left from the right edge.</summary>
        private List<KeyValuePair<BarItem, Rectangle>> LinkBounds()
        {
            var result = new List<KeyValuePair<BarItem, Rectangle>>();
            int right = ClientSize.Width - LinkMargin;
            for (int i = TitleItemLinks.Count - 1; i >= 0; i--)
            {
                BarItem item = TitleItemLinks[i];
                if (item == null)
                {
                    continue;
                }
                int width = TextRenderer.MeasureText(item.Caption, Font).Width + LinkMargin;
                var bounds = new Rectangle(right - width, 0, width, ClientSize.Height);
                result.Add(new KeyValuePair<BarItem, Rectangle>(item, bounds));
                right = bounds.Left - LinkMargin;
            }
            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix;
            int textRight = ClientSize.Width - LinkMargin;
            foreach (KeyValuePair<BarItem, Rectangle> link in LinkBounds())
            {
                TextRenderer.DrawText(e.Graphics, link.Key.Caption, Font, link.Value, ForeColor, flags | TextFormatFlags.HorizontalCenter);
                textRight = System.Math.Min(textRight, link.Value.Left - LinkMargin);
            }
            if (form != null && textRight > LinkMargin)
            {
                var textBounds = new Rectangle(LinkMargin, 0, textRight - LinkMargin, ClientSize.Height);
                TextRenderer.DrawText(e.Graphics, form.Text, Font, textBounds, ForeColor, flags | TextFormatFlags.EndEllipsis);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            foreach (KeyValuePair<BarItem, Rectangle> link in LinkBounds())
            {
                if (link.Value.Contains(e.Location))
                {
                    link.Key.PerformClick();
                    return;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && form != null)
            {
                form.TextChanged -= FormTextChanged;
            }
            base.Dispose(disposing);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
