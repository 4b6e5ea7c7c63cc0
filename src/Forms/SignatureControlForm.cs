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

            // Sizes the form to the control, 661 by 314 as designed; Width and Height set the
            // outer size.
            this.Width = this.signatureCaptureControl.Size.Width;
            this.Height = this.signatureCaptureControl.Size.Height;
        }
    }
}
