// Stand-in for DevExpress XtraEditors repository items: the "Properties" object of each editor.
// Each setting is stored, and a change tells the owning editor, which applies it to the Windows
// Forms control it hosts. Reads no environment variables.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor; the editor is told of every change.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private int initCount;
        private bool readOnly;
        private bool autoHeight = true;

        public RepositoryItem()
        {
            Appearance = new AppearanceObject();
        }

        public string Name { get; set; } = string.Empty;

        public AppearanceObject Appearance { get; }

        public bool AutoHeight
        {
            get => autoHeight;
            set => Set(ref autoHeight, value);
        }

        public bool ReadOnly
        {
            get => readOnly;
            set => Set(ref readOnly, value);
        }

        /// <summary>The editor these settings belong to; null for a stand-alone item.</summary>
        [Browsable(false)]
        public BaseEdit OwnerEdit { get; private set; }

        /// <summary>True between BeginInit and EndInit.</summary>
        [Browsable(false)]
        public bool IsLoading => initCount > 0;

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0 && --initCount == 0)
            {
                OnPropertiesChanged();
            }
        }

        internal void SetOwner(BaseEdit owner)
        {
            OwnerEdit = owner;
        }

        /// <summary>Stores a setting and tells the editor when it changed.</summary>
        protected void Set<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            OnPropertiesChanged();
        }

        protected internal void OnPropertiesChanged()
        {
            if (!IsLoading)
            {
                OwnerEdit?.OnRepositoryItemChanged();
            }
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private string nullText = string.Empty;

        public RepositoryItemTextEdit()
        {
            MaskSettings = new MaskSettings();
        }

        public MaskSettings MaskSettings { get; }

        /// <summary>Text shown while the value is null (look-up editors).</summary>
        public string NullText
        {
            get => nullText;
            set => Set(ref nullText, value ?? string.Empty);
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles textEditStyle = TextEditStyles.Standard;

        public RepositoryItemButtonEdit()
        {
            Buttons = new EditorButtonCollection();
        }

        public EditorButtonCollection Buttons { get; }

        public TextEditStyles TextEditStyle
        {
            get => textEditStyle;
            set => Set(ref textEditStyle, value);
        }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public bool PopupSizeable { get; set; } = true;
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemDateEdit()
        {
            CalendarTimeProperties = new RepositoryItemTimeEdit();
        }

        public RepositoryItemTimeEdit CalendarTimeProperties { get; }

        /// <summary>The date format shown: the "mask" in MaskSettings, else the short date.</summary>
        internal string DisplayFormat => MaskSettings.Get("mask") as string ?? "d";
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal minValue;
        private decimal maxValue;

        /// <summary>The lowest value; when MinValue and MaxValue are both 0 there is no limit.</summary>
        public decimal MinValue
        {
            get => minValue;
            set => Set(ref minValue, value);
        }

        public decimal MaxValue
        {
            get => maxValue;
            set => Set(ref maxValue, value);
        }

    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string caption = string.Empty;

        public string Caption
        {
            get => caption;
            set => Set(ref caption, value ?? string.Empty);
        }
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        private char separatorChar = ',';

        public RepositoryItemCheckedComboBoxEdit()
        {
            Items = new CheckedListBoxItemCollection(this);
        }

        public CheckedListBoxItemCollection Items { get; }

        /// <summary>Separates the checked values in EditValue (followed by a space).</summary>
        public char SeparatorChar
        {
            get => separatorChar;
            set => Set(ref separatorChar, value);
        }

        internal void OnItemsChanged(bool checkStateChanged)
        {
            if (!IsLoading)
            {
                (OwnerEdit as CheckedComboBoxEdit)?.OnItemsChanged(checkStateChanged);
            }
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemPopupBase
    {
        private object dataSource;
        private string displayMember = string.Empty;
        private string valueMember = string.Empty;

        public RepositoryItemLookUpEdit()
        {
            Columns = new LookUpColumnInfoCollection();
        }

        /// <summary>An IList (or IListSource) of rows; an IBindingList is followed as it changes.</summary>
        public object DataSource
        {
            get => dataSource;
            set => Set(ref dataSource, value);
        }

        /// <summary>The row property shown in the editor.</summary>
        public string DisplayMember
        {
            get => displayMember;
            set => Set(ref displayMember, value ?? string.Empty);
        }

        /// <summary>The row property that is the EditValue; when empty the row itself is.</summary>
        public string ValueMember
        {
            get => valueMember;
            set => Set(ref valueMember, value ?? string.Empty);
        }

        public LookUpColumnInfoCollection Columns { get; }
    }

    public class RepositoryItemTrackBar : RepositoryItem
    {
        private int minimum;
        private int maximum = 10;
        private int smallChange = 1;
        private int largeChange = 5;
        private TickStyle tickStyle = TickStyle.BottomRight;

        public int Minimum
        {
            get => minimum;
            set => Set(ref minimum, value);
        }

        public int Maximum
        {
            get => maximum;
            set => Set(ref maximum, value);
        }

        public int SmallChange
        {
            get => smallChange;
            set => Set(ref smallChange, value);
        }

        public int LargeChange
        {
            get => largeChange;
            set => Set(ref largeChange, value);
        }

        public TickStyle TickStyle
        {
            get => tickStyle;
            set => Set(ref tickStyle, value);
        }
    }

    public class RepositoryItemZoomTrackBar : RepositoryItemTrackBar
    {
        public RepositoryItemZoomTrackBar()
        {
            TickStyle = TickStyle.None;
        }

        /// <summary>The value at the middle of the bar (stored).</summary>
        public int Middle { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        /// <summary>The amount of one step (stored).</summary>
        public int Step { get; set; } = 10;
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private double zoomPercent = 100;
        private bool showScrollBars = true;
        private PictureSizeMode sizeMode = PictureSizeMode.Clip;

        /// <summary>The zoom of the picture (at least 1); once set it decides the scale (except in Squeeze mode).</summary>
        public double ZoomPercent
        {
            get => zoomPercent;
            set
            {
                if (double.IsNaN(value))
                {
                    return;
                }
                value = Math.Max(1, value);
                var first = !ZoomPercentSet;
                ZoomPercentSet = true;
                if (first && zoomPercent == value)
                {
                    OnPropertiesChanged();
                }
                else
                {
                    Set(ref zoomPercent, value);
                }
            }
        }

        internal bool ZoomPercentSet { get; private set; }

        /// <summary>Whether scroll bars show when the picture is bigger than the editor.</summary>
        public bool ShowScrollBars
        {
            get => showScrollBars;
            set => Set(ref showScrollBars, value);
        }

        /// <summary>Whether dragging with the left button scrolls the picture (when not ReadOnly).</summary>
        public bool AllowScrollViaMouseDrag { get; set; }

        public PictureSizeMode SizeMode
        {
            get => sizeMode;
            set => Set(ref sizeMode, value);
        }

        public bool ShowMenu { get; set; } = true;

        public DefaultBoolean ShowZoomSubMenu { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean AllowZoom { get; set; } = DefaultBoolean.Default;

        public PictureStoreMode PictureStoreMode { get; set; } = PictureStoreMode.Default;
    }
}

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>Named mask settings of a text editor, kept as given.</summary>
    public class MaskSettings
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public void Set(string name, object value)
        {
            values[name] = value;
        }

        public object Get(string name)
        {
            return values.TryGetValue(name, out var value) ? value : null;
        }
    }
}
