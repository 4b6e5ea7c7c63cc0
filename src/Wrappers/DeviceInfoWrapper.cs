namespace Solrenia.Core.RDPClient.Wrappers
{
    /// <summary>
    /// One entry of the device list: a scanner or a camera, shown by <see cref="Name"/> and
    /// remembered by <see cref="DeviceID"/>.
    /// </summary>
    public abstract class DeviceInfoWrapper
    {
        protected DeviceInfoWrapper(string name, string deviceId)
        {
            Name = name;
            DeviceID = deviceId;
        }

        public string Name { get; }

        public string DeviceID { get; }

        public override string ToString() => Name;
    }
}
