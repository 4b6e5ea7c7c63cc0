// Stand-in for DevExpress.XtraSplashScreen and DevExpress.XtraWaitForm: SplashScreenManager shows
// one wait form at a time on the calling thread (painted at once, so it shows while that thread
// then blocks) and closes it again; WaitForm is the base of such forms and ProgressPanel shows a
// caption and a description. Reads no environment variables.
using DevExpress.XtraWaitForm;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWaitForm
{
    /// <summary>Base of wait forms: a borderless top-most form in the middle of the screen.</summary>
    public class WaitForm : Form
    {
        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
        }

        /// <summary>Shows a new caption; forms override it to update what they show.</summary>
        public virtual void SetCaption(string caption)
        {
        }

        /// <summary>Shows a new description; forms override it to update what they show.</summary>
        public virtual void SetDescription(string description)
        {
        }
    }

    /// <summary>A panel with a bold caption over a description, each in a label.</summary>
    public class ProgressPanel : Panel
    {
        private readonly Label captionLabel;
        private readonly Label descriptionLabel;

        public ProgressPanel()
        {
            descriptionLabel = new Label
            {
                Name = "descriptionLabel",
                Dock = DockStyle.Top,
                Height = 20,
                TextAlign = ContentAlignment.MiddleLeft
            };
            captionLabel = new Label
            {
                Name = "captionLabel",
                Dock = DockStyle.Top,
                Height = 24,
                TextAlign = ContentAlignment.BottomLeft
            };
            captionLabel.Font = new Font(captionLabel.Font, FontStyle.Bold);
            // The control added last docks first, so the caption sits above the description.
            Controls.Add(descriptionLabel);
            Controls.Add(captionLabel);
        }

        public string Caption
        {
            get => captionLabel.Text;
            set => captionLabel.Text = value;
        }

        public string Description
        {
            get => descriptionLabel.Text;
            set => descriptionLabel.Text = value;
        }
    }
}

namespace DevExpress.XtraSplashScreen
{
    /// <summary>
    /// ShowForm opens a wait form and makes its manager the Default until CloseForm closes it.
    /// The designer's instance (with a parent control and a wait form type) only keeps its
    /// settings.
    /// </summary>
    public class SplashScreenManager : Component
    {
        private static SplashScreenManager current;
        private Form form;

        private SplashScreenManager()
        {
        }

        public SplashScreenManager(Control parentControl, Type waitFormType, bool useFadeIn, bool useFadeOut, Type parentType)
        {
        }

        /// <summary>Kept only: forms close at once.</summary>
        public int ClosingDelay { get; set; }

        /// <summary>The manager of the form that ShowForm showed, or null when none is shown.</summary>
        public static SplashScreenManager Default => current;

        /// <summary>Creates a form of the given type, shows it and paints it at once.</summary>
        public static void ShowForm(Type formType)
        {
            if (formType == null)
            {
                throw new ArgumentNullException(nameof(formType));
            }
            if (!typeof(Form).IsAssignableFrom(formType))
            {
                throw new ArgumentException("Not a form type: " + formType, nameof(formType));
            }
            CloseForm(false);
            var manager = new SplashScreenManager { form = (Form)Activator.CreateInstance(formType) };
            current = manager;
            manager.form.Show();
            manager.form.Refresh();
        }

        /// <summary>Closes the shown form; does nothing when none is shown.</summary>
        public static void CloseForm(bool throwExceptionIfAlreadyClosed)
        {
            SplashScreenManager manager = current;
            if (manager == null)
            {
                return;
            }
            current = null;
            manager.Run(() =>
            {
                manager.form.Close();
                manager.form.Dispose();
            });
            manager.Dispose();
        }

        /// <summary>Passes the caption to the shown wait form's SetCaption.</summary>
        public void SetWaitFormCaption(string caption)
        {
            Run(() => (form as WaitForm)?.SetCaption(caption));
        }

        /// <summary>Passes the description to the shown wait form's SetDescription.</summary>
        public void SetWaitFormDescription(string description)
        {
            Run(() => (form as WaitForm)?.SetDescription(description));
        }

        /// <summary>Runs an action on the form's thread and repaints the form.</summary>
        private void Run(Action action)
        {
            if (form == null || form.IsDisposed)
            {
                return;
            }
            Action work = () =>
            {
                action();
                if (!form.IsDisposed)
                {
                    form.Refresh();
                }
            };
            if (form.InvokeRequired)
            {
                form.Invoke(work);
            }
            else
            {
                work();
            }
        }
    }
}
