// Stand-in for DevExpress.XtraEditors.Controls: editor buttons, the changing event, look-up
// columns, checked items, picture modes and the localizer's strings (English only). Reads no
// environment variables.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Glyph,
        Ellipsis,
        Combo,
        DropDown,
    }

    /// <summary>A button of a button editor (stored; the stand-in editors draw their own).</summary>
    public class EditorButton
    {
        public EditorButton()
            : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (var button in buttons)
            {
                Add(button);
            }
        }
    }

    /// <summary>Old and new value of a change about to happen; Cancel keeps the old value.</summary>
    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; set; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    /// <summary>A column of a look-up editor's list (stored).</summary>
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption)
            : this(fieldName, caption, 20, FormatType.None, string.Empty, true, HorzAlignment.Default, ColumnSortOrder.None, DefaultBoolean.Default)
        {
        }

        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString,
            bool visible, HorzAlignment alignment, ColumnSortOrder sortOrder, DefaultBoolean allowSort)
        {
            FieldName = fieldName;
            Caption = caption;
            Width = width;
            FormatType = formatType;
            FormatString = formatString;
            Visible = visible;
            Alignment = alignment;
            SortOrder = sortOrder;
            AllowSort = allowSort;
        }

        public string FieldName { get; set; }

        public string Caption { get; set; }

        public int Width { get; set; }

        public FormatType FormatType { get; set; }

        public string FormatString { get; set; }

        public bool Visible { get; set; }

        public HorzAlignment Alignment { get; set; }

        public ColumnSortOrder SortOrder { get; set; }

        public DefaultBoolean AllowSort { get; set; }
    }

    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] columns)
        {
            foreach (var column in columns)
            {
                Add(column);
            }
        }
    }

    /// <summary>An item of a checked combo box: a value, the text shown and its check state.</summary>
    public class CheckedListBoxItem
    {
        private CheckState checkState;

        public CheckedListBoxItem()
            : this(null)
        {
        }

        public CheckedListBoxItem(object value)
            : this(value, null, CheckState.Unchecked, true)
        {
        }

        public CheckedListBoxItem(object value, string description)
            : this(value, description, CheckState.Unchecked, true)
        {
        }

        public CheckedListBoxItem(object value, bool isChecked)
            : this(value, null, isChecked ? CheckState.Checked : CheckState.Unchecked, true)
        {
        }

        public CheckedListBoxItem(object value, CheckState checkState)
            : this(value, null, checkState, true)
        {
        }

        public CheckedListBoxItem(object value, string description, CheckState checkState)
            : this(value, description, checkState, true)
        {
        }

        public CheckedListBoxItem(object value, string description, CheckState checkState, bool enabled)
        {
            Value = value;
            Description = description;
            this.checkState = checkState;
            Enabled = enabled;
        }

        public object Value { get; set; }

        /// <summary>The text shown; when null the value's text is shown.</summary>
        public string Description { get; set; }

        public bool Enabled { get; set; }

        public CheckState CheckState
        {
            get => checkState;
            set
            {
                if (checkState != value)
                {
                    checkState = value;
                    Owner?.OnItemCheckChanged();
                }
            }
        }

        internal CheckedListBoxItemCollection Owner { get; set; }

        /// <summary>Sets the state without telling the editor (used while the editor syncs).</summary>
        internal void SetCheckStateSilently(CheckState value)
        {
            checkState = value;
        }

        public override string ToString()
        {
            return Description ?? (Value == null ? string.Empty : Value.ToString());
        }
    }

    public class CheckedListBoxItemCollection : Collection<CheckedListBoxItem>
    {
        private readonly RepositoryItemCheckedComboBoxEdit owner;

        public CheckedListBoxItemCollection()
        {
        }

        internal CheckedListBoxItemCollection(RepositoryItemCheckedComboBoxEdit owner)
        {
            this.owner = owner;
        }

        public new int Add(CheckedListBoxItem item)
        {
            base.Add(item);
            return Count - 1;
        }

        public int Add(object value)
        {
            return Add(new CheckedListBoxItem(value));
        }

        public int Add(object value, string description)
        {
            return Add(new CheckedListBoxItem(value, description));
        }

        public int Add(object value, bool isChecked)
        {
            return Add(new CheckedListBoxItem(value, isChecked));
        }

        public int Add(object value, CheckState checkState)
        {
            return Add(new CheckedListBoxItem(value, checkState));
        }

        public int Add(object value, string description, CheckState checkState, bool enabled)
        {
            return Add(new CheckedListBoxItem(value, description, checkState, enabled));
        }

        public void AddRange(CheckedListBoxItem[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        internal void OnItemCheckChanged()
        {
            owner?.OnItemsChanged(true);
        }

        protected override void InsertItem(int index, CheckedListBoxItem item)
        {
            item.Owner = this;
            base.InsertItem(index, item);
            owner?.OnItemsChanged(false);
        }

        protected override void SetItem(int index, CheckedListBoxItem item)
        {
            this[index].Owner = null;
            item.Owner = this;
            base.SetItem(index, item);
            owner?.OnItemsChanged(false);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            owner?.OnItemsChanged(false);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                item.Owner = null;
            }
            base.ClearItems();
            owner?.OnItemsChanged(false);
        }
    }

    /// <summary>How a picture editor keeps its EditValue (stored; the Image is kept as is).</summary>
    public enum PictureStoreMode
    {
        Default,
        Image,
        ByteArray,
    }

    /// <summary>How a picture is fitted to the editor when no zoom was set.</summary>
    public enum PictureSizeMode
    {
        Clip,
        Stretch,
        Zoom,
        StretchHorizontal,
        StretchVertical,
        Squeeze,
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor,
    }

    public enum StringId
    {
        PictureEditOpenFileFilter,
    }

    /// <summary>Gives the editors' user-visible strings (English).</summary>
    public class Localizer
    {
        private static Localizer active = new Localizer();

        public static Localizer Active
        {
            get => active;
            set => active = value ?? new Localizer();
        }

        public virtual string GetLocalizedString(StringId id)
        {
            switch (id)
            {
                case StringId.PictureEditOpenFileFilter:
                    return "All Picture Files|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff;*.ico;*.emf;*.wmf"
                        + "|Bitmap Files (*.bmp)|*.bmp"
                        + "|GIF Files (*.gif)|*.gif"
                        + "|JPEG Files (*.jpg;*.jpeg)|*.jpg;*.jpeg"
                        + "|PNG Files (*.png)|*.png"
                        + "|TIFF Files (*.tif;*.tiff)|*.tif;*.tiff"
                        + "|Icon Files (*.ico)|*.ico"
                        + "|Metafiles (*.emf;*.wmf)|*.emf;*.wmf"
                        + "|All Files (*.*)|*.*";
                default:
                    return id.ToString();
            }
        }
    }
}
