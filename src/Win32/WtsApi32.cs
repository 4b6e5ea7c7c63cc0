using System;
using System.Runtime.InteropServices;

namespace Win32
{
    /// <summary>
    /// The client side of the Remote Desktop virtual channel API: the entry points that the RDP
    /// client hands to VirtualChannelEntry, the channel definition and the documented codes.
    /// </summary>
    public static class WtsApi32
    {
        /// <summary>
        /// SizeParamIndex = 2 makes the marshaler size the channels array by channelCount, so the
        /// count must not exceed the array length. Native code calls channelInitEventProc later, so
        /// keep a reference to that delegate while the client is loaded, or the collector can free
        /// it.
        /// </summary>
        public delegate ChannelReturnCodes VirtualChannelInitDelegate(ref IntPtr initHandle,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] ChannelDef[] channels, int channelCount,
            int versionRequested, [MarshalAs(UnmanagedType.FunctionPtr)] ChannelInitEventDelegate channelInitEventProc);

        public delegate ChannelReturnCodes VirtualChannelOpenDelegate(IntPtr initHandle, ref int openHandle,
            [MarshalAs(UnmanagedType.LPStr)] string channelName,
            [MarshalAs(UnmanagedType.FunctionPtr)] ChannelOpenEventDelegate channelOpenEventProc);

        public delegate ChannelReturnCodes VirtualChannelCloseDelegate(int openHandle);

        public delegate ChannelReturnCodes VirtualChannelWriteDelegate(int openHandle, byte[] data, uint length,
            byte[] userData);

        public delegate void ChannelInitEventDelegate(IntPtr initHandle, ChannelEvents Event,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] data, int dataLength);

        /// <summary>
        /// One call carries one chunk. dataLength is the size of that chunk and totalLength the
        /// size of the whole message. The First and Last flags in dataFlags mark where the message
        /// begins and ends.
        /// </summary>
        public delegate void ChannelOpenEventDelegate(int openHandle, ChannelEvents Event,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] data, int dataLength,
            uint totalLength, ChannelFlags dataFlags);

        /// <summary>
        /// Keep these fields in this order and with these types, because native code reads the
        /// struct by position.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ChannelEntryPoints
        {
            public int Size;
            public int ProtocolVersion;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public VirtualChannelInitDelegate VirtualChannelInit;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public VirtualChannelOpenDelegate VirtualChannelOpen;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public VirtualChannelCloseDelegate VirtualChannelClose;
            [MarshalAs(UnmanagedType.FunctionPtr)]
            public VirtualChannelWriteDelegate VirtualChannelWrite;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ChannelDef
        {
            /// <summary>
            /// This is a fixed 8-byte ANSI buffer that always ends in a null, so a name keeps at
            /// most 7 characters and longer names are cut off.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string name;
            public ChannelOptions options;
        }

        [Flags]
        public enum ChannelOptions : uint
        {
            Initialized = 0x80000000,
            EncryptRDP = 0x40000000,
            EncryptSC = 0x20000000,
            EncryptCS = 0x10000000,
            PriorityHigh = 0x08000000,
            PriorityMedium = 0x04000000,
            PriorityLow = 0x02000000,
            CompressRDP = 0x00800000,
            Compress = 0x00400000,
            ShowProtocol = 0x00200000,
            RemoteControlPersistent = 0x00100000
        }

        public enum ChannelReturnCodes
        {
            CHANNEL_RC_OK = 0,
            CHANNEL_RC_ALREADY_INITIALIZED = 1,
            CHANNEL_RC_NOT_INITIALIZED = 2,
            CHANNEL_RC_ALREADY_CONNECTED = 3,
            CHANNEL_RC_NOT_CONNECTED = 4,
            CHANNEL_RC_TOO_MANY_CHANNELS = 5,
            CHANNEL_RC_BAD_CHANNEL = 6,
            CHANNEL_RC_BAD_CHANNEL_HANDLE = 7,
            CHANNEL_RC_NO_BUFFER = 8,
            CHANNEL_RC_BAD_INIT_HANDLE = 9,
            CHANNEL_RC_NOT_OPEN = 10,
            CHANNEL_RC_BAD_PROC = 11,
            CHANNEL_RC_NO_MEMORY = 12,
            CHANNEL_RC_UNKNOWN_CHANNEL_NAME = 13,
            CHANNEL_RC_ALREADY_OPEN = 14,
            CHANNEL_RC_NOT_IN_VIRTUALCHANNELENTRY = 15,
            CHANNEL_RC_NULL_DATA = 16,
            CHANNEL_RC_ZERO_LENGTH = 17,
            CHANNEL_RC_INVALID_INSTANCE = 18,
            CHANNEL_RC_UNSUPPORTED_VERSION = 19,
            CHANNEL_RC_INITIALIZATION_ERROR = 20
        }

        public enum ChannelEvents
        {
            Initialized = 0,
            Connected = 1,
            V1Connected = 2,
            Disconnected = 3,
            Terminated = 4,
            /// <summary>
            /// Values from 10 up are open events and the lower ones are init events. They must
            /// equal the numbers the API uses.
            /// </summary>
            DataReceived = 10,
            WriteComplete = 11,
            WriteCancelled = 12
        }

        [Flags]
        public enum ChannelFlags
        {
            Middle = 0x00,
            First = 0x01,
            Last = 0x02,
            /// <summary>
            /// Only is 0x03, a single chunk that holds the whole message.
            /// </summary>
            Only = First | Last,
            Fail = 0x100
        }
    }
}
