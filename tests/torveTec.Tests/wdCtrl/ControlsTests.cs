/*
 * Paints the custom controls on real forms and samples their pixels to check shape, colour and
 * behaviour. Host puts a control at (20, 20) on a 300 by 200 form, shows it and pumps messages so
 * it has painted. Near accepts colours whose red, green and blue differences add up to under 40,
 * absorbing antialiasing and blending. Ui.Until retries where a change repaints only later.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using torveTec.wdCtrl;
using torveTec.wdUtils;
using Xunit;

namespace torveTec.Tests.wdCtrl
{
    public class ControlsTests
    {
        static Form Host(Control c, Color back)
        {
            var form = new Form { BackColor = back, StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), ClientSize = new Size(300, 200) };
            c.Location = new Point(20, 20);
            form.Controls.Add(c);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Red (255, 0, 0) against (240, 10, 10) differs by 15 + 10 + 10 = 35 and counts as near;
        /// against (230, 20, 10) the sum is 55 and it does not.
        /// </summary>
        static bool Near(Color a, Color b) { return Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B) < 40; }

        [Fact]
        public void RoundedButtonPaintsRoundedInItsColoursAndClicks()
        {
            // A flat style with no border leaves the centre pixel at (40, 15) to the fill colour
            // alone.
            var button = new wdRoundedButton { Size = new Size(80, 30), CornerRadius = 10, BackColor = Color.Red, DisabledBackColor = Color.Blue, FlatStyle = FlatStyle.Flat };
            button.FlatAppearance.BorderSize = 0;
            using (Host(button, Color.White))
            {
                int clicks = 0;
                button.Click += (s, e) => clicks++;
                button.PerformClick();
                Assert.Equal(1, clicks);
                Assert.True(Near(Color.Red, Modal.Pixel(button, 40, 15)));
                button.Enabled = false;
                // Once disabled, the button is expected to fill with DisabledBackColor instead of
                // BackColor.
                Assert.True(Near(Color.Blue, Modal.Pixel(button, 40, 15)));

                // An image drawn in the middle goes once it is cleared.
                button.Enabled = true;
                using (var green = new Bitmap(10, 10))
                {
                    using (var g = Graphics.FromImage(green)) g.Clear(Color.Lime);
                    button.Image = green;
                    // The new image repaints later, so the pixel is polled until it turns lime.
                    Assert.True(Ui.Until(() => Near(Color.Lime, Modal.Pixel(button, 40, 15))));
                    button.Image = null;
                    Assert.True(Ui.Until(() => Near(Color.Red, Modal.Pixel(button, 40, 15))));
                }
            }
        }

        [Fact]
        public void GroupBoxRoundsAllCornersByDefaultAndDrawsItsCaption()
        {
            var box = new wdGroupBox { Size = new Size(200, 100), Caption = "Group By", BorderColor = Color.Red, BackColor = Color.White };
            using (Host(box, Color.White))
            {
                Assert.Equal(CornerType.All, box.CornerType);
                // The top-left corner area just below the caption line: it stays free of border
                // when the corner is rounded.
                Func<bool> redCorner = () =>
                {
                    for (int x = 0; x < 3; x++)
                        for (int y = 6; y < 10; y++)
                            if (Near(Color.Red, Modal.Pixel(box, x, y))) return true;
                    return false;
                };
                Assert.False(redCorner());
                // At mid-height the left edge is straight, so the red border shows there.
                Assert.True(Near(Color.Red, Modal.Pixel(box, 1, 50)));
                bool text = false;
                // The caption is looked for as any dark pixel in the strip where the text sits.
                for (int x = 15; x < 60 && !text; x++)
                    for (int y = 0; y < 14 && !text; y++)
                        text = Modal.Pixel(box, x, y).GetBrightness() < 0.3f;
                Assert.True(text);
                box.CornerType = CornerType.None;
                // With square corners the border now reaches the corner area.
                Assert.True(redCorner());
            }
        }

        [Fact]
        public void GroupBoxShownAfterItsFormOpenedAppears()
        {
            var box = new wdGroupBox { Size = new Size(200, 100), Caption = "Later", BorderColor = Color.Red, BackColor = Color.White, Visible = false };
            // The docked label covers the box's inside; the border at the left edge must still
            // show once the box is made visible.
            box.Controls.Add(new Label { Dock = DockStyle.Fill });
            using (Host(box, Color.White))
            {
                box.Visible = true;
                Assert.True(Near(Color.Red, Modal.Pixel(box, 1, 50)));
            }
        }

        [Fact]
        public void PlaquePanelPaintsItsCurvedShapeInPanelColor()
        {
            var plaque = new wdPlaquePanel { Size = new Size(150, 54), Caption = "Expired", PanelColor = Color.Green };
            using (Host(plaque, Color.Black))
            {
                // The left middle point lies inside the plaque's shape, while the corner at (4, 4)
                // lies outside the curve and shows the black form.
                Assert.True(Near(Color.Green, Modal.Pixel(plaque, 10, 27)));
                Assert.True(Near(Color.Black, Modal.Pixel(plaque, 4, 4)));
                plaque.PanelColor = Color.Blue;
                Assert.True(Near(Color.Blue, Modal.Pixel(plaque, 10, 27)));
            }
        }

        [Fact]
        public void NumericTextBoxKeepsTheFocusOnALetterAndFormatsANumberClearingItsTwin()
        {
            var box = new NumericTextBox();
            var twin = new NumericTextBox { Text = "5.00" };
            box.Twin = twin;
            using (var form = Host(box, SystemColors.Control))
            {
                twin.Location = new Point(20, 60);
                form.Controls.Add(twin);
                box.Focus();
                // A letter makes the text invalid, so leaving the box is refused and focus stays
                // on it.
                box.Text = "12a";
                twin.Focus();
                Application.DoEvents();
                Assert.False(box.IsValid);
                Assert.True(box.Error);
                Assert.True(box.Focused);

                box.Text = "12.5";
                twin.Focus();
                Application.DoEvents();
                Assert.True(twin.Focused);
                // A valid number is formatted to two decimals on leaving, and its twin is reset to
                // "0.00".
                Assert.Equal("12.50", box.Text);
                Assert.Equal("0.00", twin.Text);

                // Where the decimal separator is a comma, a dotted decimal stays as typed.
                var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                try
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    box.Focus();
                    box.Text = "3.25";
                    twin.Focus();
                    Application.DoEvents();
                    // Under de-DE the dot is not the decimal separator, so the text is kept as
                    // typed yet still counts as valid.
                    Assert.Equal("3.25", box.Text);
                    Assert.True(box.IsValid);
                }
                finally
                {
                    // The culture is restored so that later tests run under the original one.
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void NumericTextBoxRaisesValidatedAfterFormatting()
        {
            var box = new NumericTextBox();
            string validated = null;
            box.Validated += (s, e) => validated = box.Text;
            using (var form = Host(box, SystemColors.Control))
            {
                var next = new TextBox { Location = new Point(20, 60) };
                form.Controls.Add(next);
                box.Focus();
                box.Text = "7";
                next.Focus();
                Application.DoEvents();
                // The handler reads the text at Validated, so it must already see the formatted
                // "7.00".
                Assert.Equal("7.00", validated);
            }
        }

        [Fact]
        public void ShadowedFormShowsTheScreenUnderItsShadowAndClosesOnEscape()
        {
            using (var under = new Form { BackColor = Color.Yellow, StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Size = new Size(450, 400) })
            using (var form = new wdShadowedForm { StartPosition = FormStartPosition.Manual, Location = new Point(40, 40), ShadowDepth = 20 })
            {
                under.Show();
                Application.DoEvents();
                Size size = form.Size;
                form.Show();
                Application.DoEvents();
                // Showing the form grows it by ShadowDepth in both directions, and its content
                // keeps the width it had before.
                Assert.Equal(size + new Size(20, 20), form.Size);
                Assert.Equal(form.Width - 20, form.Controls[0].Width);
                Color strip = Modal.Pixel(form, form.ClientSize.Width - 5, form.ClientSize.Height / 2);
                // The shadow strip shows the yellow form under it darkened: red equals green and
                // blue stays low.
                Assert.True(strip.B < 60 && strip.R == strip.G, strip.ToString());
                // Escape sent through ProcessDialogKey must hide the form.
                Ui.Call(form, "ProcessDialogKey", Keys.Escape);
                Assert.False(form.Visible);
            }
        }
    }
}
