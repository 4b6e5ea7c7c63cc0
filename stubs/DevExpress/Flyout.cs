// Stand-in for the flyout dialog of DevExpress.XtraBars.Docking2010: FlyoutDialog.Show opens a
// modal message box style window with the action's caption and description and one button per
// command, and returns the chosen command's result. Reads no environment variables.
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.WindowsUI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking2010.Views.WindowsUI
{
    /// <summary>What a flyout dialog shows: a caption, a description and its commands.</summary>
    public class FlyoutAction
    {
        public string Caption { get; set; }

        public string Description { get; set; }

        public List<FlyoutCommand> Commands { get; } = new List<FlyoutCommand>();
    }

    /// <summary>A button of a flyout dialog and the result it gives.</summary>
    public class FlyoutCommand
    {
        public string Text { get; set; }

        public DialogResult Result { get; set; }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    public enum FlyoutStyle { Popup, MessageBox }
}

namespace DevExpress.XtraBars.Docking2010.Customization
{
    public class FlyoutProperties
    {
        public FlyoutStyle Style { get; set; } = FlyoutStyle.Popup;
    }

    public static class FlyoutDialog
    {
        /// <summary>
        /// Shows the action modally over the owner (or the screen's centre without one) and returns
        /// the result of the command clicked; Cancel when the window is closed otherwise.
        /// </summary>
        public static DialogResult Show(Form owner, FlyoutAction action, FlyoutProperties properties)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            using (var form = new FlyoutForm(action))
            {
                return owner != null ? form.ShowDialog(owner) : form.ShowDialog();
            }
        }
    }
}

namespace DevExpress.XtraBars.Docking2010
{
    /// <summary>The window of a flyout dialog: the caption as its title and in bold, the
    /// description in a label and a row of command buttons at the bottom right.</summary>
    public class FlyoutForm : Form
    {
        private const int FormWidth = 360;
        private const int Gap = 12;

        public FlyoutForm(FlyoutAction action)
        {
            Text = action.Caption ?? string.Empty;
            Name = "FlyoutForm";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.CenterParent;
            int textWidth = FormWidth - 2 * Gap;

            var captionLabel = new Label
            {
                Name = "captionLabel",
                Text = action.Caption ?? string.Empty
            };
            captionLabel.Font = new Font(captionLabel.Font.FontFamily, captionLabel.Font.Size * 1.4f, FontStyle.Bold);
            captionLabel.Bounds = new Rectangle(new Point(Gap, Gap), TextBlockSize(captionLabel, textWidth));
            Controls.Add(captionLabel);

            var descriptionLabel = new Label
            {
                Name = "descriptionLabel",
                Text = action.Description ?? string.Empty
            };
            descriptionLabel.Bounds = new Rectangle(new Point(Gap, captionLabel.Bottom + Gap), TextBlockSize(descriptionLabel, textWidth));
            Controls.Add(descriptionLabel);

            int buttonTop = descriptionLabel.Bottom + 2 * Gap;
            int right = FormWidth - Gap;
            Button first = null;
            for (int i = action.Commands.Count - 1; i >= 0; i--)
            {
                FlyoutCommand command = action.Commands[i];
                var button = new Button
                {
                    Name = "commandButton" + i,
                    Text = command.Text ?? string.Empty,
                    Size = new Size(88, 28)
                };
                button.Click += (sender, e) =>
                {
                    DialogResult = command.Result;
                    Close();
                };
                button.Location = new Point(right - button.Width, buttonTop);
                right = button.Left - Gap / 2;
                Controls.Add(button);
                first = button;
            }
            if (first != null)
            {
                AcceptButton = first;
            }
            ClientSize = new Size(FormWidth, buttonTop + (first != null ? 28 : 0) + Gap);
        }

        /// <summary>The size a label needs to show its text wrapped to the given width.</summary>
        private static Size TextBlockSize(Label label, int width)
        {
            Size size = TextRenderer.MeasureText(label.Text, label.Font, new Size(width, 0), TextFormatFlags.WordBreak);
            return new Size(width, Math.Max(size.Height, label.Font.Height) + 4);
        }
    }
}
