using Solrenia.Core.RDPClient.Enums;
using System;
using System.Runtime.Serialization;

namespace Solrenia.Core.RDPClient.Data
{
    /// <summary>
    /// Instruction from the server for one workstation. ClientName selects the receiver, and the
    /// other values seed the capture forms.
    /// </summary>
    public class ToClientMessage : ISerializable
    {
        private string serverName;

        private bool autoIDExpiry;
        private string clientName;
        private string driverName;
        private DateTime? expiryDate;
        /// <summary>
        /// The camera form treats a null period type as Days.
        /// </summary>
        private PeriodTypeEnum? iDExpiryType;
        /// <summary>
        /// Counts units of IDExpiryType. For example, 2 with Weeks means 14 days from now.
        /// </summary>
        private int iDExpiryPeriod;

        private MessageTypeEnum messageType;
        private DateTime? takenDate;
        /// <summary>
        /// A null pad type opens the signature form with SignaturePadTypeEnum.None.
        /// </summary>
        private SignaturePadTypeEnum? signaturePadType;

        /// <summary>
        /// When ReceivedMessageHandler reads the message, System.Text.Json fills these public
        /// properties through their setters, not through the ISerializable members. Names match
        /// case-sensitively by default.
        /// </summary>
        public bool AutoIDExpiry
        {
            get
            {
                return this.autoIDExpiry;
            }
            set
            {
                if (this.autoIDExpiry == value)
                {
                    return;
                }
                this.autoIDExpiry = value;
            }
        }

        public string ClientName
        {
            get
            {
                return this.clientName;
            }
            set
            {
                if (this.clientName == value)
                {
                    return;
                }
                this.clientName = value;
            }
        }

        public string DriverName
        {
            get
            {
                return this.driverName;
            }
            set
            {
                if (this.driverName == value)
                {
                    return;
                }
                this.driverName = value;
            }
        }

        public DateTime? ExpiryDate
        {
            get
            {
                return this.expiryDate;
            }
            set
            {
                if (this.expiryDate == value)
                {
                    return;
                }
                this.expiryDate = value;
            }
        }

        public PeriodTypeEnum? IDExpiryType
        {
            get
            {
                return this.iDExpiryType;
            }
            set
            {
                if (this.iDExpiryType == value)
                {
                    return;
                }
                this.iDExpiryType = value;
            }
        }

        public int IDExpiryPeriod
        {
            get
            {
                return this.iDExpiryPeriod;
            }
            set
            {
                if (this.iDExpiryPeriod == value)
                {
                    return;
                }
                this.iDExpiryPeriod = value;
            }
        }

        public MessageTypeEnum MessageType
        {
            get
            {
                return this.messageType;
            }
            set
            {
                if (this.messageType == value)
                {
                    return;
                }
                this.messageType = value;
            }
        }

        public DateTime? TakenDate
        {
            get
            {
                return this.takenDate;
            }
            set
            {
                if (this.takenDate == value)
                {
                    return;
                }
                this.takenDate = value;
            }
        }

        public SignaturePadTypeEnum? SignaturePadType
        {
            get
            {
                return signaturePadType;
            }
            set
            {
                if (this.signaturePadType == value)
                {
                    return;
                }
                this.signaturePadType = value;
            }
        }

        /// <summary>
        /// Keys must match those written in GetObjectData; a missing key throws
        /// SerializationException.
        /// </summary>
        protected ToClientMessage(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info", "info is null.");
            }

            this.serverName = info.GetString("serverName");
            this.autoIDExpiry = info.GetBoolean("autoIDExpiry");
            this.clientName = info.GetString("clientName");
            this.driverName = info.GetString("driverName");
            // Null dates are stored and restored as null.
            this.expiryDate = (DateTime?)info.GetValue("expiryDate", typeof(DateTime?));
            this.iDExpiryType = (PeriodTypeEnum?)info.GetValue("iDExpiryType", typeof(PeriodTypeEnum?));
            this.iDExpiryPeriod = info.GetInt32("iDExpiryPeriod");
            this.messageType = (MessageTypeEnum)info.GetValue("messageType", typeof(MessageTypeEnum));
            this.takenDate = (DateTime?)info.GetValue("takenDate", typeof(DateTime?));
            this.signaturePadType = (SignaturePadTypeEnum?)info.GetValue("signaturePadType", typeof(SignaturePadTypeEnum?));
        }

        public ToClientMessage()
        {
        }

        /// <summary>
        /// Overrides should call the base so that every key the constructor reads is present.
        /// </summary>
        protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {

            info.AddValue("serverName", this.serverName);
            info.AddValue("autoIDExpiry", this.autoIDExpiry);
            info.AddValue("clientName", this.clientName);
            info.AddValue("driverName", this.driverName);
            info.AddValue("expiryDate", this.expiryDate);
            info.AddValue("iDExpiryType", this.iDExpiryType);
            info.AddValue("iDExpiryPeriod", this.iDExpiryPeriod);
            info.AddValue("messageType", this.messageType);
            info.AddValue("takenDate", this.takenDate);
            info.AddValue("signaturePadType", this.signaturePadType);
            
        }

        /// <summary>
        /// This explicit implementation forwards to the virtual overload so subclasses can extend
        /// it.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info", "info is null.");
            }
            this.GetObjectData(info, context);
        }
    }
}
