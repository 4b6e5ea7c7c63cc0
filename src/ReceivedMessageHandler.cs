using Solrenia.Core.RDPClient.Data;
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text.Json;
using System.Threading;
using System.Windows.Forms;

namespace Solrenia.Core.RDPClient
{
    /// <summary>
    /// Collects one gzip-compressed JSON message that arrives in chunks, then unpacks it once every
    /// byte is in.
    /// </summary>
    public class ReceivedMessageHandler
    {
        private byte[] _bytes;
        private int _offset = 0;

        /// <summary>
        /// The whole buffer is decompressed, so totalLength must equal the full message length.
        /// </summary>
        public ReceivedMessageHandler(uint totalLength)
        {
            _bytes = new byte[totalLength];
        }

        public void DataReceived(byte[] data)
        {
            // Chunks are appended in arrival order; if their total exceeds totalLength, BlockCopy
            // throws.
            Buffer.BlockCopy(data, 0, _bytes, _offset, data.Length);
            _offset += data.Length;
        }

        /// <summary>
        /// Starts a new thread to decompress and deserialize the message as we need our main thread to handle Windows messages.
        /// </summary>
        public void Unpack()
        {
            // This is a foreground thread, so the process stays alive until unpacking ends.
            Thread receiveThread = new Thread(ThreadUnpack);
            receiveThread.Start();
        }

        /// <summary>
        /// The thread won't have access to any dialogs, etc, so we use the main form to get back to the user interface thread.
        /// </summary>
        private void ThreadUnpack()
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(_bytes, 0, _bytes.Length);
                    ms.Position = 0;

                    using (GZipStream decompressedStream = new GZipStream(ms, CompressionMode.Decompress))
                    {
                        ToClientMessage message = JsonSerializer.Deserialize<ToClientMessage>(decompressedStream);

                        // Messages for another workstation are dropped without notice; host names
                        // are compared ignoring case.
                        if (message.ClientName.ToUpper() == Dns.GetHostName().ToUpper())
                        {
                            MainForm.StaticMainForm.DataReceived(message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
