namespace Solrenia.Core.RDPClient.Forms
{
    partial class ScannerProfileForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cameraScannerProfileControl = new Solrenia.Core.RDPClient.Controls.CameraScannerProfileControl();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.DeleteButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.CancelProfileButton = new DevExpress.XtraEditors.SimpleButton();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.DeleteButton);
            this.buttonPanel.Controls.Add(this.OkButton);
            this.buttonPanel.Controls.Add(this.CancelProfileButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(229, 34);
            // 
            // DeleteButton
            // 
            this.DeleteButton.Location = new System.Drawing.Point(6, 6);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new System.Drawing.Size(70, 22);
            this.DeleteButton.Text = "Delete";
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(80, 6);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(70, 22);
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CancelProfileButton
            // 
            this.CancelProfileButton.Location = new System.Drawing.Point(154, 6);
            this.CancelProfileButton.Name = "CancelProfileButton";
            this.CancelProfileButton.Size = new System.Drawing.Size(70, 22);
            this.CancelProfileButton.Text = "Cancel";
            this.CancelProfileButton.Click += new System.EventHandler(this.CancelProfileButton_Click);
            // 
            // cameraScannerProfileControl
            // 
            this.cameraScannerProfileControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cameraScannerProfileControl.Name = "cameraScannerProfileControl";
            this.cameraScannerProfileControl.Size = new System.Drawing.Size(229, 513);
            // 
            // ScannerProfileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(229, 547);
            this.Controls.Add(this.cameraScannerProfileControl);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScannerProfileForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Profile";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ScannerProfileForm_FormClosed);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Solrenia.Core.RDPClient.Controls.CameraScannerProfileControl cameraScannerProfileControl;
        private System.Windows.Forms.Panel buttonPanel;
        public DevExpress.XtraEditors.SimpleButton DeleteButton;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private DevExpress.XtraEditors.SimpleButton CancelProfileButton;
    }
}
