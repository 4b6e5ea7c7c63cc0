namespace Solrenia.Core.RDPClient.Controls
{
      public partial class CameraScannerProfileControl : global::DevExpress.XtraEditors.XtraUserControl
    {
        private global::Solrenia.Core.RDPClient.XPO.CameraScannerProfile _cameraScannerProfile;
        public CameraScannerProfileControl()
        {
            this.InitializeComponent();
        }

        public global::Solrenia.Core.RDPClient.XPO.CameraScannerProfile CameraScannerProfile
        {
            get
            {
                return this._cameraScannerProfile;
            }

            set
            {
                this._cameraScannerProfile = value;
                if (this.ProfileCollection.Session != null && this.ProfileCollection.Count > 0)
                {
                    // The collection holds only the profile shown, which the new one replaces.
                    var list = (global::System.Collections.IList)this.ProfileCollection;
                    this.ProfileCollection.Remove(list[0]);
                }

                if (value != null)
                {
                    // A profile that is already the default cannot be made default again.
                    this.DefaultButton.Enabled = !value.IsDefault;
                    this.CheckDeleteButton();
                    // The collection takes the profile's session before the add, so the bound
                    // editors work on that session's object.
                    this.ProfileCollection.Session = value.Session;
                    // All designer bindings point at ProfileCollection, so adding the profile is
                    // what fills the editors.
                    this.ProfileCollection.Add(value);
                    // Only the scanner type shows the scanner group; every other type shows the
                    // camera group.
                    if (value.CameraScannerSetting.ScannerType == global::Solrenia.Core.RDPClient.Enums.ScannerTypeEnum.WiaScanner)
                    {
                        this.ScannerLayoutControlGroup.Visibility = global::DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                        this.CameraLayoutControlGroup.Visibility = global::DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    }
                    else
                    {
                        this.ScannerLayoutControlGroup.Visibility = global::DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                        this.CameraLayoutControlGroup.Visibility = global::DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    }

                    // set the datasourceupdate to on property change
                    foreach (global::System.Windows.Forms.Binding binding in this.BindingContext[this.ProfileCollection].Bindings)
                    {
                        binding.DataSourceUpdateMode = global::System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Walks up the parent chain to the hosting ScannerProfileForm. The default profile cannot
        /// be deleted. If no such form is found, nothing changes. CameraScannerProfile must already
        /// be set.
        /// </summary>
        private void CheckDeleteButton()
        {
            var parent = this.Parent;
            while (parent != null && !(parent is global::Solrenia.Core.RDPClient.Forms.ScannerProfileForm))
            {
                parent = parent.Parent;
            }

            if (parent != null)
                ((global::Solrenia.Core.RDPClient.Forms.ScannerProfileForm)parent).DeleteButton.Enabled = !this.CameraScannerProfile.IsDefault;
        }

        /// <summary>
        /// DoValidate raises Validating right away, so the trim options show or hide on the click
        /// rather than when focus leaves the check box.
        /// </summary>
        private void AutotrimCheckEdit_EditValueChanged(object sender, global::System.EventArgs e)
        {
            this.AutotrimCheckEdit.DoValidate();
        }

        /// <summary>
        /// Tolerance and minimum edge length show only while auto trim is checked. EditValue is
        /// cast straight to bool.
        /// </summary>
        private void ShowHideAutoTrimOptions()
        {
            if ((bool)this.AutotrimCheckEdit.EditValue)
            {
                this.ToleranceLayoutControlItem.Visibility = global::DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                this.MinimumEdgeLenLayoutControlItem.Visibility = global::DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                this.ToleranceLayoutControlItem.Visibility = global::DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                this.MinimumEdgeLenLayoutControlItem.Visibility = global::DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
        }

        private void AutotrimCheckEdit_Validating(object sender, global::System.ComponentModel.CancelEventArgs e)
        {
            this.ShowHideAutoTrimOptions();
        }

        private void ImageIntentLookupEdit_EditValueChanged(object sender, global::System.EventArgs e)
        {
        }

        /// <summary>
        /// Rejects a check change that would leave conflicting intents checked. Line, magenta and
        /// photo exclude one another, and shaded excludes text. The items are read by position, 0
        /// to 4, so the item order must match these names.
        /// </summary>
        private void ImageIntentLookupEdit_EditValueChanging(object sender, global::DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            if (((global::DevExpress.XtraEditors.CheckedComboBoxEdit)sender).Properties.Items.Count > 0)
            {
                var line = ((global::DevExpress.XtraEditors.CheckedComboBoxEdit)sender).Properties.Items[0].CheckState == global::System.Windows.Forms.CheckState.Checked;
                var magenta = ((global::DevExpress.XtraEditors.CheckedComboBoxEdit)sender).Properties.Items[1].CheckState == global::System.Windows.Forms.CheckState.Checked;
                var photo = ((global::DevExpress.XtraEditors.CheckedComboBoxEdit)sender).Properties.Items[2].CheckState == global::System.Windows.Forms.CheckState.Checked;
                var shaded = ((global::DevExpress.XtraEditors.CheckedComboBoxEdit)sender).Properties.Items[3].CheckState == global::System.Windows.Forms.CheckState.Checked;
                var text = ((global::DevExpress.XtraEditors.CheckedComboBoxEdit)sender).Properties.Items[4].CheckState == global::System.Windows.Forms.CheckState.Checked;
                if ((line == true) && (magenta == true))
                    e.Cancel = true;
                if ((line == true) && (photo == true))
                    e.Cancel = true;
                if ((magenta == true) && (photo == true))
                    e.Cancel = true;
                if ((shaded == true) && (text == true))
                    e.Cancel = true;
            }
        }

        private void CameraScannerProfileControl_Load(object sender, global::System.EventArgs e)
        {
            // Gives both custom-size captions the same width so their editors line up.
            this.ToleranceLayoutControlItem.TextSize = this.MinimumEdgeLenLayoutControlItem.TextSize;
            this.ShowHideAutoTrimOptions();
        }

        private void DefaultButton_Click(object sender, global::System.EventArgs e)
        {
            // Clears every other default profile of the same setting, which keeps at most one
            // default per device setting. The changes stay in the session; nothing is saved here.
            var profiles = new global::DevExpress.Xpo.XPCollection(this.CameraScannerProfile.Session, typeof(global::Solrenia.Core.RDPClient.XPO.CameraScannerProfile), global::Solrenia.Core.RDPClient.XPO.CameraScannerProfile.Fields.IsDefault == true & global::Solrenia.Core.RDPClient.XPO.CameraScannerProfile.Fields.CameraScannerSetting == this.CameraScannerProfile.CameraScannerSetting);
            foreach (var profile in profiles)
            {
                ((global::Solrenia.Core.RDPClient.XPO.CameraScannerProfile)profile).IsDefault = false;
            }

            this.CameraScannerProfile.IsDefault = true;
            // The form's delete button follows the new default state.
            this.CheckDeleteButton();
            this.DefaultButton.Enabled = false;
        }
    }
}
