// Stand-in for DevExpress XtraEditors forms and dialogs (XtraForm, XtraUserControl,
// XtraMessageBox over MessageBox, XtraOpenFileDialog over OpenFileDialog) and for the small
// DevExpress.Skins, DevExpress.LookAndFeel and DevExpress.Data parts the editors' callers use.
// Plain Windows Forms, no skins. Reads no environment variables.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Svg;

namespace DevExpress.XtraEditors
{
    public enum FormBorderEffect
    {
        Default,
        None,
        Shadow,
        Glow,
    }

    /// <summary>The form's icon settings (stored; the form keeps its Windows Forms Icon).</summary>
    public class FormIconOptions
    {
        public SvgImage SvgImage { get; set; }

        public SvgImageColorizationMode SvgImageColorizationMode { get; set; }

        public DefaultBoolean ColorizeInactiveIcon { get; set; } = DefaultBoolean.Default;
    }

    /// <summary>A plain Windows Forms form.</summary>
    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new FormIconOptions();
        }

        /// <summary>The effect around the border (stored; the window manager draws the border).</summary>
        [DefaultValue(FormBorderEffect.Default)]
        public FormBorderEffect FormBorderEffect { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FormIconOptions IconOptions { get; }
    }

    /// <summary>A plain Windows Forms user control.</summary>
    public class XtraUserControl : UserControl
    {
    }

    /// <summary>Message boxes, shown with the Windows Forms MessageBox.</summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    /// <summary>A file open dialog, shown with the Windows Forms OpenFileDialog.</summary>
    public class XtraOpenFileDialog : Component
    {
        private readonly OpenFileDialog dialog = new OpenFileDialog();

        public string Filter
        {
            get => dialog.Filter;
            set => dialog.Filter = value;
        }

        public int FilterIndex
        {
            get => dialog.FilterIndex;
            set => dialog.FilterIndex = value;
        }

        public string InitialDirectory
        {
            get => dialog.InitialDirectory;
            set => dialog.InitialDirectory = value;
        }

        public bool Multiselect
        {
            get => dialog.Multiselect;
            set => dialog.Multiselect = value;
        }

        public string FileName
        {
            get => dialog.FileName;
            set => dialog.FileName = value;
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            return dialog.ShowDialog(owner);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                dialog.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>The kinds of editor error (kept for callers that import this namespace).</summary>
    public enum ErrorType
    {
        None,
        Default,
        Information,
        Warning,
        Critical,
    }
}

namespace DevExpress.Skins
{
    /// <summary>Something that names the skin in use.</summary>
    public interface ISkinProvider
    {
        string SkinName { get; }
    }

    /// <summary>The common colours of the (single, plain) skin.</summary>
    public static class CommonColors
    {
        public static Color GetWarningColor(ISkinProvider provider)
        {
            return Color.DarkOrange;
        }

    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>The application's look and feel: plain Windows Forms, one skin.</summary>
    public class UserLookAndFeel : Skins.ISkinProvider
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        /// <summary>The look and feel in effect (this one).</summary>
        public UserLookAndFeel ActiveLookAndFeel => this;

        public string SkinName { get; set; } = "Plain";
    }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending,
    }
}

namespace DevExpress.Data.Mask
{
    /// <summary>Names the date-time mask kind in an editor's MaskSettings.</summary>
    public class DateTimeMaskManager
    {
    }
}
