namespace Solrenia.Core.RDPClient.Forms
{
    /// <summary>
    /// The wait form that ScannerControl shows through SplashScreenManager while the camera stops.
    /// </summary>
    public partial class WaitForm : DevExpress.XtraWaitForm.WaitForm
    {
        public WaitForm()
        {
            InitializeComponent();
        }

        public override void SetCaption(string caption)
        {
            base.SetCaption(caption);
            this.progressPanel.Caption = caption;
        }

        public override void SetDescription(string description)
        {
            base.SetDescription(description);
            this.progressPanel.Description = description;
        }
    }
}
