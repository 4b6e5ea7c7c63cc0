using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Solrenia.Core.RDPClient.Data;
using Solrenia.Core.RDPClient.Enums;
using Win32;
using Xunit;

namespace Solrenia.Core.RDPClient.Tests
{
    /// <summary>
    /// Loading, the session events, receiving and sending on the FREDTS channel (Client and
    /// ReceivedMessageHandler), driven by the host stand-in or by entry points of the test's own.
    /// </summary>
    public class ChannelTests
    {
        /// <summary>
        /// Builds entry points that return the given codes from init and open. They hand the
        /// registered channel definitions and the init callback to registered, and the open
        /// callback to opened. Every write reports success.
        /// </summary>
        private static WtsApi32.ChannelEntryPoints EntryPoints(WtsApi32.ChannelReturnCodes initResult,
            WtsApi32.ChannelReturnCodes openResult, Action<WtsApi32.ChannelDef[], WtsApi32.ChannelInitEventDelegate> registered,
            Action<WtsApi32.ChannelOpenEventDelegate> opened = null)
        {
            return new WtsApi32.ChannelEntryPoints
            {
                VirtualChannelInit = (ref IntPtr handle, WtsApi32.ChannelDef[] defs, int count, int version, WtsApi32.ChannelInitEventDelegate proc) =>
                {
                    // Only the first count definitions are the registered ones.
                    registered(defs.Take(count).ToArray(), proc);
                    // The tests pass these same handles, 5 here and 9 for open, back in when they
                    // raise init and open events by hand.
                    handle = new IntPtr(5);
                    return initResult;
                },
                VirtualChannelOpen = (IntPtr init, ref int open, string name, WtsApi32.ChannelOpenEventDelegate proc) =>
                {
                    opened?.Invoke(proc);
                    open = 9;
                    return openResult;
                },
                VirtualChannelWrite = (int open, byte[] data, uint length, byte[] user) => WtsApi32.ChannelReturnCodes.CHANNEL_RC_OK
            };
        }

        [Fact]
        public void Loading_opens_the_data_store_sets_up_logging_and_registers_FREDTS()
        {
            using (new Session())
            {
                WtsApi32.ChannelDef[] channels = null;
                var entry = EntryPoints(WtsApi32.ChannelReturnCodes.CHANNEL_RC_OK, WtsApi32.ChannelReturnCodes.CHANNEL_RC_OK, (defs, proc) => channels = defs);

                Assert.True(Client.VirtualChannelEntry(ref entry));
                Assert.Equal("FREDTS", channels.Single().name);
                Assert.Equal(WtsApi32.ChannelOptions.EncryptRDP | WtsApi32.ChannelOptions.PriorityHigh | WtsApi32.ChannelOptions.CompressRDP,
                    channels[0].options);
                Assert.NotNull(DevExpress.Xpo.XpoDefault.DataLayer);
                Assert.NotEqual(Serilog.Core.Logger.None, Serilog.Log.Logger);
            }
        }

        [Fact]
        public void Loading_without_a_database_shows_the_error_and_goes_on_and_a_failed_init_returns_false()
        {
            // A data folder that does not exist, so the data store cannot be opened.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "no-such-" + Guid.NewGuid()));
            var entry = EntryPoints(WtsApi32.ChannelReturnCodes.CHANNEL_RC_TOO_MANY_CHANNELS, WtsApi32.ChannelReturnCodes.CHANNEL_RC_OK, (defs, proc) => { });
            // Loading waits on each modal error box, so it runs on another thread while this one
            // closes the boxes. Result is read only after both are closed.
            var loading = Task.Run(() => Client.VirtualChannelEntry(ref entry));

            Assert.True(Ui.CloseBox("Error"), "no error box for the missing database");
            Assert.True(Ui.CloseBox("Error"), "no error box for the failed init");
            Assert.False(loading.Result);
        }

        [Fact]
        public void Connected_makes_the_hidden_window_and_Disconnected_closes_it_for_real()
        {
            MainForm main;
            using (var session = new Session(server: "TERMSRV01"))
            {
                main = session.Main;
                Assert.Equal("Solrenia TS Client: TERMSRV01", Ui.Run(() => main.Text));
                Assert.True(Ui.Run(() => main.IsHandleCreated && !main.Visible));
            }
            // Session.Dispose calls Disconnect off the UI thread, so the form may be disposed
            // after Dispose returns; poll rather than check once.
            Assert.True(Ui.WaitFor(() => main.IsDisposed));
        }

        [Fact]
        public void A_failed_open_shows_its_error_and_makes_no_window_and_V1Connected_shows_its_error()
        {
            WtsApi32.ChannelInitEventDelegate initEvent = null;
            var entry = EntryPoints(WtsApi32.ChannelReturnCodes.CHANNEL_RC_OK, WtsApi32.ChannelReturnCodes.CHANNEL_RC_UNKNOWN_CHANNEL_NAME, (defs, proc) => initEvent = proc);
            using (new Session())
            {
                Assert.True(Client.VirtualChannelEntry(ref entry));
                var before = MainForm.StaticMainForm;
                byte[] name = System.Text.Encoding.Unicode.GetBytes("srv\0");
                // Posted, not run: the failed open shows a modal box, and Run would block until
                // that box is closed.
                Ui.Post(() => initEvent(new IntPtr(5), WtsApi32.ChannelEvents.Connected, name, name.Length));
                Assert.True(Ui.CloseBox("Error"));
                // The failed open made no new main form.
                Assert.Same(before, MainForm.StaticMainForm);

                Ui.Post(() => initEvent(new IntPtr(5), WtsApi32.ChannelEvents.V1Connected, null, 0));
                Assert.True(Ui.CloseBox("Error"));
            }
        }

        [Fact]
        public void Messages_in_one_chunk_or_in_several_are_handled_and_the_startup_alert_shows()
        {
            using (var session = new Session())
            {
                session.Receive(Session.Message(0));
                Assert.True(Ui.WaitFor(() => Ui.OpenForm(f => f.Text == "Remote Desktop Client" && f.Visible) != null));
                var alert = Ui.Run(() => Ui.OpenForm(f => f.Text == "Remote Desktop Client"));
                Assert.Contains(Ui.Run(() => alert.Controls.Find("textLabel", true).Single().Text), "The Remote Desktop Client has Started");
                Ui.Run(() => alert.Close());

                // Random text does not compress, so this message needs several 1600-byte chunks.
                var random = new Random(1);
                // Seed 1 keeps the text the same every run. 6000 letters drawn from 25 carry about
                // 6000 × 4.64 / 8 ≈ 3480 bytes, so gzip cannot bring them under three chunks.
                string filler = new string(Enumerable.Range(0, 6000).Select(i => (char)random.Next('a', 'z')).ToArray());
                session.Receive(Session.Message(0, $",\"DriverName\":\"{filler}\""));
                Assert.True(Ui.WaitFor(() => Ui.OpenForm(f => f.Text == "Remote Desktop Client" && f.Visible) != null));
            }
        }

        [Fact]
        public void Stray_chunks_and_messages_for_another_machine_are_dropped_and_broken_data_shows_an_error()
        {
            WtsApi32.ChannelInitEventDelegate initEvent = null;
            WtsApi32.ChannelOpenEventDelegate openEvent = null;
            var entry = EntryPoints(WtsApi32.ChannelReturnCodes.CHANNEL_RC_OK, WtsApi32.ChannelReturnCodes.CHANNEL_RC_OK,
                (defs, proc) => initEvent = proc, proc => openEvent = proc);
            using (new Session())
            {
                Assert.True(Client.VirtualChannelEntry(ref entry));
                byte[] name = System.Text.Encoding.Unicode.GetBytes("srv\0");
                // Run is enough here: the open succeeds and shows no box.
                Ui.Run(() => initEvent(new IntPtr(5), WtsApi32.ChannelEvents.Connected, name, name.Length));

                byte[] startup = Gzip("{\"ClientName\":\"" + System.Net.Dns.GetHostName() + "\",\"MessageType\":0}");
                // A Last chunk with no First before it, then a Middle chunk, are both dropped as
                // stray.
                openEvent(9, WtsApi32.ChannelEvents.DataReceived, startup, startup.Length, (uint)startup.Length, WtsApi32.ChannelFlags.Last);
                openEvent(9, WtsApi32.ChannelEvents.DataReceived, startup, startup.Length, (uint)startup.Length, WtsApi32.ChannelFlags.Middle);
                byte[] other = Gzip("{\"ClientName\":\"another-machine\",\"MessageType\":0}");
                openEvent(9, WtsApi32.ChannelEvents.DataReceived, other, other.Length, (uint)other.Length, WtsApi32.ChannelFlags.Only);
                // Nothing should appear, so there is no condition to wait on. The sleep gives the
                // dropped messages time to show anything before the check.
                Thread.Sleep(2000);
                Assert.Null(Ui.Run(() => Ui.OpenForm(f => f.Text == "Remote Desktop Client")));

                byte[] broken = System.Text.Encoding.UTF8.GetBytes("not gzip");
                openEvent(9, WtsApi32.ChannelEvents.DataReceived, broken, broken.Length, (uint)broken.Length, WtsApi32.ChannelFlags.Only);
                // The error for data that is not gzip comes in a box with an empty title.
                Assert.True(Ui.CloseBox(""));

                // After the error the channel still takes whole messages.
                openEvent(9, WtsApi32.ChannelEvents.DataReceived, startup, startup.Length, (uint)startup.Length, WtsApi32.ChannelFlags.Only);
                Assert.True(Ui.WaitFor(() => Ui.OpenForm(f => f.Text == "Remote Desktop Client" && f.Visible) != null));
            }
        }

        [Fact]
        public void SendMessage_writes_the_length_and_the_gzip_json_to_the_open_channel()
        {
            using (var session = new Session())
            {
                Assert.True(Client.SendMessage(new ToServerMessage { ClientName = "PC1", MessageType = MessageTypeEnum.SendCancel, Data = new byte[] { 1, 2, 3 } }));
                string json = session.WaitForReply();
                Assert.Contains("\"ClientName\":\"PC1\"", json);
                // SendCancel goes out as its number, 11.
                Assert.Contains("\"MessageType\":11", json);
                // The bytes 1, 2, 3 are "AQID" in Base64.
                Assert.Contains("\"Data\":\"AQID\"", json);
            }
        }

        private static byte[] Gzip(string text)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                // leaveOpen keeps ms usable after the GZipStream is disposed. The dispose at the
                // end of this block writes the last block and the trailer, so ToArray must come
                // after it.
                using (var gzip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true))
                {
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return ms.ToArray();
            }
        }
    }
}
