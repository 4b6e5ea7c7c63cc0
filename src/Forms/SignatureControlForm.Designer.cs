namespace Solrenia.Core.RDPClient.Forms
{
    partial class SignatureControlForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.signatureCaptureControl = new Solrenia.Core.RDPClient.Controls.SignatureCaptureControl();
            this.SuspendLayout();
            // 
            // signatureCaptureControl
            // 
            this.signatureCaptureControl.AutoCaptureEnabled = true;
            this.signatureCaptureControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signatureCaptureControl.FinishScreenText = "Please Sign Below";
            this.signatureCaptureControl.LineSpacing = 0;
            this.signatureCaptureControl.Location = new System.Drawing.Point(0, 0);
            this.signatureCaptureControl.Name = "signatureCaptureControl";
            this.signatureCaptureControl.ShowHeader = false;
            this.signatureCaptureControl.ShowSignatureName = false;
            this.signatureCaptureControl.Signature = null;
            this.signatureCaptureControl.SignatureBoxImage = null;
            this.signatureCaptureControl.SignatureBoxImageLocation = new System.Drawing.Point(15, 45);
            this.signatureCaptureControl.SignaturePadType = Solrenia.Core.RDPClient.Enums.SignaturePadTypeEnum.None;
            this.signatureCaptureControl.SignatureText = null;
            this.signatureCaptureControl.Size = new System.Drawing.Size(661, 314);
            this.signatureCaptureControl.SplashLogo = Solrenia.Core.RDPClient.Properties.Resources.SignatureImage;
            this.signatureCaptureControl.TabIndex = 0;
            this.signatureCaptureControl.TextFont = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            // 
            // SignatureControlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(661, 314);
            this.Controls.Add(this.signatureCaptureControl);
            this.Name = "SignatureControlForm";
            this.Text = "Signature";
            this.ResumeLayout(false);
        }

        public Solrenia.Core.RDPClient.Controls.SignatureCaptureControl signatureCaptureControl;
    }
}
