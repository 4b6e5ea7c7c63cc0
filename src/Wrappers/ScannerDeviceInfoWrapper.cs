namespace Solrenia.Core.RDPClient.Wrappers
{
    /// <summary>A WIA scanner, known by its WIA DeviceID.</summary>
    public class ScannerDeviceInfoWrapper : DeviceInfoWrapper
    {
        public ScannerDeviceInfoWrapper(string name, string deviceId)
            : base(name, deviceId)
        {
        }
    }
}
