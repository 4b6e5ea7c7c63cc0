namespace Solrenia.Core.RDPClient
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.fluentDesignFormContainer1 = new DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormContainer();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
            this.fluentFormDefaultManager1 = new DevExpress.XtraBars.FluentDesignSystem.FluentFormDefaultManager(this.components);
            this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.versionInfoBarStatic = new DevExpress.XtraBars.BarStaticItem();
            this.quitBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.skinBarSubItem1 = new DevExpress.XtraBars.SkinBarSubItem();
            this.testWirelessSignaturePadBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.testWiredSignaturePadBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.testScannerSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.testSignaturePadSimpleButton = new DevExpress.XtraEditors.DropDownButton();
            this.sigPadTestPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.versionLabelItem = new DevExpress.XtraLayout.SimpleLabelItem();
            this.simpleSeparator1 = new DevExpress.XtraLayout.SimpleSeparator();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.batteryLevelLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.fluentDesignFormControl1 = new DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl();
            this.niMain = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.alertControl = new DevExpress.XtraBars.Alerter.AlertControl(this.components);
            this.svgImageCollection = new DevExpress.Utils.SvgImageCollection(this.components);
            this.fluentDesignFormContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentFormDefaultManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sigPadTestPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.versionLabelItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.batteryLevelLayoutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentDesignFormControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contextPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.svgImageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // fluentDesignFormContainer1
            // 
            this.fluentDesignFormContainer1.Controls.Add(this.layoutControl1);
            this.fluentDesignFormContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fluentDesignFormContainer1.Location = new System.Drawing.Point(0, 31);
            this.fluentDesignFormContainer1.Name = "fluentDesignFormContainer1";
            this.fluentDesignFormContainer1.Size = new System.Drawing.Size(450, 187);
            this.fluentDesignFormContainer1.TabIndex = 0;
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.progressBarControl1);
            this.layoutControl1.Controls.Add(this.testScannerSimpleButton);
            this.layoutControl1.Controls.Add(this.testSignaturePadSimpleButton);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(450, 187);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // progressBarControl1
            // 
            this.progressBarControl1.Location = new System.Drawing.Point(129, 111);
            this.progressBarControl1.MenuManager = this.fluentFormDefaultManager1;
            this.progressBarControl1.Name = "progressBarControl1";
            this.progressBarControl1.Properties.ReadOnly = true;
            this.progressBarControl1.Properties.Step = 1;
            this.progressBarControl1.Size = new System.Drawing.Size(299, 13);
            this.progressBarControl1.StyleController = this.layoutControl1;
            this.progressBarControl1.TabIndex = 8;
            // 
            // fluentFormDefaultManager1
            // 
            this.fluentFormDefaultManager1.Form = this;
            this.fluentFormDefaultManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barEditItem1,
            this.versionInfoBarStatic,
            this.quitBarButtonItem,
            this.skinBarSubItem1,
            this.testWirelessSignaturePadBarButtonItem,
            this.testWiredSignaturePadBarButtonItem});
            this.fluentFormDefaultManager1.MaxItemId = 7;
            this.fluentFormDefaultManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            // 
            // barEditItem1
            // 
            this.barEditItem1.Caption = "barEditItem1";
            this.barEditItem1.Edit = this.repositoryItemTextEdit1;
            this.barEditItem1.Id = 0;
            this.barEditItem1.Name = "barEditItem1";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // versionInfoBarStatic
            // 
            this.versionInfoBarStatic.Caption = "Version";
            this.versionInfoBarStatic.Id = 2;
            this.versionInfoBarStatic.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("versionInfoBarStatic.ImageOptions.SvgImage")));
            this.versionInfoBarStatic.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.None;
            this.versionInfoBarStatic.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.versionInfoBarStatic.Name = "versionInfoBarStatic";
            this.versionInfoBarStatic.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            // 
            // quitBarButtonItem
            // 
            this.quitBarButtonItem.Caption = "Quit";
            this.quitBarButtonItem.Id = 3;
            this.quitBarButtonItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("quitBarButtonItem.ImageOptions.SvgImage")));
            this.quitBarButtonItem.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.None;
            this.quitBarButtonItem.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.quitBarButtonItem.Name = "quitBarButtonItem";
            this.quitBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.quitBarButtonItem_ItemClick);
            // 
            // skinBarSubItem1
            // 
            this.skinBarSubItem1.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.skinBarSubItem1.Caption = "Skin";
            this.skinBarSubItem1.Id = 4;
            this.skinBarSubItem1.ImageOptions.SvgImage = global::Solrenia.Core.RDPClient.Properties.Resources.editcolors;
            this.skinBarSubItem1.Name = "skinBarSubItem1";
            this.skinBarSubItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            // 
            // testWirelessSignaturePadBarButtonItem
            // 
            this.testWirelessSignaturePadBarButtonItem.Caption = "Test Wireless Signature Pad";
            this.testWirelessSignaturePadBarButtonItem.Id = 5;
            this.testWirelessSignaturePadBarButtonItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("testWirelessSignaturePadBarButtonItem.ImageOptions.SvgImage")));
            this.testWirelessSignaturePadBarButtonItem.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.None;
            this.testWirelessSignaturePadBarButtonItem.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.testWirelessSignaturePadBarButtonItem.Name = "testWirelessSignaturePadBarButtonItem";
            this.testWirelessSignaturePadBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.testWirelessSignaturePadBarButtonItem_ItemClick);
            // 
            // testWiredSignaturePadBarButtonItem
            // 
            this.testWiredSignaturePadBarButtonItem.Caption = "Test Wired Signature Pad";
            this.testWiredSignaturePadBarButtonItem.Id = 6;
            this.testWiredSignaturePadBarButtonItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("testWiredSignaturePadBarButtonItem.ImageOptions.SvgImage")));
            this.testWiredSignaturePadBarButtonItem.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.None;
            this.testWiredSignaturePadBarButtonItem.ImageOptions.SvgImageSize = new System.Drawing.Size(24, 24);
            this.testWiredSignaturePadBarButtonItem.Name = "testWiredSignaturePadBarButtonItem";
            this.testWiredSignaturePadBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.testWiredSignaturePadBarButtonItem_ItemClick);
            // 
            // testScannerSimpleButton
            // 
            this.testScannerSimpleButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("testScannerSimpleButton.ImageOptions.SvgImage")));
            this.testScannerSimpleButton.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            this.testScannerSimpleButton.Location = new System.Drawing.Point(12, 139);
            this.testScannerSimpleButton.Name = "testScannerSimpleButton";
            this.testScannerSimpleButton.Size = new System.Drawing.Size(210, 36);
            this.testScannerSimpleButton.StyleController = this.layoutControl1;
            this.testScannerSimpleButton.TabIndex = 7;
            this.testScannerSimpleButton.Text = "Test Scanner Control";
            this.testScannerSimpleButton.Click += new System.EventHandler(this.testScannerSimpleButton_Click);
            // 
            // testSignaturePadSimpleButton
            // 
            this.testSignaturePadSimpleButton.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this.testSignaturePadSimpleButton.DropDownControl = this.sigPadTestPopupMenu;
            this.testSignaturePadSimpleButton.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("testSignaturePadSimpleButton.ImageOptions.SvgImage")));
            this.testSignaturePadSimpleButton.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            this.testSignaturePadSimpleButton.Location = new System.Drawing.Point(226, 139);
            this.testSignaturePadSimpleButton.Name = "testSignaturePadSimpleButton";
            this.testSignaturePadSimpleButton.Size = new System.Drawing.Size(212, 36);
            this.testSignaturePadSimpleButton.StyleController = this.layoutControl1;
            this.testSignaturePadSimpleButton.TabIndex = 6;
            this.testSignaturePadSimpleButton.Text = "Test Signature Pad";
            // 
            // sigPadTestPopupMenu
            // 
            this.sigPadTestPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.testWirelessSignaturePadBarButtonItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.testWiredSignaturePadBarButtonItem)});
            this.sigPadTestPopupMenu.Manager = this.fluentFormDefaultManager1;
            this.sigPadTestPopupMenu.Name = "sigPadTestPopupMenu";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.versionLabelItem,
            this.simpleSeparator1,
            this.layoutControlItem3,
            this.layoutControlItem4,
            this.emptySpaceItem1,
            this.batteryLevelLayoutControlItem});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(450, 187);
            this.Root.TextVisible = false;
            // 
            // versionLabelItem
            // 
            this.versionLabelItem.AllowHotTrack = false;
            this.versionLabelItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("versionLabelItem.ImageOptions.SvgImage")));
            this.versionLabelItem.Location = new System.Drawing.Point(0, 0);
            this.versionLabelItem.Name = "versionLabelItem";
            this.versionLabelItem.Size = new System.Drawing.Size(430, 56);
            this.versionLabelItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 10, 10, 10);
            this.versionLabelItem.Text = "Version: {0}";
            this.versionLabelItem.TextSize = new System.Drawing.Size(95, 32);
            // 
            // simpleSeparator1
            // 
            this.simpleSeparator1.AllowHotTrack = false;
            this.simpleSeparator1.Location = new System.Drawing.Point(0, 126);
            this.simpleSeparator1.Name = "simpleSeparator1";
            this.simpleSeparator1.Size = new System.Drawing.Size(430, 1);
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.testSignaturePadSimpleButton;
            this.layoutControlItem3.Location = new System.Drawing.Point(214, 127);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(216, 40);
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.testScannerSimpleButton;
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 127);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(214, 40);
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 56);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(430, 33);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // batteryLevelLayoutControlItem
            // 
            this.batteryLevelLayoutControlItem.Control = this.progressBarControl1;
            this.batteryLevelLayoutControlItem.Location = new System.Drawing.Point(0, 89);
            this.batteryLevelLayoutControlItem.Name = "batteryLevelLayoutControlItem";
            this.batteryLevelLayoutControlItem.Size = new System.Drawing.Size(430, 37);
            this.batteryLevelLayoutControlItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 10, 10, 10);
            this.batteryLevelLayoutControlItem.Text = "Battery Level";
            this.batteryLevelLayoutControlItem.TextSize = new System.Drawing.Size(95, 13);
            // 
            // fluentDesignFormControl1
            // 
            this.fluentDesignFormControl1.FluentDesignForm = this;
            this.fluentDesignFormControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barEditItem1,
            this.versionInfoBarStatic,
            this.quitBarButtonItem,
            this.skinBarSubItem1,
            this.testWirelessSignaturePadBarButtonItem,
            this.testWiredSignaturePadBarButtonItem});
            this.fluentDesignFormControl1.Location = new System.Drawing.Point(0, 0);
            this.fluentDesignFormControl1.Manager = this.fluentFormDefaultManager1;
            this.fluentDesignFormControl1.Name = "fluentDesignFormControl1";
            this.fluentDesignFormControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.fluentDesignFormControl1.Size = new System.Drawing.Size(450, 31);
            this.fluentDesignFormControl1.TabIndex = 2;
            this.fluentDesignFormControl1.TabStop = false;
            this.fluentDesignFormControl1.TitleItemLinks.Add(this.skinBarSubItem1);
            // 
            // niMain
            // 
            this.niMain.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.niMain.Icon = ((System.Drawing.Icon)(resources.GetObject("niMain.Icon")));
            this.niMain.Text = "RDP Client";
            this.niMain.Visible = true;
            this.niMain.DoubleClick += new System.EventHandler(this.ShowMe);
            this.niMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.niMain_MouseClick);
            // 
            // contextPopupMenu
            // 
            this.contextPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.versionInfoBarStatic),
            new DevExpress.XtraBars.LinkPersistInfo(this.quitBarButtonItem)});
            this.contextPopupMenu.Manager = this.fluentFormDefaultManager1;
            this.contextPopupMenu.Name = "contextPopupMenu";
            // 
            // alertControl
            // 
            this.alertControl.AutoHeight = true;
            this.alertControl.FormMaxCount = 1;
            this.alertControl.FormShowingEffect = DevExpress.XtraBars.Alerter.AlertFormShowingEffect.MoveHorizontal;
            this.alertControl.ShowCloseButton = false;
            this.alertControl.ShowPinButton = false;
            // 
            // svgImageCollection
            // 
            this.svgImageCollection.ImageSize = new System.Drawing.Size(48, 48);
            this.svgImageCollection.Add("solrenia5", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollection.solrenia5"))));
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 218);
            this.ControlContainer = this.fluentDesignFormContainer1;
            this.Controls.Add(this.fluentDesignFormContainer1);
            this.Controls.Add(this.fluentDesignFormControl1);
            this.FluentDesignFormControl = this.fluentDesignFormControl1;
            this.IconOptions.ColorizeInactiveIcon = DevExpress.Utils.DefaultBoolean.True;
            this.IconOptions.SvgImage = global::Solrenia.Core.RDPClient.Properties.Resources.solrenia5;
            this.IconOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Solrenia TS Scan";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.fluentDesignFormContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentFormDefaultManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sigPadTestPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.versionLabelItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.batteryLevelLayoutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentDesignFormControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contextPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.svgImageCollection)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormContainer fluentDesignFormContainer1;
        private DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl fluentDesignFormControl1;
        private DevExpress.XtraBars.FluentDesignSystem.FluentFormDefaultManager fluentFormDefaultManager1;
        private System.Windows.Forms.NotifyIcon niMain;
        private DevExpress.XtraBars.PopupMenu contextPopupMenu;
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarStaticItem versionInfoBarStatic;
        private DevExpress.XtraBars.BarButtonItem quitBarButtonItem;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraBars.SkinBarSubItem skinBarSubItem1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.SimpleLabelItem versionLabelItem;
        private DevExpress.XtraLayout.SimpleSeparator simpleSeparator1;
        private DevExpress.XtraEditors.SimpleButton testScannerSimpleButton;
        private DevExpress.XtraEditors.DropDownButton testSignaturePadSimpleButton;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraBars.BarButtonItem testWirelessSignaturePadBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem testWiredSignaturePadBarButtonItem;
        private DevExpress.XtraBars.PopupMenu sigPadTestPopupMenu;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
        private DevExpress.XtraLayout.LayoutControlItem batteryLevelLayoutControlItem;
        private DevExpress.XtraBars.Alerter.AlertControl alertControl;
        private DevExpress.Utils.SvgImageCollection svgImageCollection;
    }
}
