using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Solrenia.Core.RDPClient.Tests
{
    /// <summary>
    /// The tray window: its icon's menu, show/hide, close and quit.
    /// </summary>
    public class MainFormTests
    {
        /// <summary>
        /// Reads a private instance field by the name MainForm gives it.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>
        /// Calls NotifyIcon's protected raiser, as a click on the icon does.
        /// </summary>
        private static void Raise(NotifyIcon icon, string method, EventArgs e) =>
            typeof(NotifyIcon).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(icon, new object[] { e });

        [Fact]
        public void The_tray_icon_menu_shows_the_version_and_Quit_double_click_toggles_and_close_only_hides()
        {
            using (var session = new Session())
            {
                var main = session.Main;
                var icon = Field<NotifyIcon>(main, "niMain");
                var menu = Field<DevExpress.XtraBars.PopupMenu>(main, "contextPopupMenu");
                Assert.True(Ui.Run(() => icon.Visible));

                // A right click opens the popup menu, whose items are read from its MenuStrip.
                Ui.Run(() => Raise(icon, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)));
                var items = Ui.Run(() => menu.MenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                Assert.Equal(new[] { "Version: 1.0.0.0", "Quit" }, items);
                Ui.Run(() => menu.MenuStrip.Close());

                Ui.Run(() => Raise(icon, "OnDoubleClick", EventArgs.Empty));
                Assert.True(Ui.Run(() => main.Visible));
                Ui.Run(() => Raise(icon, "OnDoubleClick", EventArgs.Empty));
                Assert.False(Ui.Run(() => main.Visible));

                // Close on the main form only hides it; the form stays undisposed.
                Ui.Run(() => { main.Show(); main.Close(); });
                Assert.False(Ui.Run(() => main.Visible || main.IsDisposed));

                Ui.Run(() => Raise(icon, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)));
                Ui.Run(() => menu.MenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Quit").PerformClick());
                // Quit disposes the form and hides the icon, so Session.Dispose then skips
                // Disconnect.
                Assert.True(Ui.Run(() => main.IsDisposed && !icon.Visible));
            }
        }
    }
}
