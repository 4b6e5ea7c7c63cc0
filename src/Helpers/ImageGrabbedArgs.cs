using System;

namespace Solrenia.Core.RDPClient.Helpers
{
    /// <summary>
    /// Dates here are never null. DateTime.MinValue stands for a date left empty in the capture
    /// form, so receivers must check for it.
    /// </summary>
    public class ImageGrabbedArgs : EventArgs
    {
        public System.Drawing.Image Image { get; set; }
        public DateTime CapturedOnDate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public string DriversName { get; set; } // set the drivers name
        public string FurtherIDType { get; set; }

        public ImageGrabbedArgs(ref System.Drawing.Image image,
            DateTime capturedDate, DateTime expiryDate, string driversName = "", string furtherIdType = "")
        {
            this.Image = image;
            this.CapturedOnDate = capturedDate;
            this.ExpiryDate = expiryDate;
            this.DriversName = driversName;
            this.FurtherIDType = furtherIdType;
        }
    }
}
