using System.Drawing;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace Solrenia.Core.RDPClient.XPO
{
    /// <summary>
    /// A named set of capture options of one device: view position, frame, image quality, and the
    /// automatic skew and trim applied to captures. One profile per device is the default.
    /// </summary>
    public class CameraScannerProfile : XPObject
    {
        public CameraScannerProfile(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// A new profile trims with a tolerance of 240.
        /// </summary>
        protected override void AfterConstruction()
        {
            // XPO calls AfterConstruction only for new objects, not for ones loaded from the
            // database, so stored profiles keep their own Tolerance.
            base.AfterConstruction();
            this.Tolerance = 240;
        }

        public string ProfileName
        {
            get
            {
                // Through nameof, the property name is also the stored member name, so renaming a
                // property stops existing data from being read.
                return this.GetPropertyValue<string>(nameof(ProfileName));
            }
            set
            {
                this.SetPropertyValue(nameof(ProfileName), value);
            }
        }

        /// <summary>
        /// CameraScannerSetting.CameraScannerProfiles finds its profiles through this property's
        /// name, so renaming it breaks that collection.
        /// </summary>
        public CameraScannerSetting CameraScannerSetting
        {
            get
            {
                return this.GetPropertyValue<CameraScannerSetting>(nameof(CameraScannerSetting));
            }
            set
            {
                this.SetPropertyValue(nameof(CameraScannerSetting), value);
            }
        }

        /// <summary>
        /// Setting this to true does not clear IsDefault on the device's other profiles.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                return this.GetPropertyValue<bool>(nameof(IsDefault));
            }
            set
            {
                this.SetPropertyValue(nameof(IsDefault), value);
            }
        }

        public bool AutoSkew
        {
            get
            {
                return this.GetPropertyValue<bool>(nameof(AutoSkew));
            }
            set
            {
                this.SetPropertyValue(nameof(AutoSkew), value);
            }
        }

        public bool AutoTrim
        {
            get
            {
                return this.GetPropertyValue<bool>(nameof(AutoTrim));
            }
            set
            {
                this.SetPropertyValue(nameof(AutoTrim), value);
            }
        }

        public int Tolerance
        {
            get
            {
                return this.GetPropertyValue<int>(nameof(Tolerance));
            }
            set
            {
                this.SetPropertyValue(nameof(Tolerance), value);
            }
        }

        public int MinimumArea
        {
            get
            {
                return this.GetPropertyValue<int>(nameof(MinimumArea));
            }
            set
            {
                this.SetPropertyValue(nameof(MinimumArea), value);
            }
        }

        public int Zoom
        {
            get
            {
                return this.GetPropertyValue<int>(nameof(Zoom));
            }
            set
            {
                this.SetPropertyValue(nameof(Zoom), value);
            }
        }

        public int Hpos
        {
            get
            {
                return this.GetPropertyValue<int>(nameof(Hpos));
            }
            set
            {
                this.SetPropertyValue(nameof(Hpos), value);
            }
        }

        public int Vpos
        {
            get
            {
                return this.GetPropertyValue<int>(nameof(Vpos));
            }
            set
            {
                this.SetPropertyValue(nameof(Vpos), value);
            }
        }

        /// <summary>
        /// An unset frame size reads as Size.Empty, which is 0 by 0.
        /// </summary>
        public Size FrameSize
        {
            get
            {
                return this.GetPropertyValue<Size>(nameof(FrameSize));
            }
            set
            {
                this.SetPropertyValue(nameof(FrameSize), value);
            }
        }

        public int FrameRate
        {
            get
            {
                return this.GetPropertyValue<int>(nameof(FrameRate));
            }
            set
            {
                this.SetPropertyValue(nameof(FrameRate), value);
            }
        }

        public int Brightness
        {
            get
            {
                return this.GetPropertyValue<int>(nameof(Brightness));
            }
            set
            {
                this.SetPropertyValue(nameof(Brightness), value);
            }
        }

        public int Contrast
        {
            get
            {
                return this.GetPropertyValue<int>(nameof(Contrast));
            }
            set
            {
                this.SetPropertyValue(nameof(Contrast), value);
            }
        }

        public int Deflate
        {
            get
            {
                return this.GetPropertyValue<int>(nameof(Deflate));
            }
            set
            {
                this.SetPropertyValue(nameof(Deflate), value);
            }
        }

        /// <summary>
        /// The checked image intents, comma-separated.
        /// </summary>
        public string CurrentIntent
        {
            get
            {
                return this.GetPropertyValue<string>(nameof(CurrentIntent));
            }
            set
            {
                this.SetPropertyValue(nameof(CurrentIntent), value);
            }
        }

        /// <summary>
        /// The properties used in criteria.
        /// </summary>
        public class Fields
        {
            /// <summary>
            /// These strings must equal the property names. Each access builds a new
            /// OperandProperty.
            /// </summary>
            public static OperandProperty IsDefault => new OperandProperty("IsDefault");

            public static OperandProperty CameraScannerSetting => new OperandProperty("CameraScannerSetting");
        }
    }
}
