// Stand-in for DevExpress.XtraLayout.LayoutControl: a panel that fits the designed layout of its
// Root group to its client size (each item's designed rectangle stretched per axis by client size
// / Root's designed size), places each item's control there, paints the captions and group
// frames, and hides the controls of hidden items (see LayoutItems.cs). Reads no environment
// variables.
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
        private bool arranging;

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
                PerformLayout();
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
        /// Maps a rectangle in designer units (relative to the Root group) to client coordinates:
        /// the designed layout is stretched per axis to the client size. Edges are mapped, so
        /// items that touch in the design touch here.
        /// </summary>
        internal Rectangle ToClient(Rectangle designed)
        {
            Size design = root?.Size ?? Size.Empty;
            float fx = design.Width > 0 ? ClientSize.Width / (float)design.Width : 1f;
            float fy = design.Height > 0 ? ClientSize.Height / (float)design.Height : 1f;
            int left = (int)Math.Round(designed.Left * fx);
            int top = (int)Math.Round(designed.Top * fy);
            int right = (int)Math.Round(designed.Right * fx);
            int bottom = (int)Math.Round(designed.Bottom * fy);
            return Rectangle.FromLTRB(left, top, Math.Max(left, right), Math.Max(top, bottom));
        }

        /// <summary>
        /// Places the items' controls, always from the designed values (so nested layout controls
        /// and the form's scaling do not add up).
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (root == null || arranging)
            {
                return;
            }
            arranging = true;
            try
            {
                root.Arrange(this, Point.Empty);
            }
            finally
            {
                arranging = false;
            }
            Invalidate();
        }

        /// <summary>Called by items when something that shows has changed.</summary>
        internal void ItemChanged()
        {
            if (updateCount == 0)
            {
                PerformLayout();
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
            PerformLayout();
        }
    }
}
