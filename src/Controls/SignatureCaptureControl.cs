/*
 * Drives a signature pad with an LCD from a DevExpress user control: it draws prompts and buttons
 * on the pad, captures pen input and exposes the result as a bindable Signature string. A capture
 * starts through StartCapture, Clear or a click on the pad. Each goes to SigPlusNET_Click, which
 * resets the tablet and, when SplashLogo is set, shows it for three seconds and then calls
 * DoSignatureSetup to draw the text, the Clear and Finish buttons and the capture box. Every pen
 * lift goes to SigPlusNET_PenUp, which checks the two keypad hotspots: hotspot 0 wipes the box,
 * and hotspot 1 stores the signature or asks for one. The LCD size and tablet coordinates used
 * throughout come from SigPadTypeChanged, so SignaturePadType must be set to a supported pad
 * before any drawing.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Solrenia.Core.RDPClient.Enums;
using Solrenia.Core.RDPClient.Helpers;

namespace Solrenia.Core.RDPClient.Controls
{
    /// <summary>
    /// Makes Signature the property that data binding attaches to when no property is named.
    /// </summary>
    [DefaultBindingProperty("Signature")]
    public class SignatureCaptureControl : XtraUserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Drawn on the LCD when Finish is pressed with no pen points captured.
        /// </summary>
        private const string STR_PleaseSignBeforeContinuing = "Please Sign before Continuing";
        /// <summary>
        /// Drawn on the LCD for three seconds after a signature with at least one point is
        /// accepted.
        /// </summary>
        private const string STR_SignatureComplete = "Thank you for Signing";
        /// <summary>
        /// Set while SigPlusNET_PenUp runs, so a pen-up that arrives during that work returns at
        /// once; it is cleared in that method's finally block.
        /// </summary>
        private bool HandlingPenUp;
        /// <summary>
        /// LCD pixel size for the selected pad, filled in by SigPadTypeChanged; it stays (0,0)
        /// until a supported pad type is assigned.
        /// </summary>
        private Size lcdSize;
        private bool showHeader;
        private bool showSignatureName;
        private string signature;
        private SignaturePadTypeEnum signaturePadType;
        /// <summary>
        /// Tablet coordinate bounds for the selected pad; SetTabletDefaults sends them to the pad
        /// and uses their differences as the logical size.
        /// </summary>
        private int tabletXStart;
        private int tabletXStop;
        private int tabletYStart;
        private int tabletYStop;
        private IContainer components;
        internal DevExpress.XtraLayout.LayoutControl LayoutControl1;
        internal DevExpress.XtraLayout.LayoutControlGroup LayoutControlGroup1;
        private Topaz.SigPlusNET sigPlusNET;
        internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItemSignatureBox;
        internal TextEdit SignatureTextEdit;
        internal DevExpress.XtraLayout.LayoutControlItem SignatureTextLayoutControlItem;

        /// <summary>
        /// Raised three seconds after Finish, once the pad has been reset, whether or not a
        /// signature was captured.
        /// </summary>
        public delegate void ControlProcessingCompleteEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised on every reset in SigPlusNET_Click, before the tablet is re-initialised.
        /// </summary>
        public delegate void RemoteClearClickEventHandler();
        /// <summary>
        /// Raised from the finally block of DoSignatureSetup, so it fires even when setup throws.
        /// </summary>
        public delegate void SetupCompleteEventHandler();
        /// <summary>
        /// Carries the signature string read from the pad when Finish is pressed with points
        /// captured.
        /// </summary>
        public delegate void SignatureCompleteEventHandler(object sender, string signatureString);

        /// <summary>
        /// Builds the layout, then passes the designer-created pad back through the SigPlusNET
        /// setter.
        /// </summary>
        public SignatureCaptureControl()
        {
            InitializeComponent();

            // Asks the pad to store signature info along with the points.
            SigPlusNET?.SetSaveSigInfo(true);
            // Brings the header label in line with the ShowHeader default, which is false.
            LayoutControlItemSignatureBox.TextVisible = ShowHeader;
            SigPlusNET.BackColor = LayoutControl1.BackColor;
            // The setter first removes the Click and PenUp handlers that InitializeComponent
            // attached, then adds them again, so each is attached once.
            SigPlusNET = sigPlusNET;
            sigPlusNET.Name = "SigPlusNET";
        }

        [Category("Initial Screen")]
        [DefaultValue("Cancel")]
        public string CancelButtonText { get; set; } = "Cancel";

        [DefaultValue("Clear")]
        [Category("Signature Screen")]
        public string ClearButtonText { get; set; } = "Clear";

        [Category("Initial Screen")]
        [DefaultValue("Finish")]
        public string FinishButtonText { get; set; } = "Finish";

        [Category("Signature Screen")]
        [Editor(typeof(MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string FinishScreenText { get; set; } = "Please Sign Below";

        [Category("Initial Screen")]
        [DefaultValue("OK")]
        public string OkButtonText { get; set; } = "OK";

        [Category("Signature Screen")]
        public Point SignatureBoxImageLocation { get; set; } = new Point(15, 45);

        [Category("Initial Screen")]
        public Font TextFont { get; set; } = new Font("Courier New", 10, FontStyle.Regular, GraphicsUnit.Pixel);

        [Category("Signature Screen")]
        [DefaultValue(false)]
        public bool AutoCaptureEnabled { get; set; }

        /// <summary>
        /// Fixes the export image at 250 by 100 pixels with pen width 4 before reading it; these
        /// settings stay on the pad, so GetSize returns 250 by 100 afterwards.
        /// </summary>
        public System.Drawing.Image GetImage
        {
            get
            {
                SigPlusNET?.SetImageXSize(250);
                SigPlusNET?.SetImageYSize(100);
                SigPlusNET?.SetImagePenWidth(4);
                return SigPlusNET.GetSigImage();
            }
        }

        /// <summary>
        /// Returns a boxed Size with the pad's current export image dimensions, or an empty Size
        /// when there is no pad.
        /// </summary>
        public object GetSize
        {
            get
            {
                if (SigPlusNET is null)
                {
                    return new Size();
                }

                return new Size(SigPlusNET.GetImageXSize(), SigPlusNET.GetImageYSize());
            }
        }

        public Size LCDSize
        {
            get
            {
                return lcdSize;
            }
        }

        [DefaultValue(0)]
        [Category("Initial Screen")]
        public int LineSpacing { get; set; }

        /// <summary>
        /// Shows or hides the text label above the signature box.
        /// </summary>
        [Category("Signature Screen")]
        [DefaultValue(false)]
        public bool ShowHeader
        {
            get
            {
                return showHeader;
            }

            set
            {
                showHeader = value;
                LayoutControlItemSignatureBox.TextVisible = value;
            }
        }

        /// <summary>
        /// Hides the name editor below the pad when false and shows it when true.
        /// </summary>
        public bool ShowSignatureName
        {
            get
            {
                return showSignatureName;
            }

            set
            {
                showSignatureName = value;
                if (showSignatureName == false)
                {
                    SignatureTextLayoutControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                }
                else
                {
                    SignatureTextLayoutControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                }
            }
        }

        [Bindable(true)]
        public string Signature
        {
            get
            {
                return signature;
            }

            // Null, empty and whitespace values are stored as given, but the pad receives an empty
            // string and is cleared. PropertyChanged fires in both cases. Any exception from the
            // pad is swallowed after the field has already been assigned.
            set
            {
                try
                {
                    signature = value;
                    if (string.IsNullOrWhiteSpace(signature) == false)
                    {
                        SigPlusNET?.SetSigString(signature);
                        NotifyPropertyChanged("Signature");
                    }
                    else
                    {
                        SigPlusNET?.SetSigString("");
                        NotifyPropertyChanged("Signature");
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        [Category("Signature Screen")]
        public Bitmap SignatureBoxImage { get; set; }

        [Category("Signature Screen")]
        [Bindable(true)]
        public SignaturePadTypeEnum SignaturePadType
        {
            get
            {
                return signaturePadType;
            }

            // Assigning the value already held does nothing, so the enum's default value never
            // reaches SigPadTypeChanged unless another type was set first.
            set
            {
                if (signaturePadType == value)
                {
                    return;
                }

                signaturePadType = value;
                SigPadTypeChanged();
                NotifyPropertyChanged("SignaturePadType");
            }
        }

        [Bindable(true)]
        public string SignatureText
        {
            get
            {
                return (string)SignatureTextEdit.EditValue;
            }

            // Null or whitespace is ignored, so this setter cannot clear the name editor; only a
            // non-blank value reaches the editor and raises PropertyChanged.
            set
            {
                if (string.IsNullOrWhiteSpace(value) == false)
                {
                    SignatureTextEdit.EditValue = value;
                    NotifyPropertyChanged("SignatureText");
                }
            }
        }

        public Bitmap SplashLogo { get; set; }

        /// <summary>
        /// Both accessors lock on the control instance. The setter moves the Click and PenUp
        /// handlers from the old pad to the new one, so pads must be swapped through this property
        /// and not through the field.
        /// </summary>
        internal virtual Topaz.SigPlusNET SigPlusNET
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return sigPlusNET;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (sigPlusNET != null)
                {
                    sigPlusNET.Click -= new EventHandler(SigPlusNET_Click);
                    sigPlusNET.PenUp -= new EventHandler(SigPlusNET_PenUp);
                }

                sigPlusNET = value;

                if (sigPlusNET != null)
                {
                    sigPlusNET.Click += new EventHandler(SigPlusNET_Click);
                    sigPlusNET.PenUp += new EventHandler(SigPlusNET_PenUp);
                }
            }
        }

        /// <summary>
        /// Switches the tablet on before sending the one-byte LCD command, with a 20-byte reply
        /// buffer and a 250 timeout.
        /// </summary>
        private void BacklightOff()
        {
            // Turn LCD Backlight off
            byte[] lpLCDCmdData = { 0x3 };
            SigPlusNET?.SetTabletState(1);
            byte[] lpLCDReturnData = new byte[20];
            SigPlusNET?.LCDSendCmdData(lpLCDCmdData, 1, lpLCDReturnData, 250);
        }

        private void BacklightOn()
        {
            // Turn LCD Backlight on
            byte[] lpLCDCmdData = { 0x2 };
            SigPlusNET?.SetTabletState(1);
            byte[] lpLCDReturnData = new byte[20];
            SigPlusNET?.LCDSendCmdData(lpLCDCmdData, 1, lpLCDReturnData, 250);
        }

        /// <summary>
        /// Draws the signing screen and arms capture. Each pad call is guarded for a null pad, and
        /// any exception ends setup early with no message, though SetupComplete still fires.
        /// Hotspot 0 (Clear) and hotspot 1 (Finish) registered here are the ones SigPlusNET_PenUp
        /// queries.
        /// </summary>
        private void DoSignatureSetup()
        {
            try
            {
                // Clear LCD
                if (SigPlusNET is object)
                    SigPlusNET.LCDClear();

                if (SigPlusNET is object)
                    SigPlusNET.SetJustifyMode(5);

                if (SigPlusNET is object)
                    SigPlusNET.SetAntiAliasEnable(true);

                // Clear Tablet in preparation for next signature
                if (SigPlusNET is object)
                    SigPlusNET.ClearTablet();

                if (SigPlusNET is object)
                    SigPlusNET.KeyPadClearHotSpotList();

                // For each line in the message put it on the lcd, one below the other
                int yLocation = 5;
                // Splits on the platform newline; empty lines are skipped and do not move
                // yLocation, so blank lines add no gap.
                foreach (string line in Regex.Split(FinishScreenText, Environment.NewLine))
                {
                    if (line.Length == 0)
                    {
                        continue;
                    }

                    // Each following line starts height + 2 + LineSpacing pixels lower; with
                    // 12-pixel lines and LineSpacing 0 the lines start at y = 5, 19 and 33.
                    int height = SigPlusNET?.LCDStringHeight(TextFont, line) ?? 0;

                    // Retries every 100 ms, at most 10 times, until the pad accepts the write. With
                    // no pad instance the ?. yields null, the comparison with false is false, and
                    // the loop ends.
                    int attempts = 0;
                    // Centres each line horizontally: a 100-pixel-wide line on a 240-pixel LCD
                    // starts at x = 70.
                    while (SigPlusNET?.LCDWriteString(
                        0,
                        2,
                        (lcdSize.Width - SigPlusNET.LCDStringWidth(TextFont, line)) / 2,
                        yLocation,
                        TextFont,
                        line) == false && ++attempts < 10)
                        Thread.Sleep(100);

                    yLocation += height + 2 + LineSpacing;
                }

                // This bitmap exists only to measure the button captions in TextFont.
                using (Bitmap tempImage = new(lcdSize.Width, lcdSize.Height, PixelFormat.Format32bppArgb))
                {
                    using Graphics graphics = Graphics.FromImage(tempImage);
                    SizeF clearTextSize = graphics.MeasureString(ClearButtonText, TextFont);
                    SizeF finishTextSize = graphics.MeasureString(FinishButtonText, TextFont);
                    // Both buttons share one size, the larger caption plus 10 pixels of width and
                    // 4 of height, so Clear and Finish match.
                    float width = Math.Max(clearTextSize.Width, finishTextSize.Width) + 10;
                    float height = Math.Max(clearTextSize.Height, finishTextSize.Height) + 4;

                    using (Bitmap buttonImage = new((int)width, (int)height, PixelFormat.Format32bppArgb))
                    {
                        using Graphics buttonGraphics = Graphics.FromImage(buttonImage);
                        // Single-bit text rendering keeps the caption free of grey anti-aliased
                        // pixels on the monochrome LCD.
                        buttonGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
                        buttonGraphics.FillRectangle(Brushes.White, new Rectangle(0, 0, buttonImage.Width, buttonImage.Height));
                        buttonGraphics.FillRoundedRectangle(Brushes.Black, new Rectangle(1, 1, buttonImage.Width - 2, buttonImage.Height - 2), 5);
                        buttonGraphics.DrawString(ClearButtonText, TextFont, Brushes.White, (buttonImage.Width - clearTextSize.Width) / 2, (buttonImage.Height - clearTextSize.Height) / 2);
                        // Clear goes in the top-left corner at (5,5), and its hotspot covers the
                        // same rectangle as the drawn button.
                        if (SigPlusNET is object)
                            SigPlusNET.LCDSendGraphic(0, 2, 5, 5, buttonImage);

                        if (SigPlusNET is object)
                            SigPlusNET.KeyPadAddHotSpot(0, 1, 5, 5, (short)buttonImage.Width, (short)buttonImage.Height);
                    }

                    using (Bitmap buttonImage = new((int)width, (int)height, PixelFormat.Format32bppArgb))
                    {
                        // Right-aligns the Finish button with a 5-pixel margin. For a 240-pixel
                        // LCD and a 50-pixel button, finishX = 185.
                        int finishX = (int)(lcdSize.Width - width - 5);

                        using Graphics buttonGraphics = Graphics.FromImage(buttonImage);
                        buttonGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
                        buttonGraphics.FillRectangle(Brushes.White, new Rectangle(0, 0, buttonImage.Width, buttonImage.Height));
                        buttonGraphics.FillRoundedRectangle(Brushes.Black, new Rectangle(1, 1, buttonImage.Width - 2, buttonImage.Height - 2), 5);
                        buttonGraphics.DrawString(FinishButtonText, TextFont, Brushes.White, (buttonImage.Width - finishTextSize.Width) / 2, (buttonImage.Height - finishTextSize.Height) / 2);
                        if (SigPlusNET is object)
                            SigPlusNET.LCDSendGraphic(0, 2, finishX, 5, buttonImage);

                        // The Finish hotspot is number 1, which SigPlusNET_PenUp treats as the
                        // finish action.
                        if (SigPlusNET is object)
                            SigPlusNET.KeyPadAddHotSpot(1, 1, (short)finishX, 5, (short)buttonImage.Width, (short)buttonImage.Height);
                    }
                }

                // Draws the bordered capture box starting at (1,23); on a 240x128 LCD it is
                // 236x105.
                using (Bitmap tempImage = new(lcdSize.Width - 4, lcdSize.Height - 23, PixelFormat.Format32bppArgb))
                {
                    using Graphics graphics = Graphics.FromImage(tempImage);
                    graphics.FillRectangle(Brushes.White, 0, 0, tempImage.Width, tempImage.Height);
                    graphics.DrawRectangle(Pens.Black, 1, 1, tempImage.Width - 2, tempImage.Height - 2);
                    if (SigPlusNET is object)
                        SigPlusNET.LCDSendGraphic(0, 2, 1, 23, tempImage);
                }

                // Set Pen
                if (SigPlusNET is object)
                    SigPlusNET.SetDisplayPenWidth(5);

                // Set Capture Box to Bottom of screen
                if (SigPlusNET is object)
                    SigPlusNET.SetSigWindow(1, 3, 24, (short)(lcdSize.Width - 6), (short)(lcdSize.Height - 24));
                if (SigPlusNET is object)
                    SigPlusNET.LCDSetWindow(3, 24, lcdSize.Width - 6, lcdSize.Height - 24);
                if (SigPlusNET is object)
                    SigPlusNET.SetLCDCaptureMode(2);
                // Clears any ink left in window 1 before the tablet is started.
                SigPlusNET?.ClearSigWindow(1);

                // Start Tablet
                SigPlusNET?.SetTabletState(1);

            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even after an exception, so listeners always learn that setup has ended.
                SetupComplete?.Invoke();
            }
        }

        public event ControlProcessingCompleteEventHandler ControlProcessingComplete;

        public event PropertyChangedEventHandler PropertyChanged;

        public event RemoteClearClickEventHandler RemoteClearClick;

        public event SetupCompleteEventHandler SetupComplete;

        public event SignatureCompleteEventHandler SignatureComplete;

        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sends the current pad's bounds and a logical size equal to their span: 2150x1700 for the
        /// LBK750 model and 2000x700 for the LBK462.
        /// </summary>
        private void SetTabletDefaults()
        {
            SigPlusNET?.SetTabletXStart(tabletXStart);
            SigPlusNET?.SetTabletXStop(tabletXStop);
            SigPlusNET?.SetTabletYStart(tabletYStart);
            SigPlusNET?.SetTabletYStop(tabletYStop);
            SigPlusNET?.SetTabletLogicalXSize(tabletXStop - tabletXStart);
            SigPlusNET?.SetTabletLogicalYSize(tabletYStop - tabletYStart);
        }

        /// <summary>
        /// Runs when the control is disposed. It stops the tablet, blanks the LCD, detaches the
        /// handlers, then closes and disposes the pad before releasing the logo, the font and the
        /// box image. TextFont ends up null, so drawing with it afterwards is not possible.
        /// </summary>
        private void SignatureCaptureControl_Disposed(object sender, EventArgs e)
        {
            if (SigPlusNET != null)
            {
                SigPlusNET.SetTabletState(0);
                SigPlusNET.LCDClear();
                SigPlusNET.LCDRefresh(0, 0, 0, lcdSize.Width, lcdSize.Height);
                SigPlusNET.PenUp -= new EventHandler(SigPlusNET_PenUp);
                SigPlusNET.Click -= new EventHandler(SigPlusNET_Click);
                SignatureTextEdit.EditValueChanged -= new EventHandler(SignatureTextEdit_EditValueChanged);
                SigPlusNET.Close();
                SigPlusNET?.Dispose();
            }

            SigPlusNET = null;

            if (SplashLogo is object)
                SplashLogo.Dispose();

            SplashLogo = null;

            if (TextFont is object)
                TextFont.Dispose();

            TextFont = null;

            if (SignatureBoxImage is object)
                SignatureBoxImage.Dispose();

            SignatureBoxImage = null;
            signature = null;
        }

        /// <summary>
        /// Copies text typed by the user into SignatureText, so blank input leaves the property
        /// unchanged and raises no notification.
        /// </summary>
        private void SignatureTextEdit_EditValueChanged(object sender, EventArgs e)
        {
            SignatureText = (string)SignatureTextEdit.EditValue;
        }

        /// <summary>
        /// Sets the LCD size and tablet bounds for the two known pad models; any other value leaves
        /// the previous settings in place.
        /// </summary>
        private void SigPadTypeChanged()
        {
            switch (SignaturePadType)
            {
                case SignaturePadTypeEnum.T_LBK750SE_WFB1_R:
                {
                    lcdSize = new Size(240, 128);
                    tabletXStart = 500;
                    tabletXStop = 2650;
                    tabletYStart = 400;
                    tabletYStop = 2100;

                    break;
                }

                case SignaturePadTypeEnum.T_LBK462_HSB_R:
                {
                    lcdSize = new Size(240, 64);
                    tabletXStart = 400;
                    tabletXStop = 2400;
                    tabletYStart = 350;
                    tabletYStop = 1050;

                    break;
                }
            }
        }
        /// <summary>
        /// Resets the pad for a new signature. When SplashLogo is set, it is centred (a 100x50 logo
        /// on a 240x128 LCD goes to (70,39)), and after three seconds the LCD is refreshed and
        /// DoSignatureSetup runs. Without a logo this method never calls DoSignatureSetup.
        /// </summary>
        private void SigPlusNET_Click(object sender, EventArgs e)
        {
            try
            {
                if (SigPlusNET is object)
                    SigPlusNET.LCDClear();

                if (signaturePadType == SignaturePadTypeEnum.T_LBK750SE_WFB1_R)
                {
                    BacklightOn();
                }

                RemoteClearClick?.Invoke();

                SetTabletDefaults();
                // Switching the tablet off and on again makes it restart with the bounds just
                // sent.
                SigPlusNET?.SetTabletState(0);
                SigPlusNET?.SetTabletState(1);
                SigPlusNET?.LCDRefresh(0, 0, 0, lcdSize.Width, lcdSize.Height);
                if (SigPlusNET is object)
                    SigPlusNET.SetTranslateBitmapEnable(false);
                if (SplashLogo is object)
                {
                    // center logo
                    try
                    {
                        if (SigPlusNET is object)
                            SigPlusNET.LCDSendGraphic(0, 2, (int)Math.Round((lcdSize.Width - SplashLogo.Width) / 2d), (int)Math.Round((lcdSize.Height - SplashLogo.Height) / 2d), SplashLogo);

                        // The three-second wait runs inside the delegate started by BeginInvoke,
                        // not on the line that starts it.
                        new ThreadStart(() =>
                        {
                            // Wait until the logo is displayed
                            Thread.Sleep(3000);
                            if (SigPlusNET is object)
                                SigPlusNET.LCDRefresh(0, 0, 0, lcdSize.Width, lcdSize.Height);
                            DoSignatureSetup();
                        }).BeginInvoke(null, null);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
                // Any failure during the reset replaces the pad with a new instance, which takes
                // the old one's place in the layout item.
                XtraMessageBox.Show("Error Resetting Signature Pad please wait a few seconds and try again.", "Error");
                sigPlusNET.Dispose();
                // Through the property, so the new pad gets the Click and PenUp handlers, and into
                // the layout in place of the old one.
                SigPlusNET = new Topaz.SigPlusNET();
                LayoutControl1.Controls.Add(SigPlusNET);
                LayoutControlItemSignatureBox.Control = SigPlusNET;
            }
        }

        /// <summary>
        /// Handles every pen lift, whether ink was drawn or a hotspot was pressed. The guard flag
        /// makes overlapping calls return, and every exception is swallowed. When there is no pad,
        /// the ?. comparisons yield null, so neither branch runs.
        /// </summary>
        private void SigPlusNET_PenUp(object sender, EventArgs e)
        {
            try
            {
                if (HandlingPenUp)
                    return;

                HandlingPenUp = true;

                // clear signature
                if (SigPlusNET?.KeyPadQueryHotSpot(0) > 1)
                {
                    SigPlusNET?.ClearSigWindow(0);
                    using Bitmap tempImage = new(lcdSize.Width - 4, lcdSize.Height - 23, PixelFormat.Format32bppArgb);
                    using Graphics graphics = Graphics.FromImage(tempImage);
                    graphics.FillRectangle(Brushes.White, 0, 0, tempImage.Width, tempImage.Height);
                    graphics.DrawRectangle(Pens.Black, 1, 1, tempImage.Width - 2, tempImage.Height - 2);
                    SigPlusNET?.LCDSendGraphic(0, 2, 1, 23, tempImage);
                    // echo signature to tablet
                    SigPlusNET?.ClearTablet();
                    SigPlusNET?.SetLCDCaptureMode(2);
                }

                // Done signature
                if (SigPlusNET?.KeyPadQueryHotSpot(1) > 1)
                {
                    SigPlusNET?.ClearSigWindow(1);

                    if (SigPlusNET.NumberOfTabletPoints() > 0)
                    {
                        // Setting Signature here sends the string back to the pad and raises
                        // PropertyChanged before SignatureComplete is raised.
                        Signature = SigPlusNET.GetSigString();
                        if (SignatureComplete is object)
                            SignatureComplete(this, Signature);

                        SigPlusNET?.SetLCDCaptureMode(1);
                        SigPlusNET?.LCDRefresh(0, 0, 0, lcdSize.Width, lcdSize.Height);

                        // The message box gets 10 pixels of padding on each side and is centred on
                        // the whole LCD.
                        int width = SigPlusNET.LCDStringWidth(DefaultFont, STR_SignatureComplete) + 20;
                        int height = SigPlusNET.LCDStringHeight(DefaultFont, STR_SignatureComplete) + 20;

                        using Bitmap tempImage = new(width, height, PixelFormat.Format32bppArgb);
                        using Graphics graphics = Graphics.FromImage(tempImage);
                        graphics.FillRectangle(Brushes.Black, new Rectangle(0, 0, width, height));
                        graphics.DrawString(STR_SignatureComplete, DefaultFont, Brushes.White, 10, 10);
                        SigPlusNET?.LCDSendGraphic(0, 2, (LCDSize.Width - width) / 2, (LCDSize.Height - height) / 2, tempImage);

                        // Three seconds later the pad is wiped and restarted, the backlight goes
                        // off on the LBK750 model, and ControlProcessingComplete is raised from
                        // inside that delegate.
                        new ThreadStart(() =>
                        {
                            // Wait until text is displayed
                            Thread.Sleep(3000);
                            SigPlusNET?.ClearTablet();
                            SigPlusNET?.LCDRefresh(0, 0, 0, lcdSize.Width, lcdSize.Height);
                            SigPlusNET?.SetLCDCaptureMode(2);
                            SigPlusNET?.SetTabletState(0);
                            SigPlusNET?.SetTabletState(1);

                            if (signaturePadType == SignaturePadTypeEnum.T_LBK750SE_WFB1_R)
                            {
                                BacklightOff();
                            }
                            ControlProcessingComplete?.Invoke(this, new EventArgs());
                        }).BeginInvoke(null, null);
                    }

                    // Please Sign before Continuing
                    else
                    {
                        // The prompt is centred in the area below the buttons: on a 128-pixel LCD
                        // with a 22-pixel box, y = 24 + (104 - 22) / 2 = 65.
                        int width = SigPlusNET.LCDStringWidth(DefaultFont, STR_PleaseSignBeforeContinuing) + 10;
                        int height = SigPlusNET.LCDStringHeight(DefaultFont, STR_PleaseSignBeforeContinuing) + 10;

                        using Bitmap tempImage = new(width, height, PixelFormat.Format32bppArgb);
                        using Graphics graphics = Graphics.FromImage(tempImage);
                        graphics.FillRectangle(Brushes.Black, new Rectangle(0, 0, width, height));
                        graphics.DrawString(STR_PleaseSignBeforeContinuing, DefaultFont, Brushes.White, 5, 5);
                        SigPlusNET?.LCDSendGraphic(0, 2, (LCDSize.Width - width) / 2, 24 + (LCDSize.Height - 24 - height) / 2, tempImage);

                        new ThreadStart(() =>
                        {
                            // Wait until text is displayed
                            Thread.Sleep(3000);
                            SigPlusNET?.ClearTablet();
                            // Refreshes only the prompt's rectangle, five pixels wider, so the
                            // buttons above stay on screen.
                            SigPlusNET?.LCDRefresh(0, (LCDSize.Width - width) / 2, 24 + (LCDSize.Height - 24 - height) / 2, width + 5, height);
                            SigPlusNET?.SetLCDCaptureMode(2);

                            if (signaturePadType == SignaturePadTypeEnum.T_LBK750SE_WFB1_R)
                            {
                                BacklightOff();
                            }
                            ControlProcessingComplete?.Invoke(this, new EventArgs());
                        }).BeginInvoke(null, null);
                    }
                }
            }

            catch (OperationCanceledException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                HandlingPenUp = false;
            }
        }
        /// <summary>
        /// Stops pen input and blanks the LCD; Signature keeps its last value.
        /// </summary>
        internal void Cancel()
        {
            SigPlusNET?.SetTabletState(0);
            SigPlusNET?.LCDClear();
        }

        /// <summary>
        /// Copies the pad's ink into Signature only when at least one point exists; otherwise the
        /// previous value stays.
        /// </summary>
        public void CheckForSignatureAndUpdateIfPresent()
        {
            if (SigPlusNET.NumberOfTabletPoints() > 0)
            {
                Signature = SigPlusNET.GetSigString();
            }
        }

        /// <summary>
        /// Runs the same full reset as a click on the pad; that handler ignores its EventArgs, so
        /// passing null is harmless.
        /// </summary>
        public void Clear()
        {
            SigPlusNET_Click(this, null);
        }

        /// <summary>
        /// Starts capture through the same reset path as Clear.
        /// </summary>
        public void StartCapture()
        {
            SigPlusNET_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// Takes whatever ink is on the pad into Signature, switches to capture mode 1, refreshes a
        /// fixed 240x64 region, turns the tablet off if it is on, and closes the pad.
        /// </summary>
        public void UpdateSignatureOnClose()
        {
            SigPlusNET?.ClearSigWindow(1);
            if (SigPlusNET?.NumberOfTabletPoints() > 0)
            {
                Signature = SigPlusNET?.GetSigString();
                SigPlusNET?.SetLCDCaptureMode(1);
            }

            // Refreshing LCD screen to indicate not capturing
            SigPlusNET?.LCDRefresh(0, 0, 0, 240, 64);
            if (SigPlusNET?.GetTabletState() == 1)
                SigPlusNET?.SetTabletState(0);
            SigPlusNET?.Close();
        }

        /// <summary>
        /// Frees the designer components; the pad itself is torn down in
        /// SignatureCaptureControl_Disposed.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Designer-generated layout: the pad fills the upper item of the layout control and the
        /// name editor sits in the item below it. Both pad events and the text editor's change
        /// event are attached here, and the Disposed handler is registered.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new Container();
            LayoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            LayoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            SignatureTextEdit = new TextEdit();
            sigPlusNET = new Topaz.SigPlusNET();
            LayoutControlItemSignatureBox = new DevExpress.XtraLayout.LayoutControlItem();
            SignatureTextLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            ((ISupportInitialize)LayoutControl1).BeginInit();
            LayoutControl1.SuspendLayout();
            ((ISupportInitialize)LayoutControlGroup1).BeginInit();
            ((ISupportInitialize)SignatureTextEdit.Properties).BeginInit();
            ((ISupportInitialize)LayoutControlItemSignatureBox).BeginInit();
            ((ISupportInitialize)SignatureTextLayoutControlItem).BeginInit();
            SuspendLayout();
            //
            // LayoutControl1
            //
            LayoutControl1.Controls.Add(SignatureTextEdit);
            LayoutControl1.Controls.Add(sigPlusNET);
            LayoutControl1.Dock = DockStyle.Fill;
            LayoutControl1.Location = new Point(0, 0);
            LayoutControl1.Name = "LayoutControl1";
            LayoutControl1.Root = LayoutControlGroup1;
            LayoutControl1.Size = new Size(514, 270);
            LayoutControl1.TabIndex = 0;
            LayoutControl1.Text = "LayoutControl1";
            //
            // LayoutControlGroup1
            //
            LayoutControlGroup1.CustomizationFormText = "LayoutControlGroup1";
            LayoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            LayoutControlGroup1.GroupBordersVisible = false;
            LayoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { LayoutControlItemSignatureBox, SignatureTextLayoutControlItem });
            LayoutControlGroup1.Name = "LayoutControlGroup1";
            LayoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            LayoutControlGroup1.Size = new Size(514, 270);
            LayoutControlGroup1.TextVisible = false;
            //
            // SignatureTextEdit
            //
            SignatureTextEdit.Location = new Point(62, 246);
            SignatureTextEdit.Name = "SignatureTextEdit";
            SignatureTextEdit.Size = new Size(448, 20);
            SignatureTextEdit.StyleController = LayoutControl1;
            SignatureTextEdit.TabIndex = 5;
            SignatureTextEdit.EditValueChanged += new EventHandler(SignatureTextEdit_EditValueChanged);
            //
            // sigPlusNET
            //
            sigPlusNET.BackColor = Color.White;
            sigPlusNET.BackgroundImage = Solrenia.Core.RDPClient.Properties.Resources.SignatureImage;
            sigPlusNET.BackgroundImageLayout = ImageLayout.Zoom;
            sigPlusNET.ForeColor = Color.Black;
            sigPlusNET.Location = new Point(4, 20);
            sigPlusNET.Name = "_SigPlusNET1";
            sigPlusNET.Size = new Size(506, 222);
            sigPlusNET.TabIndex = 4;
            sigPlusNET.Text = "SigPlusNET1";
            sigPlusNET.PenUp += new EventHandler(SigPlusNET_PenUp);
            sigPlusNET.Click += new EventHandler(SigPlusNET_Click);
            //
            // LayoutControlItemSignatureBox
            //
            LayoutControlItemSignatureBox.Control = sigPlusNET;
            LayoutControlItemSignatureBox.CustomizationFormText = "Signature";
            LayoutControlItemSignatureBox.Location = new Point(0, 0);
            LayoutControlItemSignatureBox.MinSize = new Size(104, 40);
            LayoutControlItemSignatureBox.Name = "LayoutControlItemSignatureBox";
            LayoutControlItemSignatureBox.Size = new Size(510, 242);
            LayoutControlItemSignatureBox.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            LayoutControlItemSignatureBox.Text = "Signature";
            LayoutControlItemSignatureBox.TextLocation = DevExpress.Utils.Locations.Top;
            LayoutControlItemSignatureBox.TextSize = new Size(46, 13);
            //
            // SignatureTextLayoutControlItem
            //
            SignatureTextLayoutControlItem.Control = SignatureTextEdit;
            SignatureTextLayoutControlItem.CustomizationFormText = "Name";
            SignatureTextLayoutControlItem.Location = new Point(0, 242);
            SignatureTextLayoutControlItem.Name = "SignatureTextLayoutControlItem";
            SignatureTextLayoutControlItem.Size = new Size(510, 24);
            SignatureTextLayoutControlItem.Text = "Name";
            SignatureTextLayoutControlItem.TextSize = new Size(46, 13);
            //
            // SignatureCaptureControl
            //
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(LayoutControl1);
            Name = "SignatureCaptureControl";
            Size = new Size(514, 270);
            Disposed += new EventHandler(SignatureCaptureControl_Disposed);
            ((ISupportInitialize)LayoutControl1).EndInit();
            LayoutControl1.ResumeLayout(false);
            ((ISupportInitialize)LayoutControlGroup1).EndInit();
            ((ISupportInitialize)SignatureTextEdit.Properties).EndInit();
            ((ISupportInitialize)LayoutControlItemSignatureBox).EndInit();
            ((ISupportInitialize)SignatureTextLayoutControlItem).EndInit();
            ResumeLayout(false);
        }
    }
}
