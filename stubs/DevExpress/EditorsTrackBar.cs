// Stand-in for DevExpress XtraEditors track bars and progress bar: TrackBarControl and
// ZoomTrackBarControl over a Windows Forms TrackBar (EditValue an int kept within
// Properties.Minimum..Maximum), ProgressBarControl over a ProgressBar (EditValue an int).
// Reads no environment variables.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A track bar; EditValue and Value are an int within Properties.Minimum..Maximum.</summary>
    public class TrackBarControl : BaseEdit
    {
        private readonly TrackBar trackBar;

        public TrackBarControl()
        {
            trackBar = new TrackBar { AutoSize = false };
            HostControl(trackBar);
            SetStyle(ControlStyles.Selectable, false);
            trackBar.ValueChanged += TrackBarValueChanged;
            ChangeEditValue(0, false);
            OnPropertiesChanged();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemTrackBar Properties => (RepositoryItemTrackBar)base.Properties;

        [DefaultValue(0)]
        public int Value
        {
            get => (int)EditValue;
            set => EditValue = value;
        }

        protected override Size DefaultSize => new Size(100, 45);

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemTrackBar();
        }

        protected override void OnPropertiesChanged()
        {
            var p = Properties;
            trackBar.SetRange(p.Minimum, Math.Max(p.Minimum, p.Maximum));
            trackBar.SmallChange = Math.Max(0, p.SmallChange);
            trackBar.LargeChange = Math.Max(0, p.LargeChange);
            trackBar.TickStyle = p.TickStyle;
        }

        protected override object ConvertEditValue(object value)
        {
            int number;
            if (IsNull(value))
            {
                number = Properties.Minimum;
            }
            else if (value is string text)
            {
                number = int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out var parsed) ? parsed : Properties.Minimum;
            }
            else
            {
                number = (int)Math.Round(Convert.ToDouble(value, CultureInfo.CurrentCulture));
            }
            if (!IsInitializing)
            {
                // While loading, the range may not be set yet; EndInit brings the value into it.
                number = Math.Max(Properties.Minimum, Math.Min(Math.Max(Properties.Minimum, Properties.Maximum), number));
            }
            return number;
        }

        protected override void UpdateDisplay()
        {
            var value = Math.Max(trackBar.Minimum, Math.Min(trackBar.Maximum, (int)EditValue));
            if (trackBar.Value != value)
            {
                trackBar.Value = value;
            }
        }

        private void TrackBarValueChanged(object sender, EventArgs e)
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
            ChangeEditValue(trackBar.Value, true);
        }
    }

    /// <summary>A slim track bar for a zoom value (no ticks).</summary>
    public class ZoomTrackBarControl : TrackBarControl
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemZoomTrackBar Properties => (RepositoryItemZoomTrackBar)base.Properties;

        protected override Size DefaultSize => new Size(100, 20);

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemZoomTrackBar();
        }
    }

    /// <summary>A progress bar; EditValue is an int, shown within 0..100.</summary>
    public class ProgressBarControl : BaseEdit
    {
        private readonly ProgressBar progressBar;

        public ProgressBarControl()
        {
            progressBar = new ProgressBar();
            HostControl(progressBar);
            ChangeEditValue(0, false);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)base.Properties;

        protected override Size DefaultSize => new Size(100, 18);

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemProgressBar();
        }

        protected override object ConvertEditValue(object value)
        {
            if (IsNull(value))
            {
                return 0;
            }
            if (value is string text)
            {
                return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out var parsed) ? parsed : 0;
            }
            return (int)Math.Round(Convert.ToDouble(value, CultureInfo.CurrentCulture));
        }

        protected override void UpdateDisplay()
        {
            // Shown within the ProgressBar's fixed 0..100, as Properties here has no Minimum or
            // Maximum; the library's RepositoryItemProgressBar has both, 0 and 100 by default.
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, (int)EditValue));
        }
    }
}
