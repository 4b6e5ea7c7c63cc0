namespace Solrenia.Core.RDPClient.Forms
{
    partial class CameraScannerForm
    {
        private System.ComponentModel.IContainer components;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SolreniaLayoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.LayoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.scannerControl = new Solrenia.Core.RDPClient.Controls.ScannerControl();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.SolreniaLayoutControl1)).BeginInit();
            this.SolreniaLayoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // SolreniaLayoutControl1
            // 
            this.SolreniaLayoutControl1.Controls.Add(this.scannerControl);
            this.SolreniaLayoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SolreniaLayoutControl1.Location = new System.Drawing.Point(0, 0);
            this.SolreniaLayoutControl1.Name = "SolreniaLayoutControl1";
            this.SolreniaLayoutControl1.Root = this.LayoutControlGroup1;
            this.SolreniaLayoutControl1.Size = new System.Drawing.Size(1138, 661);
            this.SolreniaLayoutControl1.TabIndex = 0;
            this.SolreniaLayoutControl1.Text = "SolreniaLayoutControl1";
            // 
            // LayoutControlGroup1
            // 
            this.LayoutControlGroup1.CustomizationFormText = "LayoutControlGroup1";
            this.LayoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.LayoutControlGroup1.GroupBordersVisible = false;
            this.LayoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.LayoutControlGroup1.Name = "LayoutControlGroup1";
            this.LayoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.LayoutControlGroup1.Size = new System.Drawing.Size(1138, 661);
            this.LayoutControlGroup1.TextVisible = false;
            // 
            // scannerControl
            // 
            this.scannerControl.Image = null;
            this.scannerControl.Location = new System.Drawing.Point(2, 2);
            this.scannerControl.Name = "scannerControl";
            this.scannerControl.ScannerControlMode = Solrenia.Core.RDPClient.Enums.ScannerControlModeEnum.Normal;
            this.scannerControl.ShowImageProperties = false;
            this.scannerControl.Size = new System.Drawing.Size(1134, 657);
            this.scannerControl.TabIndex = 4;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.scannerControl;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(1138, 661);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // CameraScannerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1138, 661);
            this.Controls.Add(this.SolreniaLayoutControl1);
            this.FormBorderEffect = DevExpress.XtraEditors.FormBorderEffect.Shadow;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CameraScannerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Solrenia Camera Scanner";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.SolreniaLayoutControl1)).EndInit();
            this.SolreniaLayoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            this.ResumeLayout(false);
        }

        internal DevExpress.XtraLayout.LayoutControl SolreniaLayoutControl1;
        internal DevExpress.XtraLayout.LayoutControlGroup LayoutControlGroup1;
        private Solrenia.Core.RDPClient.Controls.ScannerControl scannerControl;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
    }
}
