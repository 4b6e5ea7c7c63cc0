using DevExpress.Xpo;
using Solrenia.Core.RDPClient.XPO;
using System;
using System.ComponentModel;
using System.Drawing;

namespace Solrenia.Core.RDPClient.Forms
{
    /// <summary>
    /// Edits one camera/scanner profile in a session of its own: OK commits the changes, Cancel
    /// drops them, Delete removes the profile (CameraScannerProfileControl enables it only for a
    /// profile that is not the default).
    /// </summary>
    public partial class ScannerProfileForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// The image intents in the order CameraScannerProfileControl reads them.
        /// </summary>
        public static readonly string[] ImageIntents = { "Line", "Magenta", "Photo", "Shaded", "Text" };

        private readonly UnitOfWork _uow = new UnitOfWork();

        public ScannerProfileForm()
        {
            InitializeComponent();
        }

        public ScannerProfileForm(ref int oid, ref WIA.Item item, ref BindingList<Size> resolutions) : this()
        {
            cameraScannerProfileControl.FramesizeLookupEdit.Properties.DataSource = resolutions;
            foreach (string intent in ImageIntents)
            {
                cameraScannerProfileControl.ImageIntentLookupEdit.Properties.Items.Add(intent);
            }

            var profile = _uow.GetObjectByKey<CameraScannerProfile>(oid);
            if (profile != null)
            {
                Text = $"Profile: {profile.ProfileName}";
                cameraScannerProfileControl.CameraScannerProfile = profile;
                oid = profile.Oid;
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            _uow.CommitChanges();
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void CancelProfileButton_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            cameraScannerProfileControl.CameraScannerProfile?.Delete();
            _uow.CommitChanges();
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void ScannerProfileForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            _uow.Dispose();
        }
    }
}
