// Stand-in for DevExpress.XtraLayout.LayoutControl: a panel that leaves each control where the
// designer put it, paints the captions and group frames of its Root group's items, and hides the
// controls of hidden items (see LayoutItems.cs). Reads no environment variables.
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    /// <summary>Options of the design-time customization form (kept only).</summary>
    public class LayoutCustomizationFormOptions
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class LayoutControl : Panel, ISupportInitialize, IStyleController
    {
        private LayoutControlGroup root;
        private int updateCount;
        private SizeF scale = new SizeF(1f, 1f);

        public LayoutControl()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
            OptionsCustomizationForm = new LayoutCustomizationFormOptions();
        }

        public LayoutCustomizationFormOptions OptionsCustomizationForm { get; }

        /// <summary>The top group; its items (and theirs) are what this control shows.</summary>
        public LayoutControlGroup Root
        {
            get => root;
            set
            {
                if (root != null)
                {
                    root.SetRootOwner(null);
                }
                root = value;
                if (root != null)
                {
                    root.SetRootOwner(this);
                    root.UpdateControlsVisible(false);
                }
                Invalidate();
            }
        }

        /// <summary>Holds repainting until the matching EndUpdate.</summary>
        public void BeginUpdate()
        {
            updateCount++;
            SuspendLayout();
        }

        public void EndUpdate()
        {
            if (updateCount > 0)
            {
                updateCount--;
                ResumeLayout();
            }
            if (updateCount == 0)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Item locations and sizes are in designer units; when the form scales its controls (to
        /// its font), they are scaled by the same factor for painting.
        /// </summary>
        internal int ScaleX(int value)
        {
            return (int)Math.Round(value * scale.Width);
        }

        internal int ScaleY(int value)
        {
            return (int)Math.Round(value * scale.Height);
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            scale = new SizeF(scale.Width * factor.Width, scale.Height * factor.Height);
        }

        /// <summary>Called by items when something that shows has changed.</summary>
        internal void ItemChanged()
        {
            if (updateCount == 0)
            {
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            root?.Paint(e.Graphics, this, Point.Empty);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            root?.UpdateControlsVisible(false);
            Invalidate();
        }
    }
}
