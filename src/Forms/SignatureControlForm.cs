using Solrenia.Core.RDPClient.Enums;
using System.Windows.Forms;

namespace Solrenia.Core.RDPClient.Forms
{
    public partial class SignatureControlForm : DevExpress.XtraEditors.XtraForm
    {
        public SignatureControlForm()
        {
            InitializeComponent();
        }

        public SignatureControlForm(SignaturePadTypeEnum? signaturePadType)
            : this()
        {
            // A missing pad type in the message falls back to None.
            if (signaturePadType == null)
            {
                this.signatureCaptureControl.SignaturePadType = SignaturePadTypeEnum.None;
            }
            else
            {
                this.signatureCaptureControl.SignaturePadType = (SignaturePadTypeEnum)signaturePadType;
            }

            // Sizes the form's client area to the control, 661 by 314 as designed.
            this.ClientSize = this.signatureCaptureControl.Size;
        }
    }
}
