using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Solrenia.Core.RDPClient.Controls;
using Solrenia.Core.RDPClient.Enums;
using Solrenia.Core.RDPClient.Forms;
using Solrenia.Core.RDPClient.Wrappers;
using Solrenia.Core.RDPClient.XPO;
using Xunit;

namespace Solrenia.Core.RDPClient.Tests
{
    /// <summary>
    /// The WIA scanner in the capture form, the profiles (ScannerControl with ScannerProfileForm and
    /// CameraScannerProfileControl), and auto-skew and auto-trim on captures.
    /// </summary>
    public class ScannerAndProfileTests
    {
        /// <summary>A white PNG of that size with what <paramref name="draw"/> draws, in the temp folder.</summary>
        private static string WriteImage(int width, int height, Action<Graphics> draw)
        {
            // 24-bit on a white background, so untouched pixels read as white.
            string path = Path.Combine(Path.GetTempPath(), "scanprofile-" + Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    draw(g);
                }
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        /// <summary>
        /// With the stand-in scanner and/or camera on those files, a CaptureAttachment message opens
        /// the capture form (Receive blocks until it closes) and the first device listed is chosen.
        /// </summary>
        private static void Capture(string scannerImage, string cameraImage, Action<Session, ScannerControl, Task> body)
        {
            // Set before the session is made, so the devices read them when the capture form lists
            // them.
            Environment.SetEnvironmentVariable("STANDIN_SCANNER_IMAGE", scannerImage);
            Environment.SetEnvironmentVariable("STANDIN_CAMERA_IMAGE", cameraImage);
            try
            {
                using (var session = new Session())
                {
                    // Receive blocks until the capture form closes, so it runs on another thread.
                    // The task goes to body so Save can wait for it.
                    var receiving = Task.Run(() => session.Receive(Session.Message(3)));
                    var control = Ui.CaptureForm();
                    // Index 0: with both files set, the scanner is listed before the camera.
                    Ui.Run(() => control.DeviceNameLookupEdit.EditValue = Devices(control)[0]);
                    body(session, control, receiving);
                }
            }
            finally
            {
                // Cleared and deleted even when body fails, so the next test starts without this
                // one's devices.
                Environment.SetEnvironmentVariable("STANDIN_SCANNER_IMAGE", null);
                Environment.SetEnvironmentVariable("STANDIN_CAMERA_IMAGE", null);
                foreach (var file in new[] { scannerImage, cameraImage }.Where(f => f != null))
                {
                    File.Delete(file);
                }
            }
        }

        private static BindingList<DeviceInfoWrapper> Devices(ScannerControl control) =>
            (BindingList<DeviceInfoWrapper>)control.DeviceNameLookupEdit.Properties.DataSource;

        /// <summary>Clicks a button that opens the modal profile form and returns the form.</summary>
        private static ScannerProfileForm OpenProfileForm(Control button)
        {
            // Posted, because the form is modal and the click returns only when it closes.
            Ui.Post(() => ((Button)button).PerformClick());
            Assert.True(Ui.WaitFor(() => Ui.OpenForm(f => f is ScannerProfileForm && f.Visible) != null), "no profile form");
            return (ScannerProfileForm)Ui.Run(() => Ui.OpenForm(f => f is ScannerProfileForm && f.Visible));
        }

        /// <summary>Clicks a button of the profile form; waits until the click that opened it is over.</summary>
        private static void Click(Form form, string button)
        {
            Ui.Run(() => Ui.Find<Button>(form, button).PerformClick());
            // The form is disposed once the posted click has returned, so later steps see its
            // result.
            Assert.True(Ui.WaitFor(() => form.IsDisposed), "the profile form is still open");
        }

        private static CameraScannerProfileControl Editor(ScannerProfileForm form) =>
            Ui.Run(() => Ui.Find<CameraScannerProfileControl>(form, "cameraScannerProfileControl"));

        /// <summary>Clicks a check box as the user does (the CheckEdit's own box).</summary>
        private static void Toggle(DevExpress.XtraEditors.CheckEdit edit) =>
            Ui.Run(() => { var box = edit.Controls.OfType<CheckBox>().Single(); box.Checked = !box.Checked; });

        /// <summary>Opens the intent list and clicks one item's box; returns the editor's value after.</summary>
        private static string ClickIntent(DevExpress.XtraEditors.CheckedComboBoxEdit edit, int index) => Ui.Run(() =>
        {
            edit.ShowPopup();
            // The popup's list is private; toggling its item is what a click on the box does.
            var list = (CheckedListBox)typeof(DevExpress.XtraEditors.CheckedComboBoxEdit)
                .GetField("popupList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(edit);
            list.SetItemChecked(index, !list.GetItemChecked(index));
            return (string)edit.EditValue;
        });

        /// <summary>The profile as the data store holds it now.</summary>
        private static CameraScannerProfile Stored(int oid) => new DevExpress.Xpo.UnitOfWork().GetObjectByKey<CameraScannerProfile>(oid);

        /// <summary>Saves, waits for the form to close and decodes the SendAttachment reply's PNG.</summary>
        private static Bitmap Save(Session session, ScannerControl control, Task receiving)
        {
            Ui.Run(() => control.SaveButton.PerformClick());
            Assert.True(receiving.Wait(15000), "the capture form is still open");
            string json = session.WaitForReply();
            Assert.Contains("\"MessageType\":9", json);
            // Data is the Base64 of the PNG.
            using (var ms = new MemoryStream(Convert.FromBase64String(Regex.Match(json, "\"Data\":\"([^\"]*)\"").Groups[1].Value)))
            {
                return new Bitmap(ms);
            }
        }

        [Fact]
        public void The_scanner_is_listed_first_and_Scan_then_Save_sends_the_scanned_page_as_the_attachment()
        {
            string page = WriteImage(120, 80, g =>
            {
                g.FillRectangle(Brushes.Red, 0, 0, 60, 40);
                g.FillRectangle(Brushes.Blue, 60, 40, 60, 40);
            });
            Capture(page, WriteImage(64, 48, g => g.Clear(Color.Green)), (session, control, receiving) =>
            {
                Assert.Equal(new[] { "ScannerDeviceInfoWrapper:Stand-in Scanner", "CameraDeviceInfoWrapper:Stand-in Camera" },
                    Ui.Run(() => Devices(control).Select(d => d.GetType().Name + ":" + d).ToArray()));
                Assert.False(Ui.Run(() => control.MonitorButton.Visible));
                var profile = Ui.Run(() => control.CurrentProfile);
                Assert.Equal("New Stand-in Scanner Profile", profile.ProfileName);
                Assert.True(profile.IsDefault);
                Assert.Equal(ScannerTypeEnum.WiaScanner, profile.CameraScannerSetting.ScannerType);
                Assert.Same(profile, Ui.Run(() => control.ProfileLookUpEdit.EditValue));

                // Load from disc, cancelled with the scanner chosen, leaves the form as it was.
                var loaded = new System.Threading.ManualResetEventSlim();
                // loaded is set only when the click handler returns, so a throw or hang there
                // fails the wait.
                Ui.Post(() => { control.LoadFromDiscSimpleButton.PerformClick(); loaded.Set(); });
                var dialog = Ui.FileDialog();
                dialog.Invoke(new Action(() => dialog.Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick()));
                Assert.True(loaded.Wait(5000), "the cancelled load failed");
                Assert.True(Ui.Run(() => control.ScanButton.Enabled && control.SaveButton.Enabled && control.CameraMode != CameraModeEnum.Initialising));

                Ui.Run(() => control.ScanButton.PerformClick());
                Assert.Equal(new Size(120, 80), Ui.Run(() => control.PictureEdit.Image?.Size));
                Assert.True(Ui.Run(() => control.RotateLeftButton.Enabled && control.RotateRightButton.Enabled));
                using (var sent = Save(session, control, receiving))
                {
                    Assert.Equal(new Size(120, 80), sent.Size);
                    // (10,10) lies in the red quarter (0–59, 0–39) and (100,70) in the blue one
                    // (60–119, 40–79). (100,10) is in the untouched top right.
                    Assert.Equal(Color.Red.ToArgb(), sent.GetPixel(10, 10).ToArgb());
                    Assert.Equal(Color.Blue.ToArgb(), sent.GetPixel(100, 70).ToArgb());
                    Assert.Equal(Color.White.ToArgb(), sent.GetPixel(100, 10).ToArgb());
                }
            });
        }

        [Fact]
        public void New_Profile_opens_the_form_whose_rules_hold_and_OK_keeps_the_profile_for_the_next_scan()
        {
            Capture(WriteImage(120, 80, g => g.FillRectangle(Brushes.Red, 0, 0, 60, 40)), null, (session, control, receiving) =>
            {
                var form = OpenProfileForm(control.NewProfileButton);
                var editor = Editor(form);
                Assert.Equal("New Stand-in Scanner Profile", Ui.Run(() => editor.ProfileNameTextEdit.Text));
                Assert.True(Ui.Run(() => editor.ContrastTrackBarControl.Visible && !editor.FramesizeLookupEdit.Visible), "scanner group");
                Assert.True(Ui.Run(() => form.DeleteButton.Enabled && editor.DefaultButton.Enabled));

                Func<bool> trimOptions = () => editor.ToleranceSpinEdit.Visible && editor.MinimumEdgeLengthSpinEdit.Visible;
                Assert.False(Ui.Run(trimOptions));
                Toggle(editor.AutotrimCheckEdit);
                Assert.True(Ui.Run(trimOptions));
                Toggle(editor.AutotrimCheckEdit);
                Assert.False(Ui.Run(() => editor.ToleranceSpinEdit.Visible || editor.MinimumEdgeLengthSpinEdit.Visible));

                // Line 0, Magenta 1, Photo 2, Shaded 3, Text 4: a click that leaves a conflicting pair is refused.
                var intent = editor.ImageIntentLookupEdit;
                // Walk-through: with Line set, Magenta and Photo are refused. Line off, then
                // Magenta on, refuses Photo. Magenta off, then Shaded on, refuses Text. Shaded off
                // lets Text on. No checked item gives "".
                var clicks = new[] { 0, 1, 2, 0, 1, 2, 1, 3, 4, 3, 4 }.Select(i => ClickIntent(intent, i)).ToArray();
                Assert.Equal(new[] { "Line", "Line", "Line", "", "Magenta", "Magenta", "", "Shaded", "Shaded", "", "Text" }, clicks);
                Ui.Run(() => editor.ProfileNameTextEdit.Text = "Text scans");
                Click(form, "OkButton");

                Assert.Equal("Text scans", Stored(Ui.Run(() => control.CurrentProfile.Oid)).ProfileName);
                Assert.Equal("Text scans", Ui.Run(() => control.ProfileLookUpEdit.Text));
                Ui.Run(() => control.ScanButton.PerformClick());
                // With the Text scans profile the red corner comes back black, so the scan used
                // the saved profile.
                Assert.Equal(Color.Black.ToArgb(), Ui.Run(() => ((Bitmap)control.PictureEdit.Image).GetPixel(10, 10).ToArgb()));
            });
        }

        [Fact]
        public void The_profile_button_edits_the_current_profile_Cancel_drops_Default_is_the_one_default_and_Delete_falls_back_to_it()
        {
            Capture(WriteImage(40, 30, g => { }), null, (session, control, receiving) =>
            {
                var first = Ui.Run(() => control.CurrentProfile);
                Click(OpenProfileForm(control.NewProfileButton), "OkButton");
                var second = Ui.Run(() => control.CurrentProfile);
                Assert.NotEqual(first.Oid, second.Oid);

                // Another profile set on the editor replaces the one shown, also for the edits.
                var form = OpenProfileForm(control.ShowProfileButton);
                var shown = Ui.Run(() => Editor(form).CameraScannerProfile);
                // The profile put on the editor comes from the shown profile's session. Edits then
                // land on it and not on the shown one.
                var other = Ui.Run(() => Editor(form).CameraScannerProfile = shown.Session.GetObjectByKey<CameraScannerProfile>(first.Oid));
                Ui.Run(() => Editor(form).ProfileNameTextEdit.Text = "Changed");
                Assert.Equal("Changed", other.ProfileName);
                Assert.Equal("New Stand-in Scanner Profile", shown.ProfileName);
                // Cancel keeps neither edit: the stored and the current profile keep their names.
                Click(form, "CancelProfileButton");
                Assert.Equal("New Stand-in Scanner Profile", Stored(second.Oid).ProfileName);
                Assert.Equal("New Stand-in Scanner Profile", Ui.Run(() => control.CurrentProfile.ProfileName));

                form = OpenProfileForm(control.ShowProfileButton);
                var editor = Editor(form);
                Ui.Run(() => editor.DefaultButton.PerformClick());
                // The default profile can be neither made default again nor deleted.
                Assert.False(Ui.Run(() => editor.DefaultButton.Enabled || form.DeleteButton.Enabled));
                Click(form, "OkButton");
                Assert.True(Stored(second.Oid).IsDefault, "not made default");
                Assert.False(Stored(first.Oid).IsDefault);

                // Choosing a non-default profile makes Delete available.
                Ui.Run(() => control.ProfileLookUpEdit.EditValue = first);
                form = OpenProfileForm(control.ShowProfileButton);
                Assert.True(Ui.Run(() => form.DeleteButton.Enabled), "delete disabled for a non-default profile");
                Click(form, "DeleteButton");
                Assert.Null(Stored(first.Oid));
                // Deleting the current profile falls back to the default one.
                Assert.Equal(second.Oid, Ui.Run(() => control.CurrentProfile.Oid));
            });
        }

        [Fact]
        public void A_new_frame_size_restarts_the_camera_at_it_and_choosing_another_profile_saves_the_zoom_to_the_old_one()
        {
            Capture(null, WriteImage(200, 150, g => g.FillEllipse(Brushes.Navy, 20, 20, 100, 80)), (session, control, receiving) =>
            {
                // The frame size shown once the camera monitors and its buttons are enabled again.
                Func<Size?> frame = () => control.CameraMode == CameraModeEnum.Monitoring && control.NewProfileButton.CanSelect ? control.PictureEdit.Image?.Size : null;
                Assert.True(Ui.WaitFor(() => frame() == new Size(200, 150)));
                var first = Ui.Run(() => control.CurrentProfile);

                var form = OpenProfileForm(control.ShowProfileButton);
                var editor = Editor(form);
                Assert.True(Ui.Run(() => editor.FramesizeLookupEdit.Visible && !editor.ContrastTrackBarControl.Visible), "camera group");
                Ui.Run(() => editor.FramesizeLookupEdit.EditValue = new Size(320, 240));
                Click(form, "OkButton");
                Assert.True(Ui.WaitFor(() => frame() == new Size(320, 240)), "not restarted at the new frame size");

                form = OpenProfileForm(control.NewProfileButton);
                Assert.Equal("New Stand-in Camera Profile", Ui.Run(() => Editor(form).ProfileNameTextEdit.Text));
                Ui.Run(() => Editor(form).FramesizeLookupEdit.EditValue = new Size(640, 480));
                Click(form, "OkButton");
                Assert.True(Ui.WaitFor(() => frame() == new Size(640, 480)), "not restarted with the new profile");

                // The zoom is only set in the control here; switching profile is what stores it on
                // the old profile.
                Ui.Run(() => control.ZoomTrackBarControl.Value = 37);
                var second = Ui.Run(() => control.CurrentProfile);
                Ui.Run(() => control.ProfileLookUpEdit.EditValue = first);
                Assert.Equal(37, Stored(second.Oid).Zoom);
                // The camera then restarts at the first profile's 320 by 240.
                Assert.True(Ui.WaitFor(() => frame() == new Size(320, 240)), "not restarted with the chosen profile");
            });
        }

        [Fact]
        public void With_AutoSkew_and_AutoTrim_a_scanned_tilted_block_comes_back_straight_and_trimmed_without_specks()
        {
            // A speck of 9 pixels (under the minimum area of 50) and a frame lighter than the tolerance (240).
            string page = WriteImage(400, 300, g =>
            {
                g.FillRectangle(Brushes.Black, 5, 5, 3, 3);
                g.DrawRectangle(new Pen(Color.FromArgb(250, 250, 250)), 2, 2, 395, 295);
                g.TranslateTransform(200, 150);
                g.RotateTransform(8);
                // A 160×100 block at gray 40, turned 8° about the centre. Its bounding box is
                // about 160·cos8° + 100·sin8° ≈ 172 wide and 160·sin8° + 100·cos8° ≈ 121 high. A
                // result near 160×100 therefore shows it was turned back as well as trimmed.
                g.FillRectangle(new SolidBrush(Color.FromArgb(40, 40, 40)), -80, -50, 160, 100);
            });
            Capture(page, null, (session, control, receiving) =>
            {
                var form = OpenProfileForm(control.ShowProfileButton);
                var editor = Editor(form);
                Toggle(editor.AutoskewCheckEdit);
                Toggle(editor.AutotrimCheckEdit);
                Ui.Run(() => editor.MinimumEdgeLengthSpinEdit.EditValue = 50);
                Click(form, "OkButton");

                Ui.Run(() => control.ScanButton.PerformClick());
                using (var sent = Save(session, control, receiving))
                {
                    // The ranges allow a few pixels either way around 160 by 100.
                    Assert.InRange(sent.Width, 157, 164);
                    Assert.InRange(sent.Height, 97, 104);
                    foreach (var (x, y) in new[] { (4, 4), (sent.Width - 5, 4), (4, sent.Height - 5), (sent.Width - 5, sent.Height - 5) })
                    {
                        // Gray 40 has a brightness of 40/255 ≈ 0.16. Corners 4 pixels in must lie
                        // inside the block, with no white margin left.
                        Assert.True(sent.GetPixel(x, y).GetBrightness() < 0.3f, $"corner {x},{y} is not dark");
                    }
                }
            });
        }
    }
}
