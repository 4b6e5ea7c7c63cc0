using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solrenia.Core.RDPClient.Helpers
{
    /// <summary>
    /// Stops a control from repainting while it is changed, then repaints it once.
    /// </summary>
    public static class DrawingControl
    {
        private const int WM_SETREDRAW = 11;
        // Only Windows has user32; Mono elsewhere maps it to a library that prints each call on
        // standard output (where the host prints the replies) and does nothing.
        private static bool hasUser32 = Environment.OSVersion.Platform == PlatformID.Win32NT;

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int msg, bool wParam, int lParam);

        public static void SuspendDrawing(Control parent)
        {
            SetRedraw(parent, false);
        }

        public static void ResumeDrawing(Control parent)
        {
            SetRedraw(parent, true);
            parent.Refresh();
        }

        /// <summary>
        /// WM_SETREDRAW where user32 exists; elsewhere (Mono) layout is suspended instead.
        /// </summary>
        private static void SetRedraw(Control control, bool redraw)
        {
            try
            {
                if (hasUser32)
                {
                    SendMessage(control.Handle, WM_SETREDRAW, redraw, 0);
                    return;
                }
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                hasUser32 = false;
            }

            if (redraw)
            {
                control.ResumeLayout();
            }
            else
            {
                control.SuspendLayout();
            }
        }
    }
}
