// Stand-in for DevExpress XtraEditors look-up editors: LookUpEdit over a drop-down ComboBox listing
// the rows of Properties.DataSource, and CheckedComboBoxEdit, a text box with a drop-down list of
// check boxes whose EditValue is the checked values separated by commas. Reads no environment
// variables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A drop-down list of the rows of Properties.DataSource. Each row is shown by its
    /// DisplayMember (else the first column's field, else its text). EditValue is the row's
    /// ValueMember, or the row itself when no ValueMember is set. With no matching row the
    /// editor shows Properties.NullText.
    /// </summary>
    public class LookUpEdit : BaseEdit
    {
        private readonly ComboBox comboBox;
        private readonly List<object> rows = new List<object>();
        private object boundSource;
        private IBindingList boundList;
        private string boundDisplayMember;
        private string boundValueMember;
        private bool reloading;

        public LookUpEdit()
        {
            comboBox = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                DrawMode = DrawMode.OwnerDrawFixed,
            };
            HostControl(comboBox);
            comboBox.DrawItem += ComboBoxDrawItem;
            comboBox.SelectedIndexChanged += ComboBoxSelectedIndexChanged;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;

        /// <summary>The text shown for the current value.</summary>
        public override string Text
        {
            get => comboBox == null ? base.Text : GetDisplayText(EditValue);
            set => base.Text = value;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemLookUpEdit();
        }

        protected override void OnPropertiesChanged()
        {
            var p = Properties;
            if (!ReferenceEquals(p.DataSource, boundSource) || p.DisplayMember != boundDisplayMember || p.ValueMember != boundValueMember)
            {
                if (boundList != null)
                {
                    boundList.ListChanged -= BoundListChanged;
                }
                boundSource = p.DataSource;
                boundDisplayMember = p.DisplayMember;
                boundValueMember = p.ValueMember;
                boundList = ResolveList(boundSource) as IBindingList;
                if (boundList != null)
                {
                    boundList.ListChanged += BoundListChanged;
                }
                ReloadRows();
            }
            comboBox.Invalidate();
        }

        protected override void UpdateDisplay()
        {
            var index = IndexOfValue(EditValue);
            if (comboBox.SelectedIndex != index)
            {
                comboBox.SelectedIndex = index;
            }
            comboBox.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && boundList != null)
            {
                boundList.ListChanged -= BoundListChanged;
                boundList = null;
            }
            base.Dispose(disposing);
        }

        private static IList ResolveList(object source)
        {
            if (source is IListSource listSource)
            {
                return listSource.GetList();
            }
            return source as IList;
        }

        private void ReloadRows()
        {
            rows.Clear();
            var list = ResolveList(boundSource);
            if (list != null)
            {
                foreach (var row in list)
                {
                    rows.Add(row);
                }
            }
            else if (boundSource is IEnumerable enumerable && !(boundSource is string))
            {
                foreach (var row in enumerable)
                {
                    rows.Add(row);
                }
            }
            // Replacing the items makes the combo box raise SelectedIndexChanged; that is not a
            // user change.
            reloading = true;
            try
            {
                comboBox.BeginUpdate();
                comboBox.Items.Clear();
                foreach (var row in rows)
                {
                    comboBox.Items.Add(new RowItem(this, row));
                }
                comboBox.EndUpdate();
            }
            finally
            {
                reloading = false;
            }
            RefreshDisplay();
        }

        private void BoundListChanged(object sender, ListChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ReloadRows));
            }
            else
            {
                ReloadRows();
            }
        }

        private int IndexOfValue(object value)
        {
            if (IsNull(value))
            {
                return -1;
            }
            for (var i = 0; i < rows.Count; i++)
            {
                if (Equals(GetRowValue(rows[i]), value))
                {
                    return i;
                }
            }
            return -1;
        }

        private object GetRowValue(object row)
        {
            return string.IsNullOrEmpty(Properties.ValueMember) ? row : GetMember(row, Properties.ValueMember);
        }

        private static object GetMember(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member))
            {
                return null;
            }
            var descriptor = TypeDescriptor.GetProperties(row).Find(member, true);
            return descriptor?.GetValue(row);
        }

        private string GetRowText(object row)
        {
            if (row == null)
            {
                return string.Empty;
            }
            var members = new List<string> { Properties.DisplayMember };
            members.AddRange(Properties.Columns.Where(c => c.Visible).Select(c => c.FieldName));
            members.Add(Properties.ValueMember);
            foreach (var member in members.Where(m => !string.IsNullOrEmpty(m)))
            {
                var descriptor = TypeDescriptor.GetProperties(row).Find(member, true);
                if (descriptor != null)
                {
                    return Convert.ToString(descriptor.GetValue(row)) ?? string.Empty;
                }
            }
            return row.ToString();
        }

        private string GetDisplayText(object value)
        {
            var index = IndexOfValue(value);
            return index >= 0 ? GetRowText(rows[index]) : Properties.NullText;
        }

        private void ComboBoxDrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            string text;
            var color = e.ForeColor;
            if (e.Index >= 0 && e.Index < rows.Count)
            {
                text = GetRowText(rows[e.Index]);
            }
            else
            {
                text = Properties.NullText;
                color = SystemColors.GrayText;
            }
            TextRenderer.DrawText(e.Graphics, text, e.Font, e.Bounds, color,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis);
            e.DrawFocusRectangle();
        }

        private void ComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsDisplayUpdating || reloading)
            {
                return;
            }
            var index = comboBox.SelectedIndex;
            if (Properties.ReadOnly || index < 0 || index >= rows.Count)
            {
                RefreshDisplay();
                return;
            }
            ChangeEditValue(GetRowValue(rows[index]), true);
        }

        /// <summary>A combo box item; its text is the row's display text.</summary>
        private sealed class RowItem
        {
            private readonly LookUpEdit owner;

            public RowItem(LookUpEdit owner, object row)
            {
                this.owner = owner;
                Row = row;
            }

            public object Row { get; }

            public override string ToString()
            {
                return owner.GetRowText(Row);
            }
        }
    }

    /// <summary>
    /// A text box with a drop-down list of check boxes (Properties.Items). EditValue is the
    /// checked values joined by Properties.SeparatorChar and a space; setting it checks the
    /// items whose values it names. Checking an item raises EditValueChanging and is undone when
    /// cancelled.
    /// </summary>
    public class CheckedComboBoxEdit : BaseEdit
    {
        private readonly TextBox textBox;
        private readonly DropDownArrowButton dropButton;
        private bool syncingItems;
        private CheckedListBox popupList;

        public CheckedComboBoxEdit()
        {
            textBox = new TextBox { ReadOnly = true, BackColor = SystemColors.Window, Cursor = Cursors.Default };
            HostControl(textBox);
            dropButton = new DropDownArrowButton { Dock = DockStyle.Right, Width = 18, TabStop = false };
            Controls.Add(dropButton);
            dropButton.Click += (s, e) => ShowPopup();
            textBox.MouseUp += (s, e) => ShowPopup();
            textBox.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down))
                {
                    ShowPopup();
                    e.Handled = true;
                }
            };
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;

        /// <summary>The checked items' texts.</summary>
        public override string Text
        {
            get => textBox == null ? base.Text : textBox.Text;
            set => base.Text = value;
        }

        /// <summary>Opens the list of check boxes under the editor.</summary>
        public void ShowPopup()
        {
            if (!Enabled || Properties.Items.Count == 0)
            {
                return;
            }
            var list = new CheckedListBox
            {
                CheckOnClick = true,
                IntegralHeight = false,
                BorderStyle = BorderStyle.FixedSingle,
                Font = Font,
            };
            foreach (var item in Properties.Items)
            {
                list.Items.Add(item, item.CheckState);
            }
            list.Size = new Size(Math.Max(Width, 120), Math.Min(Properties.Items.Count, 12) * list.ItemHeight + 6);
            list.ItemCheck += ListItemCheck;
            popupList = list;
            var popup = EditorPopup.Show(this, list);
            popup.Closed += (s, e) => popupList = null;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemCheckedComboBoxEdit();
        }

        protected override void OnPropertiesChanged()
        {
            dropButton.Enabled = !Properties.ReadOnly;
            if (string.IsNullOrEmpty(EditValue as string) && Properties.Items.Any(i => i.CheckState == CheckState.Checked))
            {
                // Items added checked while loading give the value.
                OnItemsChanged(true);
            }
        }

        protected override object ConvertEditValue(object value)
        {
            return value == null || value is string ? value : Convert.ToString(value);
        }

        /// <summary>Checks the items that EditValue names and shows their texts.</summary>
        protected override void UpdateDisplay()
        {
            var items = Properties.Items;
            var value = EditValue as string;
            if (items.Count > 0)
            {
                var names = SplitValue(value);
                syncingItems = true;
                try
                {
                    foreach (var item in items)
                    {
                        var isChecked = names.Contains(Convert.ToString(item.Value)?.Trim() ?? string.Empty);
                        item.SetCheckStateSilently(isChecked ? CheckState.Checked : CheckState.Unchecked);
                    }
                }
                finally
                {
                    syncingItems = false;
                }
            }
            var text = items.Count > 0
                ? string.Join(Properties.SeparatorChar + " ", items.Where(i => i.CheckState == CheckState.Checked).Select(i => i.ToString()))
                : value ?? string.Empty;
            if (textBox.Text != text)
            {
                textBox.Text = text;
            }
        }

        /// <summary>
        /// Called when items were added or removed (the value checks the new items; with no value
        /// the items' own check states make the value), or an item's check state was set in code
        /// (the value follows).
        /// </summary>
        internal void OnItemsChanged(bool checkStateChanged)
        {
            if (syncingItems)
            {
                return;
            }
            if (checkStateChanged || string.IsNullOrEmpty(EditValue as string))
            {
                ChangeEditValue(BuildValue(), false);
            }
            else
            {
                RefreshDisplay();
            }
        }

        private HashSet<string> SplitValue(string value)
        {
            var names = new HashSet<string>();
            if (!string.IsNullOrEmpty(value))
            {
                foreach (var part in value.Split(Properties.SeparatorChar))
                {
                    var name = part.Trim();
                    if (name.Length > 0)
                    {
                        names.Add(name);
                    }
                }
            }
            return names;
        }

        private string BuildValue()
        {
            return string.Join(Properties.SeparatorChar + " ",
                Properties.Items.Where(i => i.CheckState == CheckState.Checked).Select(i => Convert.ToString(i.Value)));
        }

        private void ListItemCheck(object sender, ItemCheckEventArgs e)
        {
            var items = Properties.Items;
            if (e.Index < 0 || e.Index >= items.Count)
            {
                return;
            }
            var item = items[e.Index];
            if (Properties.ReadOnly || !item.Enabled)
            {
                e.NewValue = e.CurrentValue;
                return;
            }
            var old = item.CheckState;
            item.SetCheckStateSilently(e.NewValue);
            if (!ChangeEditValue(BuildValue(), true))
            {
                // Cancelled: RefreshDisplay has put the item states back from the old value.
                item.SetCheckStateSilently(old);
                e.NewValue = e.CurrentValue;
            }
        }
    }
}
