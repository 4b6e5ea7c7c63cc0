using Solrenia.Core.RDPClient.Enums;
using System;
using System.Runtime.Serialization;

namespace Solrenia.Core.RDPClient.Data
{
    /// <summary>
    /// Carries capture results back to the server: the data bytes, with file, driver and signature
    /// names and the two dates.
    /// </summary>
    [Serializable]
    public class ToServerMessage : ISerializable
    {
        private string clientName;
        private byte[] data;
        private string driverName;
        private DateTime? expiryDate;
        private string fileName;
        private MessageTypeEnum messageType;
        private string serverName;
        private string signatureName;
        private DateTime? takenDate;

        /// <summary>
        /// Deserialization constructor. Values are looked up by name, so order does not matter, but
        /// every key read here must be written in GetObjectData or the read throws
        /// SerializationException.
        /// </summary>
        protected ToServerMessage(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info", "info is null.");
            }
            this.clientName = info.GetString("clientName");
            this.data = (byte[])info.GetValue("data", typeof(byte[]));
            this.driverName = info.GetString("driverName");
            // A null date was stored as null and reads back as null, not DateTime.MinValue.
            this.expiryDate = (DateTime?)info.GetValue("expiryDate", typeof(DateTime?));
            this.fileName = info.GetString("fileName");
            this.messageType = (MessageTypeEnum)info.GetValue("messageType", typeof(MessageTypeEnum));
            this.serverName = info.GetString("serverName");
            this.takenDate = (DateTime?)info.GetValue("takenDate", typeof(DateTime?));
            this.signatureName = info.GetString("signatureName");
        }

        public ToServerMessage()
        {
        }

        /// <summary>
        /// This explicit implementation forwards to the protected virtual overload, so subclasses
        /// can extend what is written.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info", "info is null.");
            }
            this.GetObjectData(info, context);
        }

        /// <summary>
        /// Overrides should call the base so that every key the constructor reads is present.
        /// </summary>
        protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("clientName", this.clientName);
            info.AddValue("data", this.data);
            info.AddValue("driverName", this.driverName);
            info.AddValue("expiryDate", this.expiryDate);
            info.AddValue("fileName", this.fileName);
            info.AddValue("messageType", this.messageType);
            info.AddValue("serverName", this.serverName);
            info.AddValue("takenDate", this.takenDate);
            info.AddValue("signatureName", this.signatureName);
        }

        public string ClientName
        {
            get
            {
                return this.clientName;
            }
            set
            {
                // An equal value skips the assignment; the setters have no other side effect.
                if (this.clientName == value)
                {
                    return;
                }
                this.clientName = value;
            }
        }

        public byte[] Data
        {
            get
            {
                return this.data;
            }
            set
            {
                // Arrays compare by reference, so a different array with the same contents is
                // still stored.
                if (data == value)
                {
                    return;
                }
                data = value;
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

        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                if (this.fileName == value)
                {
                    return;
                }
                this.fileName = value;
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

        public string ServerName
        {
            get
            {
                return this.serverName;
            }
            set
            {
                if (this.serverName == value)
                {
                    return;
                }
                this.serverName = value;
            }
        }

        public string SignatureName
        {
            get
            {
                return this.signatureName;
            }
            set
            {
                if (this.signatureName == value)
                {
                    return;
                }
                this.signatureName = value;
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
    }
}
