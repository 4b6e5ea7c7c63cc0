// Stand-in for the RDP client (the host program that loads the add-in). It is not a Remote Desktop
// client: it fills the virtual channel entry points with its own Init/Open/Close/Write, calls
// Client.VirtualChannelEntry, raises Connected on its UI thread with the server name (first
// argument, default "localhost") and runs the message loop there. Each line on standard input is a
// ToClientMessage as JSON; it is gzip-compressed and handed to the channel's open event in chunks of
// at most 1600 bytes (First/Middle/Last, or Only for one chunk). Every message the add-in writes is
// printed, decoded, as one JSON line on standard output. At the end of input, once no window but
// the main one (and the signature pad's own) is left visible, it raises Disconnected and Terminated
// and exits (0, or 1 when VirtualChannelEntry returned false).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Solrenia.Core.RDPClient;
using Win32;

namespace RdpHost
{
    public static class Program
    {
        public const int ChunkLength = 1600;
        private const int MaxChannels = 30;
        private static readonly object writeLock = new object();
        private static WtsApi32.ChannelDef[] channels = new WtsApi32.ChannelDef[0];
        private static WtsApi32.ChannelInitEventDelegate initEvent;
        private static WtsApi32.ChannelOpenEventDelegate openEvent;
        private static readonly IntPtr InitHandle = new IntPtr(1);
        private const int OpenHandle = 1;

        /// <summary>
        /// Raised with the JSON of every message that the add-in writes to the channel.
        /// </summary>
        public static event Action<string> MessageWritten;

        [STAThread]
        public static int Main(string[] args)
        {
            MessageWritten += json =>
            {
                lock (writeLock)
                {
                    Console.Out.WriteLine(json);
                    Console.Out.Flush();
                }
            };

            bool loaded = Load();
            Console.Error.WriteLine("host: VirtualChannelEntry returned " + loaded);
            if (!loaded)
            {
                return 1;
            }

            // A control made here gives the other threads a way back to this UI thread.
            var ui = new Control();
            ui.CreateControl();
            Connect(args.Length > 0 ? args[0] : "localhost");

            var reader = new Thread(() => ReadInput(ui)) { IsBackground = true };
            reader.Start();
            Application.Run();
            return 0;
        }

        /// <summary>
        /// Loads the add-in as the RDP client does: fills the entry points and calls
        /// VirtualChannelEntry.
        /// </summary>
        public static bool Load()
        {
            channels = new WtsApi32.ChannelDef[0];
            initEvent = null;
            openEvent = null;
            var entryPoints = new WtsApi32.ChannelEntryPoints
            {
                ProtocolVersion = 1,
                VirtualChannelInit = Init,
                VirtualChannelOpen = Open,
                VirtualChannelClose = Close,
                VirtualChannelWrite = Write
            };
            entryPoints.Size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WtsApi32.ChannelEntryPoints));
            return Client.VirtualChannelEntry(ref entryPoints);
        }

        /// <summary>
        /// Raises Connected with the server name as NUL-terminated UTF-16; call it on the UI thread.
        /// </summary>
        public static void Connect(string serverName)
        {
            byte[] name = Encoding.Unicode.GetBytes(serverName + "\0");
            initEvent?.Invoke(InitHandle, WtsApi32.ChannelEvents.Connected, name, name.Length);
        }

        /// <summary>
        /// Raises Disconnected, then Terminated, as the RDP client does when the session ends.
        /// </summary>
        public static void Disconnect()
        {
            initEvent?.Invoke(InitHandle, WtsApi32.ChannelEvents.Disconnected, null, 0);
            initEvent?.Invoke(InitHandle, WtsApi32.ChannelEvents.Terminated, null, 0);
        }

        private static void ReadInput(Control ui)
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    Send(Encoding.UTF8.GetBytes(line));
                }
            }

            // Lets the last message open its window, then waits for the user to finish with it.
            Thread.Sleep(1500);
            while ((bool)ui.Invoke(new Func<bool>(() => Application.OpenForms.Cast<Form>()
                       .Any(f => f.Visible && !(f is MainForm) && f.GetType().Namespace != "Topaz"))))
            {
                Thread.Sleep(200);
            }

            try
            {
                Disconnect();
                Console.Error.WriteLine("host: disconnected");
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("host: the add-in failed on Disconnected: " + ex.Message);
            }
            ui.BeginInvoke(new Action(Application.ExitThread));
        }

        /// <summary>
        /// Compresses one message and hands it to the open channel in chunks, as the RDP client does.
        /// </summary>
        public static void Send(byte[] message)
        {
            byte[] packed;
            using (var ms = new MemoryStream())
            {
                using (var gzip = new GZipStream(ms, CompressionMode.Compress, true))
                {
                    gzip.Write(message, 0, message.Length);
                }
                packed = ms.ToArray();
            }

            if (openEvent == null)
            {
                Console.Error.WriteLine("host: the channel is not open, message dropped");
                return;
            }

            for (int offset = 0; offset < packed.Length; offset += ChunkLength)
            {
                int length = Math.Min(ChunkLength, packed.Length - offset);
                var flags = WtsApi32.ChannelFlags.Middle;
                if (offset == 0)
                {
                    flags |= WtsApi32.ChannelFlags.First;
                }
                if (offset + length == packed.Length)
                {
                    flags |= WtsApi32.ChannelFlags.Last;
                }
                byte[] chunk = new byte[length];
                Buffer.BlockCopy(packed, offset, chunk, 0, length);
                openEvent(OpenHandle, WtsApi32.ChannelEvents.DataReceived, chunk, length, (uint)packed.Length, flags);
            }
        }

        private static WtsApi32.ChannelReturnCodes Init(ref IntPtr initHandle, WtsApi32.ChannelDef[] channelDefs,
            int channelCount, int versionRequested, WtsApi32.ChannelInitEventDelegate channelInitEventProc)
        {
            if (channelInitEventProc == null)
            {
                return WtsApi32.ChannelReturnCodes.CHANNEL_RC_BAD_PROC;
            }
            if (channelDefs == null || channelCount <= 0 || channelCount > MaxChannels || channelCount > channelDefs.Length)
            {
                return WtsApi32.ChannelReturnCodes.CHANNEL_RC_TOO_MANY_CHANNELS;
            }
            if (channelDefs.Take(channelCount).Any(c => string.IsNullOrEmpty(c.name) || c.name.Length > 7))
            {
                return WtsApi32.ChannelReturnCodes.CHANNEL_RC_BAD_CHANNEL;
            }

            channels = channelDefs.Take(channelCount).ToArray();
            initEvent = channelInitEventProc;
            initHandle = InitHandle;
            Console.Error.WriteLine("host: registered " + string.Join(", ",
                channels.Select(c => c.name + " (" + c.options + ")")));
            return WtsApi32.ChannelReturnCodes.CHANNEL_RC_OK;
        }

        private static WtsApi32.ChannelReturnCodes Open(IntPtr initHandle, ref int openHandle, string channelName,
            WtsApi32.ChannelOpenEventDelegate channelOpenEventProc)
        {
            if (initHandle != InitHandle)
            {
                return WtsApi32.ChannelReturnCodes.CHANNEL_RC_BAD_INIT_HANDLE;
            }
            if (!channels.Any(c => c.name == channelName))
            {
                return WtsApi32.ChannelReturnCodes.CHANNEL_RC_UNKNOWN_CHANNEL_NAME;
            }
            if (openEvent != null)
            {
                return WtsApi32.ChannelReturnCodes.CHANNEL_RC_ALREADY_OPEN;
            }

            openEvent = channelOpenEventProc;
            openHandle = OpenHandle;
            return WtsApi32.ChannelReturnCodes.CHANNEL_RC_OK;
        }

        private static WtsApi32.ChannelReturnCodes Close(int openHandle)
        {
            if (openHandle != OpenHandle || openEvent == null)
            {
                return WtsApi32.ChannelReturnCodes.CHANNEL_RC_NOT_OPEN;
            }
            openEvent = null;
            return WtsApi32.ChannelReturnCodes.CHANNEL_RC_OK;
        }

        /// <summary>
        /// Takes what the add-in writes: a 4-byte length, then that many bytes of gzip JSON.
        /// </summary>
        private static WtsApi32.ChannelReturnCodes Write(int openHandle, byte[] data, uint length, byte[] userData)
        {
            if (openHandle != OpenHandle || openEvent == null)
            {
                return WtsApi32.ChannelReturnCodes.CHANNEL_RC_NOT_OPEN;
            }
            if (data == null || length < 4)
            {
                return WtsApi32.ChannelReturnCodes.CHANNEL_RC_NULL_DATA;
            }

            int packedLength = BitConverter.ToInt32(data, 0);
            using (var ms = new MemoryStream(data, 4, packedLength))
            using (var gzip = new GZipStream(ms, CompressionMode.Decompress))
            using (var text = new StreamReader(gzip, Encoding.UTF8))
            {
                MessageWritten?.Invoke(text.ReadToEnd());
            }
            return WtsApi32.ChannelReturnCodes.CHANNEL_RC_OK;
        }
    }
}
