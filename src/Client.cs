/*
 * Loads as a Remote Desktop client virtual channel plugin. The host calls VirtualChannelEntry,
 * which points the working directory and assembly loading at the plugin's folder, sets up the XPO
 * SQLite data layer and Serilog, and registers one channel. When the session connects, the init
 * callback opens the channel, stores its handle in OpenChannel and creates a hidden MainForm. The
 * open callback then gathers incoming chunks into ReceivedMessageHandler instances. SendMessage
 * relies on entryPoints and OpenChannel being set by those earlier steps, and all state is static
 * and shared between the host's callbacks and the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Reflection;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic; 
using System.Runtime.CompilerServices;
using DevExpress.XtraEditors;
using Solrenia.Core.RDPClient.Properties;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json;
using Serilog;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;

namespace Solrenia.Core.RDPClient;

public class Client
{
    /// <summary>
    /// Open-channel handle filled in by VirtualChannelOpen on Connected and used by SendMessage for
    /// every write; it stays 0 until then.
    /// </summary>
    private static int OpenChannel = 0;

    /// <summary>
    /// Handler for a message that arrives in several chunks: set on a First chunk, fed by Middle
    /// chunks, and cleared after the Last one.
    /// </summary>
    private static ReceivedMessageHandler? unpacker = null;
    /// <summary>
    /// The callbacks are kept in static fields so the delegates handed to native code are not
    /// collected while the host can still call them.
    /// </summary>
    private static Win32.WtsApi32.ChannelInitEventDelegate channelInitEventDelegate =
        VirtualChannelInitEventProc;
    private static Win32.WtsApi32.ChannelOpenEventDelegate channelOpenEventDelegate =
        VirtualChannelOpenEvent;
    /// <summary>
    /// Init handle written by VirtualChannelInit.
    /// </summary>
    private static nint Channel = IntPtr.Zero;
    /// <summary>
    /// Function table supplied by the host; it is stored before VirtualChannelInit because both
    /// callbacks and SendMessage call through it.
    /// </summary>
    private static Win32.WtsApi32.ChannelEntryPoints entryPoints;
    private const string ChannelName = "FREDTS";

    private static MainForm main;

    public static bool VirtualChannelEntry(ref Win32.WtsApi32.ChannelEntryPoints entry)
    {
        Assembly myself = Assembly.GetExecutingAssembly();
        string workingDirectory = Path.GetDirectoryName(new Uri(myself.CodeBase).LocalPath);
        // CodeBase is a URI (file:///C:/... on Windows, file:///folder under Mono); its local path
        // gives the folder on both, and a "file:\" prefix, should one remain, is stripped.
        if (workingDirectory.StartsWith(@"file:\"))
        {
            workingDirectory = workingDirectory.Remove(0, @"file:\".Length);
        }
        // The host process has its own current directory, so without this relative paths would
        // resolve there rather than beside this assembly.
        Environment.CurrentDirectory = workingDirectory;

        // try to resolve missing dlls, e.g. DevExpress.Xpo.v22.1.dll
        AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
        {
            var name = new AssemblyName(args.Name).Name + ".dll";
            var resource = Path.Combine(workingDirectory, name);

            if (File.Exists(resource))
            {
                return Assembly.LoadFrom(resource);
            }
            // Returning null lets the runtime carry on with its usual failure when the file is not
            // beside this assembly.
            return null;
        };
        // The data layer and logging are set up before the channel is registered; a data layer
        // failure is only shown to the user, and registration still goes ahead.
        GetDBPathAndInitializeDataLayer();
        InitializeLogging();

        Win32.WtsApi32.ChannelDef[] info = new Win32.WtsApi32.ChannelDef[2];
        info[0] = new Win32.WtsApi32.ChannelDef();
        entryPoints = entry;

        info[0].name = ChannelName;
        info[0].options = Win32.WtsApi32.ChannelOptions.EncryptRDP |
                     Win32.WtsApi32.ChannelOptions.PriorityHigh |
                     Win32.WtsApi32.ChannelOptions.CompressRDP;
        // The count argument of 1 registers only info[0], and the second 1 is the requested
        // version; the init handle lands in Channel.
        Win32.WtsApi32.ChannelReturnCodes returnCode =
            entryPoints.VirtualChannelInit.Invoke(ref Channel, info, 1, 1,
              channelInitEventDelegate);
        if (returnCode != Win32.WtsApi32.ChannelReturnCodes.CHANNEL_RC_OK)
        {
            MessageBox.Show("Solrenia Client Scanner: RDP Virtual channel Init Failed.\n" + returnCode.ToString(),
               "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            // Returning false tells the host to drop the plugin.
            return false;
        }


        return true;
    }

    private static void InitializeLogging()
    {

        // Writes to the console and to Log.txt under local application data, starting a new file
        // each day and also when the size limit is reached.
        Log.Logger = new LoggerConfiguration()
                        .WriteTo.Console()
                        .WriteTo.File($@"{System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)}\Log.txt",
                                      rollingInterval: RollingInterval.Day,
                                      rollOnFileSizeLimit: true)
                        .CreateLogger();
    }

    public static void GetDBPathAndInitializeDataLayer()
    {
        try
        {
            // The database file sits in local application data under the name from settings.
            // AutoCreateOption.None means the schema is not created, so the file must already hold
            // it.
            string db = SQLiteConnectionProvider.GetConnectionString(
                $@"{System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)}\{Settings.Default.DatabaseName}");
            XpoDefault.DataLayer = XpoDefault.GetDataLayer(db, AutoCreateOption.None);

            // Clearing the default session makes callers build their own sessions over the data
            // layer just set.
            XpoDefault.Session = null;
        }
        catch (Exception ex)
        {
            XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    public static bool SendMessage(Data.ToServerMessage message)
    {
        try
        {
            // Wire format: a 4-byte length of the gzip data, then gzip data holding the JSON. For
            // example, 100 compressed bytes go out as a 104-byte write whose first four bytes hold
            // 100, in the machine's byte order from BitConverter.
            using (MemoryStream ms = new MemoryStream())
            {
                JsonSerializer.Serialize(ms, message);
                ms.Position = 0;

                using (MemoryStream compressStream = new MemoryStream())
                {
                    // leaveOpen is true so compressStream stays usable after the compressor is
                    // disposed. Disposing the compressor first writes the gzip trailer, before
                    // ToArray copies the bytes.
                    using (GZipStream compressor = new GZipStream(compressStream, CompressionMode.Compress, true))
                    {
                        ms.CopyTo(compressor);
                    }
                    compressStream.Position = 0;
                    byte[] data = compressStream.ToArray();
                    List<byte> send = new List<byte>(data);
                    send.InsertRange(0, BitConverter.GetBytes(send.Count));

                    data = send.ToArray();

                    // The whole frame goes out in one write, so OpenChannel must already hold the
                    // handle from the Connected event.
                    entryPoints.VirtualChannelWrite.Invoke(OpenChannel, data, (uint)data.Length, null);
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Error");
            MessageBox.Show(ex.Message, "Error");
            return false;
        }
    }

    static void VirtualChannelInitEventProc(nint initHandle, Win32.WtsApi32.ChannelEvents Event, byte[] data, int dataLength)
    {
        switch (Event)
        {
            case Win32.WtsApi32.ChannelEvents.Connected:
                // Opening by name binds the open callback to this channel, and on success
                // OpenChannel receives the handle.
                Win32.WtsApi32.ChannelReturnCodes returnCode =
                    entryPoints.VirtualChannelOpen.Invoke(initHandle, ref OpenChannel,
                      ChannelName, channelOpenEventDelegate);

                if (returnCode != Win32.WtsApi32.ChannelReturnCodes.CHANNEL_RC_OK)
                {
                    MessageBox.Show("Solrenia TS Client: Open of RDP virtual channel failed.\n" + returnCode.ToString(),
                       "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                    Serilog.Log.Error("RDP Channel Open Failed");
                    return;
                }

                try
                {
                    main = new MainForm(entryPoints, OpenChannel);
                    // Show followed by Hide makes the form's window handle exist while the form
                    // stays invisible, so the later Invoke from the Disconnected event has a
                    // thread to marshal to.
                    main.Show();
                    main.Hide();
                    // On Connected the data holds the server name as UTF-16 text ending in a null
                    // character, and everything from the first null on is cut. Without a null,
                    // IndexOf gives -1, Substring throws, and the catch below reports it.
                    string title = System.Text.Encoding.Unicode.GetString(data);
                    title = title.Substring(0, title.IndexOf('\0'));
                    main.Text = "Solrenia TS Client: " + title;
                } 
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "Error");
                    MessageBox.Show(ex.Message, "Error");
                }
                break;

            case Win32.WtsApi32.ChannelEvents.V1Connected:
                MessageBox.Show("Solrenia TS Client: Connecting to a non Windows 2000 Terminal Server.",
                   "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                break;

            case Win32.WtsApi32.ChannelEvents.Disconnected:
                if (main != null)
                {
                    main.RealClosing = true;
                    // Invoke runs Close on the thread that owns the form's handle instead of the
                    // host's callback thread.
                    main.Invoke(new EventHandler(delegate { main.Close(); }));
                    GC.KeepAlive(main);
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                break;

            case Win32.WtsApi32.ChannelEvents.Terminated:
                // Terminated is the last event, and the KeepAlive calls keep the delegates and
                // entry points reachable up to this point before a full collection.
                GC.KeepAlive(channelInitEventDelegate);
                GC.KeepAlive(channelOpenEventDelegate);
                GC.KeepAlive(entryPoints);
                GC.Collect();
                GC.WaitForPendingFinalizers();
                break;
        }
    }

    static void VirtualChannelOpenEvent(Int32 openHandle, Win32.WtsApi32.ChannelEvents Event,
       byte[] data, Int32 dataLength, UInt32 totalLength, Win32.WtsApi32.ChannelFlags dataFlags)
    {
        // Events other than DataReceived are ignored.
        if (Event == Win32.WtsApi32.ChannelEvents.DataReceived)
        {
            // Only is First and Last together, so masking gives four cases: both flags set means a
            // whole message in one chunk, and neither set is Middle. Middle or Last chunks with no
            // First before them are dropped because unpacker is null.
            switch (dataFlags & Win32.WtsApi32.ChannelFlags.Only)
            {
                case Win32.WtsApi32.ChannelFlags.Only:
                    // A one-chunk message uses its own handler, so a multi-chunk message already
                    // held in unpacker is left intact.
                    ReceivedMessageHandler received = new ReceivedMessageHandler(totalLength);
                    received.DataReceived(data);
                    received.Unpack();
                    break;

                case Win32.WtsApi32.ChannelFlags.First:
                    // A new First discards any unfinished message and starts another, using the
                    // full message length from totalLength.
                    unpacker = new ReceivedMessageHandler(totalLength);
                    unpacker.DataReceived(data);
                    break;

                case Win32.WtsApi32.ChannelFlags.Middle:
                    if (unpacker != null)
                    {
                        unpacker.DataReceived(data);
                    }
                    break;

                case Win32.WtsApi32.ChannelFlags.Last:
                    if (unpacker != null)
                    {
                        unpacker.DataReceived(data);
                        unpacker.Unpack();
                        // Reset so that a stray Middle or Last chunk before the next First is
                        // ignored.
                        unpacker = null;
                    }
                    break;
            }
        }
    }
}
