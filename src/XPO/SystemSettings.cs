using DevExpress.Xpo;

namespace Solrenia.Core.RDPClient.XPO
{
    /// <summary>
    /// Settings of the add-in itself; one object is kept.
    /// </summary>
    public class SystemSettings : XPObject
    {
        public SystemSettings(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// DeviceID of the device chosen last, selected again at the next start.
        /// </summary>
        public string LastUsedDevice
        {
            get
            {
                return this.GetPropertyValue<string>(nameof(LastUsedDevice));
            }
            set
            {
                this.SetPropertyValue(nameof(LastUsedDevice), value);
            }
        }
    }
}
