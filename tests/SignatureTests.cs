using System;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraLayout.Utils;
using Solrenia.Core.RDPClient.Enums;
using Solrenia.Core.RDPClient.Forms;
using Topaz;
using Xunit;

namespace Solrenia.Core.RDPClient.Tests
{
    /// <summary>
    /// Signatures on the Topaz pad (stand-in): CaptureSignature from the server, the pad's Clear and
    /// Finish buttons, Cancel, and MainForm's test items and battery row. The pad's window is the
    /// pad: its mouse handlers are the pen, in LCD pixels.
    /// </summary>
    public class SignatureTests : IDisposable
    {
        private const string Prompt = "Please Sign Below";
        private static readonly Point ClearButton = new Point(25, 12), FinishButton = new Point(210, 12);

        /// <summary>
        /// Dispose clears the model and the battery level, so no pad leaks into the next test.
        /// </summary>
        public void Dispose() => Pad(null);

        private static void Pad(string model, string battery = null)
        {
            // Setting a variable to null removes it, which stands for no pad.
            Environment.SetEnvironmentVariable("STANDIN_SIGPAD_MODEL", model);
            Environment.SetEnvironmentVariable("STANDIN_SIGPAD_BATTERY", battery);
        }

        private static string Capture(int padType) => Session.Message(4, $",\"SignaturePadType\":{padType}");

        /// <summary>
        /// This finds only private instance fields declared on the runtime type itself. A name that
        /// isn't found gives null and then a NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        private static SignatureControlForm PadForm(Func<Form, bool> match = null) =>
            Ui.Run(() => (SignatureControlForm)Ui.OpenForm(f => f is SignatureControlForm && (match == null || match(f))));

        private static Form PadWindow() => Ui.Run(() => Ui.OpenForm(f => f.Text == "Signature Pad (stand-in)" && f.Visible));

        private static SigPlusNET PadOf(SignatureControlForm form) => Ui.Run(() => Ui.Find<SigPlusNET>(form, "SigPlusNET"));

        /// <summary>The pen on the pad window: down at the first point, through the others, up at the last.</summary>
        private static void Pen(Form window, params Point[] points)
        {
            Ui.Run(() =>
            {
                // A single point is a tap: down and up at the same spot with no moves. This is how
                // the Clear and Finish buttons are pressed. An empty array throws.
                Mouse(window, "OnMouseDown", points[0]);
                foreach (Point point in points.Skip(1))
                {
                    Mouse(window, "OnMouseMove", point);
                }
                Mouse(window, "OnMouseUp", points[points.Length - 1]);
            });
        }

        /// <summary>
        /// Invoking the protected handlers raises the mouse events without real input. Each call is
        /// a left button with one click and no wheel delta.
        /// </summary>
        private static void Mouse(Form window, string handler, Point point) =>
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(window, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });

        /// <summary>What the pad's LCD shows, as its window paints it.</summary>
        private static Bitmap Lcd(SigPlusNET pad) => Ui.Run(() =>
        {
            // The bitmap is the size of the LCD, so its pixel coordinates are the pen's
            // coordinates.
            var size = (Size)typeof(SigPlusNET).GetProperty("LcdSize", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pad);
            var image = new Bitmap(size.Width, size.Height);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                typeof(SigPlusNET).GetMethod("PaintLcd", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pad, new object[] { graphics });
            }
            return image;
        });

        private static bool Dark(SigPlusNET pad, Point point)
        {
            using (Bitmap lcd = Lcd(pad))
            {
                return lcd.GetPixel(point.X, point.Y).GetBrightness() < 0.5f;
            }
        }

        /// <summary>
        /// Whether the LCD shows the text somewhere: written black on white in the pad's text mode,
        /// or (inverse) drawn white on black, as the control draws its messages.
        /// </summary>
        private static bool Shows(SigPlusNET pad, string text, Font font, bool inverse)
        {
            bool[,] screen, mark;
            using (Bitmap lcd = Lcd(pad))
            {
                screen = Ink(lcd, inverse);
            }
            // Text that runs past 400 by 60 pixels is cut off, and only the part that was drawn is
            // searched for.
            using (var glyphs = new Bitmap(400, 60))
            using (Graphics graphics = Graphics.FromImage(glyphs))
            {
                graphics.Clear(inverse ? Color.Black : Color.White);
                if (!inverse)
                {
                    // Text-mode marks are drawn without antialiasing, so every pixel is fully ink
                    // or fully background, like the pad's one-bit text. Inverse marks keep the
                    // default hint.
                    graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                }
                graphics.DrawString(text, font, inverse ? Brushes.White : Brushes.Black, 0, 0);
                mark = Ink(glyphs, inverse);
            }

            var ink = Enumerable.Range(0, mark.GetLength(0)).SelectMany(x => Enumerable.Range(0, mark.GetLength(1)).Where(y => mark[x, y]).Select(y => new Point(x, y))).ToList();
            // These values are the bounding box of the mark's ink. Text that draws no ink makes
            // Min throw on the empty list.
            int left = ink.Min(p => p.X), top = ink.Min(p => p.Y), width = ink.Max(p => p.X) - left + 1, height = ink.Max(p => p.Y) - top + 1;
            // The mark's box is compared with every position on the screen, and every pixel must
            // match, background included. The match is exact, so the font and size must be the
            // ones the pad draws with.
            for (int x = 0; x + width <= screen.GetLength(0); x++)
            {
                for (int y = 0; y + height <= screen.GetLength(1); y++)
                {
                    bool same = true;
                    for (int i = 0; i < width && same; i++)
                    {
                        for (int j = 0; j < height && same; j++)
                        {
                            same = screen[x + i, y + j] == mark[left + i, top + j];
                        }
                    }
                    if (same)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool[,] Ink(Bitmap image, bool inverse)
        {
            var ink = new bool[image.Width, image.Height];
            for (int x = 0; x < image.Width; x++)
            {
                for (int y = 0; y < image.Height; y++)
                {
                    // The test inverts the mark before comparing, so in inverse mode bright pixels
                    // count as ink. A white pixel of brightness 1.0 is ink when inverse is true,
                    // and background otherwise.
                    ink[x, y] = (image.GetPixel(x, y).GetBrightness() >= 0.5f) == inverse;
                }
            }
            return ink;
        }

        [Fact]
        public void CaptureSignature_starts_the_hidden_pad_form_and_strokes_and_Finish_send_SendSignature()
        {
            Pad("58");
            using (var session = new Session())
            {
                session.Receive(Capture(2));
                Assert.True(Ui.WaitFor(() => PadForm() != null));
                var form = PadForm();
                Assert.False(Ui.Run(() => form.Visible));
                Assert.Equal(SignaturePadTypeEnum.T_LBK750SE_WFB1_R, Ui.Run(() => form.signatureCaptureControl.SignaturePadType));
                var pad = PadOf(form);
                var font = Ui.Run(() => form.signatureCaptureControl.TextFont);
                var window = PadWindow();
                Assert.NotNull(window);

                // The splash first, then the prompt with the buttons and the signature box.
                Assert.False(Shows(pad, Prompt, font, false));
                Assert.True(Ui.WaitFor(() => Shows(pad, Prompt, font, false)), "no prompt on the pad");
                Pen(window, new Point(40, 60), new Point(90, 100), new Point(150, 70));
                Pen(window, new Point(170, 90), new Point(200, 110));
                Assert.True(Dark(pad, new Point(90, 100)), "strokes not inked on the pad");
                Assert.Empty(session.Replies);

                Pen(window, FinishButton);
                // The count is 5, from the strokes' 3 and 2 points. The taps on Finish add none.
                Assert.Equal(5, Ui.Run(() => pad.NumberOfTabletPoints()));
                string signature = Ui.Run(() => pad.GetSigString());
                string json = session.WaitForReply();
                Assert.Contains("\"MessageType\":10", json);
                // The reply's Data field is the Base64 of the UTF-8 bytes of the signature string.
                Assert.Equal(Encoding.UTF8.GetBytes(signature), Convert.FromBase64String(Regex.Match(json, "\"Data\":\"([^\"]*)\"").Groups[1].Value));
                Assert.Equal(signature, Ui.Run(() => form.signatureCaptureControl.Signature));
                Assert.True(Shows(pad, "Thank you for Signing", Control.DefaultFont, true), "no thanks on the pad");
                // Point (90, 100) lay on a stroke, so if it is no longer dark, the thanks replaced
                // the signature.
                Assert.False(Dark(pad, new Point(90, 100)), "the signature stays on the pad under the thanks");
                Ui.Run(() => form.Close());
            }
        }

        [Fact]
        public void Requests_are_throttled_and_need_a_pad_and_Finish_needs_strokes_Clear_clears_and_Cancel_stops_the_pad()
        {
            using (var session = new Session())
            {
                session.Receive(Capture(1));
                // No model is set here, so neither the form nor the pad window may appear within a
                // second.
                Assert.False(Ui.WaitFor(() => PadForm() != null || PadWindow() != null, 1000));
            }

            Pad("11");
            using (var session = new Session())
            {
                session.Receive(Capture(1));
                Assert.True(Ui.WaitFor(() => PadForm() != null));
                var form = PadForm();
                Assert.Equal(SignaturePadTypeEnum.T_LBK462_HSB_R, Ui.Run(() => form.signatureCaptureControl.SignaturePadType));
                // A second request while the form is open neither replaces the form nor changes
                // its pad type.
                session.Receive(Capture(2));
                Assert.False(Ui.WaitFor(() => PadForm() != form, 1000));
                Assert.Equal(SignaturePadTypeEnum.T_LBK462_HSB_R, Ui.Run(() => form.signatureCaptureControl.SignaturePadType));

                var pad = PadOf(form);
                var font = Ui.Run(() => form.signatureCaptureControl.TextFont);
                var window = PadWindow();
                Assert.True(Ui.WaitFor(() => Shows(pad, Prompt, font, false)), "no prompt on the pad");

                // Finish with nothing signed: the pad asks for a signature and nothing is sent; a
                // stroke within its pause waits for the next Finish, which sends it once. After the
                // pauses the message goes and the pad is wiped.
                const string PleaseSign = "Please Sign before Continuing";
                Pen(window, FinishButton);
                Assert.True(Shows(pad, PleaseSign, Control.DefaultFont, true), "no request to sign on the pad");
                Assert.Empty(session.Replies);
                Pen(window, new Point(30, 50), new Point(80, 55), new Point(130, 45));
                Assert.Empty(session.Replies);
                Pen(window, FinishButton);
                Assert.Contains("\"MessageType\":10", session.WaitForReply());
                // WaitFor polls until the pauses end and the pad is wiped. Point (2, 40) is the
                // spot checked.
                Assert.True(Ui.WaitFor(() => !Dark(pad, new Point(2, 40))), "the pad is not wiped after the thanks");
                Assert.False(Shows(pad, PleaseSign, Control.DefaultFont, true));
                Assert.Single(session.Replies);

                // Clear drops the strokes and wipes them off the pad.
                Pen(window, new Point(40, 40), new Point(120, 50));
                Assert.True(Dark(pad, new Point(80, 45)));
                Pen(window, ClearButton);
                // Clear resets the point count to zero as well as the screen.
                Assert.Equal(0, Ui.Run(() => pad.NumberOfTabletPoints()));
                Assert.False(Dark(pad, new Point(80, 45)));

                // Cancel stops the pad; a Finish after it sends nothing.
                Pen(window, new Point(40, 40), new Point(120, 50));
                session.Receive(Session.Message(6));
                Assert.True(Ui.WaitFor(() => form.IsDisposed && window.IsDisposed && PadWindow() == null));
                // The handlers are invoked on the disposed window, and the reply count must stay
                // at one.
                Pen(window, FinishButton);
                Assert.Single(session.Replies);
            }
        }

        [Fact]
        public void The_prompt_lines_go_one_below_the_other_and_setup_ends_when_no_pad_takes_them()
        {
            Pad("11");
            var font = new Font("Courier New", 6, FontStyle.Regular, GraphicsUnit.Pixel);
            var form = Ui.Run(() => new SignatureControlForm(SignaturePadTypeEnum.T_LBK462_HSB_R));
            Ui.Run(() =>
            {
                // The control gets its own copy, so the test's font stays usable for Shows
                // whatever the control does with its copy.
                form.signatureCaptureControl.TextFont = (Font)font.Clone();
                form.signatureCaptureControl.FinishScreenText = "Sign" + Environment.NewLine + "Here";
                form.signatureCaptureControl.StartCapture();
            });
            var pad = PadOf(form);
            // The second line shows as ink between the first line and the signature box.
            Func<bool> secondLine = () =>
            {
                using (Bitmap lcd = Lcd(pad))
                {
                    // This scans x from 80 to 159 and y from 13 to 21, the band below a 6-pixel
                    // first line.
                    return Enumerable.Range(80, 80).Any(x => Enumerable.Range(13, 9).Any(y => lcd.GetPixel(x, y).GetBrightness() < 0.5f));
                }
            };
            Assert.True(Ui.WaitFor(() => Shows(pad, "Sign", font, false) && secondLine()), "the prompt lines do not show");
            Ui.Run(() => form.Dispose());

            // With no pad, StartCapture must still raise SetupComplete within ten seconds.
            Pad(null);
            form = Ui.Run(() => new SignatureControlForm(SignaturePadTypeEnum.T_LBK462_HSB_R));
            var setUp = new System.Threading.ManualResetEventSlim();
            Ui.Run(() =>
            {
                form.signatureCaptureControl.SetupComplete += setUp.Set;
                form.signatureCaptureControl.StartCapture();
            });
            Assert.True(setUp.Wait(10000), "the setup does not end");
            Ui.Run(() => form.Dispose());
        }

        [Fact]
        public void The_test_items_open_the_pad_form_as_a_dialog_that_sends_nothing_and_the_battery_row_shows_for_model_58()
        {
            Pad("58", "37");
            using (var session = new Session())
            {
                var main = session.Main;
                Assert.Equal(LayoutVisibility.Always, Ui.Run(() => Field<DevExpress.XtraLayout.LayoutControlItem>(main, "batteryLevelLayoutControlItem").Visibility));
                Assert.Equal(37, Ui.Run(() => Convert.ToInt32(Field<DevExpress.XtraEditors.ProgressBarControl>(main, "progressBarControl1").EditValue)));

                var items = Field<DevExpress.XtraBars.FluentDesignSystem.FluentFormDefaultManager>(main, "fluentFormDefaultManager1").Items;
                // The item is posted rather than run, so the test thread is not held while the
                // dialog's modal loop runs.
                Ui.Post(() => items.Single(i => i.Caption == "Test Wireless Signature Pad").PerformClick());
                // Visible and Modal together tell the dialog apart from the hidden form a capture
                // request opens.
                Assert.True(Ui.WaitFor(() => PadForm(f => f.Visible && f.Modal) != null));
                var form = PadForm();
                Assert.Equal(SignaturePadTypeEnum.T_LBK750SE_WFB1_R, Ui.Run(() => form.signatureCaptureControl.SignaturePadType));
                var pad = PadOf(form);
                var font = Ui.Run(() => form.signatureCaptureControl.TextFont);
                Assert.True(Ui.WaitFor(() => Shows(pad, Prompt, font, false)), "no prompt on the pad");
                var window = PadWindow();
                Pen(window, new Point(40, 60), new Point(90, 100));
                Pen(window, FinishButton);
                Assert.True(Shows(pad, "Thank you for Signing", Control.DefaultFont, true), "no thanks on the pad");
                Ui.Run(() => form.Close());
                Assert.True(Ui.WaitFor(() => form.IsDisposed));

                Ui.Post(() => items.Single(i => i.Caption == "Test Wired Signature Pad").PerformClick());
                Assert.True(Ui.WaitFor(() => PadForm(f => f.Visible && f.Modal) != null));
                form = PadForm();
                Assert.Equal(SignaturePadTypeEnum.T_LBK462_HSB_R, Ui.Run(() => form.signatureCaptureControl.SignaturePadType));
                Ui.Run(() => form.Close());
                Assert.True(Ui.WaitFor(() => form.IsDisposed));
                // Neither dialog replied, even though the first one was signed and finished.
                Assert.Empty(session.Replies);
            }

            // The battery row is hidden both for model 11 and when no pad is set.
            foreach (string model in new[] { "11", null })
            {
                Pad(model);
                using (var session = new Session())
                {
                    Assert.Equal(LayoutVisibility.Never, Ui.Run(() => Field<DevExpress.XtraLayout.LayoutControlItem>(session.Main, "batteryLevelLayoutControlItem").Visibility));
                }
            }
        }
    }
}
