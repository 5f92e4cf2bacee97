/*
 * Drives the image viewer form end to end, checking file-to-file navigation, zoom limits, print
 * preview and page-setup margins. Viewer builds a shown viewer over two generated red images, and
 * every test disposes it when done. The title assertions depend on the generated file names. The
 * preview test finds the image on the rendered page by its exact red colour. Each callback given
 * to Modal.WhenShown is registered before the menu click that opens its dialog, and it closes that
 * dialog itself.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using torveTec.wdCtrl;
using Xunit;

namespace torveTec.Tests.wdCtrl
{
    public class ImageViewerTests
    {
        /// <summary>
        /// Writes two 60×40 PNGs filled solid red into the temp folder and loads them into a new
        /// viewer with one caption each. It shows the viewer and pumps messages so the first image
        /// is on screen before the caller uses it. The caller owns the returned form.
        /// </summary>
        static wdImageViewer Viewer()
        {
            var files = new ArrayList();
            foreach (var pic in new[] { "one", "two" })
            {
                // The file names are what the viewer title shows, so the tests assert on
                // "ctrl-one.png" and "ctrl-two.png".
                string path = Path.Combine(Path.GetTempPath(), "ctrl-" + pic + ".png");
                using (var bmp = new Bitmap(60, 40))
                {
                    using (var g = Graphics.FromImage(bmp)) g.Clear(Color.Red);
                    bmp.Save(path, ImageFormat.Png);
                }
                files.Add(path);
            }
            // The files and captions are set before Show, and InitialImageIndex 0 opens on the
            // first file.
            var viewer = new wdImageViewer();
            viewer.ImageFiles = files;
            viewer.InfoText = new ArrayList { "First caption", "Second caption" };
            viewer.InitialImageIndex = 0;
            viewer.Show();
            Application.DoEvents();
            return viewer;
        }

        [Fact]
        public void NextAndPreviousWrapRoundAndZoomStopsAt8AndAQuarter()
        {
            using (var viewer = Viewer())
            {
                // With two images, Next from the second image and Previous from the first both
                // wrap around, so the title alternates one, two, one, two.
                Assert.Equal("ctrl-one.png", viewer.Text);
                var next = Modal.Find<Button>(viewer, "btnNext");
                next.PerformClick();
                Assert.Equal("ctrl-two.png", viewer.Text);
                next.PerformClick();
                Assert.Equal("ctrl-one.png", viewer.Text);
                Modal.Find<Button>(viewer, "btnPrevious").PerformClick();
                Assert.Equal("ctrl-two.png", viewer.Text);

                var zoomIn = Modal.Find<Button>(viewer, "btnZin");
                var zoomOut = Modal.Find<Button>(viewer, "btnZout");
                // Ui.Call invokes ProcessDialogKey by name, so the zoom goes through the form's
                // own key handling without real keyboard input.
                for (int i = 0; i < 4; i++)
                    Ui.Call(viewer, "ProcessDialogKey", Keys.Add);
                // After four zoom-in steps the title must show 800 and zoom-in must be disabled
                // while zoom-out stays enabled.
                Assert.StartsWith("ctrl-two.png - 800", viewer.Text);
                Assert.False(zoomIn.Enabled);
                Assert.True(zoomOut.Enabled);
                // Six zoom-out steps from the top must reach 25, and the buttons swap: zoom-out is
                // disabled and zoom-in is enabled.
                for (int i = 0; i < 6; i++)
                    Ui.Call(viewer, "ProcessDialogKey", Keys.Subtract);
                Assert.StartsWith("ctrl-two.png - 25", viewer.Text);
                Assert.False(zoomOut.Enabled);
                Assert.True(zoomIn.Enabled);
            }
        }

        [Fact]
        public void PrintPreviewShowsTheImageWithItsCaption()
        {
            // The test fails here with a readable message when no printer is installed, because
            // preview needs one.
            Assert.True(PrinterSettings.InstalledPrinters.Count > 0, "print preview needs a printer (e.g. CUPS with a cups-pdf queue)");
            using (var viewer = Viewer())
            {
                Bitmap page = null;
                // The dialog is enlarged and pumped so the preview has laid out its page, then the
                // preview control is captured to a bitmap. page stays null if the dialog never
                // opens.
                Modal.WhenShown<PrintPreviewDialog>(dialog =>
                {
                    dialog.Size = new Size(900, 1200);
                    Application.DoEvents();
                    var preview = dialog.PrintPreviewControl;
                    page = new Bitmap(preview.Width, preview.Height);
                    preview.DrawToBitmap(page, new Rectangle(Point.Empty, page.Size));
                });
                ((ToolStripMenuItem)viewer.MainMenuStrip.Items[0]).DropDownItems["MenuItemPreview"].PerformClick();

                // Builds the bounding box of every pixel that exactly matches Color.Red, growing
                // it one pixel at a time with Rectangle.Union. Scaling may blend the image's
                // edges, so only pure-red pixels count.
                Rectangle red = Rectangle.Empty;
                for (int x = 0; x < page.Width; x++)
                    for (int y = 0; y < page.Height; y++)
                        if (page.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())
                            red = red.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(red, new Rectangle(x, y, 1, 1));
                Assert.False(red.IsEmpty);
                // Looks for any dark pixel (brightness below 0.5) in a band under the red box, as
                // wide as the box and twice its height, which is where the caption is expected.
                bool caption = false;
                for (int x = red.Left; x < red.Right; x++)
                    for (int y = red.Bottom; y < red.Bottom + red.Height * 2; y++)
                        caption |= page.GetPixel(x, y).GetBrightness() < 0.5f;
                Assert.True(caption);
                page.Dispose();
            }
        }

        [Fact]
        public void PrintWithoutPreviewUsesTheMarginsChosenInPageSetup()
        {
            Assert.True(PrinterSettings.InstalledPrinters.Count > 0, "printing needs a printer (e.g. CUPS with a cups-pdf queue)");
            using (var viewer = Viewer())
            {
                // The margins are read where the viewer's document prints its page.
                var ctrl = Modal.Find<wdImageViewerCtrl>(viewer, "wdImageViewerCtrl1");
                // Reads the control's non-public printDoc field through reflection so the test can
                // see the page bounds that are actually printed.
                var doc = (PrintDocument)typeof(wdImageViewerCtrl).GetField("printDoc", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ctrl);
                Rectangle printed = Rectangle.Empty;
                // The handler records e.MarginBounds on every page, so a non-empty rectangle
                // proves a page was printed.
                doc.PrintPage += (s, e) => printed = e.MarginBounds;
                var file = (ToolStripMenuItem)viewer.MainMenuStrip.Items[0];

                // Doubles whatever left margin the page-setup dialog shows and confirms with OK.
                // The doubled value then has to reach the print document.
                Modal.WhenShown<Form>("Page Setup", dialog =>
                {
                    var box = Modal.Find<TextBox>(dialog, "textbox_left");
                    box.Text = (double.Parse(box.Text) * 2).ToString();
                    Modal.Find<Button>(dialog, "button_ok").PerformClick();
                });
                file.DropDownItems["MenuItemSetup"].PerformClick();
                // Clicks whichever button in the print dialog reads OK.
                Modal.WhenShown<Form>("Print", dialog =>
                {
                    foreach (Control c in dialog.Controls)
                        if (c is Button && c.Text == "OK")
                            ((Button)c).PerformClick();
                });
                file.DropDownItems["MenuItemPrint"].PerformClick();

                // Ui.Until is given the condition so the assertion does not rely on PrintPage
                // having run before the menu click returned. The 150 threshold lies between the
                // undoubled 100 and the doubled 200.
                Assert.True(Ui.Until(() => !printed.IsEmpty));
                // The default margin is 100 hundredths of an inch; page setup doubled it.
                Assert.True(printed.Left > 150, "left margin " + printed.Left);
            }
        }
    }
}
