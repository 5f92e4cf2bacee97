/*
 * Opens wdMsgBox.ShowIt once for every button of every button set and checks the title, the
 * visible button labels, the drawn message text, the icon and the returned DialogResult. Each
 * dialog is inspected and closed from a Modal.WhenShown callback, which is registered before
 * ShowIt blocks.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torveTec.wdCtrl;
using Xunit;

namespace torveTec.Tests.wdCtrl
{
    public class MsgBoxTests
    {
        [Fact]
        public void ShowItShowsTheTextAndIconAndReturnsTheResultOfTheButtonPressed()
        {
            // Each button set is paired with the labels its visible buttons must show, in order.
            // The loop runs one dialog per button, 1 + 2 + 2 + 3 = 8 dialogs in all.
            var sets = new[]
            {
                Tuple.Create(wdMsgBoxButtons.OK, new[] { "OK" }),
                Tuple.Create(wdMsgBoxButtons.OKCancel, new[] { "OK", "Cancel" }),
                Tuple.Create(wdMsgBoxButtons.YesNo, new[] { "Yes", "No" }),
                Tuple.Create(wdMsgBoxButtons.YesNoCancel, new[] { "Yes", "No", "Cancel" }),
            };
            // Image kinds are taken in turn with shown++ modulo the number of enum values, so
            // successive dialogs use different images and wrap round when the list runs out.
            var images = (wdMsgBoxImage[])Enum.GetValues(typeof(wdMsgBoxImage));
            int shown = 0;
            Image lastIcon = null;
            foreach (var set in sets)
                for (int pressed = 0; pressed < set.Item2.Length; pressed++)
                {
                    wdMsgBoxImage img = images[shown++ % images.Length];
                    // The caption joins the button set and image names, which makes each dialog's
                    // title distinct and checkable.
                    string caption = set.Item1 + " " + img;
                    string[] texts = null;
                    DialogResult expected = DialogResult.None;
                    string title = null;
                    bool iconShown = false, textDrawn = false;
                    Image icon = null;
                    Modal.WhenShown<wdMsgBox>(box =>
                    {
                        title = box.Text;
                        // Only visible buttons among button1 to button3 are kept, so a one-button
                        // box yields one label and the index pressed picks among those in order.
                        Button[] buttons = new[] { "button1", "button2", "button3" }
                            .Select(n => Modal.Find<Button>(box, n)).Where(b => b.Visible).ToArray();
                        texts = buttons.Select(b => b.Text).ToArray();
                        var pb = Modal.Find<PictureBox>(box, "pictureBox1");
                        iconShown = pb.Visible;
                        icon = pb.Image;
                        var panel = Modal.Find<Panel>(box, "panelMsg");
                        using (var bmp = new Bitmap(panel.Width, panel.Height))
                        {
                            panel.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                            // Samples a 60×12 box at the centre of the message panel, where the
                            // text is expected to be drawn. The panel must be at least that size
                            // or GetPixel throws.
                            textDrawn = Dark(bmp, panel.Width / 2 - 30, panel.Height / 2 - 6, 60, 12);
                        }
                        // The expected result is read from the button before it is clicked, so the
                        // test checks that ShowIt returns the clicked button's DialogResult.
                        expected = buttons[pressed].DialogResult;
                        buttons[pressed].PerformClick();
                    });
                    DialogResult result = wdMsgBox.ShowIt("Delete it?", caption, set.Item1, img);

                    Assert.Equal(caption, title);
                    Assert.Equal(set.Item2, texts);
                    Assert.True(textDrawn);
                    Assert.Equal(expected, result);
                    // The picture box must be visible exactly when an image other than None was
                    // asked for.
                    Assert.Equal(img != wdMsgBoxImage.None, iconShown);
                    if (img != wdMsgBoxImage.None)
                        Assert.NotSame(lastIcon, icon);   // each image sets its own icon
                    lastIcon = icon;
                }
        }

        /// <summary>
        /// Returns true at the first pixel in the rectangle whose brightness is below 0.3, and
        /// false if none is found. Coordinates outside the bitmap make GetPixel throw.
        /// </summary>
        static bool Dark(Bitmap bmp, int x0, int y0, int w, int h)
        {
            for (int x = x0; x < x0 + w; x++)
                for (int y = y0; y < y0 + h; y++)
                    if (bmp.GetPixel(x, y).GetBrightness() < 0.3f)
                        return true;
            return false;
        }
    }
}
