using Solrenia.Core.RDPClient.Controls;
using Solrenia.Core.RDPClient.Enums;
using Solrenia.Core.RDPClient.Helpers;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solrenia.Core.RDPClient.Forms
{
    public partial class CameraScannerForm : DevExpress.XtraEditors.XtraForm
    {
        private PeriodTypeEnum _expiryPeriodType;
        private int _IDExpiryPeriod;
        private string _DriverName;

        /// <summary>
        /// Setting a different bitmap disposes the one shown before, so callers must not keep using
        /// the old bitmap.
        /// </summary>
        public Bitmap Image
        {
            get
            {
                return (Bitmap)scannerControl.Image;
            }
            set
            {
                if ((scannerControl.Image != null) && (scannerControl.Image != value))
                {
                    scannerControl.Image.Dispose();
                }

                if (scannerControl != null)
                {
                    scannerControl.Image = value;
                }
            }
        }

        public CameraScannerForm()
        {
            InitializeComponent();

            scannerControl.Name = "ScannerControl";
            scannerControl.ImageGrabbed += ScannerControl_TransferImages;
            scannerControl.Cancelled += ScannerControl_Cancelled;
        }

        private bool _UseIDExpiry { get; set; }

        /// <summary>
        /// A null date or DateTime.MinValue counts as not given. This matches the MinValue that
        /// ScannerControl_TransferImages sends back for an empty editor.
        /// </summary>
        public CameraScannerForm(bool showDateControls, bool showDriverDetails, bool UseIDExpiry,
            DateTime? ExpiryDate = null, DateTime? capturedDate = null, int IDExpiryPeriod = 0, PeriodTypeEnum? ExpiryPeriodType = PeriodTypeEnum.Days,
            string DriverName = "") : this()
        {
            _UseIDExpiry = UseIDExpiry;

            // display the date controls on the Image properties
            scannerControl.ShowImageProperties = showDateControls;

            if (showDriverDetails)
            {
                scannerControl.ScannerControlMode = ScannerControlModeEnum.DriverID;
            }

            // expiry period type check on null 
            if (ExpiryPeriodType != null)
            {
                _expiryPeriodType = ExpiryPeriodType.Value;
            }
            else
            {
                _expiryPeriodType = PeriodTypeEnum.Days; // default to store value
            }
            // expiry period required
            _IDExpiryPeriod = IDExpiryPeriod;

            // driver's name
            _DriverName = DriverName;

            // assign the date else assign the default/current date
            if ((capturedDate == null) || (capturedDate == DateTime.MinValue))
            {
                scannerControl.CapturedDateEdit.EditValue = DateTime.Now;
            }
            else
            {
                scannerControl.CapturedDateEdit.EditValue = capturedDate;
            }

            // assign the date if the expiry date is passed
            if (ExpiryDate != null)
            {
                if (ExpiryDate != DateTime.MinValue)
                {
                    scannerControl.ExpiryDateEdit.EditValue = ExpiryDate;
                }
            }

            // assign the drivers name if passed
            if (!string.IsNullOrWhiteSpace(_DriverName))
            {
                scannerControl.NameTextEdit.EditValue = _DriverName;
            }

            // The handler is attached only after the captured date is assigned above. That
            // assignment therefore does not trigger a recalculation that would overwrite a passed
            // expiry date.
            if (_UseIDExpiry)
            {
                // add an event handler to calculate automatically the expiry date when the value has been changed (on the doc date of the date edit control)
                scannerControl.CapturedDateEdit.EditValueChanged += ScannerControl_editValueChanged;

                // calculate the expiry date on start-up if the expiry date is not passed
                if ((ExpiryDate == null) || (ExpiryDate == DateTime.MinValue))
                {
                    // Called directly with null arguments, since the handler uses neither.
                    ScannerControl_editValueChanged(null, null);
                }
            }
        }

        public CameraScannerForm(ref Bitmap img, DateTime? capturedDate = null) : this()
        {
            Image = img;

            // Same defaulting as the main constructor: with no date or MinValue, the editor shows
            // the current time.
            if ((capturedDate == null) || (capturedDate == DateTime.MinValue))
            {
                scannerControl.CapturedDateEdit.EditValue = DateTime.Now;
            }
            else
            {
                scannerControl.CapturedDateEdit.EditValue = capturedDate;
            }
        }
        #region Images/properties event delegates/handlers

        public delegate void ImageGrabbedEventHandler(object sender, ImageGrabbedArgs e);
        public event ImageGrabbedEventHandler ImageGrabbed;

        public delegate void CancelledEventHandler(object sender, EventArgs e);
        public event CancelledEventHandler Cancelled;

        #endregion Images/properties event delegates/handlers

        #region Events

        private void ScannerControl_TransferImages(object sender, EventArgs e,
            System.Drawing.Image image, bool close)
        {
            // Assigning the control's own bitmap hits the equality check in the setter, so nothing
            // is disposed.
            this.Image = (Bitmap)scannerControl.Image;

            // return a 00:00:00 date instead of a null date
            DateTime capturedOnDate = (DateTime)(scannerControl.CapturedDateEdit.EditValue ?? DateTime.MinValue);
            // The same rule applies to expiry: an empty editor yields MinValue, which receivers
            // must read as no date.
            DateTime expiryDate = (DateTime)(scannerControl.ExpiryDateEdit.EditValue ?? DateTime.MinValue);
            // pass back in the image & properties
            ImageGrabbed?.Invoke(sender, new ImageGrabbedArgs(ref image,
                               capturedOnDate, expiryDate, (string)scannerControl.NameTextEdit.EditValue));
        }

        /// <summary>
        /// Expiry is counted from the current time, not from the captured date; editing the
        /// captured date only triggers the recalculation. Months and years clamp to the month end,
        /// so 31 Jan plus 1 month gives 28 or 29 Feb. A period type not listed below leaves
        /// DateTime.MinValue.
        /// </summary>
        private void ScannerControl_editValueChanged(object sender, EventArgs e)
        {
            // assign the default date
            DateTime IDExpiryDate = new DateTime();
            switch (_expiryPeriodType)
            {
                case PeriodTypeEnum.Days:
                    {
                        IDExpiryDate = DateTime.Now.AddDays(_IDExpiryPeriod);
                        break;
                    }
                case PeriodTypeEnum.Weeks:
                    {
                        // Weeks become days, so a period of 2 adds 14 days.
                        IDExpiryDate = DateTime.Now.AddDays(_IDExpiryPeriod * 7);
                        break;
                    }
                case PeriodTypeEnum.Months:
                    {
                        IDExpiryDate = DateTime.Now.AddMonths(_IDExpiryPeriod);
                        break;
                    }
                case PeriodTypeEnum.Years:
                    {
                        IDExpiryDate = DateTime.Now.AddYears(_IDExpiryPeriod);
                        break;
                    }
            }
            scannerControl.ExpiryDateEdit.EditValue = IDExpiryDate;
        }

        /// <summary>
        /// Passes the control's cancel on to subscribers unchanged.
        /// </summary>
        private void ScannerControl_Cancelled(object sender, EventArgs e)
        {
            Cancelled?.Invoke(sender, e);
        }
        #endregion
    }
}
