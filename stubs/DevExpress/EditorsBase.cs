// Stand-in for DevExpress XtraEditors: the editor base (a bindable EditValue with
// EditValueChanging and EditValueChanged, Properties, DoValidate, StyleController, MenuManager)
// and the text, date, spin and check editors, each showing its value in a plain Windows Forms
// control that it hosts. Reads no environment variables.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Base of the editors. EditValue is bindable (EditValueChanged is its change event). A change
    /// made by the user raises EditValueChanging first, and a cancelled change is undone; every
    /// change, by the user or by code, raises EditValueChanged.
    /// </summary>
    [DefaultBindingProperty("EditValue")]
    [DefaultEvent("EditValueChanged")]
    public abstract class BaseEdit : Control, ISupportInitialize
    {
        private readonly RepositoryItem properties;
        private object editValue;
        private object oldEditValue;
        private int initCount;
        private int displayUpdating;

        protected BaseEdit()
        {
            properties = CreateRepositoryItem();
            properties.SetOwner(this);
        }

        /// <summary>Raised after EditValue changed, by the user or by code.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>Raised before the user changes EditValue; Cancel keeps the old value.</summary>
        public event ChangingEventHandler EditValueChanging;

        [Bindable(true)]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.All)]
        public object EditValue
        {
            get => editValue;
            set => ChangeEditValue(value, false);
        }

        /// <summary>The value EditValue had before its last change.</summary>
        [Browsable(false)]
        public object OldEditValue => oldEditValue;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItem Properties => properties;

        [DefaultValue(null)]
        public IStyleController StyleController { get; set; }

        [DefaultValue(null)]
        public IDXMenuManager MenuManager { get; set; }

        /// <summary>True between BeginInit and EndInit of the editor or of its Properties.</summary>
        protected bool IsInitializing => initCount > 0 || properties.IsLoading;

        /// <summary>True while the editor writes its value into the hosted control.</summary>
        protected bool IsDisplayUpdating => displayUpdating > 0;

        protected override Size DefaultSize => new Size(100, 20);

        /// <summary>Raises Validating now (and Validated when not cancelled).</summary>
        public bool DoValidate()
        {
            var e = new CancelEventArgs();
            OnValidating(e);
            if (e.Cancel)
            {
                return false;
            }
            OnValidated(EventArgs.Empty);
            return true;
        }

        public virtual BaseEditViewInfo GetViewInfo()
        {
            return new BaseEditViewInfo(ClientRectangle);
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0 && --initCount == 0)
            {
                OnRepositoryItemChanged();
            }
        }

        internal void OnRepositoryItemChanged()
        {
            if (IsInitializing)
            {
                return;
            }
            var appearance = properties.Appearance;
            if (appearance.Options.UseFont && appearance.Font != null)
            {
                Font = appearance.Font;
            }
            if (appearance.Options.UseForeColor)
            {
                ForeColor = appearance.ForeColor;
            }
            if (appearance.Options.UseBackColor)
            {
                BackColor = appearance.BackColor;
            }
            OnPropertiesChanged();
            // The value may need converting again now that the settings are complete.
            ChangeEditValue(editValue, false);
        }

        protected abstract RepositoryItem CreateRepositoryItem();

        /// <summary>Applies the Properties to the hosted control.</summary>
        protected virtual void OnPropertiesChanged()
        {
        }

        /// <summary>Turns a value given to EditValue into the editor's own type.</summary>
        protected virtual object ConvertEditValue(object value)
        {
            return value;
        }

        /// <summary>Shows EditValue in the hosted control.</summary>
        protected abstract void UpdateDisplay();

        protected void RefreshDisplay()
        {
            displayUpdating++;
            try
            {
                UpdateDisplay();
            }
            finally
            {
                displayUpdating--;
            }
        }

        /// <summary>
        /// Sets the value. A change by the user raises EditValueChanging first and returns false
        /// when it was cancelled (the old value is shown again).
        /// </summary>
        protected bool ChangeEditValue(object value, bool byUser)
        {
            var newValue = ConvertEditValue(value);
            if (Equals(newValue, editValue))
            {
                RefreshDisplay();
                return true;
            }
            if (byUser)
            {
                var args = new ChangingEventArgs(editValue, newValue);
                OnEditValueChanging(args);
                if (args.Cancel)
                {
                    RefreshDisplay();
                    return false;
                }
                newValue = ConvertEditValue(args.NewValue);
            }
            oldEditValue = editValue;
            editValue = newValue;
            RefreshDisplay();
            OnEditValueChanged(EventArgs.Empty);
            return true;
        }

        protected virtual void OnEditValueChanging(ChangingEventArgs e)
        {
            EditValueChanging?.Invoke(this, e);
        }

        protected virtual void OnEditValueChanged(EventArgs e)
        {
            EditValueChanged?.Invoke(this, e);
        }

        /// <summary>Docks a Windows Forms control in the editor and passes its input events on.</summary>
        protected void HostControl(Control inner)
        {
            SetStyle(ControlStyles.Selectable, false);
            inner.Dock = DockStyle.Fill;
            inner.Click += (s, e) => OnClick(e);
            inner.DoubleClick += (s, e) => OnDoubleClick(e);
            inner.KeyDown += (s, e) => OnKeyDown(e);
            inner.KeyUp += (s, e) => OnKeyUp(e);
            inner.KeyPress += (s, e) => OnKeyPress(e);
            Controls.Add(inner);
            HostedControl = inner;
        }

        /// <summary>The Windows Forms control that shows the value.</summary>
        [Browsable(false)]
        protected Control HostedControl { get; private set; }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (HostedControl != null && HostedControl.CanFocus)
            {
                HostedControl.Focus();
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            OnRepositoryItemChanged();
        }

        protected static bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }
    }

    /// <summary>A text box editor; EditValue is the text typed (any value given is shown as text).</summary>
    public class TextEdit : BaseEdit
    {
        private readonly TextBox textBox;

        public TextEdit()
        {
            textBox = new TextBox();
            HostControl(textBox);
            textBox.TextChanged += TextBoxTextChanged;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

        /// <summary>The text shown; setting it sets EditValue.</summary>
        public override string Text
        {
            get => textBox == null ? base.Text : textBox.Text;
            set
            {
                if (textBox == null)
                {
                    base.Text = value;
                }
                else
                {
                    EditValue = value;
                }
            }
        }

        protected TextBox InnerTextBox => textBox;

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemTextEdit();
        }

        protected override void OnPropertiesChanged()
        {
            textBox.ReadOnly = Properties.ReadOnly;
        }

        /// <summary>The text that shows a value.</summary>
        protected virtual string FormatEditValue(object value)
        {
            return IsNull(value) ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        protected override void UpdateDisplay()
        {
            var text = FormatEditValue(EditValue);
            if (textBox.Text != text)
            {
                textBox.Text = text;
            }
        }

        /// <summary>Called when the user changed the text; TextEdit takes it as the value at once.</summary>
        protected virtual void OnTextEdited()
        {
            var caret = textBox.SelectionStart;
            if (!ChangeEditValue(textBox.Text, true))
            {
                textBox.SelectionStart = Math.Min(Math.Max(caret - 1, 0), textBox.TextLength);
            }
        }

        private void TextBoxTextChanged(object sender, EventArgs e)
        {
            if (!IsDisplayUpdating)
            {
                OnTextEdited();
            }
        }
    }

    /// <summary>
    /// A date editor: EditValue is a DateTime or null, shown as text. Typed text is taken when
    /// Enter is pressed or the editor is left; the arrow button opens a calendar.
    /// </summary>
    public class DateEdit : TextEdit
    {
        private readonly DropDownArrowButton dropButton;

        public DateEdit()
        {
            dropButton = new DropDownArrowButton { Dock = DockStyle.Right, Width = 18, TabStop = false };
            Controls.Add(dropButton);
            dropButton.Click += (s, e) => ShowPopup();
            InnerTextBox.Leave += (s, e) => CommitText();
            InnerTextBox.KeyDown += InnerTextBoxKeyDown;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;

        /// <summary>Opens the calendar under the editor.</summary>
        public void ShowPopup()
        {
            if (Properties.ReadOnly || !Enabled)
            {
                return;
            }
            var calendar = new MonthCalendar { MaxSelectionCount = 1 };
            if (EditValue is DateTime date && date >= calendar.MinDate && date <= calendar.MaxDate)
            {
                calendar.SetDate(date);
            }
            var popup = EditorPopup.Show(this, calendar);
            calendar.DateSelected += (s, e) =>
            {
                popup.Close();
                ChangeEditValue(e.Start.Date, true);
            };
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemDateEdit();
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            dropButton.Enabled = !Properties.ReadOnly;
        }

        protected override object ConvertEditValue(object value)
        {
            if (IsNull(value))
            {
                return null;
            }
            if (value is DateTime)
            {
                return value;
            }
            if (value is string text)
            {
                return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var parsed) ? (object)parsed : null;
            }
            return Convert.ToDateTime(value, CultureInfo.CurrentCulture);
        }

        protected override string FormatEditValue(object value)
        {
            return value is DateTime date ? date.ToString(Properties.DisplayFormat, CultureInfo.CurrentCulture) : string.Empty;
        }

        /// <summary>Typed text waits for Enter or leaving the editor.</summary>
        protected override void OnTextEdited()
        {
        }

        /// <summary>Takes the typed text as the date; text that is not a date is replaced by the old value.</summary>
        private void CommitText()
        {
            if (Properties.ReadOnly)
            {
                return;
            }
            var text = InnerTextBox.Text.Trim();
            if (text.Length == 0)
            {
                ChangeEditValue(null, true);
            }
            else if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var parsed))
            {
                ChangeEditValue(parsed, true);
            }
            else
            {
                RefreshDisplay();
            }
        }

        private void InnerTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                CommitText();
            }
            else if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down))
            {
                ShowPopup();
                e.Handled = true;
            }
        }
    }

    /// <summary>A numeric up-down editor; EditValue is a decimal.</summary>
    public class SpinEdit : BaseEdit
    {
        private const decimal NoLimit = 1000000000000m;
        private readonly NumericUpDown upDown;

        public SpinEdit()
        {
            upDown = new NumericUpDown { Minimum = -NoLimit, Maximum = NoLimit };
            HostControl(upDown);
            upDown.ValueChanged += UpDownValueChanged;
            ChangeEditValue(0m, false);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;

        [Browsable(false)]
        public decimal Value
        {
            get => (decimal)EditValue;
            set => EditValue = value;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemSpinEdit();
        }

        protected override void OnPropertiesChanged()
        {
            var p = Properties;
            var limited = p.MinValue != 0m || p.MaxValue != 0m;
            upDown.Minimum = limited ? p.MinValue : -NoLimit;
            upDown.Maximum = limited ? Math.Max(p.MinValue, p.MaxValue) : NoLimit;
            upDown.ReadOnly = p.ReadOnly;
            upDown.InterceptArrowKeys = !p.ReadOnly;
        }

        protected override object ConvertEditValue(object value)
        {
            if (IsNull(value))
            {
                return 0m;
            }
            if (value is string text)
            {
                return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var parsed) ? parsed : 0m;
            }
            return Convert.ToDecimal(value, CultureInfo.CurrentCulture);
        }

        protected override void UpdateDisplay()
        {
            var value = Math.Min(upDown.Maximum, Math.Max(upDown.Minimum, (decimal)EditValue));
            var scale = (decimal.GetBits(value)[3] >> 16) & 0xFF;
            upDown.DecimalPlaces = Math.Min(scale, 6);
            if (upDown.Value != value)
            {
                upDown.Value = value;
            }
        }

        private void UpDownValueChanged(object sender, EventArgs e)
        {
            if (IsDisplayUpdating)
            {
                return;
            }
            if (Properties.ReadOnly)
            {
                RefreshDisplay();
                return;
            }
            ChangeEditValue(upDown.Value, true);
        }
    }

    /// <summary>A check box editor; EditValue is a bool.</summary>
    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox checkBox;

        public CheckEdit()
        {
            checkBox = new CheckBox();
            HostControl(checkBox);
            checkBox.CheckedChanged += CheckBoxCheckedChanged;
            ChangeEditValue(false, false);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;

        [Browsable(false)]
        public bool Checked
        {
            get => (bool)EditValue;
            set => EditValue = value;
        }

        /// <summary>The caption next to the box (Properties.Caption).</summary>
        public override string Text
        {
            get => checkBox == null ? base.Text : Properties.Caption;
            set
            {
                if (checkBox == null)
                {
                    base.Text = value;
                }
                else
                {
                    Properties.Caption = value;
                }
            }
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemCheckEdit();
        }

        protected override void OnPropertiesChanged()
        {
            checkBox.Text = Properties.Caption;
            checkBox.AutoCheck = !Properties.ReadOnly;
        }

        protected override object ConvertEditValue(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return false;
                case bool _:
                    return value;
                case CheckState state:
                    return state == CheckState.Checked;
                case string text:
                    return bool.TryParse(text, out var parsed) && parsed;
                default:
                    return Convert.ToBoolean(value, CultureInfo.CurrentCulture);
            }
        }

        protected override void UpdateDisplay()
        {
            var value = (bool)EditValue;
            if (checkBox.Checked != value)
            {
                checkBox.Checked = value;
            }
        }

        private void CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (!IsDisplayUpdating)
            {
                ChangeEditValue(checkBox.Checked, true);
            }
        }
    }

    /// <summary>The small arrow button that opens an editor's drop-down.</summary>
    internal class DropDownArrowButton : Button
    {
        public DropDownArrowButton()
        {
            FlatStyle = FlatStyle.Standard;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawArrow(e.Graphics, ClientRectangle, Enabled);
        }

        internal static void DrawArrow(Graphics g, Rectangle bounds, bool enabled)
        {
            var cx = bounds.X + bounds.Width / 2;
            var cy = bounds.Y + bounds.Height / 2;
            var points = new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) };
            using (var brush = new SolidBrush(enabled ? SystemColors.ControlText : SystemColors.GrayText))
            {
                g.FillPolygon(brush, points);
            }
        }
    }

    /// <summary>Shows a control in a drop-down under an editor.</summary>
    internal static class EditorPopup
    {
        public static ToolStripDropDown Show(Control owner, Control content)
        {
            var host = new ToolStripControlHost(content)
            {
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                AutoSize = false,
                Size = content.Size,
            };
            var popup = new ToolStripDropDown { Padding = Padding.Empty, AutoClose = true };
            popup.Items.Add(host);
            popup.Closed += (s, e) => owner.BeginInvoke(new MethodInvoker(popup.Dispose));
            popup.Show(owner, new Point(0, owner.Height));
            // Shown, the content takes the drop-down's font and may size itself again.
            if (host.Size != content.Size)
            {
                host.Size = content.Size;
            }
            return popup;
        }
    }
}
