using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Solrenia.Core.RDPClient.Enums;

namespace Solrenia.Core.RDPClient.XPO
{
    /// <summary>
    /// The settings of one capture device (camera or WIA scanner), found by DeviceID, with its
    /// profiles.
    /// </summary>
    public class CameraScannerSetting : XPObject
    {
        public CameraScannerSetting(Session session)
            : base(session)
        {
        }

        public string DeviceID
        {
            get
            {
                return this.GetPropertyValue<string>(nameof(DeviceID));
            }
            set
            {
                this.SetPropertyValue(nameof(DeviceID), value);
            }
        }

        public string Name
        {
            get
            {
                return this.GetPropertyValue<string>(nameof(Name));
            }
            set
            {
                this.SetPropertyValue(nameof(Name), value);
            }
        }

        public ScannerTypeEnum ScannerType
        {
            get
            {
                return this.GetPropertyValue<ScannerTypeEnum>(nameof(ScannerType));
            }
            set
            {
                this.SetPropertyValue(nameof(ScannerType), value);
            }
        }

        /// <summary>
        /// The profiles whose CameraScannerSetting is this setting.
        /// </summary>
        public XPCollection CameraScannerProfiles
        {
            get
            {
                return this.GetCollection(nameof(CameraScannerProfiles), typeof(CameraScannerProfile), nameof(CameraScannerProfile.CameraScannerSetting));
            }
        }

        /// <summary>
        /// The properties used in criteria.
        /// </summary>
        public class Fields
        {
            public static OperandProperty DeviceID => new OperandProperty("DeviceID");
        }
    }
}
