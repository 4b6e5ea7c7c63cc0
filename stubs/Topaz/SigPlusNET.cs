// Stand-in for Topaz.SigPlusNET, the signature pad control of the Topaz SigPlus .NET library.
// Inputs: STANDIN_SIGPAD_MODEL (a number; when set, a pad is connected and reports that model
// number; 58 gets a 320 x 240 LCD, any other model 240 x 64) and STANDIN_SIGPAD_BATTERY (a number,
// default 100: the level the pad answers to LCD command 0x90).
// The LCD is an in-memory bitmap. While the tablet is on it shows in a window of its own
// (PadWindow) where the mouse is the pen. Coordinates of points, hot spots and the signature window
// are LCD pixels.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Topaz
{
    public class SigPlusNET : Control
    {
        private readonly object sync = new object();
        private readonly bool connected;
        private readonly int modelNumber;
        private readonly int batteryLevel;
        private readonly Size lcdSize;
        private readonly Thread uiThread;
        private readonly SynchronizationContext uiContext;

        private Bitmap lcd;
        private bool disposed;
        private bool backlightOn = true;
        private int tabletState;
        private PadWindow padWindow;

        private readonly List<List<Point>> strokes = new List<List<Point>>();
        private List<Point> currentStroke;
        private bool penDown;
        private Rectangle sigWindow;
        private Rectangle lcdWindow;
        private readonly Dictionary<int, Rectangle> hotSpots = new Dictionary<int, Rectangle>();
        private readonly Dictionary<int, int> hotSpotCounts = new Dictionary<int, int>();

        private int captureMode;
        private int displayPenWidth = 1;
        private int justifyMode;
        private bool antiAlias;
        private bool saveSigInfo;
        private bool translateBitmap;
        private int imageXSize;
        private int imageYSize;
        private int imagePenWidth = 1;

        // The mouse pen reports LCD pixels directly, so the raw digitizer range and the logical
        // size are kept as set but not applied.
        private int tabletXStart;
        private int tabletXStop;
        private int tabletYStart;
        private int tabletYStop;
        private int tabletLogicalXSize;
        private int tabletLogicalYSize;

        public SigPlusNET()
        {
            string model = Environment.GetEnvironmentVariable("STANDIN_SIGPAD_MODEL");
            connected = int.TryParse(model, NumberStyles.Integer, CultureInfo.InvariantCulture, out modelNumber);
            if (!connected)
            {
                modelNumber = 0;
            }

            batteryLevel = 100;
            string battery = Environment.GetEnvironmentVariable("STANDIN_SIGPAD_BATTERY");
            if (int.TryParse(battery, NumberStyles.Integer, CultureInfo.InvariantCulture, out int level))
            {
                batteryLevel = Math.Max(0, Math.Min(255, level));
            }

            lcdSize = modelNumber == 58 ? new Size(320, 240) : new Size(240, 64);
            lcd = new Bitmap(lcdSize.Width, lcdSize.Height);
            using (Graphics graphics = Graphics.FromImage(lcd))
            {
                graphics.Clear(Color.White);
            }

            // Creating a Control installs the Windows Forms synchronization context on this thread,
            // so the pad window can be made here even when called from another thread before the
            // control has a handle.
            uiThread = Thread.CurrentThread;
            uiContext = SynchronizationContext.Current;

            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Raised on the UI thread when the pen (the left mouse button in the pad window) is lifted.
        /// </summary>
        public event EventHandler PenUp;

        internal Size LcdSize => lcdSize;

        // ---- Connection and tablet state ----

        public bool TabletConnectQuery()
        {
            return connected;
        }

        public int TabletModelNumber()
        {
            return connected ? modelNumber : 0;
        }

        /// <summary>
        /// 1 switches the tablet on and shows the pad window, 0 switches it off and closes the
        /// window. Without a connected pad the state stays 0.
        /// </summary>
        public void SetTabletState(int state)
        {
            lock (sync)
            {
                if (disposed || !connected)
                {
                    return;
                }

                tabletState = state == 0 ? 0 : 1;
                penDown = false;
                currentStroke = null;
            }

            RunOnUiThread(UpdateWindow);
        }

        public int GetTabletState()
        {
            lock (sync)
            {
                return tabletState;
            }
        }

        /// <summary>
        /// Closes the pad connection: the tablet is switched off.
        /// </summary>
        public void Close()
        {
            SetTabletState(0);
        }

        public void SetTabletXStart(int value)
        {
            tabletXStart = value;
        }

        public void SetTabletXStop(int value)
        {
            tabletXStop = value;
        }

        public void SetTabletYStart(int value)
        {
            tabletYStart = value;
        }

        public void SetTabletYStop(int value)
        {
            tabletYStop = value;
        }

        public void SetTabletLogicalXSize(int value)
        {
            tabletLogicalXSize = value;
        }

        public void SetTabletLogicalYSize(int value)
        {
            tabletLogicalYSize = value;
        }

        /// <summary>
        /// Sends a command to the pad while the tablet is on; returns the number of reply bytes.
        /// 0x90 answers the battery level in reply[0]; 0x02 and 0x03 switch the backlight on and
        /// off (the pad window dims while it is off).
        /// </summary>
        public int LCDSendCmdData(byte[] cmdData, int length, byte[] replyData, int timeout)
        {
            if (cmdData == null)
            {
                throw new ArgumentNullException(nameof(cmdData));
            }

            lock (sync)
            {
                if (disposed || !connected || tabletState != 1 || length < 1 || cmdData.Length < 1)
                {
                    return 0;
                }

                switch (cmdData[0])
                {
                    case 0x90:
                        if (replyData == null || replyData.Length < 1)
                        {
                            return 0;
                        }

                        replyData[0] = (byte)batteryLevel;
                        return 1;
                    case 0x02:
                        backlightOn = true;
                        break;
                    case 0x03:
                        backlightOn = false;
                        break;
                    default:
                        return 0;
                }
            }

            RefreshViews();
            return 0;
        }

        // ---- LCD ----

        public void SetLCDCaptureMode(int mode)
        {
            lock (sync)
            {
                captureMode = mode;
            }
        }

        /// <summary>
        /// Limits the ink shown on the LCD while capturing to this rectangle.
        /// </summary>
        public bool LCDSetWindow(int x, int y, int width, int height)
        {
            lock (sync)
            {
                lcdWindow = new Rectangle(x, y, width, height);
            }

            return true;
        }

        public void SetDisplayPenWidth(int width)
        {
            lock (sync)
            {
                displayPenWidth = Math.Max(1, width);
            }
        }

        public void SetTranslateBitmapEnable(bool enable)
        {
            translateBitmap = enable;
        }

        public void LCDClear()
        {
            DrawOnLcd(graphics => graphics.Clear(Color.White));
        }

        /// <summary>
        /// Mode 0 clears the rectangle to white; other modes only show the LCD again.
        /// </summary>
        public bool LCDRefresh(int mode, int x, int y, int width, int height)
        {
            DrawOnLcd(graphics =>
            {
                if (mode == 0)
                {
                    graphics.FillRectangle(Brushes.White, x, y, width, height);
                }
            });
            return true;
        }

        /// <summary>
        /// Writes black text with its top-left corner at (x, y). Destination and mode are accepted
        /// as given; everything lands on the visible LCD. False when no pad is connected to take it.
        /// </summary>
        public bool LCDWriteString(int destination, int mode, int x, int y, Font font, string text)
        {
            if (font == null)
            {
                throw new ArgumentNullException(nameof(font));
            }

            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            if (!connected)
            {
                return false;
            }

            DrawOnLcd(graphics =>
            {
                graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                graphics.DrawString(text, font, Brushes.Black, x, y);
            });
            return true;
        }

        public int LCDStringWidth(Font font, string text)
        {
            return (int)Math.Ceiling(MeasureText(font, text).Width);
        }

        public int LCDStringHeight(Font font, string text)
        {
            return (int)Math.Ceiling(MeasureText(font, text).Height);
        }

        /// <summary>
        /// Draws the image at its own pixel size with its top-left corner at (x, y).
        /// </summary>
        public bool LCDSendGraphic(int destination, int mode, int x, int y, Image image)
        {
            if (image == null)
            {
                throw new ArgumentNullException(nameof(image));
            }

            DrawOnLcd(graphics => graphics.DrawImage(image, x, y, image.Width, image.Height));
            return true;
        }

        // ---- Signature window and hot spots ----

        /// <summary>
        /// Only pen points inside this rectangle become tablet points.
        /// </summary>
        public bool SetSigWindow(short coords, short x, short y, short width, short height)
        {
            lock (sync)
            {
                sigWindow = new Rectangle(x, y, width, height);
                currentStroke = null;
            }

            return true;
        }

        public bool KeyPadAddHotSpot(short keyCode, short coords, short x, short y, short width, short height)
        {
            lock (sync)
            {
                hotSpots[keyCode] = new Rectangle(x, y, width, height);
                hotSpotCounts[keyCode] = 0;
            }

            return true;
        }

        /// <summary>
        /// The number of pen points that fell in the hot spot since the tablet, the hot spots or its
        /// side of the signature window were last cleared. A tap gives two points (pen down and pen up).
        /// </summary>
        public int KeyPadQueryHotSpot(short keyCode)
        {
            lock (sync)
            {
                return hotSpotCounts.TryGetValue(keyCode, out int count) ? count : 0;
            }
        }

        public void KeyPadClearHotSpotList()
        {
            lock (sync)
            {
                hotSpots.Clear();
                hotSpotCounts.Clear();
            }
        }

        // ---- Signature points ----

        /// <summary>
        /// 0 drops the points inside the signature window, any other value the points outside it.
        /// The counts of the hot spots on the cleared side go with them; a hot spot that is not
        /// wholly inside the window counts as outside.
        /// </summary>
        public void ClearSigWindow(int inside)
        {
            lock (sync)
            {
                Rectangle window = SignatureArea();
                foreach (List<Point> stroke in strokes)
                {
                    stroke.RemoveAll(point => window.Contains(point) == (inside == 0));
                }

                foreach (KeyValuePair<int, Rectangle> hotSpot in hotSpots)
                {
                    if (window.Contains(hotSpot.Value) == (inside == 0))
                    {
                        hotSpotCounts[hotSpot.Key] = 0;
                    }
                }

                strokes.RemoveAll(stroke => stroke.Count == 0);
                currentStroke = null;
            }

            RefreshViews();
        }

        /// <summary>
        /// Drops every point and resets the hot spot counts.
        /// </summary>
        public void ClearTablet()
        {
            lock (sync)
            {
                strokes.Clear();
                currentStroke = null;
                foreach (int key in new List<int>(hotSpotCounts.Keys))
                {
                    hotSpotCounts[key] = 0;
                }
            }

            RefreshViews();
        }

        public int NumberOfTabletPoints()
        {
            lock (sync)
            {
                int count = 0;
                foreach (List<Point> stroke in strokes)
                {
                    count += stroke.Count;
                }

                return count;
            }
        }

        public void SetSaveSigInfo(bool save)
        {
            saveSigInfo = save;
        }

        /// <summary>
        /// The points as text: strokes separated by '|', points by ';', each point "x,y" in LCD
        /// pixels. Empty when there are no points.
        /// </summary>
        public string GetSigString()
        {
            lock (sync)
            {
                StringBuilder text = new StringBuilder();
                foreach (List<Point> stroke in strokes)
                {
                    if (text.Length > 0)
                    {
                        text.Append('|');
                    }

                    for (int i = 0; i < stroke.Count; i++)
                    {
                        if (i > 0)
                        {
                            text.Append(';');
                        }

                        text.Append(stroke[i].X.ToString(CultureInfo.InvariantCulture));
                        text.Append(',');
                        text.Append(stroke[i].Y.ToString(CultureInfo.InvariantCulture));
                    }
                }

                return text.ToString();
            }
        }

        /// <summary>
        /// Replaces the points with those of a string from GetSigString; null or empty clears them.
        /// Throws FormatException for anything else.
        /// </summary>
        public void SetSigString(string sigString)
        {
            List<List<Point>> parsed = new List<List<Point>>();
            if (!string.IsNullOrEmpty(sigString))
            {
                foreach (string strokeText in sigString.Split('|'))
                {
                    List<Point> stroke = new List<Point>();
                    foreach (string pointText in strokeText.Split(';'))
                    {
                        string[] parts = pointText.Split(',');
                        if (parts.Length != 2
                            || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int x)
                            || !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int y))
                        {
                            throw new FormatException("Not a signature string: " + pointText);
                        }

                        stroke.Add(new Point(x, y));
                    }

                    parsed.Add(stroke);
                }
            }

            lock (sync)
            {
                strokes.Clear();
                strokes.AddRange(parsed);
                currentStroke = null;
            }

            RefreshViews();
        }

        // ---- Signature image ----

        public void SetJustifyMode(int mode)
        {
            justifyMode = mode;
        }

        public void SetAntiAliasEnable(bool enable)
        {
            antiAlias = enable;
        }

        public void SetImageXSize(int size)
        {
            imageXSize = size;
        }

        public void SetImageYSize(int size)
        {
            imageYSize = size;
        }

        public int GetImageXSize()
        {
            return imageXSize;
        }

        public int GetImageYSize()
        {
            return imageYSize;
        }

        public void SetImagePenWidth(int width)
        {
            imagePenWidth = Math.Max(1, width);
        }

        /// <summary>
        /// Black strokes on white, in an image of the set size (the signature window's size while
        /// unset). Justify mode 0 scales the signature window into the image; any other mode scales
        /// the strokes' own bounds, centred, keeping their proportions.
        /// </summary>
        public Bitmap GetSigImage()
        {
            lock (sync)
            {
                Rectangle area = SignatureArea();
                int width = imageXSize > 0 ? imageXSize : area.Width;
                int height = imageYSize > 0 ? imageYSize : area.Height;
                Bitmap image = new Bitmap(Math.Max(1, width), Math.Max(1, height));
                using (Graphics graphics = Graphics.FromImage(image))
                using (Pen pen = new Pen(Color.Black, imagePenWidth))
                {
                    graphics.Clear(Color.White);
                    graphics.SmoothingMode = antiAlias ? SmoothingMode.AntiAlias : SmoothingMode.None;
                    pen.StartCap = LineCap.Round;
                    pen.EndCap = LineCap.Round;
                    pen.LineJoin = LineJoin.Round;
                    RectangleF source = justifyMode == 0 ? area : StrokeBounds();
                    Rectangle target = new Rectangle(0, 0, image.Width, image.Height);
                    target.Inflate(-imagePenWidth, -imagePenWidth);
                    DrawStrokes(graphics, pen, source, target);
                }

                return image;
            }
        }

        // ---- The control: the pad's on-screen view ----

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            lock (sync)
            {
                if (strokes.Count == 0)
                {
                    return;
                }

                using (Pen pen = new Pen(ForeColor, 2))
                {
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    pen.StartCap = LineCap.Round;
                    pen.EndCap = LineCap.Round;
                    Rectangle target = ClientRectangle;
                    target.Inflate(-2, -2);
                    DrawStrokes(e.Graphics, pen, SignatureArea(), target);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (sync)
                {
                    disposed = true;
                    tabletState = 0;
                    lcd?.Dispose();
                    lcd = null;
                }

                RunOnUiThread(UpdateWindow);
            }

            base.Dispose(disposing);
        }

        // ---- Pen input from the pad window (LCD coordinates, UI thread) ----

        internal void PenDown(Point point)
        {
            lock (sync)
            {
                penDown = true;
                currentStroke = null;
                AddPenPoint(point);
            }

            RefreshViews();
        }

        internal void PenMove(Point point)
        {
            lock (sync)
            {
                if (!penDown)
                {
                    return;
                }

                AddPenPoint(point);
            }

            RefreshViews();
        }

        internal void PenLift(Point point)
        {
            lock (sync)
            {
                if (!penDown)
                {
                    return;
                }

                AddPenPoint(point);
                penDown = false;
                currentStroke = null;
            }

            RefreshViews();
            PenUp?.Invoke(this, EventArgs.Empty);
        }

        internal void PaintLcd(Graphics graphics)
        {
            lock (sync)
            {
                if (lcd == null)
                {
                    return;
                }

                graphics.DrawImageUnscaled(lcd, 0, 0);
                if (!backlightOn)
                {
                    using (SolidBrush shade = new SolidBrush(Color.FromArgb(110, Color.Black)))
                    {
                        graphics.FillRectangle(shade, 0, 0, lcdSize.Width, lcdSize.Height);
                    }
                }
            }
        }

        internal void WindowClosed(PadWindow window)
        {
            if (padWindow == window)
            {
                padWindow = null;
            }
        }

        // Called with sync held. Counts the point for each hot spot it lies in; inside the signature
        // window it becomes a tablet point, and with capture mode 2 or more it is inked on the LCD.
        private void AddPenPoint(Point point)
        {
            if (tabletState != 1 || lcd == null)
            {
                return;
            }

            foreach (KeyValuePair<int, Rectangle> hotSpot in hotSpots)
            {
                if (hotSpot.Value.Contains(point))
                {
                    hotSpotCounts[hotSpot.Key]++;
                }
            }

            if (!SignatureArea().Contains(point))
            {
                currentStroke = null;
                return;
            }

            Point previous = point;
            if (currentStroke == null)
            {
                currentStroke = new List<Point>();
                strokes.Add(currentStroke);
            }
            else
            {
                previous = currentStroke[currentStroke.Count - 1];
                if (previous == point)
                {
                    return;
                }
            }

            currentStroke.Add(point);

            if (captureMode >= 2)
            {
                using (Graphics graphics = Graphics.FromImage(lcd))
                using (Pen pen = new Pen(Color.Black, displayPenWidth))
                {
                    Rectangle clip = SignatureArea();
                    if (!lcdWindow.IsEmpty)
                    {
                        clip.Intersect(lcdWindow);
                    }

                    graphics.SetClip(clip);
                    pen.StartCap = LineCap.Round;
                    pen.EndCap = LineCap.Round;
                    if (previous == point)
                    {
                        graphics.FillEllipse(Brushes.Black, point.X - displayPenWidth / 2f, point.Y - displayPenWidth / 2f, displayPenWidth, displayPenWidth);
                    }
                    else
                    {
                        graphics.DrawLine(pen, previous, point);
                    }
                }
            }
        }

        private Rectangle SignatureArea()
        {
            return sigWindow.Width > 0 && sigWindow.Height > 0 ? sigWindow : new Rectangle(Point.Empty, lcdSize);
        }

        private RectangleF StrokeBounds()
        {
            int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
            foreach (List<Point> stroke in strokes)
            {
                foreach (Point point in stroke)
                {
                    left = Math.Min(left, point.X);
                    top = Math.Min(top, point.Y);
                    right = Math.Max(right, point.X);
                    bottom = Math.Max(bottom, point.Y);
                }
            }

            if (left > right)
            {
                return SignatureArea();
            }

            return RectangleF.FromLTRB(left, top, right + 1, bottom + 1);
        }

        // Scales source into target keeping proportions, centred, and draws every stroke.
        private void DrawStrokes(Graphics graphics, Pen pen, RectangleF source, Rectangle target)
        {
            if (source.Width <= 0 || source.Height <= 0 || target.Width <= 0 || target.Height <= 0)
            {
                return;
            }

            float scale = Math.Min(target.Width / source.Width, target.Height / source.Height);
            float offsetX = target.X + (target.Width - source.Width * scale) / 2 - source.X * scale;
            float offsetY = target.Y + (target.Height - source.Height * scale) / 2 - source.Y * scale;
            foreach (List<Point> stroke in strokes)
            {
                PointF[] points = new PointF[stroke.Count];
                for (int i = 0; i < stroke.Count; i++)
                {
                    points[i] = new PointF(offsetX + stroke[i].X * scale, offsetY + stroke[i].Y * scale);
                }

                if (points.Length == 1 || Array.TrueForAll(points, p => p == points[0]))
                {
                    float size = pen.Width;
                    using (SolidBrush brush = new SolidBrush(pen.Color))
                    {
                        graphics.FillEllipse(brush, points[0].X - size / 2, points[0].Y - size / 2, size, size);
                    }
                }
                else
                {
                    graphics.DrawLines(pen, points);
                }
            }
        }

        private static SizeF MeasureText(Font font, string text)
        {
            if (font == null)
            {
                throw new ArgumentNullException(nameof(font));
            }

            using (Bitmap scratch = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(scratch))
            {
                return graphics.MeasureString(text ?? string.Empty, font);
            }
        }

        private void DrawOnLcd(Action<Graphics> draw)
        {
            lock (sync)
            {
                if (lcd == null)
                {
                    return;
                }

                using (Graphics graphics = Graphics.FromImage(lcd))
                {
                    draw(graphics);
                }
            }

            RefreshViews();
        }

        // Repaints the pad window and the control on the UI thread.
        private void RefreshViews()
        {
            RunOnUiThread(() =>
            {
                padWindow?.Invalidate();
                if (IsHandleCreated && !IsDisposed)
                {
                    Invalidate();
                }
            });
        }

        // Shows the pad window while the tablet is on (raising it) and closes it otherwise.
        private void UpdateWindow()
        {
            bool show;
            lock (sync)
            {
                show = tabletState == 1 && !disposed;
            }

            if (show && padWindow == null)
            {
                padWindow = new PadWindow(this);
                padWindow.Show();
            }
            else if (show)
            {
                // Without a window manager TopMost does nothing, so a form shown later can cover
                // the pad; each switch-on raises it again.
                padWindow.BringToFront();
            }
            else if (padWindow != null)
            {
                PadWindow window = padWindow;
                padWindow = null;
                window.Close();
                window.Dispose();
            }
        }

        // Runs the action on the thread that made the control: through the control's handle when
        // it has one, else through the synchronization context of that thread.
        private void RunOnUiThread(Action action)
        {
            try
            {
                if (IsHandleCreated && !IsDisposed)
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(action);
                    }
                    else
                    {
                        action();
                    }
                }
                else if (Thread.CurrentThread == uiThread)
                {
                    action();
                }
                else if (uiContext != null)
                {
                    uiContext.Post(state => action(), null);
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
