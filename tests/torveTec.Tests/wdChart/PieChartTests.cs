/*
 * Checks the pie chart control on a shown form: slices sized by share, legend rows, click and
 * hover events, printing and a resx round trip. Show sets the chart up with three pairs, one of
 * them zero, and pumps input so it is painted. At turns an angle and radius into panel pixels, and
 * Reddish and Bluish compare channels rather than exact colours, so the checks hold under shading.
 * Dispose calls XInput.Park after every test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using torveTec.Tests.wdListingCtrl;
using torveTec.wdChart;
using Xunit;
using Modal = torveTec.Tests.wdCtrl.Modal;

namespace torveTec.Tests.wdChart
{
    public class PieChartTests : IDisposable
    {
        public void Dispose() { XInput.Park(); }

        // The chart as the report page sets it up, shown with three pairs, one of them 0.
        static wdPieChart2D Show(Form form)
        {
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle(20, 20, 500, 320);
            var chart = new wdPieChart2D { Border = true, ChartMargins = new Padding(6), DisplaceSlices = true, DropShadow = true,
                Padding = new Padding(4), Location = new Point(29, 29), Size = new Size(373, 216) };
            form.Controls.Add(chart);
            form.Show();
            // Garage's zero value is expected to leave no slice. Kitchen's share is then 300 / 400
            // = 0.75 and Lounge's 100 / 400 = 0.25.
            chart.SetData(new ArrayList { new wdDataPair("Kitchen", 300), new wdDataPair("Garage", 0), new wdDataPair("Lounge", 100) });
            // Pumping lets the chart paint before any pixel is read.
            XInput.Pump();
            return chart;
        }

        // A point at angle degrees (clockwise from 3 o'clock) and radius r from the pie centre, in panel pixels.
        static Point At(Control panel, double degrees, double r)
        {
            double c = panel.Width / 2.0, a = degrees * Math.PI / 180;
            // Screen y grows downward, so angles run clockwise. On a panel 200 wide, At(panel, 90,
            // 50) gives (100, 150), straight below the centre.
            return new Point((int)(c + r * Math.Cos(a)), (int)(c + r * Math.Sin(a)));
        }

        /// <summary>
        /// The margin of 20 keeps faint tints and antialiased edges from counting.
        /// </summary>
        static bool Reddish(Color c) { return c.R > c.B + 20; }   // LightSalmon: the first slice
        static bool Bluish(Color c) { return c.B > c.R + 20; }    // LightSteelBlue: the second

        static Color Pixel(Control c, Point p) { return Modal.Pixel(c, p.X, p.Y); }

        [Fact]
        public void SetDataDrawsNonZeroSlicesByShareAndListsThemInTheLegend()
        {
            using (var form = new Form())
            {
                var chart = Show(form);
                Control panel = chart.ChartPanel;

                Assert.Equal(new[] { "Kitchen 0.75", "Lounge 0.25" }, chart.Slices.ToArray().Select(s => ((wdPieSlice)s).Name + " " + ((wdPieSlice)s).Percent));
                // Three quarters clockwise from 3 o'clock are Kitchen's, the last quarter Lounge's.
                foreach (int deg in new[] { 45, 135, 225 })
                    Assert.True(Reddish(Pixel(panel, At(panel, deg, 50))), deg + " " + Pixel(panel, At(panel, deg, 50)));
                Assert.True(Bluish(Pixel(panel, At(panel, 315, 50))));

                // One legend row per slice, tinted in its colour, with text in the name, percent and value cells.
                Assert.Equal(2, chart.Legend.Items.Count);
                Control rows = chart.Legend.ListControl;
                for (int i = 0; i < 2; i++)
                {
                    // Legend rows are stacked ItemHeight apart, and each row's first pixel carries
                    // its slice's tint.
                    var bounds = new Rectangle(0, i * chart.Legend.ItemHeight, rows.Width, chart.Legend.ItemHeight);
                    Color tint = Modal.Pixel(rows, 1, bounds.Y + 1);
                    Assert.True(i == 0 ? Reddish(tint) : Bluish(tint), i + " " + tint);
                    for (int col = 0; col < 3; col++)
                        Assert.True(DarkPixels(rows, chart.Legend.GetColumnRectangle(col, bounds)) > 5, "row " + i + " column " + col);
                }
            }
        }

        static int DarkPixels(Control c, Rectangle r)
        {
            int n = 0;
            using (var bmp = new Bitmap(r.Width, r.Height))
            {
                using (var g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(c.PointToScreen(r.Location), Point.Empty, r.Size);
                for (int x = 0; x < r.Width; x++)
                    for (int y = 0; y < r.Height; y++)
                        if (bmp.GetPixel(x, y).GetBrightness() < 0.3) n++;
            }
            return n;
        }

        [Fact]
        public void ClickingAndHoveringRaiseTheSliceIndexAndHoverLiftsTheSlice()
        {
            using (var form = new Form())
            {
                var chart = Show(form);
                Control panel = chart.ChartPanel;
                var clicked = new List<int>();
                var moved = new List<int>();
                chart.ChartClicked += (s, e) => clicked.Add(e.Index);
                chart.ChartMouseMove += (s, e) => moved.Add(e.Index);

                // Just past Lounge's rim is white until hovering lifts the slice outward.
                Point rim = At(panel, 315, panel.Width * 0.44 + 4);
                Assert.Equal(Color.White.ToArgb(), Pixel(panel, rim).ToArgb());
                Point lounge = At(panel, 315, 50);
                XInput.MoveTo(panel, lounge.X, lounge.Y);
                // Lounge reports index 1: with Garage dropped it is the second slice.
                Assert.Equal(1, moved[moved.Count - 1]);
                Assert.True(Bluish(Pixel(panel, rim)), Pixel(panel, rim).ToString());

                Point kitchen = At(panel, 135, 50);
                XInput.Click(panel, kitchen.X, kitchen.Y);
                // The corner at (3, 3) lies outside the pie, so both the click and the move report
                // -1.
                XInput.Click(panel, 3, 3);
                Assert.Equal(new[] { 0, -1 }, clicked);
                Assert.Equal(-1, moved[moved.Count - 1]);
            }
        }

        [Fact]
        public void PrintDrawsTheChartAndLegendOntoThePage()
        {
            using (var form = new Form())
            {
                var chart = Show(form);
                // The preview controller renders the page into an image, so no printer is needed.
                var doc = new PrintDocument { PrintController = new PreviewPrintController() };
                doc.PrintPage += (s, e) => chart.Print(e, 100, 100, 400, 400);
                doc.Print();
                var page = (Bitmap)((PreviewPrintController)doc.PrintController).GetPreviewPageInfo()[0].Image;

                // Print laid the panel and legend out for the page; the page shows them at (100, 100) on.
                Control panel = chart.ChartPanel;
                // Page pixels are offset by the 100 by 100 print origin plus the panel's place in
                // the chart.
                Func<Point, Color> onPage = p => page.GetPixel(100 + panel.Left + p.X, 100 + panel.Top + p.Y);
                Assert.True(Reddish(onPage(At(panel, 135, panel.Width / 4))));
                Assert.True(Bluish(onPage(At(panel, 315, panel.Width / 4))));
                // One ItemHeight down is the second legend row, tinted for Lounge.
                Assert.True(Bluish(page.GetPixel(100 + chart.Legend.Left + 2, 100 + chart.Legend.Top + chart.Legend.ItemHeight + 2)));
                Assert.Equal(Color.Silver.ToArgb(), page.GetPixel(300, 100).ToArgb());
            }
        }

        [Fact]
        public void PaintedSlicesRoundTripThroughADesignerResx()
        {
            using (var form = new Form())
            {
                var chart = Show(form);
                var resx = new StringWriter();
                // The slices are written under a designer-style resource name and read back as an
                // ArrayList.
                using (var w = new ResXResourceWriter(resx))
                    w.AddResource("wdPieChart2D1.Slices", chart.Slices);
                using (var r = new ResXResourceReader(new StringReader(resx.ToString())))
                foreach (DictionaryEntry e in r)
                    chart.Slices = (ArrayList)e.Value;
                Assert.Equal(new[] { "Kitchen", "Lounge" }, chart.Slices.ToArray().Select(s => ((wdPieSlice)s).Name));
            }
        }
    }
}
