namespace Solrenia.Core.RDPClient.Controls
{
  partial class ScannerControl
  {
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScannerControl));
      this.MainLayoutControl = new DevExpress.XtraLayout.LayoutControl();
      this.CropImageButton = new DevExpress.XtraEditors.SimpleButton();
      this.LoadFromDiscSimpleButton = new DevExpress.XtraEditors.SimpleButton();
      this.ScanButton = new DevExpress.XtraEditors.SimpleButton();
      this.MonitorButton = new DevExpress.XtraEditors.SimpleButton();
      this.SaveButton = new DevExpress.XtraEditors.SimpleButton();
      this.CancelButton = new DevExpress.XtraEditors.SimpleButton();
      this.CameraPropertiesButton = new DevExpress.XtraEditors.SimpleButton();
      this.NewProfileButton = new DevExpress.XtraEditors.SimpleButton();
      this.RotateLeftButton = new DevExpress.XtraEditors.SimpleButton();
      this.ShowProfileButton = new DevExpress.XtraEditors.SimpleButton();
      this.RotateRightButton = new DevExpress.XtraEditors.SimpleButton();
      this.LayoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
      this.DevicePropertiesLayoutControlGroup = new DevExpress.XtraLayout.LayoutControlGroup();
      this.EmptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
      this.LayoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
      this.EmptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
      this.LayoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
      this.LayoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
      this.LayoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
      this.LayoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
      this.MonitorLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
      this.LayoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
      this.LayoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
      this.DriverInfoLayoutControlGroup = new DevExpress.XtraLayout.LayoutControlGroup();
      this.EmptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
      this.ImagePropertiesLayoutControlGroup = new DevExpress.XtraLayout.LayoutControlGroup();
      this.RotateLayoutControlGroup = new DevExpress.XtraLayout.LayoutControlGroup();
      this.LayoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
      this.LayoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
      this.EmptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
      this.LayoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
      this.emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
      this.OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::Solrenia.Core.RDPClient.Forms.WaitForm), true, true, typeof(System.Windows.Forms.UserControl));
      this._NameTextEdit = new DevExpress.XtraEditors.TextEdit();
      this._CapturedDateEdit = new DevExpress.XtraEditors.DateEdit();
      this._ExpiryDateEdit = new DevExpress.XtraEditors.DateEdit();
      this.ProfileLookUpEdit = new DevExpress.XtraEditors.LookUpEdit();
      this.ZoomTrackBarControl = new DevExpress.XtraEditors.ZoomTrackBarControl();
      this.PictureEdit = new DevExpress.XtraEditors.PictureEdit();
      this.DeviceNameLookupEdit = new DevExpress.XtraEditors.LookUpEdit();
      this.LayoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
      this.LayoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
      this.ProfileLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
      this.DeviceLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
      this.NameLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
      this.ImageCapturedDateLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
      this.ExpiryLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
      ((System.ComponentModel.ISupportInitialize)(this.MainLayoutControl)).BeginInit();
      this.MainLayoutControl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlGroup1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.DevicePropertiesLayoutControlGroup)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.EmptySpaceItem5)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem6)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.EmptySpaceItem1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem4)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem5)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem7)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.MonitorLayoutControlItem)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem10)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem9)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.DriverInfoLayoutControlGroup)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.EmptySpaceItem6)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ImagePropertiesLayoutControlGroup)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.RotateLayoutControlGroup)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.EmptySpaceItem4)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem11)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._NameTextEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._CapturedDateEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._CapturedDateEdit.Properties.CalendarTimeProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._ExpiryDateEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._ExpiryDateEdit.Properties.CalendarTimeProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ProfileLookUpEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ZoomTrackBarControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ZoomTrackBarControl.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.PictureEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.DeviceNameLookupEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem8)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem15)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ProfileLayoutControlItem)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.DeviceLayoutControlItem)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NameLayoutControlItem)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ImageCapturedDateLayoutControlItem)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ExpiryLayoutControlItem)).BeginInit();
      this.SuspendLayout();
      // 
      // MainLayoutControl
      // 
      this.MainLayoutControl.Controls.Add(this.CropImageButton);
      this.MainLayoutControl.Controls.Add(this._NameTextEdit);
      this.MainLayoutControl.Controls.Add(this.LoadFromDiscSimpleButton);
      this.MainLayoutControl.Controls.Add(this._CapturedDateEdit);
      this.MainLayoutControl.Controls.Add(this._ExpiryDateEdit);
      this.MainLayoutControl.Controls.Add(this.ScanButton);
      this.MainLayoutControl.Controls.Add(this.MonitorButton);
      this.MainLayoutControl.Controls.Add(this.SaveButton);
      this.MainLayoutControl.Controls.Add(this.CancelButton);
      this.MainLayoutControl.Controls.Add(this.CameraPropertiesButton);
      this.MainLayoutControl.Controls.Add(this.NewProfileButton);
      this.MainLayoutControl.Controls.Add(this.ProfileLookUpEdit);
      this.MainLayoutControl.Controls.Add(this.RotateLeftButton);
      this.MainLayoutControl.Controls.Add(this.ShowProfileButton);
      this.MainLayoutControl.Controls.Add(this.RotateRightButton);
      this.MainLayoutControl.Controls.Add(this.ZoomTrackBarControl);
      this.MainLayoutControl.Controls.Add(this.PictureEdit);
      this.MainLayoutControl.Controls.Add(this.DeviceNameLookupEdit);
      this.MainLayoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.MainLayoutControl.Location = new System.Drawing.Point(0, 0);
      this.MainLayoutControl.Name = "MainLayoutControl";
      this.MainLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1147, 281, 523, 606);
      this.MainLayoutControl.Root = this.LayoutControlGroup1;
      this.MainLayoutControl.Size = new System.Drawing.Size(1024, 768);
      this.MainLayoutControl.TabIndex = 0;
      this.MainLayoutControl.Text = "LayoutControl1";
      // 
      // CropImageButton
      // 
      this.CropImageButton.Enabled = false;
      this.CropImageButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
      this.CropImageButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("CropImageButton.ImageOptions.SvgImage")));
      this.CropImageButton.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
      this.CropImageButton.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
      this.CropImageButton.Location = new System.Drawing.Point(979, 628);
      this.CropImageButton.Name = "CropImageButton";
      this.CropImageButton.Size = new System.Drawing.Size(38, 38);
      this.CropImageButton.StyleController = this.MainLayoutControl;
      this.CropImageButton.TabIndex = 55;
      this.CropImageButton.Click += new System.EventHandler(this.CropImageButton_Click);
      // 
      // LoadFromDiscSimpleButton
      // 
      this.LoadFromDiscSimpleButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.LoadFromDiscSimpleButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("LoadFromDiscSimpleButton.ImageOptions.SvgImage")));
      this.LoadFromDiscSimpleButton.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
      this.LoadFromDiscSimpleButton.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
      this.LoadFromDiscSimpleButton.Location = new System.Drawing.Point(780, 211);
      this.LoadFromDiscSimpleButton.Name = "LoadFromDiscSimpleButton";
      this.LoadFromDiscSimpleButton.Size = new System.Drawing.Size(242, 45);
      this.LoadFromDiscSimpleButton.StyleController = this.MainLayoutControl;
      this.LoadFromDiscSimpleButton.TabIndex = 47;
      this.LoadFromDiscSimpleButton.Text = "Load From Disc";
      this.LoadFromDiscSimpleButton.Click += new System.EventHandler(this.LoadFromDiscSimpleButton_Click);
      // 
      // ScanButton
      // 
      this.ScanButton.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
      this.ScanButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.ScanButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("ScanButton.ImageOptions.SvgImage")));
      this.ScanButton.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
      this.ScanButton.ImageOptions.SvgImageSize = new System.Drawing.Size(48, 48);
      this.ScanButton.Location = new System.Drawing.Point(903, 136);
      this.ScanButton.Name = "ScanButton";
      this.ScanButton.Size = new System.Drawing.Size(119, 71);
      this.ScanButton.StyleController = this.MainLayoutControl;
      this.ScanButton.TabIndex = 47;
      this.ScanButton.Text = "Scan";
      this.ScanButton.Click += new System.EventHandler(this.ScanButton_ItemClick);
      // 
      // MonitorButton
      // 
      this.MonitorButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.MonitorButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("MonitorButton.ImageOptions.SvgImage")));
      this.MonitorButton.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
      this.MonitorButton.ImageOptions.SvgImageSize = new System.Drawing.Size(48, 48);
      this.MonitorButton.Location = new System.Drawing.Point(780, 136);
      this.MonitorButton.Name = "MonitorButton";
      this.MonitorButton.Size = new System.Drawing.Size(119, 71);
      this.MonitorButton.StyleController = this.MainLayoutControl;
      this.MonitorButton.TabIndex = 46;
      this.MonitorButton.Text = "Monitor";
      this.MonitorButton.Click += new System.EventHandler(this.MonitorButton_Click);
      // 
      // SaveButton
      // 
      this.SaveButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.SaveButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("SaveButton.ImageOptions.SvgImage")));
      this.SaveButton.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
      this.SaveButton.ImageOptions.SvgImageSize = new System.Drawing.Size(48, 48);
      this.SaveButton.Location = new System.Drawing.Point(903, 61);
      this.SaveButton.Name = "SaveButton";
      this.SaveButton.Size = new System.Drawing.Size(119, 71);
      this.SaveButton.StyleController = this.MainLayoutControl;
      this.SaveButton.TabIndex = 45;
      this.SaveButton.Text = "Save";
      this.SaveButton.Click += new System.EventHandler(this.SaveButton_ItemClick);
      // 
      // CancelButton
      // 
      this.CancelButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.CancelButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("CancelButton.ImageOptions.SvgImage")));
      this.CancelButton.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
      this.CancelButton.ImageOptions.SvgImageSize = new System.Drawing.Size(48, 48);
      this.CancelButton.Location = new System.Drawing.Point(780, 61);
      this.CancelButton.Name = "CancelButton";
      this.CancelButton.Size = new System.Drawing.Size(119, 71);
      this.CancelButton.StyleController = this.MainLayoutControl;
      this.CancelButton.TabIndex = 44;
      this.CancelButton.Text = "Cancel";
      this.CancelButton.Click += new System.EventHandler(this.Cancel_ItemClick);
      // 
      // CameraPropertiesButton
      // 
      this.CameraPropertiesButton.Enabled = false;
      this.CameraPropertiesButton.Location = new System.Drawing.Point(991, 416);
      this.CameraPropertiesButton.Name = "CameraPropertiesButton";
      this.CameraPropertiesButton.Size = new System.Drawing.Size(26, 22);
      this.CameraPropertiesButton.StyleController = this.MainLayoutControl;
      this.CameraPropertiesButton.TabIndex = 43;
      this.CameraPropertiesButton.Text = "...";
      this.CameraPropertiesButton.Click += new System.EventHandler(this.CameraPropertiesButton_Click);
      // 
      // NewProfileButton
      // 
      this.NewProfileButton.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
      this.NewProfileButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("NewProfileButton.ImageOptions.SvgImage")));
      this.NewProfileButton.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
      this.NewProfileButton.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
      this.NewProfileButton.Location = new System.Drawing.Point(893, 480);
      this.NewProfileButton.Name = "NewProfileButton";
      this.NewProfileButton.Size = new System.Drawing.Size(124, 28);
      this.NewProfileButton.StyleController = this.MainLayoutControl;
      this.NewProfileButton.TabIndex = 42;
      this.NewProfileButton.Text = "New Profile";
      this.NewProfileButton.Click += new System.EventHandler(this.NewProfileButton_Click);
      // 
      // RotateLeftButton
      // 
      this.RotateLeftButton.Enabled = false;
      this.RotateLeftButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
      this.RotateLeftButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("RotateLeftButton.ImageOptions.SvgImage")));
      this.RotateLeftButton.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
      this.RotateLeftButton.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
      this.RotateLeftButton.Location = new System.Drawing.Point(785, 628);
      this.RotateLeftButton.Name = "RotateLeftButton";
      this.RotateLeftButton.Size = new System.Drawing.Size(38, 38);
      this.RotateLeftButton.StyleController = this.MainLayoutControl;
      this.RotateLeftButton.TabIndex = 36;
      this.RotateLeftButton.Click += new System.EventHandler(this.RotateLeftButton_Click);
      // 
      // ShowProfileButton
      // 
      this.ShowProfileButton.Location = new System.Drawing.Point(991, 450);
      this.ShowProfileButton.Name = "ShowProfileButton";
      this.ShowProfileButton.Size = new System.Drawing.Size(26, 22);
      this.ShowProfileButton.StyleController = this.MainLayoutControl;
      this.ShowProfileButton.TabIndex = 41;
      this.ShowProfileButton.Text = "...";
      this.ShowProfileButton.Click += new System.EventHandler(this.ShowProfileButton_Click);
      // 
      // RotateRightButton
      // 
      this.RotateRightButton.Enabled = false;
      this.RotateRightButton.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
      this.RotateRightButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("RotateRightButton.ImageOptions.SvgImage")));
      this.RotateRightButton.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
      this.RotateRightButton.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
      this.RotateRightButton.Location = new System.Drawing.Point(827, 628);
      this.RotateRightButton.Name = "RotateRightButton";
      this.RotateRightButton.Size = new System.Drawing.Size(38, 38);
      this.RotateRightButton.StyleController = this.MainLayoutControl;
      this.RotateRightButton.TabIndex = 35;
      this.RotateRightButton.Click += new System.EventHandler(this.RotateRightButton_Click);
      // 
      // LayoutControlGroup1
      // 
      this.LayoutControlGroup1.CustomizationFormText = "LayoutControlGroup1";
      this.LayoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
      this.LayoutControlGroup1.GroupBordersVisible = false;
      this.LayoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.LayoutControlItem8,
            this.LayoutControlItem15,
            this.DevicePropertiesLayoutControlGroup,
            this.LayoutControlItem1,
            this.LayoutControlItem7,
            this.MonitorLayoutControlItem,
            this.LayoutControlItem10,
            this.LayoutControlItem9,
            this.DriverInfoLayoutControlGroup,
            this.ImagePropertiesLayoutControlGroup,
            this.RotateLayoutControlGroup,
            this.emptySpaceItem7});
      this.LayoutControlGroup1.Name = "Root";
      this.LayoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
      this.LayoutControlGroup1.Size = new System.Drawing.Size(1024, 768);
      this.LayoutControlGroup1.TextVisible = false;
      // 
      // DevicePropertiesLayoutControlGroup
      // 
      this.DevicePropertiesLayoutControlGroup.AppearanceGroup.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.DevicePropertiesLayoutControlGroup.AppearanceGroup.Options.UseFont = true;
      this.DevicePropertiesLayoutControlGroup.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("DevicePropertiesLayoutControlGroup.CaptionImageOptions.SvgImage")));
      this.DevicePropertiesLayoutControlGroup.CaptionImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
      this.DevicePropertiesLayoutControlGroup.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
      this.DevicePropertiesLayoutControlGroup.CustomizationFormText = "Device Properties";
      this.DevicePropertiesLayoutControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.EmptySpaceItem5,
            this.ProfileLayoutControlItem,
            this.DeviceLayoutControlItem,
            this.LayoutControlItem6,
            this.EmptySpaceItem1,
            this.LayoutControlItem4,
            this.LayoutControlItem5});
      this.DevicePropertiesLayoutControlGroup.Location = new System.Drawing.Point(778, 384);
      this.DevicePropertiesLayoutControlGroup.Name = "DevicePropertiesLayoutControlGroup";
      this.DevicePropertiesLayoutControlGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(4, 4, 4, 4);
      this.DevicePropertiesLayoutControlGroup.Size = new System.Drawing.Size(246, 216);
      this.DevicePropertiesLayoutControlGroup.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
      this.DevicePropertiesLayoutControlGroup.Text = "Device Properties";
      // 
      // EmptySpaceItem5
      // 
      this.EmptySpaceItem5.AllowHotTrack = false;
      this.EmptySpaceItem5.CustomizationFormText = "EmptySpaceItem5";
      this.EmptySpaceItem5.Location = new System.Drawing.Point(0, 100);
      this.EmptySpaceItem5.Name = "EmptySpaceItem5";
      this.EmptySpaceItem5.Size = new System.Drawing.Size(236, 85);
      this.EmptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
      // 
      // LayoutControlItem6
      // 
      this.LayoutControlItem6.Control = this.NewProfileButton;
      this.LayoutControlItem6.CustomizationFormText = "LayoutControlItem6";
      this.LayoutControlItem6.Location = new System.Drawing.Point(108, 68);
      this.LayoutControlItem6.Name = "LayoutControlItem6";
      this.LayoutControlItem6.Size = new System.Drawing.Size(128, 32);
      this.LayoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
      this.LayoutControlItem6.TextVisible = false;
      // 
      // EmptySpaceItem1
      // 
      this.EmptySpaceItem1.AllowHotTrack = false;
      this.EmptySpaceItem1.CustomizationFormText = "EmptySpaceItem1";
      this.EmptySpaceItem1.Location = new System.Drawing.Point(0, 68);
      this.EmptySpaceItem1.Name = "EmptySpaceItem1";
      this.EmptySpaceItem1.Size = new System.Drawing.Size(108, 32);
      this.EmptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
      // 
      // LayoutControlItem4
      // 
      this.LayoutControlItem4.Control = this.ShowProfileButton;
      this.LayoutControlItem4.CustomizationFormText = "LayoutControlItem4";
      this.LayoutControlItem4.Location = new System.Drawing.Point(206, 34);
      this.LayoutControlItem4.MaxSize = new System.Drawing.Size(88, 34);
      this.LayoutControlItem4.MinSize = new System.Drawing.Size(30, 34);
      this.LayoutControlItem4.Name = "LayoutControlItem4";
      this.LayoutControlItem4.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 6, 6);
      this.LayoutControlItem4.Size = new System.Drawing.Size(30, 34);
      this.LayoutControlItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
      this.LayoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
      this.LayoutControlItem4.TextVisible = false;
      // 
      // LayoutControlItem5
      // 
      this.LayoutControlItem5.Control = this.CameraPropertiesButton;
      this.LayoutControlItem5.CustomizationFormText = "LayoutControlItem5";
      this.LayoutControlItem5.Location = new System.Drawing.Point(206, 0);
      this.LayoutControlItem5.MaxSize = new System.Drawing.Size(88, 34);
      this.LayoutControlItem5.MinSize = new System.Drawing.Size(30, 34);
      this.LayoutControlItem5.Name = "LayoutControlItem5";
      this.LayoutControlItem5.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 6, 6);
      this.LayoutControlItem5.Size = new System.Drawing.Size(30, 34);
      this.LayoutControlItem5.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
      this.LayoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
      this.LayoutControlItem5.TextVisible = false;
      // 
      // LayoutControlItem1
      // 
      this.LayoutControlItem1.Control = this.CancelButton;
      this.LayoutControlItem1.CustomizationFormText = "LayoutControlItem1";
      this.LayoutControlItem1.Location = new System.Drawing.Point(778, 59);
      this.LayoutControlItem1.MaxSize = new System.Drawing.Size(123, 81);
      this.LayoutControlItem1.MinSize = new System.Drawing.Size(100, 75);
      this.LayoutControlItem1.Name = "LayoutControlItem1";
      this.LayoutControlItem1.Size = new System.Drawing.Size(123, 75);
      this.LayoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
      this.LayoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
      this.LayoutControlItem1.TextVisible = false;
      // 
      // LayoutControlItem7
      // 
      this.LayoutControlItem7.Control = this.SaveButton;
      this.LayoutControlItem7.CustomizationFormText = "LayoutControlItem7";
      this.LayoutControlItem7.Location = new System.Drawing.Point(901, 59);
      this.LayoutControlItem7.MaxSize = new System.Drawing.Size(123, 81);
      this.LayoutControlItem7.MinSize = new System.Drawing.Size(100, 75);
      this.LayoutControlItem7.Name = "LayoutControlItem7";
      this.LayoutControlItem7.Size = new System.Drawing.Size(123, 75);
      this.LayoutControlItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
      this.LayoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
      this.LayoutControlItem7.TextVisible = false;
      // 
      // MonitorLayoutControlItem
      // 
      this.MonitorLayoutControlItem.Control = this.MonitorButton;
      this.MonitorLayoutControlItem.CustomizationFormText = "LayoutControlItem9";
      this.MonitorLayoutControlItem.Location = new System.Drawing.Point(778, 134);
      this.MonitorLayoutControlItem.MaxSize = new System.Drawing.Size(123, 81);
      this.MonitorLayoutControlItem.MinSize = new System.Drawing.Size(100, 75);
      this.MonitorLayoutControlItem.Name = "MonitorLayoutControlItem";
      this.MonitorLayoutControlItem.Size = new System.Drawing.Size(123, 75);
      this.MonitorLayoutControlItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
      this.MonitorLayoutControlItem.TextSize = new System.Drawing.Size(0, 0);
      this.MonitorLayoutControlItem.TextVisible = false;
      // 
      // LayoutControlItem10
      // 
      this.LayoutControlItem10.Control = this.ScanButton;
      this.LayoutControlItem10.CustomizationFormText = "LayoutControlItem10";
      this.LayoutControlItem10.Location = new System.Drawing.Point(901, 134);
      this.LayoutControlItem10.MaxSize = new System.Drawing.Size(123, 81);
      this.LayoutControlItem10.MinSize = new System.Drawing.Size(100, 75);
      this.LayoutControlItem10.Name = "LayoutControlItem10";
      this.LayoutControlItem10.Size = new System.Drawing.Size(123, 75);
      this.LayoutControlItem10.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
      this.LayoutControlItem10.TextSize = new System.Drawing.Size(0, 0);
      this.LayoutControlItem10.TextVisible = false;
      // 
      // LayoutControlItem9
      // 
      this.LayoutControlItem9.Control = this.LoadFromDiscSimpleButton;
      this.LayoutControlItem9.CustomizationFormText = "LayoutControlItem9";
      this.LayoutControlItem9.Location = new System.Drawing.Point(778, 209);
      this.LayoutControlItem9.Name = "LayoutControlItem9";
      this.LayoutControlItem9.Size = new System.Drawing.Size(246, 49);
      this.LayoutControlItem9.TextSize = new System.Drawing.Size(0, 0);
      this.LayoutControlItem9.TextVisible = false;
      // 
      // DriverInfoLayoutControlGroup
      // 
      this.DriverInfoLayoutControlGroup.AppearanceGroup.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.DriverInfoLayoutControlGroup.AppearanceGroup.Options.UseFont = true;
      this.DriverInfoLayoutControlGroup.CaptionImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("DriverInfoLayoutControlGroup.CaptionImageOptions.SvgImage")));
      this.DriverInfoLayoutControlGroup.CaptionImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
      this.DriverInfoLayoutControlGroup.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
      this.DriverInfoLayoutControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.EmptySpaceItem6,
            this.NameLayoutControlItem});
      this.DriverInfoLayoutControlGroup.Location = new System.Drawing.Point(0, 0);
      this.DriverInfoLayoutControlGroup.Name = "DriverInfoLayoutControlGroup";
      this.DriverInfoLayoutControlGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
      this.DriverInfoLayoutControlGroup.Size = new System.Drawing.Size(1024, 59);
      this.DriverInfoLayoutControlGroup.Text = "Driver Info";
      // 
      // EmptySpaceItem6
      // 
      this.EmptySpaceItem6.AllowHotTrack = false;
      this.EmptySpaceItem6.Location = new System.Drawing.Point(481, 0);
      this.EmptySpaceItem6.Name = "EmptySpaceItem6";
      this.EmptySpaceItem6.Size = new System.Drawing.Size(537, 32);
      this.EmptySpaceItem6.TextSize = new System.Drawing.Size(0, 0);
      // 
      // ImagePropertiesLayoutControlGroup
      // 
      this.ImagePropertiesLayoutControlGroup.AppearanceGroup.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ImagePropertiesLayoutControlGroup.AppearanceGroup.Options.UseFont = true;
      this.ImagePropertiesLayoutControlGroup.CaptionImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
      this.ImagePropertiesLayoutControlGroup.CaptionImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
      this.ImagePropertiesLayoutControlGroup.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
      this.ImagePropertiesLayoutControlGroup.CustomizationFormText = "Image Properties";
      this.ImagePropertiesLayoutControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ImageCapturedDateLayoutControlItem,
            this.ExpiryLayoutControlItem});
      this.ImagePropertiesLayoutControlGroup.Location = new System.Drawing.Point(778, 673);
      this.ImagePropertiesLayoutControlGroup.Name = "ImagePropertiesLayoutControlGroup";
      this.ImagePropertiesLayoutControlGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
      this.ImagePropertiesLayoutControlGroup.Size = new System.Drawing.Size(246, 95);
      this.ImagePropertiesLayoutControlGroup.Text = "Image Properties";
      // 
      // RotateLayoutControlGroup
      // 
      this.RotateLayoutControlGroup.AppearanceGroup.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.RotateLayoutControlGroup.AppearanceGroup.Options.UseFont = true;
      this.RotateLayoutControlGroup.CaptionImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
      this.RotateLayoutControlGroup.CaptionImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
      this.RotateLayoutControlGroup.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
      this.RotateLayoutControlGroup.CustomizationFormText = "Rotate";
      this.RotateLayoutControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.LayoutControlItem3,
            this.LayoutControlItem2,
            this.EmptySpaceItem4,
            this.LayoutControlItem11});
      this.RotateLayoutControlGroup.Location = new System.Drawing.Point(778, 600);
      this.RotateLayoutControlGroup.Name = "RotateLayoutControlGroup";
      this.RotateLayoutControlGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
      this.RotateLayoutControlGroup.Size = new System.Drawing.Size(246, 73);
      this.RotateLayoutControlGroup.Text = "Image Options";
      // 
      // LayoutControlItem3
      // 
      this.LayoutControlItem3.Control = this.RotateLeftButton;
      this.LayoutControlItem3.CustomizationFormText = "LayoutControlItem3";
      this.LayoutControlItem3.Location = new System.Drawing.Point(0, 0);
      this.LayoutControlItem3.MaxSize = new System.Drawing.Size(42, 42);
      this.LayoutControlItem3.MinSize = new System.Drawing.Size(42, 42);
      this.LayoutControlItem3.Name = "LayoutControlItem3";
      this.LayoutControlItem3.Size = new System.Drawing.Size(42, 42);
      this.LayoutControlItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
      this.LayoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
      this.LayoutControlItem3.TextVisible = false;
      // 
      // LayoutControlItem2
      // 
      this.LayoutControlItem2.Control = this.RotateRightButton;
      this.LayoutControlItem2.CustomizationFormText = "LayoutControlItem2";
      this.LayoutControlItem2.Location = new System.Drawing.Point(42, 0);
      this.LayoutControlItem2.MaxSize = new System.Drawing.Size(42, 42);
      this.LayoutControlItem2.MinSize = new System.Drawing.Size(42, 42);
      this.LayoutControlItem2.Name = "LayoutControlItem2";
      this.LayoutControlItem2.Size = new System.Drawing.Size(42, 42);
      this.LayoutControlItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
      this.LayoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
      this.LayoutControlItem2.TextVisible = false;
      // 
      // EmptySpaceItem4
      // 
      this.EmptySpaceItem4.AllowHotTrack = false;
      this.EmptySpaceItem4.CustomizationFormText = "EmptySpaceItem4";
      this.EmptySpaceItem4.Location = new System.Drawing.Point(84, 0);
      this.EmptySpaceItem4.Name = "EmptySpaceItem4";
      this.EmptySpaceItem4.Size = new System.Drawing.Size(110, 42);
      this.EmptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
      // 
      // LayoutControlItem11
      // 
      this.LayoutControlItem11.Control = this.CropImageButton;
      this.LayoutControlItem11.Location = new System.Drawing.Point(194, 0);
      this.LayoutControlItem11.MaxSize = new System.Drawing.Size(42, 42);
      this.LayoutControlItem11.MinSize = new System.Drawing.Size(42, 42);
      this.LayoutControlItem11.Name = "LayoutControlItem11";
      this.LayoutControlItem11.Size = new System.Drawing.Size(42, 42);
      this.LayoutControlItem11.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
      this.LayoutControlItem11.TextSize = new System.Drawing.Size(0, 0);
      this.LayoutControlItem11.TextVisible = false;
      // 
      // emptySpaceItem7
      // 
      this.emptySpaceItem7.AllowHotTrack = false;
      this.emptySpaceItem7.Location = new System.Drawing.Point(778, 258);
      this.emptySpaceItem7.Name = "emptySpaceItem7";
      this.emptySpaceItem7.Size = new System.Drawing.Size(246, 126);
      this.emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);
      // 
      // OpenFileDialog
      // 
      this.OpenFileDialog.FileName = "OpenFileDialog1";
      // 
      // splashScreenManager1
      // 
      this.splashScreenManager1.ClosingDelay = 500;
      // 
      // _NameTextEdit
      // 
      this._NameTextEdit.Location = new System.Drawing.Point(85, 30);
      this._NameTextEdit.Name = "_NameTextEdit";
      this._NameTextEdit.Size = new System.Drawing.Size(395, 20);
      this._NameTextEdit.StyleController = this.MainLayoutControl;
      this._NameTextEdit.TabIndex = 54;
      // 
      // _CapturedDateEdit
      // 
      this._CapturedDateEdit.EditValue = null;
      this._CapturedDateEdit.Location = new System.Drawing.Point(863, 705);
      this._CapturedDateEdit.Name = "_CapturedDateEdit";
      this._CapturedDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this._CapturedDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this._CapturedDateEdit.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.DateTimeMaskManager));
      this._CapturedDateEdit.Properties.MaskSettings.Set("useAdvancingCaret", true);
      this._CapturedDateEdit.Properties.ReadOnly = true;
      this._CapturedDateEdit.Size = new System.Drawing.Size(154, 20);
      this._CapturedDateEdit.StyleController = this.MainLayoutControl;
      this._CapturedDateEdit.TabIndex = 49;
      // 
      // _ExpiryDateEdit
      // 
      this._ExpiryDateEdit.EditValue = null;
      this._ExpiryDateEdit.Location = new System.Drawing.Point(863, 737);
      this._ExpiryDateEdit.Name = "_ExpiryDateEdit";
      this._ExpiryDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this._ExpiryDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this._ExpiryDateEdit.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.DateTimeMaskManager));
      this._ExpiryDateEdit.Properties.MaskSettings.Set("useAdvancingCaret", true);
      this._ExpiryDateEdit.Size = new System.Drawing.Size(154, 20);
      this._ExpiryDateEdit.StyleController = this.MainLayoutControl;
      this._ExpiryDateEdit.TabIndex = 48;
      this._ExpiryDateEdit.EditValueChanged += new System.EventHandler(this.ExpiryDateEdit_EditValueChanged);
      // 
      // ProfileLookUpEdit
      // 
      this.ProfileLookUpEdit.Location = new System.Drawing.Point(863, 450);
      this.ProfileLookUpEdit.Name = "ProfileLookUpEdit";
      this.ProfileLookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.ProfileLookUpEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProfileName", "Name")});
      this.ProfileLookUpEdit.Properties.NullText = "Please Select...";
      this.ProfileLookUpEdit.Size = new System.Drawing.Size(124, 20);
      this.ProfileLookUpEdit.StyleController = this.MainLayoutControl;
      this.ProfileLookUpEdit.TabIndex = 38;
      this.ProfileLookUpEdit.EditValueChanged += new System.EventHandler(this.ProfileLookUpEdit_EditValueChanged);
      // 
      // ZoomTrackBarControl
      // 
      this.ZoomTrackBarControl.EditValue = 1;
      this.ZoomTrackBarControl.Location = new System.Drawing.Point(86, 744);
      this.ZoomTrackBarControl.Name = "ZoomTrackBarControl";
      this.ZoomTrackBarControl.Properties.LargeChange = 50;
      this.ZoomTrackBarControl.Properties.Maximum = 200;
      this.ZoomTrackBarControl.Properties.Middle = 100;
      this.ZoomTrackBarControl.Properties.Minimum = 1;
      this.ZoomTrackBarControl.Properties.SmallChange = 10;
      this.ZoomTrackBarControl.Size = new System.Drawing.Size(684, 16);
      this.ZoomTrackBarControl.StyleController = this.MainLayoutControl;
      this.ZoomTrackBarControl.TabIndex = 26;
      this.ZoomTrackBarControl.Value = 1;
      this.ZoomTrackBarControl.EditValueChanged += new System.EventHandler(this.ZoomTrackBarControl_EditValueChanged);
      // 
      // PictureEdit
      // 
      this.PictureEdit.Cursor = System.Windows.Forms.Cursors.Default;
      this.PictureEdit.Location = new System.Drawing.Point(2, 61);
      this.PictureEdit.Name = "PictureEdit";
      this.PictureEdit.Properties.AllowZoom = DevExpress.Utils.DefaultBoolean.False;
      this.PictureEdit.Properties.PictureStoreMode = DevExpress.XtraEditors.Controls.PictureStoreMode.ByteArray;
      this.PictureEdit.Properties.ReadOnly = true;
      this.PictureEdit.Properties.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.True;
      this.PictureEdit.Size = new System.Drawing.Size(774, 679);
      this.PictureEdit.StyleController = this.MainLayoutControl;
      this.PictureEdit.TabIndex = 25;
      this.PictureEdit.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureEdit_Paint);
      this.PictureEdit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureEdit_MouseDown);
      this.PictureEdit.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PictureEdit_MouseMove);
      this.PictureEdit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PictureEdit_MouseUp);
      // 
      // DeviceNameLookupEdit
      // 
      this.DeviceNameLookupEdit.Location = new System.Drawing.Point(863, 416);
      this.DeviceNameLookupEdit.Name = "DeviceNameLookupEdit";
      this.DeviceNameLookupEdit.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
      this.DeviceNameLookupEdit.Properties.Appearance.Options.UseFont = true;
      this.DeviceNameLookupEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.DeviceNameLookupEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name", 100, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean.Default)});
      this.DeviceNameLookupEdit.Properties.NullText = "Please Select...";
      this.DeviceNameLookupEdit.Size = new System.Drawing.Size(124, 20);
      this.DeviceNameLookupEdit.StyleController = this.MainLayoutControl;
      this.DeviceNameLookupEdit.TabIndex = 40;
      this.DeviceNameLookupEdit.EditValueChanged += new System.EventHandler(this.DeviceNameLookupEdit_EditValueChanged);
      // 
      // LayoutControlItem8
      // 
      this.LayoutControlItem8.Control = this.PictureEdit;
      this.LayoutControlItem8.CustomizationFormText = "LayoutControlItem8";
      this.LayoutControlItem8.Location = new System.Drawing.Point(0, 59);
      this.LayoutControlItem8.Name = "LayoutControlItem8";
      this.LayoutControlItem8.Size = new System.Drawing.Size(778, 683);
      this.LayoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
      this.LayoutControlItem8.TextVisible = false;
      // 
      // LayoutControlItem15
      // 
      this.LayoutControlItem15.Control = this.ZoomTrackBarControl;
      this.LayoutControlItem15.CustomizationFormText = "Zoom";
      this.LayoutControlItem15.Location = new System.Drawing.Point(0, 742);
      this.LayoutControlItem15.Name = "LayoutControlItem15";
      this.LayoutControlItem15.Padding = new DevExpress.XtraLayout.Utils.Padding(8, 8, 2, 8);
      this.LayoutControlItem15.Size = new System.Drawing.Size(778, 26);
      this.LayoutControlItem15.Text = "Zoom";
      this.LayoutControlItem15.TextSize = new System.Drawing.Size(66, 13);
      // 
      // ProfileLayoutControlItem
      // 
      this.ProfileLayoutControlItem.Control = this.ProfileLookUpEdit;
      this.ProfileLayoutControlItem.CustomizationFormText = "Profile";
      this.ProfileLayoutControlItem.Location = new System.Drawing.Point(0, 34);
      this.ProfileLayoutControlItem.Name = "ProfileLayoutControlItem";
      this.ProfileLayoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 6, 6);
      this.ProfileLayoutControlItem.Size = new System.Drawing.Size(206, 34);
      this.ProfileLayoutControlItem.Text = "Profile";
      this.ProfileLayoutControlItem.TextSize = new System.Drawing.Size(66, 13);
      // 
      // DeviceLayoutControlItem
      // 
      this.DeviceLayoutControlItem.AppearanceItemCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
      this.DeviceLayoutControlItem.AppearanceItemCaption.Options.UseFont = true;
      this.DeviceLayoutControlItem.Control = this.DeviceNameLookupEdit;
      this.DeviceLayoutControlItem.CustomizationFormText = "Device:";
      this.DeviceLayoutControlItem.Location = new System.Drawing.Point(0, 0);
      this.DeviceLayoutControlItem.Name = "DeviceLayoutControlItem";
      this.DeviceLayoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 6, 6);
      this.DeviceLayoutControlItem.Size = new System.Drawing.Size(206, 34);
      this.DeviceLayoutControlItem.Text = "Device:";
      this.DeviceLayoutControlItem.TextSize = new System.Drawing.Size(66, 13);
      // 
      // NameLayoutControlItem
      // 
      this.NameLayoutControlItem.Control = this._NameTextEdit;
      this.NameLayoutControlItem.Location = new System.Drawing.Point(0, 0);
      this.NameLayoutControlItem.Name = "NameLayoutControlItem";
      this.NameLayoutControlItem.Size = new System.Drawing.Size(481, 32);
      this.NameLayoutControlItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 4, 4);
      this.NameLayoutControlItem.Text = "Name:";
      this.NameLayoutControlItem.TextSize = new System.Drawing.Size(66, 13);
      // 
      // ImageCapturedDateLayoutControlItem
      // 
      this.ImageCapturedDateLayoutControlItem.Control = this._CapturedDateEdit;
      this.ImageCapturedDateLayoutControlItem.CustomizationFormText = "Captured On:";
      this.ImageCapturedDateLayoutControlItem.Location = new System.Drawing.Point(0, 0);
      this.ImageCapturedDateLayoutControlItem.Name = "ImageCapturedDateLayoutControlItem";
      this.ImageCapturedDateLayoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 6, 6);
      this.ImageCapturedDateLayoutControlItem.Size = new System.Drawing.Size(236, 32);
      this.ImageCapturedDateLayoutControlItem.Text = "Captured On:";
      this.ImageCapturedDateLayoutControlItem.TextSize = new System.Drawing.Size(66, 13);
      // 
      // ExpiryLayoutControlItem
      // 
      this.ExpiryLayoutControlItem.Control = this._ExpiryDateEdit;
      this.ExpiryLayoutControlItem.CustomizationFormText = "Expiry:";
      this.ExpiryLayoutControlItem.Location = new System.Drawing.Point(0, 32);
      this.ExpiryLayoutControlItem.Name = "ExpiryLayoutControlItem";
      this.ExpiryLayoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 6, 6);
      this.ExpiryLayoutControlItem.Size = new System.Drawing.Size(236, 32);
      this.ExpiryLayoutControlItem.Text = "Expiry:";
      this.ExpiryLayoutControlItem.TextSize = new System.Drawing.Size(66, 13);
      // 
      // ScannerControl
      // 
      this.Controls.Add(this.MainLayoutControl);
      this.Name = "ScannerControl";
      this.Size = new System.Drawing.Size(1024, 768);
      this.Load += new System.EventHandler(this.ScannerControl_Load);
      this.Disposed += new System.EventHandler(this.ScannerControl_Disposed);
      ((System.ComponentModel.ISupportInitialize)(this.MainLayoutControl)).EndInit();
      this.MainLayoutControl.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlGroup1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.DevicePropertiesLayoutControlGroup)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.EmptySpaceItem5)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem6)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.EmptySpaceItem1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem4)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem5)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem7)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.MonitorLayoutControlItem)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem10)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem9)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.DriverInfoLayoutControlGroup)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.EmptySpaceItem6)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ImagePropertiesLayoutControlGroup)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.RotateLayoutControlGroup)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem3)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.EmptySpaceItem4)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem11)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._NameTextEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._CapturedDateEdit.Properties.CalendarTimeProperties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._CapturedDateEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._ExpiryDateEdit.Properties.CalendarTimeProperties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._ExpiryDateEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ProfileLookUpEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ZoomTrackBarControl.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ZoomTrackBarControl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.PictureEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.DeviceNameLookupEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem8)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.LayoutControlItem15)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ProfileLayoutControlItem)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.DeviceLayoutControlItem)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NameLayoutControlItem)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ImageCapturedDateLayoutControlItem)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ExpiryLayoutControlItem)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    internal DevExpress.XtraLayout.LayoutControl MainLayoutControl;
    internal DevExpress.XtraLayout.LayoutControlGroup LayoutControlGroup1;
    internal DevExpress.XtraEditors.PictureEdit PictureEdit;
    internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItem8;
    internal DevExpress.XtraEditors.ZoomTrackBarControl ZoomTrackBarControl;
    internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItem15;
    internal DevExpress.XtraLayout.LayoutControlGroup DevicePropertiesLayoutControlGroup;
    internal DevExpress.XtraLayout.EmptySpaceItem EmptySpaceItem5;
    internal DevExpress.XtraEditors.SimpleButton RotateLeftButton;
    internal DevExpress.XtraEditors.SimpleButton RotateRightButton;
    internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItem2;
    internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItem3;
    internal DevExpress.XtraEditors.LookUpEdit ProfileLookUpEdit;
    internal DevExpress.XtraLayout.LayoutControlItem ProfileLayoutControlItem;
    internal DevExpress.XtraLayout.EmptySpaceItem EmptySpaceItem1;
    internal DevExpress.XtraLayout.LayoutControlItem DeviceLayoutControlItem;
    internal DevExpress.XtraEditors.SimpleButton ShowProfileButton;
    internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItem4;
    internal DevExpress.XtraEditors.SimpleButton NewProfileButton;
    internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItem6;
    internal DevExpress.XtraLayout.LayoutControlGroup RotateLayoutControlGroup;
    internal DevExpress.XtraLayout.EmptySpaceItem EmptySpaceItem4;
    internal DevExpress.XtraEditors.SimpleButton CameraPropertiesButton;
    internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItem5;
    internal DevExpress.XtraEditors.LookUpEdit DeviceNameLookupEdit;
    internal DevExpress.XtraEditors.SimpleButton ScanButton;
    internal DevExpress.XtraEditors.SimpleButton MonitorButton;
    internal DevExpress.XtraEditors.SimpleButton SaveButton;
    internal DevExpress.XtraEditors.SimpleButton CancelButton;
    internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItem1;
    internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItem7;
    internal DevExpress.XtraLayout.LayoutControlItem MonitorLayoutControlItem;
    internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItem10;
    internal DevExpress.XtraLayout.LayoutControlGroup ImagePropertiesLayoutControlGroup;
    internal DevExpress.XtraLayout.LayoutControlItem ImageCapturedDateLayoutControlItem;
    internal DevExpress.XtraLayout.LayoutControlItem ExpiryLayoutControlItem;
    internal DevExpress.XtraEditors.SimpleButton LoadFromDiscSimpleButton;
    internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItem9;
    internal System.Windows.Forms.OpenFileDialog OpenFileDialog;
    internal DevExpress.XtraLayout.LayoutControlGroup DriverInfoLayoutControlGroup;
    internal DevExpress.XtraLayout.EmptySpaceItem EmptySpaceItem6;
    internal DevExpress.XtraLayout.LayoutControlItem NameLayoutControlItem;
    private DevExpress.XtraEditors.TextEdit _NameTextEdit;
    private DevExpress.XtraEditors.DateEdit _CapturedDateEdit;
    private DevExpress.XtraEditors.DateEdit _ExpiryDateEdit;
    internal DevExpress.XtraEditors.SimpleButton CropImageButton;
    internal DevExpress.XtraLayout.LayoutControlItem LayoutControlItem11;
    private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;

    public virtual DevExpress.XtraEditors.TextEdit NameTextEdit
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      get
      {
        return _NameTextEdit;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      set
      {
        _NameTextEdit = value;
      }
    }

    public virtual DevExpress.XtraEditors.DateEdit CapturedDateEdit
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      get
      {
        return _CapturedDateEdit;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      set
      {
        _CapturedDateEdit = value;
      }
    }

    public virtual DevExpress.XtraEditors.DateEdit ExpiryDateEdit
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      get
      {
        return _ExpiryDateEdit;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      set
      {
        if (_ExpiryDateEdit != null)
        {
          _ExpiryDateEdit.EditValueChanged -= ExpiryDateEdit_EditValueChanged;
        }
        _ExpiryDateEdit = value;
        if (_ExpiryDateEdit != null)
        {
          _ExpiryDateEdit.EditValueChanged += ExpiryDateEdit_EditValueChanged;
        }
      }
    }
  }
}
