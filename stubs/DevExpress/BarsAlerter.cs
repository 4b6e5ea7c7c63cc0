// Stand-in for DevExpress.XtraBars.Alerter: AlertControl.Show opens a small top-most window near
// the bottom-right corner of the screen, titled with the alert's caption, with its image and its
// text in a label, that closes itself after AutoFormDelay milliseconds. Reads no environment
// variables.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Alerter
{
    public enum AlertFormShowingEffect { FadeIn, MoveHorizontal }

    public class AlertInfo
    {
        public AlertInfo(string caption, string text) : this(caption, text, null)
        {
        }

        public AlertInfo(string caption, string text, Image image)
        {
            Caption = caption;
            Text = text;
            Image = image;
        }

        public string Caption { get; set; }

        public string Text { get; set; }

        public Image Image { get; set; }
    }

    public class AlertControl : Component
    {
        private const int FormWidth = 320;
        private const int Margin = 10;
        private const int ImageSize = 48;
        private readonly List<Form> openForms = new List<Form>();

        public AlertControl()
        {
        }

        public AlertControl(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>How long an alert window stays open, in milliseconds.</summary>
        public int AutoFormDelay { get; set; } = 7000;

        /// <summary>When true the window is as tall as its text needs.</summary>
        public bool AutoHeight { get; set; }

        /// <summary>Most alert windows open at once; the oldest closes to make room. 0: no limit.</summary>
        public int FormMaxCount { get; set; }

        /// <summary>Kept only: the window appears in place.</summary>
        public AlertFormShowingEffect FormShowingEffect { get; set; }

        /// <summary>Whether the window has a close box.</summary>
        public bool ShowCloseButton { get; set; } = true;

        /// <summary>Kept only: there is no pin button.</summary>
        public bool ShowPinButton { get; set; } = true;

        /// <summary>Opens an alert window for info. The owner is not made the window's owner,
        /// so an alert also shows while the owner is hidden.</summary>
        public void Show(Form owner, AlertInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }
            while (FormMaxCount > 0 && openForms.Count >= FormMaxCount)
            {
                openForms[0].Close();
            }

            var form = new AlertForm
            {
                Text = info.Caption ?? string.Empty,
                Name = "AlertForm",
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ControlBox = ShowCloseButton,
                MaximizeBox = false,
                MinimizeBox = false,
                ShowInTaskbar = false,
                TopMost = true,
                StartPosition = FormStartPosition.Manual
            };

            int textLeft = Margin;
            if (info.Image != null)
            {
                form.Controls.Add(new PictureBox
                {
                    Name = "imagePictureBox",
                    Image = info.Image,
                    SizeMode = PictureBoxSizeMode.Zoom,
                    Bounds = new Rectangle(Margin, Margin, ImageSize, ImageSize)
                });
                textLeft += ImageSize + Margin;
            }
            int textWidth = FormWidth - textLeft - Margin;
            var label = new Label
            {
                Name = "textLabel",
                Text = info.Text ?? string.Empty,
                Location = new Point(textLeft, Margin)
            };
            int textHeight = AutoHeight
                ? TextRenderer.MeasureText(label.Text, label.Font, new Size(textWidth, 0), TextFormatFlags.WordBreak).Height + 4
                : 3 * label.Font.Height;
            label.Size = new Size(textWidth, textHeight);
            form.Controls.Add(label);
            form.ClientSize = new Size(FormWidth, Math.Max(ImageSize, textHeight) + 2 * Margin);

            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            int bottom = area.Bottom - Margin;
            foreach (Form open in openForms)
            {
                bottom = Math.Min(bottom, open.Top - Margin);
            }
            form.Location = new Point(area.Right - form.Width - Margin, Math.Max(area.Top, bottom - form.Height));

            var timer = new Timer { Interval = Math.Max(1, AutoFormDelay) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                form.Close();
            };
            form.FormClosed += (sender, e) =>
            {
                timer.Dispose();
                openForms.Remove(form);
            };
            openForms.Add(form);
            form.Show();
            timer.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Form form in openForms.ToArray())
                {
                    form.Close();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>An alert window: shown without taking the focus.</summary>
        private class AlertForm : Form
        {
            protected override bool ShowWithoutActivation => true;
        }
    }
}
