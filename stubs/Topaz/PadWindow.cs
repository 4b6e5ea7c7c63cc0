// Stand-in for the Topaz signature pad's hardware: the window that shows the pad's LCD while the
// tablet is on. Its client area is the LCD at one screen pixel per LCD pixel; the left mouse button
// is the pen. Reads no environment variables.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Topaz
{
    internal sealed class PadWindow : Form
    {
        public const string Title = "Signature Pad (stand-in)";

        private readonly SigPlusNET pad;

        public PadWindow(SigPlusNET pad)
        {
            this.pad = pad;
            Text = Title;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(20, 20);
            ClientSize = pad.LcdSize;
            BackColor = Color.White;
            Cursor = Cursors.Cross;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            pad.PaintLcd(e.Graphics);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                pad.PenDown(e.Location);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if ((e.Button & MouseButtons.Left) != 0)
            {
                pad.PenMove(e.Location);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                pad.PenLift(e.Location);
            }
        }

        // The pad is a device of its own: a modal dialog of the application must not disable it.
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (!Enabled && IsHandleCreated && !IsDisposed)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (!IsDisposed)
                    {
                        Enabled = true;
                    }
                }));
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            pad.WindowClosed(this);
            base.OnFormClosed(e);
        }
    }
}
