namespace Solrenia.Core.RDPClient.Wrappers
{
    /// <summary>A camera: its DirectShow filter and moniker string.</summary>
    public class CameraDeviceInfoWrapper : DeviceInfoWrapper
    {
        /// <param name="videoDevice">The camera's AForge.Video.DirectShow.FilterInfo.</param>
        public CameraDeviceInfoWrapper(string name, string monikerString, string deviceId, ref object videoDevice)
            : base(name, deviceId)
        {
            MonikerString = monikerString;
            // The cast throws InvalidCastException for anything but a FilterInfo, while null
            // passes through. The ref argument is only read.
            VideoDevice = (AForge.Video.DirectShow.FilterInfo)videoDevice;
        }

        public string MonikerString { get; }

        public AForge.Video.DirectShow.FilterInfo VideoDevice { get; }
    }
}
