/*
 * Runs as a tray-resident window that takes messages from the server through DataReceived, opens
 * camera-scanner or signature-pad forms to answer them, and sends each captured result back
 * through Client.SendMessage as a ToServerMessage stamped with the upper-cased local host name.
 * Capture requests may arrive off the UI thread, so every branch that touches forms either
 * marshals its work with Invoke or runs it directly when already on the UI thread. The instance
 * keeps shared state: a static reference to itself, the one live signature form, and a timestamp
 * that throttles signature requests. Closing the window only hides it unless RealClosing has been
 * set first, which only the Quit menu item does.
 */
using DevExpress.XtraBars.FluentDesignSystem;
using Solrenia.Core.RDPClient.Data;
using Solrenia.Core.RDPClient.Enums;
using Solrenia.Core.RDPClient.Forms;
using Solrenia.Core.RDPClient.Helpers;
using Solrenia.Core.RDPClient.Properties;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Media;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Topaz;
using Win32;

namespace Solrenia.Core.RDPClient
{
    /// <summary>
    /// Represents the main form of the RDP Client application.
    /// </summary>
    public partial class MainForm : FluentDesignForm
    {
        /// <summary>
        /// Set in the parameterless constructor, so it holds the most recently constructed form and
        /// backs StaticMainForm.
        /// </summary>
        private static MainForm mainForm;
        /// <summary>
        /// Stored only by the two-argument constructor.
        /// </summary>
        private WtsApi32.ChannelEntryPoints EntryPoints;
        private int OpenChannel;
        /// <summary>
        /// The signature form currently in use; CreateSignaturePad replaces it, the Cancel message
        /// disposes it, and a real close closes and disposes it.
        /// </summary>
        private SignatureControlForm signatureControlForm;
        /// <summary>
        /// While false, FormClosing cancels the close and just hides the window;
        /// quitBarButtonItem_ItemClick sets it to true before calling Close.
        /// </summary>
        public bool RealClosing;

        /// <summary>
        /// Gets the static instance of the main form.
        /// </summary>
        public static MainForm StaticMainForm { get { return mainForm; } }

        /// <summary>
        /// Starts at DateTime.MinValue so the first CanInvokeMethod call always passes, since Now
        /// minus MinValue is far larger than three seconds.
        /// </summary>
        DateTime lastInvocationTime = DateTime.MinValue;
        /// <summary>
        /// Minimum gap CanInvokeMethod demands between accepted signature requests.
        /// </summary>
        readonly TimeSpan invocationInterval = TimeSpan.FromSeconds(3);

        /// <summary>
        /// Initializes a new instance of the MainForm class.
        /// </summary>
        public MainForm()
        {
            // Assigned before InitializeComponent so StaticMainForm and the mainForm reference
            // used below are already valid.
            mainForm = this;
            InitializeComponent();

            // Get the version information of the executing assembly
            FileVersionInfo assemblyInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

            // Update UI elements with the version information
            versionInfoBarStatic.Caption = "Version: " + assemblyInfo.FileVersion;
            // Overwrites the designer's "Version: {0}" placeholder text; mainForm is this same
            // instance at this point.
            mainForm.versionLabelItem.Text = "Version: " + assemblyInfo.FileVersion;
            // The battery row starts hidden; CheckBatteryStatusIfAvailable makes it visible only
            // when the connected tablet reports the matching model number.
            batteryLevelLayoutControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            // Talks to the signature tablet synchronously during construction, so the form is not
            // created until that device query returns.
            CheckBatteryStatusIfAvailable();

            // Set the notify icon
            niMain.Icon = Resources.scanner;
            // Replaces the tray icon set in the designer with the scanner resource.
            niMain.Visible = true;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so all UI setup and the battery check run
        /// before the channel values are stored.
        /// </summary>
        public MainForm(WtsApi32.ChannelEntryPoints entryPoints, int openChannel) : this()
        {
            OpenChannel = openChannel;
            EntryPoints = entryPoints;
        }

        /// <summary>
        /// Throttle that returns true at most once per three-second window, updating the timestamp
        /// only when it returns true. Example: calls at t=0 s, t=2 s and t=4 s return true, false,
        /// true, because the rejected call at 2 s leaves the stamp at 0 s. The comparison is
        /// strict, so a call exactly 3 s later is rejected.
        /// </summary>
        private bool CanInvokeMethod()
        {
            if (DateTime.Now - lastInvocationTime > invocationInterval)
            {
                lastInvocationTime = DateTime.Now;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles the image grabbed event of the attachment.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void AttachmentImageGrabbed(object sender, ImageGrabbedArgs e)
        {
            // Encodes the grabbed image as PNG and sends it with a fixed "Server" server name and
            // the current time as the taken date.
            Client.SendMessage(new ToServerMessage
            {
                ClientName = System.Net.Dns.GetHostName().ToUpper(),
                MessageType = MessageTypeEnum.SendAttachment,
                ServerName = "Server",
                TakenDate = DateTime.Now,
                Data = ImageToByteArray(e.Image)
            });
        }

        /// <summary>
        /// Handles the canceled event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void Cancelled(object sender, EventArgs e)
        {
            // Carries no image or dates, only the client name and the cancel type.
            Client.SendMessage(new ToServerMessage
            {
                ClientName = System.Net.Dns.GetHostName().ToUpper(),
                MessageType = MessageTypeEnum.SendCancel,
                ServerName = "Server"
            });
        }

        /// <summary>
        /// Handles the driver ID grabbed event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void DriverIDGrabbed(object sender, ImageGrabbedArgs e)
        {
            // Passes the expiry date and driver name read from the event arguments along with the
            // PNG image bytes.
            Client.SendMessage(new ToServerMessage
            {
                ClientName = System.Net.Dns.GetHostName().ToUpper(),
                ExpiryDate = e.ExpiryDate,
                MessageType = MessageTypeEnum.SendDriverID,
                ServerName = "Server",
                DriverName = e.DriversName,
                TakenDate = DateTime.Now,
                Data = ImageToByteArray(e.Image)
            });
        }

        /// <summary>
        /// Handles the ID grabbed event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void IDGrabbed(object sender, ImageGrabbedArgs e)
        {
            // Same shape as the driver message but without a driver name.
            Client.SendMessage(new ToServerMessage
            {
                ClientName = System.Net.Dns.GetHostName().ToUpper(),
                ExpiryDate = e.ExpiryDate,
                MessageType = MessageTypeEnum.SendID,
                ServerName = "Server",
                TakenDate = DateTime.Now,
                Data = ImageToByteArray(e.Image)
            });
        }

        /// <summary>
        /// Converts an image to a byte array.
        /// </summary>
        /// <param name="image">The image to convert.</param>
        /// <returns>The byte array representation of the image.</returns>
        private byte[] ImageToByteArray(Image image)
        {
            // The stream is disposed when the using block ends, after ToArray has already produced
            // the returned byte array.
            using (MemoryStream ms = new MemoryStream())
            {
                // PNG is used for every image this form sends to the server.
                image.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Handles the form closing event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clicking the window's close button lands here with RealClosing false, so the window
            // is hidden and the tray icon keeps the application alive.
            if (!RealClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
            else
            {
                //Cleanup so that the icon will be removed when the application is closed
                niMain.Visible = false;
                // Disposing the notify icon removes it from the tray at once instead of leaving a
                // stale icon behind.
                niMain.Dispose();

                // A signature form exists only if a capture or test was started, so it is closed
                // and disposed only when the field is set.
                if (signatureControlForm != null)
                {
                    signatureControlForm.Close();
                    signatureControlForm.Dispose();
                }
            }
        }

        /// <summary>
        /// Handles the mouse click event of the notification icon.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void niMain_MouseClick(object sender, MouseEventArgs e)
        {
            // The popup needs the form's window handle, so right-clicks before the handle exists
            // are ignored.
            if (e.Button == MouseButtons.Right && this.IsHandleCreated)
            {
                // Show the popup menu when the notification icon is clicked with the right mouse button
                contextPopupMenu.ShowPopup(Control.MousePosition);
            }
        }

        /// <summary>
        /// Handles the mouse double-click event of the notification icon.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void niMain_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // ShowMe toggles visibility and ignores its arguments, so nulls are passed.
            ShowMe(null, null);
        }

        /// <summary>
        /// Handles the click event of the quit bar button item.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void quitBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Must be set before Close, or FormClosing would cancel the close and only hide the
            // window.
            RealClosing = true;
            this.Close();
        }

        /// <summary>
        /// Handles the completion of a signature capture.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="signatureString">The captured signature.</param>
        private void SignatureCaptureControl_SignatureComplete(object sender, string signatureString)
        {
            // The signature string is sent as UTF-8 bytes in Data.
            Client.SendMessage(new ToServerMessage
            {
                ClientName = System.Net.Dns.GetHostName().ToUpper(),
                MessageType = MessageTypeEnum.SendSignature,
                ServerName = "Server",
                Data = Encoding.UTF8.GetBytes(signatureString)
            });
        }

        /// <summary>
        /// Handles the click event of a simple button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // Send a message to the server to request an ID
            Client.SendMessage(new ToServerMessage
            {
                ClientName = System.Net.Dns.GetHostName().ToUpper(),
                DriverName = "Driver",
                ExpiryDate = DateTime.Now,
                FileName = "File",
                MessageType = MessageTypeEnum.SendID,
                ServerName = "Server",
                TakenDate = DateTime.Now
            });
        }

        /// <summary>
        /// Opens the scanner dialog with no ImageGrabbed or Cancelled handler attached, so nothing
        /// it captures is sent to the server.
        /// </summary>
        private void testScannerSimpleButton_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog once ShowDialog returns.
            using (CameraScannerForm cameraScannerForm = new CameraScannerForm(false, false, true))
            {
                cameraScannerForm.ShowDialog();
            }
        }

        /// <summary>
        /// Replaces any existing signature form with a fresh hidden one of the requested pad type
        /// and starts capture; completion raises SignatureComplete, which
        /// SignatureCaptureControl_SignatureComplete turns into a server message.
        /// </summary>
        private void CreateSignaturePad(SignaturePadTypeEnum signaturePadType)
        {
            if (signatureControlForm != null)
            {
                // Unsubscribing before Dispose keeps the old form's control from sending a second
                // signature to the server.
                signatureControlForm.signatureCaptureControl.SignatureComplete -= SignatureCaptureControl_SignatureComplete;
                signatureControlForm.Dispose();
            }

            signatureControlForm = new SignatureControlForm();
            signatureControlForm.signatureCaptureControl.SignaturePadType = signaturePadType;
            signatureControlForm.signatureCaptureControl.SignatureComplete += SignatureCaptureControl_SignatureComplete;
            // Moved off-screen at zero size so the Show call below, which creates the window, does
            // not flash anything on screen before Visible is cleared.
            signatureControlForm.Location = new Point(-1000, -1000);
            signatureControlForm.Size = new Size(0, 0);
            signatureControlForm.Show();
            signatureControlForm.Visible = false;
            // Capture starts only after the form has been shown once and hidden, so the control
            // already has its window.
            signatureControlForm.signatureCaptureControl.StartCapture();
        }

        /// <summary>
        /// Test path for the wired pad: a modal form is shown without a SignatureComplete handler,
        /// so the signature stays local, and the form is disposed when the dialog closes.
        /// </summary>
        private void testWiredSignaturePadBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            signatureControlForm = new SignatureControlForm(SignaturePadTypeEnum.T_LBK462_HSB_R);
            signatureControlForm.signatureCaptureControl.StartCapture();
            signatureControlForm.ShowDialog();
            signatureControlForm.Dispose();
        }

        /// <summary>
        /// Same as the wired test, but with the wireless pad type.
        /// </summary>
        private void testWirelessSignaturePadBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            signatureControlForm = new SignatureControlForm(SignaturePadTypeEnum.T_LBK750SE_WFB1_R);
            signatureControlForm.signatureCaptureControl.StartCapture();
            signatureControlForm.ShowDialog();
            signatureControlForm.Dispose();
        }

        /// <summary>
        /// Opens the tablet and reads its model number; only when it equals 58 does it send a
        /// one-byte command, read the reply into a 20-byte buffer with a 250 timeout, show the
        /// battery row and put the first reply byte into the progress bar. The tablet state is set
        /// back to 0 on both branches before the using block disposes the device object.
        /// </summary>
        public void CheckBatteryStatusIfAvailable()
        {
            using (SigPlusNET sigPlusNET = new SigPlusNET())
            {
                sigPlusNET.SetTabletState(1);
                if (sigPlusNET.TabletModelNumber() == 58)
                {
                    byte[] buffer = new byte[] { 0x90 };
                    byte[] data = new byte[20];
                    sigPlusNET.LCDSendCmdData(buffer, 1, data, 250);
                    sigPlusNET.SetTabletState(0);

                    batteryLevelLayoutControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    // data[0] is a byte, so the value set is always in 0 to 255.
                    progressBarControl1.EditValue = Convert.ToInt32(data[0]);
                }
                else
                {
                    sigPlusNET.SetTabletState(0);
                }
            }
        }

        /// <summary>
        /// Handles a message received from the server.
        /// </summary>
        /// <param name="clientMessage">The received message.</param>
        public void DataReceived(ToClientMessage clientMessage)
        {
            // Dispatches on message type. Invoke blocks the calling thread until the delegate
            // finishes, so for capture messages that thread waits for the whole modal dialog to
            // close before the following Application.DoEvents call runs.
            switch (clientMessage.MessageType)
            {
                // Plays a sound and shows a single alert; the designer limits the alert control to
                // one alert form at a time.
                case MessageTypeEnum.Startup:
                    if (InvokeRequired)
                    {
                        Invoke(new Void(() =>
                        {
                            SystemSounds.Asterisk.Play();

                            // Show an alert that the remote desktop client has started
                            alertControl.Show(this, new DevExpress.XtraBars.Alerter.AlertInfo(
                            "Remote Desktop Client", "The Remote Desktop Client has Started",
                            svgImageCollection.GetImage("solrenia5", new Size(48, 48), DevExpress.Utils.SvgImageColorizationMode.Full)));
                        }
                        ));
                    }
                    else
                    {
                        SystemSounds.Asterisk.Play();

                        // Show an alert that the remote desktop client has started
                        alertControl.Show(this, new DevExpress.XtraBars.Alerter.AlertInfo(
                        "Remote Desktop Client", "The Remote Desktop Client has Started",
                        svgImageCollection.GetImage("solrenia5", new Size(48, 48), DevExpress.Utils.SvgImageColorizationMode.Full)));
                    }
                    break;

                // Opens the scanner configured from the message's expiry settings; a grabbed image
                // reaches the server through IDGrabbed and a cancel through Cancelled.
                case MessageTypeEnum.CaptureID:
                    if (InvokeRequired)
                    {
                        Invoke(new Void(() =>
                        {
                            SystemSounds.Exclamation.Play();

                            using (CameraScannerForm cameraScannerForm = new CameraScannerForm(true, false,
                                clientMessage.AutoIDExpiry,
                                null,
                                null,
                                clientMessage.IDExpiryPeriod,
                                clientMessage.IDExpiryType))
                            {
                                // Handlers are attached before ShowDialog because ShowDialog
                                // blocks until the dialog closes, and results only arrive through
                                // these events.
                                cameraScannerForm.ImageGrabbed += IDGrabbed;
                                cameraScannerForm.Cancelled += Cancelled;
                                cameraScannerForm.ShowDialog();
                                cameraScannerForm.ImageGrabbed -= AttachmentImageGrabbed;
                                cameraScannerForm.Cancelled -= Cancelled;
                            }
                        }
                        ));

                        // Runs after Invoke has returned, pumping any pending window messages on
                        // the calling thread.
                        Application.DoEvents();
                    }
                    else
                    {
                        SystemSounds.Exclamation.Play();

                        using (CameraScannerForm cameraScannerForm = new CameraScannerForm(true, false,
                            clientMessage.AutoIDExpiry,
                            null,
                            null,
                            clientMessage.IDExpiryPeriod,
                            clientMessage.IDExpiryType))
                        {
                            cameraScannerForm.ImageGrabbed += IDGrabbed;
                            cameraScannerForm.Cancelled += Cancelled;
                            cameraScannerForm.ShowDialog();
                            cameraScannerForm.ImageGrabbed -= AttachmentImageGrabbed;
                            cameraScannerForm.Cancelled -= Cancelled;
                        }
                    }
                    break;

                // Uses the scanner's parameterless constructor; a grabbed image goes to the server
                // as an attachment.
                case MessageTypeEnum.CaptureAttachment:
                    if (InvokeRequired)
                    {
                        Invoke(new Void(() =>
                        {
                            SystemSounds.Exclamation.Play();
                            {
                                using (CameraScannerForm cameraScannerForm = new CameraScannerForm())
                                {
                                    cameraScannerForm.ImageGrabbed += AttachmentImageGrabbed;
                                    cameraScannerForm.Cancelled += Cancelled;
                                    cameraScannerForm.ShowDialog();
                                    cameraScannerForm.ImageGrabbed -= AttachmentImageGrabbed;
                                    cameraScannerForm.Cancelled -= Cancelled;
                                };
                            }
                        }
                        ));

                        Application.DoEvents();
                    }
                    else
                    {
                        SystemSounds.Exclamation.Play();

                        using (CameraScannerForm cameraScannerForm = new CameraScannerForm())
                        {
                            cameraScannerForm.ImageGrabbed += AttachmentImageGrabbed;
                            cameraScannerForm.Cancelled += Cancelled;
                            cameraScannerForm.ShowDialog();
                            cameraScannerForm.ImageGrabbed -= AttachmentImageGrabbed;
                            cameraScannerForm.Cancelled -= Cancelled;
                        }
                    }
                    break;

                // Same as the ID capture but with the driver flag and the message's DriverName,
                // and grabbed images go through DriverIDGrabbed.
                case MessageTypeEnum.CaptureDriverID:
                    if (InvokeRequired)
                    {
                        Invoke(new Void(() =>
                        {
                            SystemSounds.Exclamation.Play();

                            using (CameraScannerForm cameraScannerForm = new CameraScannerForm(true, true,
                                clientMessage.AutoIDExpiry,
                                null,
                                null,
                                clientMessage.IDExpiryPeriod,
                                clientMessage.IDExpiryType,
                                clientMessage.DriverName))
                            {
                                cameraScannerForm.ImageGrabbed += DriverIDGrabbed;
                                cameraScannerForm.Cancelled += Cancelled;
                                cameraScannerForm.ShowDialog();
                                cameraScannerForm.ImageGrabbed -= AttachmentImageGrabbed;
                                cameraScannerForm.Cancelled -= Cancelled;
                            }
                        }
                        ));

                        Application.DoEvents();
                    }
                    else
                    {
                        SystemSounds.Exclamation.Play();

                        using (CameraScannerForm cameraScannerForm = new CameraScannerForm(true, true,
                            clientMessage.AutoIDExpiry,
                            null,
                            null,
                            clientMessage.IDExpiryPeriod,
                            clientMessage.IDExpiryType,
                            clientMessage.DriverName))
                        {
                            cameraScannerForm.ImageGrabbed += DriverIDGrabbed;
                            cameraScannerForm.Cancelled += Cancelled;
                            cameraScannerForm.ShowDialog();
                            cameraScannerForm.ImageGrabbed -= AttachmentImageGrabbed;
                            cameraScannerForm.Cancelled -= Cancelled;
                        }
                    }
                    break;

                // Requests arriving within three seconds of the last accepted one are dropped
                // without any reply to the server.
                case MessageTypeEnum.CaptureSignature:
                    if (!CanInvokeMethod()) 
                    { 
                        break; 
                    }

                    if (InvokeRequired)
                    {
                        Invoke(new Void(() =>
                        {
                            SystemSounds.Exclamation.Play();

                            // Checks that a tablet is connected before building a pad; on failure
                            // the return ends only the delegate here, so DoEvents still runs
                            // afterwards.
                            using (SigPlusNET sigPlusNET = new SigPlusNET())
                            {
                                if (!sigPlusNET.TabletConnectQuery())
                                {
                                    return;
                                }
                            }

                            // The message's pad type value is cast straight to
                            // SignaturePadTypeEnum without any range check.
                            CreateSignaturePad((SignaturePadTypeEnum)clientMessage.SignaturePadType);
                        }
                        ));

                        Application.DoEvents();
                    }
                    else
                    {
                        SystemSounds.Exclamation.Play();

                        using (SigPlusNET sigPlusNET = new SigPlusNET())
                        {
                            if (!sigPlusNET.TabletConnectQuery())
                            {
                                // On this direct path the return leaves DataReceived itself, with
                                // no pad created.
                                return;
                            }
                        }

                        CreateSignaturePad((SignaturePadTypeEnum)clientMessage.SignaturePadType);
                    }
                    break;

                // Application.OpenForms is searched by form name; closing a form shown with
                // ShowDialog makes that ShowDialog call return.
                case MessageTypeEnum.Cancel:
                    if (Application.OpenForms["CameraScannerForm"] != null)
                    {
                        // Invoke the method on the UI thread if needed
                        if (InvokeRequired)
                        {
                            Invoke(new Void(() =>
                            {
                                Application.OpenForms["CameraScannerForm"].Close();
                            }));
                            Application.DoEvents();
                        }
                        else
                        {
                            Application.OpenForms["CameraScannerForm"].Close();
                            Application.DoEvents();
                        }
                    }

                    // Cancels an active capture, detaches the completion handler so no signature
                    // is sent afterwards, and disposes the form.
                    if (signatureControlForm != null)
                    {
                        // Invoke the method on the UI thread if needed
                        if (InvokeRequired)
                        {
                            Invoke(new Void(() =>
                            {
                                signatureControlForm.signatureCaptureControl.Cancel();
                                signatureControlForm.signatureCaptureControl.SignatureComplete -=
                                SignatureCaptureControl_SignatureComplete;
                                signatureControlForm.Dispose();
                            }));
                            Application.DoEvents();
                        }
                        else
                        {
                            signatureControlForm.signatureCaptureControl.Cancel();
                            signatureControlForm.signatureCaptureControl.SignatureComplete -=
                            SignatureCaptureControl_SignatureComplete;
                            signatureControlForm.Dispose();
                            Application.DoEvents();
                        }
                    }
                    break;
                // Accepted but does nothing; message types with no case are also ignored.
                case MessageTypeEnum.ClearSignature:
                    break;
            }
        }

        /// <summary>
        /// Defines a delegate type for a void method.
        /// </summary>
        public delegate void Void();

        /// <summary>
        /// Shows the main form.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        public void ShowMe(object sender, EventArgs e)
        {
            // Toggles visibility; the designer wires the tray icon's double-click here, so each
            // double-click alternately shows and hides the window.
            if (this.Visible)
            {
                this.Visible = false;
            }
            else
            {
                this.Visible = true;
            }
        }
    }
}
