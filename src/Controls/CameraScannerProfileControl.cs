/*
 * Edits one camera or scanner profile through a bound XPO collection that holds just that profile.
 * Assigning the profile swaps it into the collection, shows either the scanner or the camera
 * layout group depending on its setting's scanner type, and makes every binding write back on each
 * property change. A default profile gets its Default button here and the Delete button of the
 * enclosing ScannerProfileForm disabled. The autotrim check box shows or hides the tolerance and
 * minimum edge length fields by way of its own validation event.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout.Utils;
using DevExpress.Xpo;
using Solrenia.Core.RDPClient.Enums;
using Solrenia.Core.RDPClient.Forms;
using Solrenia.Core.RDPClient.XPO;
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solrenia.Core.RDPClient.Controls
{
    public partial class CameraScannerProfileControl : XtraUserControl
    {
        private CameraScannerProfile _cameraScannerProfile;
        public CameraScannerProfileControl()
        {
            this.InitializeComponent();
        }

        public CameraScannerProfile CameraScannerProfile
        {
            get
            {
                return this._cameraScannerProfile;
            }

            set
            {
                this._cameraScannerProfile = value;
                // On the first assignment the collection has no session yet, so there is nothing
                // to remove.
                if (this.ProfileCollection.Session != null && this.ProfileCollection.Count > 0)
                {
                    // The collection holds only the profile shown, which the new one replaces.
                    var list = (IList)this.ProfileCollection;
                    this.ProfileCollection.Remove(list[0]);
                }

                if (value != null)
                {
                    this.DefaultButton.Enabled = !value.IsDefault;
                    this.CheckDeleteButton();
                    // The session is set before adding, so the collection works in the same
                    // session as the profile it holds.
                    this.ProfileCollection.Session = value.Session;
                    this.ProfileCollection.Add(value);
                    // Any scanner type other than WIA is treated as a camera, so only the camera
                    // group shows.
                    if (value.CameraScannerSetting.ScannerType == ScannerTypeEnum.WiaScanner)
                    {
                        this.ScannerLayoutControlGroup.Visibility = LayoutVisibility.Always;
                        this.CameraLayoutControlGroup.Visibility = LayoutVisibility.Never;
                    }
                    else
                    {
                        this.ScannerLayoutControlGroup.Visibility = LayoutVisibility.Never;
                        this.CameraLayoutControlGroup.Visibility = LayoutVisibility.Always;
                    }

                    // set the datasourceupdate to on property change
                    foreach (Binding binding in this.BindingContext[this.ProfileCollection].Bindings)
                    {
                        binding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Walks up the parent chain to the hosting ScannerProfileForm and does nothing if there is
        /// none. It reads CameraScannerProfile, so it must run after the backing field is set.
        /// </summary>
        private void CheckDeleteButton()
        {
            var parent = this.Parent;
            while (parent != null && !(parent is ScannerProfileForm))
            {
                parent = parent.Parent;
            }

            if (parent != null)
                ((ScannerProfileForm)parent).DeleteButton.Enabled = !this.CameraScannerProfile.IsDefault;
        }

        private void AutotrimCheckEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Forcing validation raises Validating, which runs ShowHideAutoTrimOptions, so the
            // dependent fields follow the check box at once.
            this.AutotrimCheckEdit.DoValidate();
        }

        private void ShowHideAutoTrimOptions()
        {
            if ((bool)this.AutotrimCheckEdit.EditValue)
            {
                this.ToleranceLayoutControlItem.Visibility = LayoutVisibility.Always;
                this.MinimumEdgeLenLayoutControlItem.Visibility = LayoutVisibility.Always;
            }
            else
            {
                this.ToleranceLayoutControlItem.Visibility = LayoutVisibility.Never;
                this.MinimumEdgeLenLayoutControlItem.Visibility = LayoutVisibility.Never;
            }
        }

        private void AutotrimCheckEdit_Validating(object sender, CancelEventArgs e)
        {
            this.ShowHideAutoTrimOptions();
        }

        private void ImageIntentLookupEdit_EditValueChanged(object sender, EventArgs e)
        {
        }

        private void ImageIntentLookupEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // Rejects the new value when the checked items pair line with magenta or photo,
            // magenta with photo, or shaded with text. For example, checking photo while line is
            // checked cancels the change.
            var items = ((CheckedComboBoxEdit)sender).Properties.Items;
            if (items.Count > 0)
            {
                var line = items[0].CheckState == CheckState.Checked;
                var magenta = items[1].CheckState == CheckState.Checked;
                var photo = items[2].CheckState == CheckState.Checked;
                var shaded = items[3].CheckState == CheckState.Checked;
                var text = items[4].CheckState == CheckState.Checked;
                if (line && magenta)
                    e.Cancel = true;
                if (line && photo)
                    e.Cancel = true;
                if (magenta && photo)
                    e.Cancel = true;
                if (shaded && text)
                    e.Cancel = true;
            }
        }

        private void CameraScannerProfileControl_Load(object sender, EventArgs e)
        {
            // Gives the tolerance label the same text width as the edge length label, so the two
            // fields line up.
            this.ToleranceLayoutControlItem.TextSize = this.MinimumEdgeLenLayoutControlItem.TextSize;
            this.ShowHideAutoTrimOptions();
        }

        private void DefaultButton_Click(object sender, EventArgs e)
        {
            // Loads the profiles in the same session that share this profile's setting and are
            // marked default. Clearing them before setting this one leaves a single default for
            // that setting among these objects. Nothing is saved here.
            var profiles = new XPCollection(this.CameraScannerProfile.Session, typeof(CameraScannerProfile), CameraScannerProfile.Fields.IsDefault == true & CameraScannerProfile.Fields.CameraScannerSetting == this.CameraScannerProfile.CameraScannerSetting);
            foreach (var profile in profiles)
            {
                ((CameraScannerProfile)profile).IsDefault = false;
            }

            this.CameraScannerProfile.IsDefault = true;
            this.CheckDeleteButton();
            // The profile is now the default, so making it default again has no purpose.
            this.DefaultButton.Enabled = false;
        }
    }
}
