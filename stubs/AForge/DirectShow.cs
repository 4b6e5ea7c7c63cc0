// Stand-in for AForge.Video.DirectShow: one camera that films an image file.
// Reads STANDIN_CAMERA_IMAGE (through StandInCamera): set to an existing image file, one video
// input device is listed; started, it raises NewFrame on its own thread with copies of that image
// scaled to the chosen resolution, about AverageFrameRate times a second.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using AForge.StandIn;
using DirectShowLib;

namespace AForge.Video.DirectShow
{
    /// <summary>DirectShow filter categories.</summary>
    public static class FilterCategory
    {
        /// <summary>CLSID_VideoInputDeviceCategory.</summary>
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    /// <summary>A filter (device): its friendly name and moniker string.</summary>
    public class FilterInfo
    {
        public FilterInfo(string monikerString)
        {
            MonikerString = monikerString;
            // In this stub any other moniker gives an empty name, while AForge reads the device's
            // friendly name.
            Name = monikerString == StandInCamera.MonikerString ? StandInCamera.Name : string.Empty;
        }

        public string Name { get; }

        public string MonikerString { get; }
    }

    /// <summary>The filters of a category.</summary>
    public class FilterInfoCollection : ReadOnlyCollection<FilterInfo>
    {
        public FilterInfoCollection(Guid category)
            : base(Collect(category))
        {
        }

        private static IList<FilterInfo> Collect(Guid category)
        {
            var list = new List<FilterInfo>();
            foreach (var device in DsDevice.GetDevicesOfCat(category))
            {
                list.Add(new FilterInfo(StandInCamera.MonikerString));
            }
            return list;
        }
    }

    /// <summary>One frame size with its frame rate.</summary>
    public class VideoCapabilities
    {
        internal VideoCapabilities(Size frameSize, int averageFrameRate)
        {
            FrameSize = frameSize;
            AverageFrameRate = averageFrameRate;
            MaximumFrameRate = averageFrameRate;
            BitCount = 24;
        }

        public Size FrameSize { get; }

        public int AverageFrameRate { get; }

        public int MaximumFrameRate { get; }

        public int BitCount { get; }
    }

    /// <summary>The capture device named by a moniker string.</summary>
    public class VideoCaptureDevice
    {
        private readonly object sync = new object();
        private Thread thread;
        private ManualResetEvent stopEvent;
        private VideoCapabilities[] videoCapabilities;

        public VideoCaptureDevice(string deviceMoniker)
        {
            Source = deviceMoniker;
        }

        public event NewFrameEventHandler NewFrame;

        public event PlayingFinishedEventHandler PlayingFinished;

        public string Source { get; }

        /// <summary>The image's own size first, then 640x480 and 320x240 (sizes repeated once only).</summary>
        public VideoCapabilities[] VideoCapabilities
        {
            get
            {
                if (videoCapabilities == null)
                {
                    RequireDevice();
                    var sizes = new List<Size> { StandInCamera.ImageSize() };
                    foreach (var size in new[] { new Size(640, 480), new Size(320, 240) })
                    {
                        if (!sizes.Contains(size)) sizes.Add(size);
                    }
                    // Here the frame rates are fixed by size: 15 above 640x480 and 30 otherwise.
                    // AForge reports the rates the device offers.
                    videoCapabilities = sizes.ConvertAll(s => new VideoCapabilities(s, s.Width * s.Height > 640 * 480 ? 15 : 30)).ToArray();
                }
                return videoCapabilities;
            }
        }

        /// <summary>Still images come at the image's own size.</summary>
        public VideoCapabilities[] SnapshotCapabilities => new[] { VideoCapabilities[0] };

        /// <summary>The capability used at the next Start; null means the first.</summary>
        public VideoCapabilities VideoResolution { get; set; }

        /// <summary>No COM object stands behind this device.</summary>
        public object SourceObject => null;

        public bool IsRunning
        {
            get
            {
                lock (sync)
                {
                    if (thread == null) return false;
                    if (thread.Join(0))
                    {
                        Free();
                        return false;
                    }
                    return true;
                }
            }
        }

        /// <summary>Starts raising frames on a background thread.</summary>
        public void Start()
        {
            lock (sync)
            {
                if (IsRunning) return;
                RequireDevice();
                var capability = VideoResolution ?? VideoCapabilities[0];
                stopEvent = new ManualResetEvent(false);
                var stop = stopEvent;
                thread = new Thread(() => Run(capability, stop)) { IsBackground = true, Name = "Stand-in camera" };
                thread.Start();
            }
        }

        public void SignalToStop()
        {
            lock (sync)
            {
                stopEvent?.Set();
            }
        }

        public void WaitForStop()
        {
            Thread t;
            lock (sync)
            {
                t = thread;
            }
            if (t != null && t != Thread.CurrentThread)
            {
                t.Join();
                lock (sync)
                {
                    if (thread == t) Free();
                }
            }
        }

        public void Stop()
        {
            SignalToStop();
            WaitForStop();
        }

        /// <summary>A small modal dialog with the camera's brightness, contrast, sharpness and backlight compensation.</summary>
        public void DisplayPropertyPage(IntPtr parentWindow)
        {
            if (Source != StandInCamera.MonikerString)
            {
                throw new ArgumentException("Video source is not specified.");
            }
            using (var dialog = new PropertyPageForm(StandInCamera.Name, StandInCamera.ProcAmp))
            {
                var owner = parentWindow == IntPtr.Zero ? null : Control.FromHandle(parentWindow);
                dialog.ShowDialog(owner);
            }
        }

        private void RequireDevice()
        {
            if (Source != StandInCamera.MonikerString || !StandInCamera.IsPresent)
            {
                throw new ApplicationException("The video device is not present: " + Source);
            }
        }

        private void Free()
        {
            thread = null;
            stopEvent?.Close();
            stopEvent = null;
        }

        private void Run(VideoCapabilities capability, ManualResetEvent stop)
        {
            var reason = ReasonToFinishPlaying.StoppedByUser;
            try
            {
                var interval = TimeSpan.FromMilliseconds(1000.0 / Math.Max(1, capability.AverageFrameRate));
                using (var image = StandInCamera.LoadFrame(capability.FrameSize))
                {
                    do
                    {
                        using (var frame = (Bitmap)image.Clone())
                        {
                            NewFrame?.Invoke(this, new NewFrameEventArgs(frame));
                        }
                    }
                    while (!stop.WaitOne(interval));
                }
            }
            catch (Exception)
            {
                reason = ReasonToFinishPlaying.VideoSourceError;
            }
            PlayingFinished?.Invoke(this, reason);
        }

        private class PropertyPageForm : Form
        {
            private readonly IAMVideoProcAmp procAmp;
            private readonly Dictionary<VideoProcAmpProperty, TrackBar> bars = new Dictionary<VideoProcAmpProperty, TrackBar>();

            public PropertyPageForm(string name, StandInVideoProcAmp procAmp)
            {
                this.procAmp = procAmp;
                Text = name + " Properties";
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = false;
                MinimizeBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
                ClientSize = new Size(360, 60 + 50 * 4);

                var y = 10;
                foreach (var property in procAmp.Supported)
                {
                    procAmp.GetRange(property, out var min, out var max, out var step, out _, out _);
                    procAmp.Get(property, out var value, out _);
                    var label = new Label { Text = Regex.Replace(property.ToString(), "\\B([A-Z])", " $1"), Location = new Point(10, y + 12), AutoSize = true };
                    var valueLabel = new Label { Text = value.ToString(), Location = new Point(315, y + 12), AutoSize = true };
                    var bar = new TrackBar { Minimum = min, Maximum = max, SmallChange = step, Value = value, TickStyle = TickStyle.None, Location = new Point(150, y), Width = 160 };
                    bar.ValueChanged += (s, e) => valueLabel.Text = bar.Value.ToString();
                    bars[property] = bar;
                    Controls.AddRange(new Control[] { label, bar, valueLabel });
                    y += 50;
                }

                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(190, y + 15) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, y + 15) };
                ok.Click += (s, e) =>
                {
                    foreach (var pair in bars)
                    {
                        procAmp.Set(pair.Key, pair.Value.Value, VideoProcAmpFlags.Manual);
                    }
                };
                Controls.AddRange(new Control[] { ok, cancel });
                AcceptButton = ok;
                CancelButton = cancel;
            }
        }
    }
}
