using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Solrenia.Core.RDPClient.Controls;
using Solrenia.Core.RDPClient.Enums;
using Solrenia.Core.RDPClient.Forms;
using Solrenia.Core.RDPClient.Wrappers;
using Xunit;

namespace Solrenia.Core.RDPClient.Tests
{
    /// <summary>
    /// Capturing with the camera stand-in: CaptureID, CaptureDriverID and CaptureAttachment from
    /// the server through MainForm.DataReceived into CameraScannerForm and ScannerControl, the
    /// remembered device and the image tools. The camera films a picture with red, green, blue
    /// and yellow quadrants.
    /// </summary>
    public class CameraCaptureTests : IDisposable
    {
        private const string Camera = "Stand-in Camera";
        /// <summary>
        /// xUnit makes a new instance for each test, so each test films its own file.
        /// </summary>
        private readonly string imagePath = Path.Combine(Path.GetTempPath(), "camera-" + Guid.NewGuid().ToString("N") + ".png");

        /// <summary>
        /// An 800×600 picture with a 400×300 quadrant of each colour: red top left, lime (pure
        /// green) top right, blue bottom left and yellow bottom right.
        /// </summary>
        public CameraCaptureTests()
        {
            using (var bitmap = new Bitmap(800, 600))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.FillRectangle(Brushes.Red, 0, 0, 400, 300);
                g.FillRectangle(Brushes.Lime, 400, 0, 400, 300);
                g.FillRectangle(Brushes.Blue, 0, 300, 400, 300);
                g.FillRectangle(Brushes.Yellow, 400, 300, 400, 300);
                bitmap.Save(imagePath, ImageFormat.Png);
            }
            Environment.SetEnvironmentVariable("STANDIN_CAMERA_IMAGE", imagePath);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("STANDIN_CAMERA_IMAGE", null);
            File.Delete(imagePath);
        }

        /// <summary>Sends the message (if any) and waits for the capture form.</summary>
        private static ScannerControl Open(Session session, string message)
        {
            if (message != null) session.Receive(message);
            return Ui.CaptureForm();
        }

        private static T Part<T>(ScannerControl scanner, string name) where T : Control => Ui.Run(() => Ui.Find<T>(scanner, name));

        private static void Click(ScannerControl scanner, string button) => Ui.Run(() => Part<SimpleButton>(scanner, button).PerformClick());

        /// <summary>Picks the camera in the drop-down (if asked), waits for live frames and the controls.</summary>
        private static PictureEdit Live(ScannerControl scanner, bool choose = true)
        {
            if (choose)
            {
                Ui.Run(() =>
                {
                    // The camera is picked by its text, so the test does not depend on the order
                    // in which devices are listed.
                    var combo = Part<LookUpEdit>(scanner, "DeviceNameLookupEdit").Controls.OfType<ComboBox>().Single();
                    combo.SelectedIndex = combo.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(Camera);
                });
            }
            var picture = Part<PictureEdit>(scanner, "PictureEdit");
            // The Cancel button is part of the wait because it stays disabled until the first
            // frame arrives.
            Assert.True(Ui.WaitFor(() => scanner.CameraMode == CameraModeEnum.Monitoring && picture.Image != null
                && Part<SimpleButton>(scanner, "CancelButton").Enabled), "the camera did not start");
            var frame = Ui.Run(() => picture.Image);
            // A frame that differs from the first one shows that frames keep coming.
            Assert.True(Ui.WaitFor(() => picture.Image != frame), "no live frames");
            return picture;
        }

        private static void Closed(ScannerControl scanner) => Assert.True(Ui.WaitFor(() => scanner.IsDisposed), "the form stayed open");

        private static void Cancel(ScannerControl scanner)
        {
            Assert.True(Ui.WaitFor(() => Part<SimpleButton>(scanner, "CancelButton").Enabled));
            Click(scanner, "CancelButton");
            Closed(scanner);
        }

        private static Rectangle Shown(PictureEdit picture) =>
            Ui.Run(() => ((DevExpress.XtraEditors.ViewInfo.PictureEditViewInfo)picture.GetViewInfo()).PictureScreenBounds);

        private static int Count(Session session)
        {
            // This reads under the same lock as Reply, so the count and the list agree.
            lock (session.Replies) return session.Replies.Count;
        }

        private static JsonElement Reply(Session session, int index, int type)
        {
            Assert.True(Ui.WaitFor(() => Count(session) > index), "no reply");
            lock (session.Replies)
            {
                var reply = JsonDocument.Parse(session.Replies[index]).RootElement;
                Assert.Equal(type, reply.GetProperty("MessageType").GetInt32());
                return reply;
            }
        }

        private static Bitmap Png(JsonElement reply)
        {
            var bytes = Convert.FromBase64String(reply.GetProperty("Data").GetString());
            // These are the first four bytes of the PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, bytes.Take(4).ToArray());
            return new Bitmap(new MemoryStream(bytes));
        }

        private static int Argb(Image image, int x, int y) => Ui.Run(() => ((Bitmap)image).GetPixel(x, y).ToArgb());

        private static void AssertNear(DateTime expected, DateTime actual) =>
            Assert.True(Math.Abs((expected - actual).TotalSeconds) < 60, $"{actual} is not {expected}");

        [Fact]
        public void CaptureID_shows_the_dates_watches_the_camera_and_Save_sends_the_visible_picture_and_the_expiry()
        {
            using (var session = new Session())
            {
                // An expiry period of 2 with type 1 is expected to give 14 days (2 × 7).
                var scanner = Open(session, Session.Message(1, ",\"AutoIDExpiry\":true,\"IDExpiryPeriod\":2,\"IDExpiryType\":1"));
                Assert.True(Ui.Run(() => scanner.CapturedDateEdit.Visible && scanner.ExpiryDateEdit.Visible));
                AssertNear(DateTime.Now, Ui.Run(() => (DateTime)scanner.CapturedDateEdit.EditValue));
                AssertNear(DateTime.Now.AddDays(14), Ui.Run(() => (DateTime)scanner.ExpiryDateEdit.EditValue));

                // The sent picture must match the size shown on screen, not the size of the camera
                // frame.
                var shown = Shown(Live(scanner));
                var clicked = DateTime.Now;
                Click(scanner, "SaveButton");
                // The mode switches at once, while the reply only follows after the save delay.
                Assert.Equal(CameraModeEnum.Captured, scanner.CameraMode);
                var reply = Reply(session, 0, 7);
                // The check uses 450 ms rather than 500 ms to leave room for timer slack.
                Assert.True((DateTime.Now - clicked).TotalMilliseconds >= 450, "sent before the 500 ms save delay");
                Closed(scanner);

                // Saving sets Captured On to the time of saving, which counts the expiry again.
                AssertNear(clicked.AddDays(14), reply.GetProperty("ExpiryDate").GetDateTime());
                using (var png = Png(reply))
                {
                    Assert.Equal(shown.Size, png.Size);
                    // The quarter points fall in the centres of the top-left and bottom-right
                    // quadrants, so a flipped or mirrored picture fails here.
                    Assert.Equal(Color.Red.ToArgb(), Argb(png, png.Width / 4, png.Height / 4));
                    Assert.Equal(Color.Yellow.ToArgb(), Argb(png, png.Width * 3 / 4, png.Height * 3 / 4));
                }
            }
        }

        [Fact]
        public void CaptureDriverID_shows_the_drivers_name_requires_one_and_sends_it()
        {
            using (var session = new Session())
            {
                var scanner = Open(session, Session.Message(2, ",\"DriverName\":\"Jane Doe\""));
                var name = Ui.Run(() => scanner.NameTextEdit.Controls.OfType<TextBox>().Single());
                Assert.True(Ui.Run(() => name.Visible));
                Assert.Equal("Jane Doe", Ui.Run(() => name.Text));
                Live(scanner);

                Ui.Run(() => name.Text = "");
                var clicked = new ManualResetEventSlim();
                // The message box is modal, so the click is posted and the test waits for it to
                // return only after the box is closed.
                Ui.Post(() => { Part<SimpleButton>(scanner, "SaveButton").PerformClick(); clicked.Set(); });
                Assert.True(Ui.CloseBox("Please enter a Drivers Name"), "no box for the missing name");
                Assert.True(clicked.Wait(5000));
                // The form is still monitoring, so the save was refused.
                Assert.Equal(CameraModeEnum.Monitoring, scanner.CameraMode);

                Ui.Run(() => name.Text = "John Smith");
                Click(scanner, "SaveButton");
                var reply = Reply(session, 0, 8);
                Assert.Equal("John Smith", reply.GetProperty("DriverName").GetString());
                Png(reply).Dispose();
                // One reply only, so the refused save sent nothing.
                Assert.Equal(1, Count(session));
            }
        }

        [Fact]
        public void CaptureAttachment_sends_the_attachment_Cancel_sends_SendCancel_and_the_servers_Cancel_closes_the_form()
        {
            using (var session = new Session())
            {
                var scanner = Open(session, Session.Message(3));
                Live(scanner);
                Click(scanner, "ScanButton");
                Assert.True(Ui.WaitFor(() => scanner.CameraMode == CameraModeEnum.Captured));
                Click(scanner, "SaveButton");
                Closed(scanner);
                Png(Reply(session, 0, 9)).Dispose();

                scanner = Open(session, Session.Message(1));
                Live(scanner, false);
                Cancel(scanner);
                Reply(session, 1, 11);

                scanner = Open(session, Session.Message(2, ",\"DriverName\":\"Jane Doe\""));
                // Message type 6 is the server's Cancel.
                session.Receive(Session.Message(6));
                Closed(scanner);
                // The pause gives the form time to send a reply, and the count must still be 2.
                Thread.Sleep(300);
                Assert.Equal(2, Count(session));
            }
        }

        [Fact]
        public void A_new_device_gets_a_setting_and_default_profile_and_the_chosen_device_is_chosen_again_also_after_a_restart()
        {
            using (var session = new Session())
            {
                var scanner = Open(session, Session.Message(3));
                Assert.Null(Ui.Run(() => Part<LookUpEdit>(scanner, "DeviceNameLookupEdit").EditValue));
                Live(scanner);
                Assert.Equal(Camera, Sql(session, "SELECT group_concat(LastUsedDevice) FROM SystemSettings"));
                // A new device gets one setting row with ScannerType 0, plus one default profile
                // named after it.
                Assert.Equal($"{Camera}|{Camera}|0", Sql(session, "SELECT group_concat(DeviceID||'|'||Name||'|'||ScannerType) FROM CameraScannerSetting"));
                var profile = $"New {Camera} Profile";
                Assert.Equal(profile + "|1", Sql(session, "SELECT group_concat(ProfileName||'|'||IsDefault) FROM CameraScannerProfile"));
                Assert.Equal(profile, Ui.Run(() => Part<LookUpEdit>(scanner, "ProfileLookUpEdit").Text));
                Cancel(scanner);

                // The first pass reopens within the same run. The second pass reopens after a
                // restart of the add-in.
                for (var restart = 0; restart < 2; restart++)
                {
                    if (restart == 1)
                    {
                        // The add-in restarts over the same data folder (a new Session would make a new one).
                        RdpHost.Program.Disconnect();
                        Assert.True(RdpHost.Program.Load());
                        Ui.Run(() => RdpHost.Program.Connect("srv"));
                    }
                    scanner = Open(session, Session.Message(3));
                    Assert.Equal(Camera, Ui.Run(() => Part<LookUpEdit>(scanner, "DeviceNameLookupEdit").Text));
                    Live(scanner, false);
                    Cancel(scanner);
                }
                // Reopening the form neither added another setting row nor another profile.
                Assert.Equal("1|1", Sql(session, "SELECT (SELECT count(*) FROM CameraScannerSetting)||'|'||(SELECT count(*) FROM CameraScannerProfile)"));

                // Cancel while the camera is still initialising forgets the device (the button itself is
                // disabled until the first frame, so its handler is called directly).
                scanner = Open(session, Session.Message(3));
                Ui.Run(() =>
                {
                    var devices = Part<LookUpEdit>(scanner, "DeviceNameLookupEdit");
                    // Clearing the device and setting it again restarts the camera, so the mode is
                    // Initialising until a frame arrives.
                    var camera = devices.EditValue;
                    devices.EditValue = null;
                    devices.EditValue = camera;
                    Assert.Equal(CameraModeEnum.Initialising, scanner.CameraMode);
                    typeof(ScannerControl).GetMethod("Cancel_ItemClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(scanner, new object[] { scanner, EventArgs.Empty });
                });
                Closed(scanner);
                Assert.Equal("", Sql(session, "SELECT group_concat(LastUsedDevice) FROM SystemSettings"));
            }
        }

        [Fact]
        public void Scan_takes_the_picture_and_keeps_the_form_open_and_Monitor_goes_back_to_the_live_picture()
        {
            using (var session = new Session())
            {
                var scanner = Open(session, Session.Message(3));
                var picture = Live(scanner);
                Click(scanner, "ScanButton");
                Assert.True(Ui.WaitFor(() => scanner.CameraMode == CameraModeEnum.Captured), "no picture taken");
                var taken = Ui.Run(() => picture.Image);
                Assert.Same(taken, scanner.Image);
                // The wait is longer than the save delay, so a form that closed after Scan would
                // be caught here.
                Thread.Sleep(500);
                Assert.True(Ui.Run(() => scanner.ParentForm.Visible && picture.Image == taken));

                Click(scanner, "MonitorButton");
                Assert.True(Ui.WaitFor(() => picture.Image != taken), "not live again");
                Live(scanner, false);
                // Scan and Monitor send nothing to the server.
                Assert.Equal(0, Count(session));

                // A frame from a camera that is no longer the current one stops that camera.
                var moniker = Ui.Run(() => ((CameraDeviceInfoWrapper)Part<LookUpEdit>(scanner, "DeviceNameLookupEdit").EditValue).VideoDevice.MonikerString);
                // This is a second device on the same moniker whose frames go to the control's
                // handler. It is not the control's current device, so the handler has to stop it.
                var replaced = new AForge.Video.DirectShow.VideoCaptureDevice(moniker);
                replaced.NewFrame += (AForge.Video.NewFrameEventHandler)Delegate.CreateDelegate(typeof(AForge.Video.NewFrameEventHandler), scanner,
                    typeof(ScannerControl).GetMethod("videoDevice_SnapshotFrame", BindingFlags.NonPublic | BindingFlags.Instance));
                replaced.Start();
                Assert.True(Ui.WaitFor(() => !replaced.IsRunning, 5000), "the replaced camera does not stop");
                Cancel(scanner);
            }
        }

        [Fact]
        public void A_control_made_with_an_image_keeps_one_set_of_editors()
        {
            using (new Session())
            {
                Ui.Run(() =>
                {
                    Image image = new Bitmap(imagePath);
                    using (var scanner = new ScannerControl(ref image))
                    {
                        // Find with searchAllChildren returns every match, so Single fails if the
                        // editors were built twice.
                        Assert.Same(scanner.NameTextEdit, scanner.Controls.Find("NameTextEdit", true).Single());
                    }
                    image.Dispose();
                });
            }
        }

        [Fact]
        public void Zoom_rotate_lasso_crop_and_load_from_disc_work_on_the_taken_picture()
        {
            using (var session = new Session())
            {
                var scanner = Open(session, Session.Message(3));
                var picture = Live(scanner);
                Click(scanner, "ScanButton");
                Assert.True(Ui.WaitFor(() => scanner.CameraMode == CameraModeEnum.Captured), "no picture taken");
                var size = Ui.Run(() => picture.Image.Size);

                // At 40 % an 800 px wide picture is shown 320 px wide.
                Ui.Run(() => Part<ZoomTrackBarControl>(scanner, "ZoomTrackBarControl").Controls.OfType<TrackBar>().Single().Value = 40);
                Assert.Equal(40d, Ui.Run(() => picture.Properties.ZoomPercent));
                Assert.Equal((int)Math.Round(size.Width * 0.4), Shown(picture).Width);

                Click(scanner, "RotateLeftButton");
                // Rotating left brings the top-right lime quadrant to the top left.
                Assert.Equal(new Size(size.Height, size.Width), Ui.Run(() => picture.Image.Size));
                Assert.Equal(Color.Lime.ToArgb(), Argb(picture.Image, 5, 5));
                Click(scanner, "RotateRightButton");
                Assert.Equal(size, Ui.Run(() => picture.Image.Size));
                Assert.Equal(Color.Red.ToArgb(), Argb(picture.Image, 5, 5));

                // A drag over the picture from 10% to 60% across and 10% to 40% down.
                var shown = Shown(picture);
                var from = new Point(shown.X + shown.Width / 10, shown.Y + shown.Height / 10);
                var to = new Point(shown.X + shown.Width * 6 / 10, shown.Y + shown.Height * 4 / 10);
                Ui.Run(() =>
                {
                    Mouse(picture, "OnMouseDown", from);
                    Mouse(picture, "OnMouseMove", to);
                    Mouse(picture, "OnMouseUp", to);
                });
                Click(scanner, "CropImageButton");
                var cropped = Ui.Run(() => picture.Image);
                // A drag from 10 % to 60 % across and from 10 % to 40 % down keeps half the width
                // and 3/10 of the height (800×600 gives 400×180). The ±3 allows for pixel
                // rounding.
                Assert.InRange(cropped.Width, size.Width / 2 - 3, size.Width / 2 + 3);
                Assert.InRange(cropped.Height, size.Height * 3 / 10 - 3, size.Height * 3 / 10 + 3);
                // The crop spans the vertical midline: for 800 px it runs from 80 to 480, so its
                // left edge is red and its right edge is lime.
                Assert.Equal(Color.Red.ToArgb(), Argb(cropped, 2, cropped.Height / 2));
                Assert.Equal(Color.Lime.ToArgb(), Argb(cropped, cropped.Width - 3, cropped.Height / 2));

                // The file dialog runs on a thread of its own while the UI thread waits for it.
                var file = Path.Combine(Path.GetTempPath(), "disc-" + Guid.NewGuid().ToString("N") + ".png");
                using (var disc = new Bitmap(300, 200)) disc.Save(file, ImageFormat.Png);
                Ui.Post(() => Part<SimpleButton>(scanner, "LoadFromDiscSimpleButton").PerformClick());
                var dialog = Ui.FileDialog();
                dialog.Invoke(new Action(() =>
                {
                    // The file name box is the combo box with no text.
                    dialog.Controls.OfType<ComboBox>().Single(c => c.Text == "").Text = file;
                    dialog.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                }));
                Assert.True(Ui.WaitFor(() => picture.Image?.Size == new Size(300, 200)), "not loaded");
                // Loading from disc resets the zoom from 40 % back to 100 %.
                Assert.Equal(100d, Ui.Run(() => picture.Properties.ZoomPercent));
                Cancel(scanner);
                File.Delete(file);
            }
        }

        [Fact]
        public void The_Test_Scanner_Control_button_opens_the_capture_form_and_sends_nothing()
        {
            using (var session = new Session())
            {
                var main = session.Main;
                Ui.Run(() => main.Show());
                // The click is posted because it opens the capture form, which Open then waits
                // for.
                Ui.Post(() => Ui.Find<SimpleButton>(main, "testScannerSimpleButton").PerformClick());
                var scanner = Open(session, null);
                Live(scanner);
                Click(scanner, "SaveButton");
                Closed(scanner);
                Thread.Sleep(300);
                // The test button sends nothing even after Save.
                Assert.Equal(0, Count(session));
            }
        }

        /// <summary>
        /// This calls the protected OnMouse handlers through reflection, so no real cursor is
        /// moved.
        /// </summary>
        private static void Mouse(Control control, string method, Point at) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });

        private static string Sql(Session session, string query)
        {
            // This reads the add-in's SQLite database directly from the session's data folder.
            using (var connection = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(session.DataFolder, "SolreniaRDPClient.db")))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = query;
                    return Convert.ToString(command.ExecuteScalar());
                }
            }
        }
    }
}
