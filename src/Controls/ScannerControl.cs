/*
 * Takes a picture from a DirectShow camera through AForge, a WIA scanner or a file on disc, lets
 * the user rotate and lasso-crop it, and passes it to the host through ImageGrabbed. On Load it
 * lists the devices and hooks the parent Form's Load and FormClosing. Choosing a device loads or
 * creates its settings and default profile in the shared UnitOfWork and, for a camera, starts live
 * view. Camera frames arrive on the capture thread and are marshalled into SetImage, whose first
 * frame moves CameraMode from Initialising to Monitoring. Most handlers branch on CameraMode
 * first, and captures and scans pass through PostProcess before Save hands them on.
 */
#region Using

using DevExpress.Data.Filtering;
using DevExpress.Skins;
using DevExpress.Xpo;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Customization;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.WindowsUI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraSplashScreen;
using Solrenia.Core.RDPClient.Enums;
using Solrenia.Core.RDPClient.Forms;
using Solrenia.Core.RDPClient.Helpers;
using Solrenia.Core.RDPClient.Wrappers;
using Solrenia.Core.RDPClient.XPO;

using Serilog;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

#endregion



namespace Solrenia.Core.RDPClient.Controls
{

  public partial class ScannerControl : XtraUserControl
  {
    #region Fields

    /// <summary>
    /// Bound as the device lookup's data source in ScannerControl_Load; it holds scanner wrappers
    /// followed by camera wrappers and is cleared before each enumeration.
    /// </summary>
    private BindingList<DeviceInfoWrapper> devices = new BindingList<DeviceInfoWrapper>();
    /// <summary>
    /// Parallel to resolutionsList: entry i is the frame rate of the first capability found with
    /// resolution i, as filled by EnumeratedSupportedFrameSizes.
    /// </summary>
    private readonly BindingList<int> frameRateList = new BindingList<int>();
    private DevExpress.XtraEditors.HScrollBar __hScroll;
    /// <summary>
    /// Lasso in PictureEdit client coordinates while dragging; Rectangle.Empty means no selection,
    /// and Paint draws it only outside Monitoring and Initialising.
    /// </summary>
    private Rectangle lasso = Rectangle.Empty;
    private readonly Font monitoringFont = new Font(new FontFamily("Calibri"), 42);
    /// <summary>
    /// Where the left button went down; this is the lasso's fixed corner.
    /// </summary>
    private Point mouseDownPoint = Point.Empty;
    /// <summary>
    /// Passed by ref to ScannerProfileForm; StartCameraMonitoring takes its first entry as the
    /// default frame size.
    /// </summary>
    private BindingList<Size> resolutionsList = new BindingList<Size>();
    private const string wiaFormatBMP = "{B96B3CAB-0728-11D3-9D7B-0000F81EF32E}";
    private const string wiaFormatGIF = "{B96B3CB0-0728-11D3-9D7B-0000F81EF32E}";
    private const string wiaFormatJPEG = "{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}";
    private const string wiaFormatPNG = "{B96B3CAF-0728-11D3-9D7B-0000F81EF32E}";
    private const string wiaFormatTIFF = "{B96B3CB1-0728-11D3-9D7B-0000F81EF32E}";
    private DevExpress.XtraEditors.VScrollBar __vScroll;
    /// <summary>
    /// First item of the connected WIA device (WIA collections start at 1); ScanDocuments sets its
    /// properties and transfers from it, and it is passed by ref to the profile form.
    /// </summary>
    private WIA.Item _item;
    /// <summary>
    /// One UnitOfWork for the control's lifetime; every settings and profile lookup and commit here
    /// goes through it, and ParentClosing disposes it.
    /// </summary>
    private DevExpress.Xpo.UnitOfWork _uow;
    /// <summary>
    /// Nearest ancestor Form, found in ScannerControl_Load; ParentClosing shows the wait form only
    /// when it is a CameraScannerForm.
    /// </summary>
    private Control _parent;
    private readonly Color warningColor = CommonColors.GetWarningColor(DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveLookAndFeel);
    /// <summary>
    /// Start of the blink cycle for the "Monitoring" caption drawn in PictureEdit_Paint.
    /// </summary>
    private DateTime time = DateTime.Now;
    private AForge.Video.DirectShow.VideoCapabilities[] videoCapabilities;
    private AForge.Video.DirectShow.FilterInfoCollection videoDevices;
    /// <summary>
    /// Connected WIA device; ScanDocuments reconnects when its DeviceID differs from the one asked
    /// for.
    /// </summary>
    private WIA.Device WiaDev;
    [DefaultValue(ScannerControlModeEnum.Normal)]
    private ScannerControlModeEnum _ScannerControlMode;
    private bool _showImageProperties;
    private AForge.Video.DirectShow.VideoCaptureDevice _videoDevice;
    /// <summary>
    /// Brush in the look-and-feel warning colour, used for the "Monitoring" caption.
    /// </summary>
    private readonly SolidBrush brush;
    private WIA.DeviceManager DeviceManager;
    /// <summary>
    /// Bound to DoScreenGrab and BeginInvoked from the capture thread when takePic is set.
    /// </summary>
    private RenderImageDelegate grabImage;
    /// <summary>
    /// Clone of the last image given to PostProcess, taken before deskew and trim; the previous
    /// clone is disposed each time.
    /// </summary>
    private Bitmap lastScannedImage;
    private AForge.Video.DirectShow.VideoCapabilities[] snapshotCapabilities;
    /// <summary>
    /// Set by ScanButton while monitoring; the next camera frame sees it, queues the grab and
    /// clears it.
    /// </summary>
    private bool takePic;
    /// <summary>
    /// Ticks 500 ms after Save starts a camera capture, to run Save again once the capture has
    /// finished.
    /// </summary>
    private System.Windows.Forms.Timer myTimer;
    /// <summary>
    /// Guards SaveButton_ItemClick against reentry; it stays true from a camera capture until the
    /// timer tick clears it.
    /// </summary>
    private bool isSaving;
    /// <summary>
    /// Selection in image pixel coordinates, set on mouse up from the converted lasso and read by
    /// the crop button.
    /// </summary>
    private Rectangle selectedImageRectangle;
    /// <summary>
    /// Image shown when the lasso drag began; the crop is cut from a copy of it.
    /// </summary>
    private Image sourceImage;
    /// <summary>
    /// Bound to SetImage; camera frames are BeginInvoked through it onto the UI thread.
    /// </summary>
    private RenderImageDelegate renderImage;
    /// <summary>
    /// Set once the zoom track bar has changed; ConvertPoint then takes the scale from ZoomPercent
    /// instead of from the displayed picture bounds.
    /// </summary>
    private bool ZoomPercentChanged;

    #endregion

  
    #region Properties

    /// <summary>
    /// Indicates the current mode of the camera
    /// </summary>
    public CameraModeEnum CameraMode { get; private set; }

    /// <summary>
    /// Gets or sets the current profile
    /// </summary>
    /// <value>
    /// The current profile.
    /// </value>
    public CameraScannerProfile CurrentProfile { get; private set; }

    /// <summary>
    /// Gets or sets the image.
    /// This can either be set if loading an existing image,
    /// or it is the image that has been grabbed from the camera
    /// </summary>
    /// <value>
    /// The image.
    /// </value>
    public Image Image { get; set; }

    /// <summary>
    /// Gets or sets the scanner control mode.
    /// Just used for the title on the forms
    /// </summary>
    /// <value>
    /// The scanner control mode.
    /// </value>
    public ScannerControlModeEnum ScannerControlMode
    {
      get => _ScannerControlMode;
      set
      {
        _ScannerControlMode = value;
        // The Driver Info group, which holds the Name editor, shows only in DriverID mode.
        if (ScannerControlMode == ScannerControlModeEnum.DriverID)
        {
          DriverInfoLayoutControlGroup.Visibility = LayoutVisibility.Always;
        }
        else
        {
          DriverInfoLayoutControlGroup.Visibility = LayoutVisibility.Never;
        }
        // Hides the expiry editor in GDPRConsentForm mode; no branch here makes it visible again.
        if (ScannerControlMode == ScannerControlModeEnum.GDPRConsentForm)
        {
          ExpiryLayoutControlItem.Visibility = LayoutVisibility.Never;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show image properties].
    /// </summary>
    /// <value>
    /// <c>true</c> if [show image properties]; otherwise, <c>false</c>.
    /// </value>
    public bool ShowImageProperties
    {
      get => _showImageProperties;
      set
      {
        _showImageProperties = value;
        // BeginUpdate and EndUpdate batch the visibility change into one layout pass.
        MainLayoutControl.BeginUpdate();
        if (value)
        {
          ImagePropertiesLayoutControlGroup.Visibility = LayoutVisibility.Always;
        }
        else
        {
          ImagePropertiesLayoutControlGroup.Visibility = LayoutVisibility.Never;
        }
        MainLayoutControl.EndUpdate();
      }
    }

    /// <summary>
    /// DefaultValue only tells the designer which value need not be serialized; the property
    /// initializer sets the actual starting text.
    /// </summary>
    [DefaultValue("Scan")]
    public string ScanButtonCaption { get; set; } = "Scan";

    [DefaultValue("Transfer Selected Items to Attachments")]
    public string TransferButtonCaption { get; set; } = "Transfer Selected Items to Attachments";

    #endregion


    #region Methods

    /// <summary>
    /// The timer, delegates, brush and UnitOfWork are set up before InitializeComponent, and a
    /// failure there is shown in a message box instead of being thrown, so the lines after it run
    /// on whatever the designer code managed to create.
    /// </summary>
    public ScannerControl()
    {
      myTimer = new System.Windows.Forms.Timer();
      myTimer.Tick += this.MyTimer_Tick;
      this.renderImage = new RenderImageDelegate(this.SetImage);
      this.grabImage = new RenderImageDelegate(this.DoScreenGrab);
      this.brush = new SolidBrush(this.warningColor);
      this._uow = new UnitOfWork();
      try
      {
        InitializeComponent();
      }
      catch (Exception e)
      {
        XtraMessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      // Assigning through the ExpiryDateEdit property runs its setter, which removes the
      // designer's EditValueChanged subscription and adds it back, so the handler stays subscribed
      // exactly once.
      this.NameTextEdit = this._NameTextEdit;
      this.CapturedDateEdit = this._CapturedDateEdit;
      this.ExpiryDateEdit = this._ExpiryDateEdit;
      // Renames the editors so their control names lose the leading underscore.
      this._NameTextEdit.Name = "NameTextEdit";
      this._CapturedDateEdit.Name = "CapturedDateEdit";
      this._ExpiryDateEdit.Name = "ExpiryDateEdit";
      // Turns off the PictureEdit context menu and its zoom submenu, which the designer had turned
      // on.
      this.PictureEdit.Properties.ShowMenu = false;
      this.PictureEdit.Properties.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.False;
    }

    /// <summary>
    /// A WinForms timer ticks on the UI thread; the BeginInvoke branch covers any other caller.
    /// Checking Enabled inside the lock makes a tick after the timer was stopped do nothing.
    /// isSaving is cleared first because Save returns at once while it is set; by now CameraMode is
    /// Captured, so Save goes on to raise ImageGrabbed and close the form.
    /// </summary>
    private void MyTimer_Tick(object sender, EventArgs e)
    {
      if (InvokeRequired)
      {
        this.BeginInvoke(new EventHandler(MyTimer_Tick), new object[] { sender, e });
        return;
      }

      lock (myTimer)
      {

        if (myTimer.Enabled)
        {
          myTimer.Stop();
          this.isSaving = false;
          SaveButton_ItemClick(sender, e);
        }
      }
    }

    /// <summary>
    /// InitializeComponent has already run in the chained constructor. The image passed in
    /// decides, on parent load, whether the control starts in DisplayingLoadedImage mode.
    /// </summary>
    public ScannerControl(ref Image img): this()
    {
      Image = img;
    }

    /// <summary>
    /// Occurs when [image grabbed].
    /// </summary>
    public event ImageGrabbedEventHandler ImageGrabbed;

    /// <summary>
    /// Occurs when [cancelled].
    /// </summary>
    public event CancelledEventHandler Cancelled;

    /// <summary>
    /// Fits the picture by setting the zoom track bar to 90% of the width scale for a wide image,
    /// or the height scale otherwise. Example: a 1600×1200 image in a 774-pixel-wide editor gives
    /// 774 / 1600 × 100 × 0.9 ≈ 43.5. Setting EditValue fires ZoomTrackBarControl_EditValueChanged,
    /// which applies the zoom and clears the lasso. With no picture the zoom is left as it is.
    /// </summary>
    private void AutosizePictureEdit()
    {
      if (PictureEdit.Image == null)
      {
        return;
      }

      if (PictureEdit.Image.Width > PictureEdit.Image.Height)
      {
        ZoomTrackBarControl.EditValue = (PictureEdit.Width / (double)PictureEdit.Image.Width * 100) * 0.9;
      }
      else
      {
        ZoomTrackBarControl.EditValue = (PictureEdit.Height / (double)PictureEdit.Image.Height * 100) * 0.9;
      }
    }

    /// <summary>
    /// Puts the control into Initialising: hides the Monitor button and disables rotation and the
    /// main controls until SetImage gets the first frame and re-enables them. Setting the track bar
    /// to 50 applies a 50% zoom through its change handler.
    /// </summary>
    private void BeginInitialisation()
    {
      CameraMode = CameraModeEnum.Initialising;
      MainLayoutControl.BeginUpdate();
      MonitorLayoutControlItem.Visibility = LayoutVisibility.Never;
      MainLayoutControl.EndUpdate();
      PictureEdit.Properties.ShowScrollBars = false;
      RotateLeftButton.Enabled = false;
      RotateRightButton.Enabled = false;
      ZoomTrackBarControl.Value = 50;

      //Disable / Enable all controls waiting for initialisation to complete
      EnableDisableControls(false);

    }

    /// <summary>
    /// Finds the DirectShow video input whose name equals the chosen camera, binds its base filter
    /// by the interface id in iid_iBaseFilter, and opens the device's own property page only when
    /// that filter supports IAMVideoProcAmp. Without a capture device it returns at once.
    /// </summary>
    private void CameraPropertiesButton_Click(object sender, EventArgs e)
    {
      if (this.videoDevice == null) return;

      foreach (var device in DirectShowLib.DsDevice.GetDevicesOfCat(AForge.Video.DirectShow.FilterCategory.VideoInputDevice))
      {
        if (DeviceNameLookupEdit.EditValue is CameraDeviceInfoWrapper && device.Name == (DeviceNameLookupEdit.EditValue as CameraDeviceInfoWrapper).VideoDevice.Name)
        {

          object baseFilter;
          var iid_iBaseFilter = new Guid("56a86895-0ad4-11ce-b03a-0020af0ba770");

          device.Mon.BindToObject(null, null, ref iid_iBaseFilter, out baseFilter);

          if (baseFilter is DirectShowLib.IAMVideoProcAmp)
          {
            videoDevice.DisplayPropertyPage(this.Handle);
          }
          else
          {
            XtraMessageBox.Show("This Device does not support Adjustable Properties", "Properties Not Supported", MessageBoxButtons.OK, MessageBoxIcon.Information);
          }
        }
      }
    }

    private void Cancel_ItemClick(object sender, EventArgs e)
    {
      // Cancelling while a camera is still starting clears LastUsedDevice, so ParentForm_Load on
      // the next open does not select that device and start it again.
      if (CameraMode == CameraModeEnum.Initialising)
      {
        var systemSettings = _uow.FindObject<SystemSettings>((CriteriaOperator)null);
        if (systemSettings == null) systemSettings = new SystemSettings(_uow);
        systemSettings.LastUsedDevice = String.Empty;
        _uow.CommitChanges();
      }
      // Cancelled is raised before the form closes, so subscribers run while the form still
      // exists.
      Cancelled?.Invoke(this, e);

      ParentForm.Close();
    }

    /// <summary>
    /// Freezes what the user currently sees: stores zoom and scroll into the profile, stops the
    /// camera (the local copy comes back null and is written back to videoDevice), then renders the
    /// PictureEdit to a bitmap and clones only the picture's on-screen bounds, so the result
    /// matches the visible zoom and scroll rather than the full frame. That crop goes through
    /// PostProcess and becomes Image. CameraMode becomes Captured, which makes SetImage ignore any
    /// frames still queued.
    /// </summary>
    private void CaptureCameraImage()
    {
      SaveSettings();
      var deviceToStop = videoDevice;
      StopCameraMonitoring(ref deviceToStop);
      videoDevice = deviceToStop;
      CameraMode = CameraModeEnum.Captured;
      var image = (Bitmap)PictureEdit.Image;

      // code to crop out the relevant section of the video... the pictureedit viewinfo is not available to
      // public properties yet :(

      DevExpress.XtraEditors.ViewInfo.PictureEditViewInfo vi = null;
      // PictureEditViewInfo is read through the non-public ViewInfo property by reflection; the
      // Clone below reads its PictureScreenBounds.
      var properties = PictureEdit.GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Instance);
      foreach (var property in properties)
      {
        if (property.Name == "ViewInfo" && property.PropertyType == typeof(DevExpress.XtraEditors.ViewInfo.PictureEditViewInfo))
        {
          vi = (DevExpress.XtraEditors.ViewInfo.PictureEditViewInfo)property.GetValue(PictureEdit, null);
        }
      }

      // The editor is drawn at its own size into a 24-bit bitmap, with DisplayRectangle as the
      // area to draw.
      var bitmap = new Bitmap(PictureEdit.Width, PictureEdit.Height, PixelFormat.Format24bppRgb);
      PictureEdit.DrawToBitmap(bitmap, PictureEdit.DisplayRectangle);
      var visibleImage = bitmap.Clone(vi.PictureScreenBounds, PixelFormat.Format24bppRgb);
      bitmap.Dispose();

      // The frame bitmap is disposed because the rendered copy in visibleImage replaces it.
      if (image != null) image.Dispose();

      // The editor is emptied before PostProcess, whose catch fills it with the unprocessed image
      // only when it is empty (??=).
      PictureEdit.Image = null;
      PostProcess(ref visibleImage);
      Image = PictureEdit.Image;

    }

    /// <summary>
    /// Check the bounds of an X,Y coordinate.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns></returns>
    private bool CheckBounds(int x, int y)
    {

      // Compares the point, in editor coordinates, against the image's pixel size; MouseMove
      // passes mouse positions, so a drag is tracked only inside a rectangle of the image's size
      // measured from the editor's top-left. Returns false with no image.
      return PictureEdit.Image != null && ((x >= 0 && x < PictureEdit.Image.Width) && (y >= 0 && y < PictureEdit.Image.Height));
    }

    /// <summary>
    /// Maps an editor point to image pixels: adds the scroll offsets when the scroll bars show,
    /// subtracts the picture's on-screen origin, then divides by the current scale. The scale comes
    /// from ZoomPercent once the slider has moved (except in Squeeze), otherwise from the ratio of
    /// displayed to real picture size for the size mode. Example: X 150, picture origin X 50, no
    /// scroll, zoom 50% gives (150 − 50) / 0.5 = 200. Returns Point.Empty when there is no image.
    /// </summary>
    private Point ConvertPoint(PictureEdit edit, Point p)
    {
      var result = Point.Empty;
      if (edit.Image != null)
      {
        var vi = edit.GetViewInfo() as DevExpress.XtraEditors.ViewInfo.PictureEditViewInfo;
        double currentZoomWidth = 1;
        double currentZoomHeight = 1;

        if (ZoomPercentChanged && edit.Properties.SizeMode != PictureSizeMode.Squeeze)
        {
          // For example, a ZoomPercent of 50 gives a scale of 0.5 on both axes.
          currentZoomWidth = edit.Properties.ZoomPercent / 100;
          currentZoomHeight = currentZoomWidth;
        }
        else
        {
          switch (edit.Properties.SizeMode)
          {
            case PictureSizeMode.Zoom:
            case PictureSizeMode.Squeeze:
              {
                currentZoomWidth = vi.PictureScreenBounds.Width / (double)edit.Image.Size.Width;
                currentZoomHeight = currentZoomWidth;
                break;
              }
            case PictureSizeMode.Stretch:
              {
                currentZoomWidth = vi.PictureScreenBounds.Width / (double)edit.Image.Size.Width;
                currentZoomHeight = vi.PictureScreenBounds.Height / (double)edit.Image.Size.Height;
              }
              break;
            // Only the width scale is measured here; the height scale stays at 1.
            case PictureSizeMode.StretchHorizontal:
              {
                currentZoomWidth = vi.PictureScreenBounds.Width / (double)edit.Image.Size.Width;
                break;
              }
            case PictureSizeMode.StretchVertical:
              {
                currentZoomHeight = vi.PictureScreenBounds.Height / (double)edit.Image.Size.Height;
                currentZoomWidth = currentZoomHeight;
                break;
              }
            case PictureSizeMode.Clip:
              {
                currentZoomWidth = 1;
                currentZoomHeight = 1;
                break;
              }
          }
        }

        // The horizontal scroll bar is taken from child index 1 and the vertical one from index 0
        // of the editor's controls.
        var hPos = (edit.Controls[1] as DevExpress.XtraEditors.HScrollBar).Value;
        var vPos = (edit.Controls[0] as DevExpress.XtraEditors.VScrollBar).Value;

        int newX;
        int newY;
        if (edit.Controls[1].Visible)
        {
          newX = (int)Math.Round((p.X + hPos - vi.PictureScreenBounds.X) / currentZoomWidth);
        }
        else
        {
          newX = (int)Math.Round((p.X - vi.PictureScreenBounds.X) / currentZoomWidth);
        }

        if (edit.Controls[0].Visible)
        {
          newY = (int)Math.Round((p.Y + vPos - vi.PictureScreenBounds.Y) / currentZoomHeight);
        }
        else
        {
          newY = (int)Math.Round((p.Y - vi.PictureScreenBounds.Y) / currentZoomHeight);
        }

        result = new Point(newX, newY);
      }
      return result;
    }

    /// <summary>
    /// Makes a non-default profile named after the settings record, e.g. settings named "Desk Cam"
    /// give "New Desk Cam Profile", and commits at once so the profile has a stored Oid that
    /// ScannerProfileForm can load.
    /// </summary>
    private CameraScannerProfile CreateProfile(CameraScannerSetting scannerSettings)
    {
      var profile = new CameraScannerProfile(_uow);

      profile.ProfileName = $"New {scannerSettings.Name} Profile";
      profile.CameraScannerSetting = scannerSettings;
      profile.IsDefault = false;

      _uow.CommitChanges();

      return profile;
    }

    /// <summary>
    /// Does nothing without a positive selection. The cut is taken from a copy of the image shown
    /// when the drag began; Bitmap.Clone throws when the rectangle reaches outside the bitmap,
    /// which lands in the catch and just clears the lasso. After a crop the selection is cleared
    /// and the button stays disabled until a new lasso is released.
    /// </summary>
    private void CropImageButton_Click(object sender, EventArgs e)
    {
      if (selectedImageRectangle.Size.Width <= 0 || selectedImageRectangle.Size.Height <= 0) { return; }
      try
      {
        using var sourceBmp = new Bitmap(sourceImage);
        if (selectedImageRectangle.IntersectsWith(new Rectangle(0, 0, sourceBmp.Width, sourceBmp.Height)))
        {
          PictureEdit.Image = sourceBmp.Clone(selectedImageRectangle, sourceBmp.PixelFormat);
          AutosizePictureEdit();
          ResetLasso();
          CropImageButton.Enabled = false;
        }
      }
      catch (Exception)
      {
        //Swallow crop errors, User can recrop
        ResetLasso();
      }
    }
    /// <summary>
    /// Stops any running camera and returns CameraMode to NotSet, except in DisplayingLoadedImage
    /// so a loaded image survives a switch. A scanner clears the picture, hides the Monitor button
    /// and connects the WIA device with the matching ID; a camera enables its properties button and
    /// either starts monitoring or shows the loaded Image. No selection disables the capture
    /// buttons. The chosen device's ID is stored as LastUsedDevice for ParentForm_Load to select
    /// next time.
    /// </summary>
    private void DeviceNameLookupEdit_EditValueChanged(object sender, EventArgs e)
    {
      try
      {
        var deviceToStop = videoDevice;
        StopCameraMonitoring(ref deviceToStop);
        videoDevice = deviceToStop;

        if (CameraMode != CameraModeEnum.DisplayingLoadedImage)
        {
          CameraMode = CameraModeEnum.NotSet;
        }
        _item = null;

        CameraPropertiesButton.Enabled = false;

        if (DeviceNameLookupEdit.EditValue is ScannerDeviceInfoWrapper)
        {
          var bitmap = (Bitmap)(PictureEdit.Image);
          PictureEdit.Image = null;
          bitmap?.Dispose();

          ShowHideRecaptureTileItem(false);
          var scanner = (ScannerDeviceInfoWrapper)DeviceNameLookupEdit.EditValue;
          var deviceManager = new WIA.DeviceManager();
          foreach (WIA.DeviceInfo info in deviceManager.DeviceInfos)
          {
            if ((info.DeviceID ?? "") == (scanner.DeviceID ?? ""))
            {
              WiaDev = info.Connect();
              // _item was cleared above, so the first matching device supplies it; a later match
              // still replaces WiaDev.
              if (_item == null) _item = WiaDev.Items[1];

            }
          }
          // LoadSettings loads or creates the device's settings and default profile; setting the
          // profile lookup there fires ProfileLookUpEdit_EditValueChanged, which for a scanner
          // just sets CurrentProfile.
          LoadSettings();
        }
        else if (DeviceNameLookupEdit.EditValue is CameraDeviceInfoWrapper)
        {
          CameraPropertiesButton.Enabled = true;

          ShowHideRecaptureTileItem(true);
          // The profile is loaded before monitoring starts, since StartCameraMonitoring reads the
          // frame size and rate from CurrentProfile.
          LoadSettings();
          if (CameraMode != CameraModeEnum.DisplayingLoadedImage)
          {
            StartCameraMonitoring();
          }
          else
          {
            PictureEdit.Image = Image;
            AutosizePictureEdit();
            RotateLeftButton.Enabled = true;
            RotateRightButton.Enabled = true;
          }
        }
        else
        {
          MonitorButton.Enabled = false;
          SaveButton.Enabled = false;
          ScanButton.Enabled = false;
          ProfileLookUpEdit.Enabled = false;
          NewProfileButton.Enabled = false;
        }

        //Save device in system settings as the latest device used
        var device = (DeviceInfoWrapper)DeviceNameLookupEdit.EditValue;
        // With no device chosen, LastUsedDevice is left as it was.
        if (device != null)
        {
          var systemSettings = _uow.FindObject<SystemSettings>((CriteriaOperator)null);
          if (systemSettings == null) systemSettings = new SystemSettings(_uow);
          systemSettings.LastUsedDevice = device.DeviceID;
          _uow.CommitChanges();
        }
      }
      catch (Exception ex)
      {
        XtraMessageBox.Show($"An error occurred selecting the device: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Reached through grabImage from the capture thread's BeginInvoke; the capture is taken from
    /// what PictureEdit shows rather than from the passed frame, then the Monitor button is shown
    /// so the user can return to live view.
    /// </summary>
    private void DoScreenGrab(ref Bitmap bitmap)
    {
      CaptureCameraImage();
      ShowHideRecaptureTileItem(true);
    }

    /// <summary>
    /// Disable/Enable controls.
    /// It takes a while for the video to kick in
    /// or to load a WIA scanner.
    /// </summary>
    /// <param name="enable">if set to <c>true</c> [enable].</param>
    private void EnableDisableControls(bool enable)
    {
      // ReadOnly follows the disabled state, so the picture cannot be edited while a device
      // starts.
      PictureEdit.Properties.ReadOnly = !enable;
      SaveButton.Enabled = enable;
      CancelButton.Enabled = enable;
      LoadFromDiscSimpleButton.Enabled = enable;
      ScanButton.Enabled = enable;
      ZoomTrackBarControl.Enabled = enable;
      DeviceNameLookupEdit.Enabled = enable;
      DevicePropertiesLayoutControlGroup.Enabled = enable;
    }
    /// <summary>
    /// Blocks the caller for about the given time while pumping messages with Application.DoEvents,
    /// then applies EnableDisableControls from the timer tick; the loop ends because the tick sets
    /// Enabled to false. Zero or a negative time leaves the controls as they are. SetImage calls it
    /// on the first frame after setting Monitoring, so frames and paints keep being handled during
    /// the wait and re-entered SetImage calls skip initialisation.
    /// </summary>
    private void DelayEnableDisableControls(int milliseconds, bool enable)
    {
      // The using disposes the timer when the method returns, after the loop has seen the tick.
      using var timer = new System.Windows.Forms.Timer();
      if (milliseconds <= 0) return;
      timer.Interval = milliseconds;

      timer.Enabled = true;
      timer.Start();

      // Wait for some timer callback, e.g. by polling a boolean variable that you
      // set in the callback:
      timer.Tick += (s, e) =>
      {
        timer.Enabled = false;
        timer.Stop();
        EnableDisableControls(enable);
      };

      while (timer.Enabled)
      {
        Application.DoEvents();
      }
    }

    /// <summary>
    /// Enumerate cameras attached to the system
    /// </summary>
    private void EnumerateCameras()
    {
      // Each camera is wrapped with its name and moniker string; the FilterInfo itself is passed
      // by ref as an object.
      videoDevices = new AForge.Video.DirectShow.FilterInfoCollection(AForge.Video.DirectShow.FilterCategory.VideoInputDevice);
      foreach (AForge.Video.DirectShow.FilterInfo info in videoDevices)
      {
        object o = info;
        devices.Add(new CameraDeviceInfoWrapper(info.Name, info.MonikerString, info.Name, ref o));
      }

    }

    /// <summary>
    /// Enumerate WIA scanners attached to the system. A failing WIA service is logged, so the
    /// cameras are still listed.
    /// </summary>
    private void EnumerateScanners()
    {
      try
      {
        DeviceManager = new WIA.DeviceManager();
        foreach (WIA.DeviceInfo info in DeviceManager.DeviceInfos)
        {
          // Only scanner-type WIA devices are listed here; cameras come from DirectShow in
          // EnumerateCameras.
          if (info.Type != WIA.WiaDeviceType.ScannerDeviceType) continue;
          // The display name falls back to the DeviceID when the device has no "Name" property.
          var name = info.DeviceID;
          foreach (WIA.Property property in info.Properties)
          {
            if (property.Name == "Name") name = Convert.ToString(property.get_Value());
          }
          devices.Add(new ScannerDeviceInfoWrapper(name, info.DeviceID));
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Error enumerating WIA scanners");
      }
    }

    /// <summary>
    /// Fills resolutionsList with each distinct frame size in the order the device reports them,
    /// with frameRateList holding the rate of the first capability of that size. Example:
    /// 640×480@30, 640×480@15, 1280×720@25 give sizes [640×480, 1280×720] and rates [30, 25]. It
    /// also keeps the capability arrays for StartCameraMonitoring. Errors are dropped, leaving
    /// whatever was added so far.
    /// </summary>
    private void EnumeratedSupportedFrameSizes(AForge.Video.DirectShow.VideoCaptureDevice videoDevice)
    {
      resolutionsList.Clear();
      frameRateList.Clear();
      try
      {
        videoCapabilities = videoDevice.VideoCapabilities;
        snapshotCapabilities = videoDevice.SnapshotCapabilities;
        foreach (AForge.Video.DirectShow.VideoCapabilities capability in videoCapabilities)
        {
          if (!resolutionsList.Contains(capability.FrameSize))
          {
            resolutionsList.Add(capability.FrameSize);
            frameRateList.Add(capability.AverageFrameRate);
          }
        }
      }
      catch (Exception)
      {
      }
    }

    private void ExpiryDateEdit_EditValueChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Loads an image from disc, chosen in an open file dialog
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void LoadFromDiscSimpleButton_Click(object sender, EventArgs e)
    {
      string fileName = null;
      var restartCameraMonitoring = false;
      var deviceToStop = videoDevice;
      // A running camera is stopped and the mode set to Captured, so SetImage ignores late frames
      // while the dialog is open.
      if (CameraMode == CameraModeEnum.Monitoring)
      {
        StopCameraMonitoring(ref deviceToStop);
        CameraMode = CameraModeEnum.Captured;
      }

      // The dialog runs on its own STA thread with a hidden topmost owner form centred on screen;
      // the UI thread blocks in Join until it closes, so fileName is written before it is read.
      var dialogThread = new Thread(() =>
      {
        using (var ofd = new XtraOpenFileDialog())
        {
          ofd.Filter = DevExpress.XtraEditors.Controls.Localizer.Active.GetLocalizedString(DevExpress.XtraEditors.Controls.StringId.PictureEditOpenFileFilter);

          // Splits the localized picture filter into "name|extension" pairs so the "All Picture
          // Files" pair can be found.
          var regex = new Regex(@"(?<Name>[^|]*)\|(?<Extension>[^|]*)\|?");

          var filters = regex.Matches(ofd.Filter);
          var filterMatches = new Match[filters.Count];
          filters.CopyTo(filterMatches, 0);


          // FilterIndex is 1-based, so the 0-based match index is shifted by one; FindIndex
          // returns -1 when no pair matches, giving 0.
          ofd.FilterIndex = Array.FindIndex(filterMatches, m => m.Value.StartsWith("All Picture Files")) + 1;
          ofd.InitialDirectory =
            Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
          ofd.Multiselect = false;

          using (var owner = new Form())
          {
            owner.StartPosition = FormStartPosition.CenterScreen;
            owner.TopMost = true;
            owner.TopLevel = true;

            if (ofd.ShowDialog(owner) == DialogResult.OK)
            {
              fileName = ofd.FileName;
            }
          }
        }
      });

      // Run your code from a thread that joins the STA Thread
      dialogThread.SetApartmentState(ApartmentState.STA);
      dialogThread.Start();
      // Spins until the thread has started, then Join waits for it to finish.
      do
      { } while (!dialogThread.IsAlive);
      Thread.Sleep(1);
      dialogThread.Join();

      if (fileName != null)
      {
        restartCameraMonitoring = false;
        // After Join this normally runs on the UI thread, so the else branch is the usual path.
        if (this.PictureEdit.InvokeRequired)
        {
          this.PictureEdit.Invoke(new MethodInvoker(() =>
          {
            PictureEdit.Image = Image.FromFile(fileName);
            // Fits the picture without enlarging it: the smallest of 100 and the width and height
            // ratios after a 12- and 2-pixel margin. Example: a 774×679 editor and a 2000×1500
            // image give min(100, 76200 / 2000 = 38.1, 67700 / 1500 ≈ 45.1), so 38%.
            var zoom = (int)Math.Round(Math.Min(100d, Math.Min(((this.PictureEdit.Width - 12) * 100) / (double)PictureEdit.Image.Width, ((this.PictureEdit.Height - 2) * 100) / (double)PictureEdit.Image.Height)));
            PictureEdit.Properties.ZoomPercent = zoom;
            ShowHideRecaptureTileItem(true);
          }));
        }
        else
        {
          PictureEdit.Image = Image.FromFile(fileName);
          var zoom = (int)Math.Round(Math.Min(100d, Math.Min(((this.PictureEdit.Width - 12) * 100) / (double)PictureEdit.Image.Width, ((this.PictureEdit.Height - 2) * 100) / (double)PictureEdit.Image.Height)));
          PictureEdit.Properties.ZoomPercent = zoom;
          ShowHideRecaptureTileItem(true);
        }
      }
      else
      {
        // When the dialog is cancelled with a camera chosen, the camera restarts if it is not
        // already monitoring.
        restartCameraMonitoring = true;
      }
      // Restarts only after a cancelled dialog, with a camera chosen and not already monitoring.
      if (restartCameraMonitoring && CameraMode != CameraModeEnum.Monitoring && DeviceNameLookupEdit.EditValue is CameraDeviceInfoWrapper)
      {
        StartCameraMonitoring();
      }
    }

    /// <summary>
    /// Loads the profiles.
    /// </summary>
    /// <param name="scannerSettings">The scanner settings.</param>
    private void LoadProfiles(CameraScannerSetting scannerSettings)
    {
      // Binds the profile list to this device's profiles, then selects the default profile for the
      // settings, creating and committing one if there is none. CurrentProfile is set before
      // EditValue, so the change handler that the assignment fires already has a profile to work
      // with.
      ProfileLookUpEdit.Properties.DataSource = scannerSettings.CameraScannerProfiles;
      var profile = (CameraScannerProfile)_uow.FindObject(typeof(CameraScannerProfile),
        CriteriaOperator.And(
            CameraScannerProfile.Fields.IsDefault == true,
            CameraScannerProfile.Fields.CameraScannerSetting == scannerSettings)
        );

      if (profile == null)
      {
        //create a default profile
        profile = CreateProfile(scannerSettings);
        profile.IsDefault = true;
        _uow.CommitChanges();
      }

      CurrentProfile = profile;
      ProfileLookUpEdit.EditValue = profile;
    }

    /// <summary>
    /// Loads the settings from the database.
    /// If none exist, create them
    /// </summary>
    private void LoadSettings()
    {
      // Settings records are keyed by the wrapper's Name, stored in the DeviceID field;
      // NewProfileButton_Click looks them up the same way. A new record's ScannerType follows the
      // wrapper type. On an exception a message box shows and no profiles are loaded.
      try
      {
        var wrapper = (DeviceInfoWrapper)DeviceNameLookupEdit.EditValue;

        var scannerSettings = (CameraScannerSetting)_uow.FindObject(typeof(CameraScannerSetting),
          CriteriaOperator.And(
            CameraScannerSetting.Fields.DeviceID == wrapper.Name));

        if (scannerSettings == null)
        {
          scannerSettings = new CameraScannerSetting(_uow)
          {
            DeviceID = wrapper.Name,
            Name = wrapper.Name,
            ScannerType = (DeviceNameLookupEdit.EditValue is ScannerDeviceInfoWrapper
              ? ScannerTypeEnum.WiaScanner
              : ScannerTypeEnum.CameraScanner)
          };

          _uow.CommitChanges();
        }
        LoadProfiles(scannerSettings);
      }
      catch (Exception ex)
      {
        XtraMessageBox.Show(ex.Message, "Error Loading Scanner Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Ignored while a camera is starting; with no device a flyout message asks for one. Otherwise
    /// the Monitor button hides and StartCameraMonitoring restarts live view, which replaces the
    /// shown picture on the first frame.
    /// </summary>
    private void MonitorButton_Click(object sender, EventArgs e)
    {
      if (CameraMode == CameraModeEnum.Initialising)
      {
        return;
      }

      if (DeviceNameLookupEdit.EditValue == null)
      {
        var action = new FlyoutAction();
        action.Caption = "No Scanner / Camera Selected";
        action.Description = "Select a camera or scanner device.";

        action.Commands.Add(new FlyoutCommand
        {
          Text = "OK",
          Result = DialogResult.OK
        });

        FlyoutDialog.Show(this.ParentForm, action, new FlyoutProperties { Style = FlyoutStyle.MessageBox });

        return;
      }
      ShowHideRecaptureTileItem(false);
      StartCameraMonitoring();
    }

    /// <summary>
    /// The new profile is committed before the form opens, so the form can load it by Oid. The
    /// form saves it in a session of its own, so the list is then reloaded and the profile chosen
    /// in it, which applies it as choosing it by hand does.
    /// </summary>
    private void NewProfileButton_Click(object sender, EventArgs e)
    {
      if (DeviceNameLookupEdit.EditValue == null)
      {
        var action = new FlyoutAction();
        action.Caption = "No Scanner / Camera Selected";
        action.Description = "Select a camera or scanner device.";

        action.Commands.Add(new FlyoutCommand
        {
          Text = "OK",
          Result = DialogResult.OK
        });

        FlyoutDialog.Show(this.ParentForm, action, new FlyoutProperties { Style = FlyoutStyle.MessageBox });

        return;
      }

      var wrapper = (DeviceInfoWrapper)DeviceNameLookupEdit.EditValue;

      // Found by the wrapper's Name, matching how LoadSettings stores it.
      var scannerSettings =
        (CameraScannerSetting)_uow.FindObject(typeof(CameraScannerSetting),
          CriteriaOperator.And(CameraScannerSetting.Fields.DeviceID == wrapper.Name));

      var profile = CreateProfile(scannerSettings);

      // The form takes the Oid by ref, and the value it leaves is copied back onto the profile.
      var oid = profile.Oid;
      using (var profileForm = new ScannerProfileForm(ref oid, ref _item, ref resolutionsList))
      {
        profileForm.TopMost = true;
        profileForm.ShowDialog();
      }

      profile.Oid = oid;
      // Stores the slider zoom and scroll positions into CurrentProfile, which is still the
      // previously chosen profile at this point.
      SaveSettings();
      ((XPCollection)ProfileLookUpEdit.Properties.DataSource).Reload();
      ProfileLookUpEdit.EditValue = profile;
      CurrentProfile = profile;

    }

    /// <summary>
    /// Stops the camera as the host form closes: frames are unhooked first so none arrive after
    /// this, stop is signalled, and a device still running is waited for, with a "Closing Camera"
    /// wait form when the host is a CameraScannerForm. The UnitOfWork is disposed and any wait form
    /// closed afterwards.
    /// </summary>
    private void ParentClosing(object sender, CancelEventArgs e)
    {

      if (videoDevice != null)
      {
        videoDevice.NewFrame -= videoDevice_SnapshotFrame;
        videoDevice.SignalToStop();

        if (videoDevice.IsRunning)
        {
          if (this._parent is CameraScannerForm)
          {
            SplashScreenManager.ShowForm(typeof(WaitForm));
            SplashScreenManager.Default.SetWaitFormDescription("Closing Camera");
          }
          videoDevice.WaitForStop();
        }
        // Setting the property to null also removes the PlayingFinished subscription.
        videoDevice = null;
      }

      if (_uow != null)
        _uow.Dispose();

      SplashScreenManager.CloseForm(false);
    }

    /// <summary>
    /// The mode is chosen before a device is selected, because selecting one fires
    /// DeviceNameLookupEdit_EditValueChanged, which starts the camera or, in DisplayingLoadedImage,
    /// shows Image. The loop selects each device whose ID equals LastUsedDevice, with null compared
    /// as empty, so with duplicates the last match stays selected.
    /// </summary>
    private void ParentForm_Load(object sender, EventArgs e)
    {
      if (Image != null)
      {
        CameraMode = CameraModeEnum.DisplayingLoadedImage;
      }
      else
      {
        CameraMode = CameraModeEnum.NotSet;
      }
      //can we load a default ?
      var systemSettings = _uow.FindObject<SystemSettings>((CriteriaOperator)null);
      // A SystemSettings created here is not committed by this method.
      if (systemSettings == null) systemSettings = new SystemSettings(_uow);

      foreach (var device in devices)
      {
        if ((device.DeviceID ?? "") == (systemSettings.LastUsedDevice ?? ""))
        {
          DeviceNameLookupEdit.EditValue = device;
          // Scanners have no live view, so the Monitor button is hidden.
          if (DeviceNameLookupEdit.EditValue is ScannerDeviceInfoWrapper)
          {
            MainLayoutControl.BeginUpdate();
            MonitorLayoutControlItem.Visibility = LayoutVisibility.Never;
            MainLayoutControl.EndUpdate();
          }
        }
      }

      try
      {
        if (Image != null)
        {
          PictureEdit.Image = this.Image;
          AutosizePictureEdit();
          RotateLeftButton.Enabled = true;
          RotateRightButton.Enabled = true;
        }
      }
      catch (Exception)
      {
        //Swallow errors
      }
    }

    /// <summary>
    /// While a camera is monitoring and no grab is pending, "Monitoring" is drawn during the first
    /// 500 ms of each second counted from time, which makes it blink. The red lasso is drawn in
    /// editor coordinates, outside Monitoring and Initialising only. Drawing errors are dropped so
    /// a paint never throws.
    /// </summary>
    private void PictureEdit_Paint(object sender, PaintEventArgs e)
    {
      try
      {
        if (!takePic && DeviceNameLookupEdit.EditValue is CameraDeviceInfoWrapper && CameraMode == CameraModeEnum.Monitoring)
        {
          var ts = DateTime.Now - time;
          if (ts.Milliseconds < 500)
          {
            e.Graphics.DrawString("Monitoring", monitoringFont, brush, new Point(10, 10));
          }
          else if (ts.Seconds >= 650)
          {
            time = DateTime.Now;
          }
        }
        if (CameraMode != CameraModeEnum.Monitoring && CameraMode != CameraModeEnum.Initialising && lasso != Rectangle.Empty)
        {
          e.Graphics.DrawRectangle(Pens.Red, lasso);
        }
      }
      catch (Exception)
      {
        //swallow
      }
    }

    /// <summary>
    /// Starts a lasso on a left press outside monitoring: records the anchor, clears the old
    /// rectangle, remembers the image to crop from and disables crop until a valid selection is
    /// released. Refresh repaints at once so the old rectangle disappears, and OnMouseDown
    /// re-raises the press on this control.
    /// </summary>
    private void PictureEdit_MouseDown(object sender, MouseEventArgs e)
    {
      if (CameraMode == CameraModeEnum.Monitoring) return;
      if (e.Button != MouseButtons.Left) return;
      mouseDownPoint = e.Location;
      ResetLasso();
      sourceImage = PictureEdit.Image;
      CropImageButton.Enabled = false;
      (sender as PictureEdit)?.Refresh();
      OnMouseDown(e);
    }

    /// <summary>
    /// Stretches the lasso from the anchor to the pointer; dragging up or left gives a negative
    /// width or height, which MouseUp rejects. Pointer positions outside CheckBounds keep the last
    /// rectangle.
    /// </summary>
    private void PictureEdit_MouseMove(object sender, MouseEventArgs e)
    {
      if (CameraMode == CameraModeEnum.Monitoring) return;
      if (e.Button != MouseButtons.Left) return;
      var currentPoint = e.Location;
      if (CheckBounds(currentPoint.X, currentPoint.Y))
      {
        lasso = new Rectangle(mouseDownPoint.X, mouseDownPoint.Y, currentPoint.X - mouseDownPoint.X,
          currentPoint.Y - mouseDownPoint.Y);
        (sender as PictureEdit)?.Refresh();
      }
      OnMouseMove(e);
    }

    /// <summary>
    /// Converts both lasso corners to image pixels, clamps the start to 0 and the end to the image
    /// size, and stores the result as selectedImageRectangle; crop is enabled only for a positive
    /// width and height, so a click without a drag leaves it disabled. Example: a lasso from
    /// (50,40) to (250,190) at 50% zoom, origin (0,0), no scroll gives (100,80) to (500,380), a
    /// 400×300 selection.
    /// </summary>
    private void PictureEdit_MouseUp(object sender, MouseEventArgs e)
    {
      if (CameraMode == CameraModeEnum.Monitoring) return;
      try
      {
        var pe = sender as PictureEdit;
        var startPoint = ConvertPoint(pe, lasso.Location);
        var endPoint = ConvertPoint(pe, new Point(lasso.Right, lasso.Bottom));
        if (startPoint.X < 0)
        {
          startPoint.X = 0;
        }

        if (startPoint.Y < 0)
        {
          startPoint.Y = 0;
        }
        if (pe.Image != null)
        {
          if (endPoint.X > pe.Image.Width)
          {
            endPoint.X = pe.Image.Width;
          }

          if (endPoint.Y > pe.Image.Height)
          {
            endPoint.Y = pe.Image.Height;
          }

          selectedImageRectangle = new Rectangle(startPoint.X, startPoint.Y,
            endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);

          if (selectedImageRectangle.Size.Width <= 0 || selectedImageRectangle.Size.Height <= 0) { return; }
          CropImageButton.Enabled = true;
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        //Swallow crop errors, User can recrop
      }
    }
    /// <summary>
    /// Deskews and trims the image as the current profile asks, then shows it.
    /// </summary>
    private void PostProcess(ref Bitmap img)
    {
      try
      {
        //Processing data save lastscannedimage
        if (lastScannedImage != null) lastScannedImage.Dispose();
        // The clone is taken before any change, so lastScannedImage keeps the raw capture.
        lastScannedImage = (Bitmap)img.Clone();

        // Reads CurrentProfile; any exception from here on ends in the catch, which still shows
        // the unprocessed image.
        if (CurrentProfile.AutoSkew)
        {
          // DeskewImage takes the bitmap by ref and may replace it.
          ScanHelper.DeskewImage(ref img);
        }
        Bitmap cropped;
        if (CurrentProfile.AutoTrim)
        {
          cropped = ScanHelper.Crop(img, CurrentProfile.Tolerance, CurrentProfile.MinimumArea);
          // The untrimmed bitmap is disposed once the trimmed copy exists.
          img?.Dispose();
          PictureEdit.Image = cropped;
        }
        else
        {
          PictureEdit.Image = img;
        }
        AutosizePictureEdit();
        RotateLeftButton.Enabled = true;
        RotateRightButton.Enabled = true;
      }
      catch (Exception ex)
      {
        // The unprocessed image is kept, so the capture is not lost.
        Log.Error(ex, "Error processing the captured image");
        PictureEdit.Image ??= img;
      }
    }

    private void ProfileLookUpEdit_EditValueChanged(object sender, EventArgs e)
    {
      // True when the lookup had no value before, as on the first selection made by LoadProfiles.
      var isFirstTime = ProfileLookUpEdit.OldEditValue == null;

      if (DeviceNameLookupEdit.EditValue is ScannerDeviceInfoWrapper)
      {
        CurrentProfile = (CameraScannerProfile)ProfileLookUpEdit.EditValue;
      }
      else
      {
        // For a camera in NotSet mode, as during device selection, nothing happens here;
        // LoadProfiles has already set CurrentProfile and the device handler starts monitoring
        // afterwards.
        if (DeviceNameLookupEdit.EditValue is CameraDeviceInfoWrapper && CameraMode != CameraModeEnum.NotSet)
        {
          // The outgoing profile keeps the zoom and scroll of live view; a captured or loaded
          // picture's view is not saved into it.
          if (CameraMode != CameraModeEnum.Captured && CameraMode != CameraModeEnum.DisplayingLoadedImage)
          {
            SaveSettings();
          }

          CurrentProfile = (CameraScannerProfile)ProfileLookUpEdit.EditValue;

          // Restarts when live view applies (a camera not showing a loaded image), or when a
          // loaded image is shown and the profile was changed after the first selection; the
          // restart picks up the new profile's frame size, rate, zoom and scroll.
          if ((DeviceNameLookupEdit.EditValue is CameraDeviceInfoWrapper && CameraMode != CameraModeEnum.DisplayingLoadedImage) ||
          (CameraMode == CameraModeEnum.DisplayingLoadedImage && !isFirstTime))
          {
            var deviceToStop = videoDevice;
            StopCameraMonitoring(ref deviceToStop);
            videoDevice = deviceToStop;
            StartCameraMonitoring();
          }
        }
      }
    }

    private void ResetLasso()
    {
      lasso = Rectangle.Empty;
    }

    /// <summary>
    /// Rotates 90° counter-clockwise in place; assigning the same bitmap back makes the editor show
    /// the change before it is refitted. Errors are dropped.
    /// </summary>
    private void RotateLeftButton_Click(object sender, EventArgs e)
    {
      try
      {
        var pic = (Bitmap)this.PictureEdit.Image;
        if (pic != null)
        {
          pic.RotateFlip(RotateFlipType.Rotate270FlipNone);
          PictureEdit.Image = pic;
          AutosizePictureEdit();
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Rotates 90° clockwise in place, then refits as the left rotation does.
    /// </summary>
    private void RotateRightButton_Click(object sender, EventArgs e)
    {
      try
      {
        var pic = (Bitmap)this.PictureEdit.Image;
        if (pic != null)
        {
          pic.RotateFlip(RotateFlipType.Rotate90FlipNone);
          PictureEdit.Image = pic;
          AutosizePictureEdit();
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// isSaving blocks a second entry, and in DriverID mode a blank name stops the save. For a
    /// camera, Save is ignored while starting; while monitoring it captures the visible frame and
    /// returns, leaving myTimer to call Save again in 500 ms, when CameraMode is Captured and the
    /// code below runs. Otherwise the shown picture becomes Image, CapturedDateEdit is stamped,
    /// ImageGrabbed is raised with close set to true and the host form closes.
    /// </summary>
    private void SaveButton_ItemClick(object sender, EventArgs e)
    {

      if (isSaving) return;
      isSaving = true;

      if (ScannerControlMode == ScannerControlModeEnum.DriverID &&
        String.IsNullOrEmpty((string)NameTextEdit.EditValue))
      {
        XtraMessageBox.Show("Drivers name cannot be blank", "Please enter a Drivers Name", MessageBoxButtons.OK,
          MessageBoxIcon.Error);
        this.isSaving = false;
        return;
      }
      if (!(DeviceNameLookupEdit.EditValue is ScannerDeviceInfoWrapper))
      {
        if (CameraMode == CameraModeEnum.Initialising)
        {
          this.isSaving = false;
          return;
        }

        if (CameraMode == CameraModeEnum.Monitoring)
        {
          CaptureCameraImage();
          // Pumps messages so the captured image is painted before the timer is started.
          Application.DoEvents();
          myTimer.Interval = 500;
          myTimer.Start();
          return;
        }

      }
      Image = PictureEdit.Image;
      CapturedDateEdit.EditValue = DateTime.Now;
      ImageGrabbed?.Invoke(this, new EventArgs(), Image, true);
      this.isSaving = false;
      ParentForm.Close();
    }

    /// <summary>
    /// Saves the settings.
    /// </summary>
    private void SaveSettings()
    {
      // Skipped for a loaded image. Copies the slider zoom and the scroll positions into
      // CurrentProfile and commits; the scroll bars are known only after SetScrollBars has run.
      // Any exception is caught and dropped, so a failed commit shows no message.
      try
      {
        if (CameraMode != CameraModeEnum.DisplayingLoadedImage)
        {
          CurrentProfile.Zoom = Convert.ToInt32(ZoomTrackBarControl.EditValue);
          if (_hScroll != null)
          {
            CurrentProfile.Hpos = _hScroll.Value;
          }

          if (_vScroll != null)
          {
            CurrentProfile.Vpos = _vScroll.Value;
          }
          _uow.CommitChanges();
        }
      }
      catch (Exception)
      {
      }
    }

    // Profile intent names (line, magenta, photo, shaded, text) to WIA_IPS_CUR_INTENT flags: MINIMIZE_SIZE, MAXIMIZE_QUALITY, COLOR, GRAYSCALE, TEXT.
    private static readonly System.Collections.Generic.Dictionary<string, int> wiaIntentFlags = new System.Collections.Generic.Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
    {
      { "line", 0x10000 },
      { "magenta", 0x20000 },
      { "photo", 0x1 },
      { "shaded", 0x2 },
      { "text", 0x4 }
    };

    /// <summary>
    /// Scans one page from the WIA scanner with the current profile's brightness, contrast and
    /// intent. The page goes through PostProcess like a camera capture, so it shows, can be
    /// rotated and is sent by Save.
    /// </summary>
    private void ScanDocuments(string deviceId)
    {
      // Property IDs matched against each WIA item property's PropertyID below.
      const int WIA_IPS_CUR_INTENT = 6146;
      const int WIA_IPS_BRIGHTNESS = 6154;
      const int WIA_IPS_CONTRAST = 6155;
      try
      {
        Cursor = Cursors.WaitCursor;
        // Reconnects when nothing is connected or a different device is asked for; a match sets
        // _item to the first item.
        if (WiaDev == null || _item == null || WiaDev.DeviceID != deviceId)
        {
          WiaDev = null;
          _item = null;
          foreach (WIA.DeviceInfo info in new WIA.DeviceManager().DeviceInfos)
          {
            if (info.DeviceID == deviceId)
            {
              WiaDev = info.Connect();
              _item = WiaDev.Items[1];
            }
          }
        }
        if (_item == null)
        {
          XtraMessageBox.Show("The scanner could not be found. Check that it is connected and switched on.", "Scanner Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }

        // Builds the intent bit mask from the profile's comma list, case-insensitively: "photo,
        // text" gives 0x1 | 0x4 = 0x5. Unknown names add nothing, and an empty or null list gives
        // 0, which is still written to the item.
        var intent = 0;
        foreach (var name in (CurrentProfile.CurrentIntent ?? string.Empty).Split(','))
        {
          if (wiaIntentFlags.TryGetValue(name.Trim(), out var flag)) intent |= flag;
        }
        // Only properties the item exposes are set; set_Value takes an object by ref, hence the
        // boxed value.
        foreach (WIA.Property property in _item.Properties)
        {
          object value = null;
          if (property.PropertyID == WIA_IPS_BRIGHTNESS) value = CurrentProfile.Brightness;
          else if (property.PropertyID == WIA_IPS_CONTRAST) value = CurrentProfile.Contrast;
          else if (property.PropertyID == WIA_IPS_CUR_INTENT) value = intent;
          if (value != null) property.set_Value(ref value);
        }

        // Transfers the page in the format named by wiaFormatPNG and reads the file's bytes.
        var imageFile = (WIA.ImageFile)_item.Transfer(wiaFormatPNG);
        var bytes = (byte[])imageFile.FileData.get_BinaryData();
        Bitmap bitmap;
        using (var ms = new MemoryStream(bytes))
        using (var scanned = Image.FromStream(ms))
        {
          // Copied into a new Bitmap so it no longer depends on the stream, which GDI+ needs kept
          // open for an image made by Image.FromStream.
          bitmap = new Bitmap(scanned);
        }

        // The previous picture is cleared and disposed before PostProcess shows the new one.
        var old = PictureEdit.Image;
        PictureEdit.Image = null;
        old?.Dispose();
        PostProcess(ref bitmap);
        Image = PictureEdit.Image;
      }
      catch (Exception ex)
      {
        XtraMessageBox.Show($"An error occurred scanning: {ex.Message}", "Scanner Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      finally
      {
        // Reset in finally so the error path and the not-found return also restore the cursor.
        Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Ignored while a camera is starting. A scanner scans at once; a monitoring camera only sets
    /// takePic, and the next frame queues the grab on the UI thread. TopMost is cleared on the host
    /// form during the call and set again after it, and CapturedDateEdit is stamped in every case
    /// past the first check.
    /// </summary>
    private void ScanButton_ItemClick(object sender, EventArgs e)
    {
      if (CameraMode == CameraModeEnum.Initialising)
      {
        return;
      }
      ParentForm.TopMost = false;
      if (DeviceNameLookupEdit.EditValue is ScannerDeviceInfoWrapper)
      {
        ScanDocuments(((ScannerDeviceInfoWrapper)DeviceNameLookupEdit.EditValue).DeviceID);
      }
      else if (DeviceNameLookupEdit.EditValue is CameraDeviceInfoWrapper && CameraMode == CameraModeEnum.Monitoring)
      {
        takePic = true;
      }
      CapturedDateEdit.EditValue = DateTime.Now;
      ParentForm.TopMost = true;
    }

    private void ScannerControl_Disposed(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Rebuilds the device list, scanners first then cameras, matches the slider to the editor's
    /// zoom, then walks up Parent to the nearest Form and hooks its Load and FormClosing. Errors
    /// show in a message box.
    /// </summary>
    private void ScannerControl_Load(object sender, EventArgs e)
    {
      try
      {
        devices.Clear();
        EnumerateScanners();
        EnumerateCameras();
        ZoomTrackBarControl.Value = (int)PictureEdit.Properties.ZoomPercent;
        DeviceNameLookupEdit.Properties.DataSource = devices;

        //This is dog ugly. but will go looking for the parent form
        _parent = Parent;
        while (_parent != null && !(_parent is Form))
          _parent = _parent.Parent;

        if (_parent != null)
        {
          ((Form)_parent).Load += this.ParentForm_Load;
          ((Form)_parent).FormClosing += this.ParentClosing;
        }

        DeviceNameLookupEdit.Properties.DisplayMember = "Name";
      }
      catch (Exception ex)
      {
        XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Sets the image into the PictureEdit
    /// </summary>
    /// <param name="bm">The bm.</param>
    private void SetImage(ref Bitmap bm)
    {
      try
      {
        // Runs on the UI thread for each queued frame. Frames arriving in Capturing, Captured or
        // loaded-image mode are ignored, so a grab is not overwritten by a late frame.
        if (!(CameraMode == CameraModeEnum.Monitoring || CameraMode == CameraModeEnum.Initialising)) return;

        if ((_vScroll == null) && (this._hScroll == null))
        {
          SetScrollBars();
        }
        DrawingControl.SuspendDrawing(PictureEdit);
        var old = (Bitmap)PictureEdit.Image;

        PictureEdit.Image = bm;
        // First frame: restores the profile's zoom and scroll, finds the scroll bars, switches to
        // Monitoring and re-enables the controls after about a second.
        if (CameraMode == CameraModeEnum.Initialising)
        {
          ZoomTrackBarControl.Value = CurrentProfile.Zoom;
          AutosizePictureEdit();
          SetScrollBars();
          if (_hScroll != null)
          {
            _hScroll.Value = CurrentProfile.Hpos;
          }

          if (_vScroll != null)
          {
            _vScroll.Value = CurrentProfile.Vpos;
          }
          CameraMode = CameraModeEnum.Monitoring;
          DelayEnableDisableControls(1000, true);
        }
        // The previous frame is disposed only after the new one is shown.
        if (old != null) old.Dispose();
        DrawingControl.ResumeDrawing(PictureEdit);
      }
      catch (Exception)
      {
        //swallow
      }
      finally
      {
        // ResumeDrawing also runs here so an early return or an exception does not leave drawing
        // suspended.
        DrawingControl.ResumeDrawing(PictureEdit);
      }
    }

    /// <summary>
    /// Scales the image.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="maxWidth">Width of the max.</param>
    /// <param name="maxHeight">Height of the max.</param>
    /// <returns></returns>
    public static Image ScaleImage(Image image, int maxWidth, int maxHeight)
    {
      // Scales by the smaller of the two ratios so the whole image fits and keeps its aspect.
      // Example: 1600×900 into 800×600 gives ratios 0.5 and 0.667, so 800×450.
      var ratioX = (double)maxWidth / image.Width;
      var ratioY = (double)maxHeight / image.Height;
      var ratio = Math.Min(ratioX, ratioY);

      var newWidth = (int)Math.Round(image.Width * ratio);
      var newHeight = (int)Math.Round(image.Height * ratio);

      Bitmap newImage = new Bitmap(newWidth, newHeight);
      using (var graphics = Graphics.FromImage(newImage)) graphics.DrawImage(image, 0, 0, newWidth, newHeight);
      return newImage;
    }


    /// <summary>
    /// Finds PictureEdit's child scroll bars; both stay null until found, and SaveSettings and
    /// SetImage check for that.
    /// </summary>
    private void SetScrollBars()
    {
      foreach (Control c in PictureEdit.Controls)
      {
        if (c is DevExpress.XtraEditors.VScrollBar) { _vScroll = (DevExpress.XtraEditors.VScrollBar)c; }
        else if (c is DevExpress.XtraEditors.HScrollBar) { _hScroll = (DevExpress.XtraEditors.HScrollBar)c; }
      }
    }

    /// <summary>
    /// Binds the device's base filter and sets brightness, sharpness, backlight compensation and
    /// contrast through IAMVideoProcAmp, each only when the value lies within the range the device
    /// reports; values outside it leave that setting unchanged. The flags returned by GetRange are
    /// reused when setting.
    /// </summary>
    private void SetupProperties(DirectShowLib.DsDevice dev, int brightness, int contrast, int backlightCompensation, int sharpness)
    {
      object baseFilter;
      var iid_iBaseFilter = new Guid("56a86895-0ad4-11ce-b03a-0020af0ba770");
      dev.Mon.BindToObject(null, null, ref iid_iBaseFilter, out baseFilter);

      var procAmp = (DirectShowLib.IAMVideoProcAmp)baseFilter;

      procAmp.GetRange(DirectShowLib.VideoProcAmpProperty.Brightness, out int bmin, out int bmax, out int bstep, out int bdefault, out DirectShowLib.VideoProcAmpFlags bflags);
      procAmp.GetRange(DirectShowLib.VideoProcAmpProperty.Sharpness, out int smin, out int smax, out int sstep, out int sdefault, out var sflags);
      procAmp.GetRange(DirectShowLib.VideoProcAmpProperty.BacklightCompensation, out int blmin, out int blmax, out int blstep, out int bldefault, out var blflags);
      procAmp.GetRange(DirectShowLib.VideoProcAmpProperty.Contrast, out int cmin, out int cmax, out int cstep, out int cdefault, out var contrastFlags);

      if (brightness >= bmin && brightness <= bmax) procAmp.Set(DirectShowLib.VideoProcAmpProperty.Brightness, brightness, bflags);
      if (sharpness >= smin && sharpness <= smax) procAmp.Set(DirectShowLib.VideoProcAmpProperty.Sharpness, sharpness, sflags);
      if (backlightCompensation >= blmin && backlightCompensation <= blmax) procAmp.Set(DirectShowLib.VideoProcAmpProperty.BacklightCompensation, backlightCompensation, blflags);
      if (contrast >= cmin && contrast <= cmax) procAmp.Set(DirectShowLib.VideoProcAmpProperty.Contrast, contrast, contrastFlags);
    }

    /// <summary>
    /// Shows the Monitor button after a capture or load so the user can return to live view, and
    /// hides it during live view and for scanners.
    /// </summary>
    private void ShowHideRecaptureTileItem(bool show)
    {

      MainLayoutControl.BeginUpdate();
      if (show)
      {
        MonitorLayoutControlItem.Visibility = LayoutVisibility.Always;
      }
      else
      {
        MonitorLayoutControlItem.Visibility = LayoutVisibility.Never;
      }
      MainLayoutControl.EndUpdate();
    }

    private void ShowProfileButton_Click(object sender, EventArgs e)
    {
      if (CurrentProfile != null)
      {
        var hPos = 0;
        var vPos = 0;
        // While live, drawing is suspended and mouse-drag scrolling is turned off for the dialog,
        // and the scroll positions are kept to be put back afterwards.
        if (CameraMode == CameraModeEnum.Monitoring)
        {
          DrawingControl.SuspendDrawing(PictureEdit);
          if (_hScroll != null)
          {
            hPos = _hScroll.Value;
          }
          if (_vScroll != null)
          {
            vPos = _vScroll.Value;
          }

          PictureEdit.Properties.AllowScrollViaMouseDrag = false;
          if (_hScroll != null)
          {
            _hScroll.Value = hPos;
          }

          if (_vScroll != null)
          {
            _vScroll.Value = vPos;
          }
        }

        var frameSize = CurrentProfile.FrameSize;
        var oldSetting = CurrentProfile.CameraScannerSetting;


        if (DeviceNameLookupEdit.EditValue is CameraDeviceInfoWrapper)
        {
          // The profile form needs the camera's resolutions; if none are listed yet, a capture
          // device is created without starting it, only to read them.
          if (resolutionsList.Count == 0)
          {
            if (videoDevice == null)
            {
              videoDevice = new AForge.Video.DirectShow.VideoCaptureDevice(((CameraDeviceInfoWrapper)DeviceNameLookupEdit.EditValue).VideoDevice.MonikerString);
            }

            EnumeratedSupportedFrameSizes(videoDevice);
          }
        }
        var oid = CurrentProfile.Oid;
        using (var profileForm = new ScannerProfileForm(ref oid, ref _item, ref resolutionsList))
        {
          profileForm.TopMost = true;
          profileForm.ShowDialog();
        }

        // The Oid left by the form is written back onto the profile.
        CurrentProfile.Oid = oid;

        // A blank profile name is stored as "[No Name]".
        if (string.IsNullOrEmpty(CurrentProfile.ProfileName))
        {
          CurrentProfile.ProfileName = "[No Name]";
        }
        SaveSettings();

        // reload datasource
        ((XPCollection)ProfileLookUpEdit.Properties.DataSource).Reload();

        //work around bug
        if (CurrentProfile == null || ((XPCollection)ProfileLookUpEdit.Properties.DataSource).IndexOf(CurrentProfile) < 0)
        {
          // If the reloaded list no longer holds the current profile, the default profile of the
          // settings the dialog started with is used instead.
          CurrentProfile = (CameraScannerProfile)_uow.FindObject(typeof(CameraScannerProfile),
            CriteriaOperator.And(
                CameraScannerProfile.Fields.IsDefault == true,
                CameraScannerProfile.Fields.CameraScannerSetting == oldSetting)
            );
        }

        //We need to unload and reload videosource if the frame size changes
        if (CurrentProfile.CameraScannerSetting.ScannerType == ScannerTypeEnum.CameraScanner && !frameSize.Equals(CurrentProfile.FrameSize))
        {
          // A new frame size needs the device restarted, since the resolution is applied only in
          // StartCameraMonitoring before Start.
          var deviceToStop = videoDevice;
          StopCameraMonitoring(ref deviceToStop);
          videoDevice = deviceToStop;
          StartCameraMonitoring();
        }
        // Restores drag scrolling and the scroll positions, then resumes drawing.
        if (CameraMode == CameraModeEnum.Monitoring)
        {
          PictureEdit.Properties.AllowScrollViaMouseDrag = true;
          if (_hScroll != null)
          {
            _hScroll.Value = hPos;
          }

          if (_vScroll != null)
          {
            _vScroll.Value = vPos;
          }
          DrawingControl.ResumeDrawing(PictureEdit);
        }
      }
    }

    /// <summary>
    /// Starts the camera monitoring.
    /// </summary>
    private void StartCameraMonitoring()
    {
      // BeginInitialisation disables the controls; SetImage re-enables them on the first frame.
      // The device is created from the chosen camera's moniker, its resolutions are listed and its
      // frames hooked. A profile with no frame size takes the first listed resolution and its
      // rate; a zero rate becomes 30 and is saved. CurrentProfile must be set before this is
      // called.
      BeginInitialisation();
      if (DeviceNameLookupEdit.EditValue != null)
      {
        videoDevice = new AForge.Video.DirectShow.VideoCaptureDevice((DeviceNameLookupEdit.EditValue as CameraDeviceInfoWrapper).VideoDevice.MonikerString);
        EnumeratedSupportedFrameSizes(videoDevice);
        if (videoDevice != null)
        {
          videoDevice.NewFrame += videoDevice_SnapshotFrame;

          if ((videoCapabilities != null) && (videoCapabilities.Length > 0) && (CurrentProfile != null))
          {
            if (CurrentProfile.FrameSize.Width == 0 || CurrentProfile.FrameSize.Height == 0)
            {
              CurrentProfile.FrameSize = resolutionsList[0];
              CurrentProfile.FrameRate = frameRateList[0];
            }
          }

          if (CurrentProfile.FrameRate == 0)
          {
            CurrentProfile.FrameRate = 30;
            SaveSettings();
          }
          CameraMode = CameraModeEnum.Initialising;
          // Uses the capability whose frame size matches the profile; with no match the device
          // keeps its current resolution.
          videoDevice.VideoResolution = videoCapabilities?.FirstOrDefault(c => c.FrameSize == CurrentProfile.FrameSize) ?? videoDevice.VideoResolution;
          videoDevice.Start();
        }

      }
    }

    /// <summary>
    /// Stop the camera monitoring.
    /// This is need due to a memory leak within the dreaded AForge library.
    /// </summary>
    /// <param name="videoDeviceToStop"></param>
    private void StopCameraMonitoring(ref AForge.Video.DirectShow.VideoCaptureDevice videoDeviceToStop)
    {
      // Blocks the calling thread until the device stops: signals, polls IsRunning every 100 ms,
      // waits, unhooks frames, releases the COM source object and forces a full collection with
      // finalizers. The ref argument comes back null; callers copy videoDevice to a local, call
      // this and write the null back, because a property cannot be passed by ref.
      if (videoDeviceToStop != null)
      {
        videoDeviceToStop.SignalToStop();
        while (videoDeviceToStop.IsRunning)
        {
          Thread.Sleep(100);
        }
        videoDeviceToStop.WaitForStop();
        videoDeviceToStop.NewFrame -= this.videoDevice_SnapshotFrame;
        if (videoDeviceToStop.SourceObject != null)
        {
          Marshal.CleanupUnusedObjectsInCurrentContext();
          Marshal.ReleaseComObject(videoDeviceToStop.SourceObject);
        }
        // Mono does not implement WaitForFullGCComplete; the collections below still run there.
        try { GC.WaitForFullGCComplete(10); } catch (NotImplementedException) { }
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        videoDeviceToStop = null;
      }
    }

    private void videoDevice_PlayingFinished(object sender, AForge.Video.ReasonToFinishPlaying reason)
    {
    }

    private void videoDevice_SnapshotFrame(object sender, AForge.Video.NewFrameEventArgs eventArgs)
    {
      // Runs on AForge's capture thread and does nothing while the control is being disposed.
      if (!Disposing)
      {
        try
        {
          // A frame from a device that is no longer the current one comes from a device that was
          // replaced. That device is asked to stop (this is its own capture thread, which cannot
          // wait for itself) and its frame is still shown.
          if (sender != videoDevice)
          {
            var replacedDevice = (AForge.Video.DirectShow.VideoCaptureDevice)sender;
            replacedDevice.NewFrame -= this.videoDevice_SnapshotFrame;
            replacedDevice.SignalToStop();
          }

          // The frame is cloned because the event's bitmap belongs to AForge; the clone is queued
          // to SetImage on the UI thread.
          var bm = (Bitmap)eventArgs.Frame.Clone();
          PictureEdit.BeginInvoke(this.renderImage, new object[] { bm });
          // CameraMode becomes Capturing here, so SetImage ignores later frames, and grabImage is
          // queued after this frame, so the capture sees it on screen.
          if (takePic)
          {
            CameraMode = CameraModeEnum.Capturing;
            BeginInvoke(this.grabImage, new object[] { bm });
            takePic = false;
          }
        }
        catch (Exception)
        {
          // swallow
        }
      }
    }

    /// <summary>
    /// Applies the slider value as ZoomPercent (1 to 200 per the designer), sets ZoomPercentChanged
    /// so ConvertPoint uses it, and clears the lasso, whose editor coordinates no longer cover the
    /// same pixels.
    /// </summary>
    private void ZoomTrackBarControl_EditValueChanged(object sender, EventArgs e)
    {
      PictureEdit.Properties.ZoomPercent = ZoomTrackBarControl.Value;
      ZoomPercentChanged = true;
      ResetLasso();
    }

    #endregion

    #region delegates

    public delegate void CancelledEventHandler(object sender, EventArgs e);

    public delegate void GrabImageDelegate(ref Bitmap bm);

    /// <summary>
    /// Carries the grabbed image; Save passes true for close.
    /// </summary>
    public delegate void ImageGrabbedEventHandler(object sender, EventArgs e, Image Image, bool close);

    /// <summary>
    /// Takes the bitmap by ref; BeginInvoke callers pass it inside the object array.
    /// </summary>
    public delegate void RenderImageDelegate(ref Bitmap bm);

    #endregion

    #region SyncVariables

    #region Explicit VScollBar __vScroll

    /// <summary>
    /// Accessors are synchronized, which for instance members locks on this control, matching the
    /// other wrapped fields.
    /// </summary>
    private DevExpress.XtraEditors.VScrollBar _vScroll
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      get
      {
        return this.__vScroll;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        this.__vScroll = value;
      }
    }

    #endregion

    #region Explicit HScrollBar __hScroll

    private DevExpress.XtraEditors.HScrollBar _hScroll
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      get
      {
        return this.__hScroll;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        this.__hScroll = value;
      }
    }

    #endregion

    #region Explicit VideoCaptureDevice __videoDevice

    /// <summary>
    /// Read from the capture thread in videoDevice_SnapshotFrame, hence the lock on this instance;
    /// the setter moves the PlayingFinished subscription from the old device to the new one.
    /// </summary>
    private AForge.Video.DirectShow.VideoCaptureDevice videoDevice
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      get
      {
        return this._videoDevice;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        if (this._videoDevice != null)
        {
          this._videoDevice.PlayingFinished -= this.videoDevice_PlayingFinished;
        }

        this._videoDevice = value;

        if (this._videoDevice != null)
        {
          this._videoDevice.PlayingFinished += this.videoDevice_PlayingFinished;
        }
      }
    }
    #endregion

    #endregion
  };
}
