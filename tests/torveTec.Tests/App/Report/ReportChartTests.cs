/*
 * Builds a four-item inventory with locations, categories, a policy and a beneficiary, then checks
 * the report against it. The checks cover grouping, subtotals and totals, the pie chart's
 * drill-down, the listing's tooltips and double-click, and the chart tab's printed page. Fill
 * creates the data and shows the report, while Headers and Listed read the listing back and keep
 * group headers apart from item rows. The filter's Apply and the chart's click handler are called
 * by name through Ui.Call, and each check then reads the report's private fields.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using torveTec.Filtering;
using torveTec.wdChart;
using torveTec.wdListingCtrl;
using torveTec.Tests.wdListingCtrl;
using Xunit;
using static torveTec.Tests.App.DataRun;

namespace torveTec.Tests.App
{
    public class ReportChartTests
    {
        // Three locations, two categories, a policy on two items and a heir on one.
        static ReportCtrl Fill(MainForm form)
        {
            form.NewFile();
            InventoryDataSet ds = form.Data;
            // The policy row gets only a name, and its ID comes from the table.
            System.Data.DataRow policy = ds.PolicyTable.NewRow();
            policy["NAME"] = "HomeCover";
            ds.PolicyTable.Rows.Add(policy);
            ds.BeneficiaryTable.Rows.Add(null, "Anna", "", "Berg");
            // Each row gives the values for the columns named below, in the same order from
            // LOCATION_ID on. The totals are value times quantity: cost 300 + 2×20 + 400 + 2×60 =
            // 860 and value 500 + 2×35 + 250 + 2×45 = 910.
            object[,] items = { { "Armchair", 1, 1, 1, 300m, 500m, 1, 0 }, { "Stool", 1, 1, 2, 20m, 35m, -1, -1 },
                                { "Television", 2, 2, 1, 400m, 250m, 1, -1 }, { "Drill", 3, 2, 2, 60m, 45m, -1, -1 } };
            string[] column = { "DESCRIPTION", "LOCATION_ID", "CAT_ID", "QTY", "COST", "VALUE", "IPOLICY", "BENEFICIARY" };
            for (int i = 0; i < 4; i++)
            {
                // Each item is added through the item panel. Its row is then found by description,
                // and the remaining columns are written straight into the data.
                AddItem(form, (string)items[i, 0]);
                for (int c = 1; c < column.Length; c++)
                    DataRowFor(form, (string)items[i, 0])[column[c]] = items[i, c];
            }
            // The report is activated last, so it builds its listing from the finished data.
            form.ActivateView(form.Report);
            return form.Report;
        }

        static InventoryDataSet.ItemsRow DataRowFor(MainForm form, string description)
        {
            // Takes the first match by description, so the descriptions in Fill must be unique.
            return form.Data.ItemsTable.Rows.Cast<InventoryDataSet.ItemsRow>().First(r => r.DESCRIPTION == description);
        }

        static string[] Headers(ReportCtrl report)
        {
            // Only entries with the GroupHeader flag are taken, and their texts give the group
            // names in listing order.
            return report.ItemListing.Items.Cast<ListItem>().Where(l => (l.Flags & ItemFlag.GroupHeader) != 0).Select(l => l.Text).ToArray();
        }

        static string[] Listed(ReportCtrl report)
        {
            // Entries whose GetColumn is negative are skipped. The rest are looked up by that
            // number as an item ID and turned into descriptions.
            return report.ItemListing.Items.Cast<torveTec.Filtering.GridItem>().Where(l => l.GetColumn() >= 0).Select(l => report.DB.ItemsTable.FindByID(l.GetColumn()).DESCRIPTION).ToArray();
        }

        [Fact]
        public void GroupByRegroupsTheListWithTheSameTotalsAndAHeaderClickSortsEachGroup()
        {
            using (MainForm form = Start(Folder()))
            {
                ReportCtrl report = Fill(form);
                FilterControl filter = Field<FilterControl>(report, "filterCtrl1");
                // LoadFilter is called a second time, and the combo must still hold exactly the
                // RelatedEntity names, with none added twice.
                filter.LoadFilter(report); // loaded again, as for another report
                Assert.Equal(System.Enum.GetNames(typeof(RelatedEntity)), Field<ComboBox>(filter, "cbGroup").Items.Cast<string>());
                // These are the expected headers for each cbGroup index. Index 0 groups nothing,
                // and the Stool and the Drill, which have no beneficiary or policy, fall under
                // Unassigned.
                string[][] expected = { new string[0], new[] { "Unassigned", "Anna Berg" }, new[] { "Electronics", "Furniture" },
                                        new[] { "Bedroom", "Kitchen", "Living Room" }, new[] { "Unassigned", "HomeCover" } };
                for (int g = 0; g < 5; g++)
                {
                    Field<ComboBox>(filter, "cbGroup").SelectedIndex = g;
                    Ui.Call(Find<Button>(filter, "Apply"), "OnClick", System.EventArgs.Empty);
                    Assert.Equal(expected[g], Headers(report));
                    // Regrouping changes only the headers and subtotals. All four items stay
                    // listed, with one subtotal per header, and the totals stay at 860 and 910.
                    Assert.Equal(4, Listed(report).Length);
                    Assert.Equal(expected[g].Length, report.ItemListing.Items.Cast<ListItem>().Count(l => (l.Flags & ItemFlag.Summary) != 0)); // a subtotal a group
                    Assert.Equal(860m, Field<decimal>(report, "qTotalCost"));
                    Assert.Equal(910m, Field<decimal>(report, "qTotalValue"));
                }
                // Grouping by location lists Bedroom's Drill, then Kitchen's Armchair and Stool,
                // then Living Room's Television.
                Field<ComboBox>(filter, "cbGroup").SelectedIndex = 3;
                Ui.Call(Find<Button>(filter, "Apply"), "OnClick", System.EventArgs.Empty);
                Assert.Equal(new[] { "Drill", "Armchair", "Stool", "Television" }, Listed(report));
                // Column 6 is the cost column. A click on its header reorders items only inside
                // each group: Kitchen's Stool, costing less, moves ahead of the Armchair, while
                // the Drill and the Television stay where they are.
                Ui.Call(report.ItemListing.Columns[6], "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal(new[] { "Drill", "Stool", "Armchair", "Television" }, Listed(report));
            }
        }

        [Fact]
        public void AnItemDeletedFromASavedFileLeavesTheGroupsByBeneficiaryAndPolicy()
        {
            string dir = Folder();
            using (MainForm form = Start(dir))
            {
                ReportCtrl report = Fill(form);
                // FileDialogs supplies the path that the save dialog answers with, so OnFileSave
                // writes the file into the test folder.
                FileDialogs(System.IO.Path.Combine(dir, "home.pio"));
                Ui.Call(form, "OnFileSave", null, System.EventArgs.Empty);
                form.ActivateView(form.Detail);
                // Message answers the confirmation that the delete button raises. The panel shows
                // the Drill because it was the last item added.
                Message();
                ((Button)Field<ItemCtrl>(form.Detail, "_itemCtrl").Controls.Find("btnDelete", true)[0]).PerformClick(); // the Drill
                form.ActivateView(report);
                FilterControl filter = Field<FilterControl>(report, "filterCtrl1");
                // Grouped by beneficiary and then by policy, the three remaining items are listed.
                // The total value drops by the Drill's 2 × 45 to 820.
                foreach (int g in new[] { 1, 4 })
                {
                    Field<ComboBox>(filter, "cbGroup").SelectedIndex = g;
                    Ui.Call(Find<Button>(filter, "Apply"), "OnClick", System.EventArgs.Empty);
                    Assert.Equal(new[] { "Armchair", "Stool", "Television" }, Listed(report).OrderBy(d => d));
                    Assert.Equal(820m, Field<decimal>(report, "qTotalValue"));
                }
                var left = new System.Collections.Generic.List<string> { "Armchair", "Stool", "Television" };
                // Each pass regroups the report and then deletes whatever item the detail panel
                // shows. Its description is noted first, so left tracks the items that should
                // remain.
                foreach (int g in new[] { 4, 1 }) // an item deleted while the report is grouped by policy, then by beneficiary
                {
                    Field<ComboBox>(filter, "cbGroup").SelectedIndex = g;
                    Ui.Call(Find<Button>(filter, "Apply"), "OnClick", System.EventArgs.Empty);
                    form.ActivateView(form.Detail);
                    left.Remove(form.Detail.Controls.Find("tbDescription", true)[0].Text);
                    Message();
                    ((Button)Field<ItemCtrl>(form.Detail, "_itemCtrl").Controls.Find("btnDelete", true)[0]).PerformClick();
                    form.ActivateView(report);
                    Assert.Equal(left, Listed(report).OrderBy(d => d));
                    // The expected total is recomputed from the rows still in the table, as value
                    // times quantity.
                    Assert.Equal(form.Data.ItemsTable.Cast<InventoryDataSet.ItemsRow>().Sum(r => r.VALUE * r.QTY), Field<decimal>(report, "qTotalValue"));
                }
                // Two of the three remaining items have been deleted, so one is left.
                Assert.Single(left);
            }
        }

        [Fact]
        public void ClickingASliceDrillsIntoItsGroupAndClickingOutsideGoesBack()
        {
            using (MainForm form = Start(Folder()))
            {
                ReportCtrl report = Fill(form);
                wdPieChart2D chart = Field<wdPieChart2D>(report, "wdPieChart2D1");
                // The chart's slices follow the location grouping, one slice per location.
                Assert.Equal(new[] { "Bedroom", "Kitchen", "Living Room" }, chart.Slices.Cast<wdPieSlice>().Select(s => s.Name));

                // Slice 1 is Kitchen. Clicking it replaces the slices with that location's items
                // and puts the location's name in lblGroup.
                Ui.Call(chart, "OnChartClicked", new ChartClickedEventArgs(1));
                Assert.Equal(new[] { "Armchair", "Stool" }, chart.Slices.Cast<wdPieSlice>().Select(s => s.Name));
                Assert.Equal("Kitchen", Field<Label>(report, "lblGroup").Text);

                // An index of -1 means a click outside every slice. It restores the location
                // slices and the grouping's name.
                Ui.Call(chart, "OnChartClicked", new ChartClickedEventArgs(-1));
                Assert.Equal(3, chart.Slices.Count);
                Assert.Equal("Location", Field<Label>(report, "lblGroup").Text);
            }
        }

        [Fact]
        public void DoubleClickingAnItemOpensItAndACutOffCellShowsItsText()
        {
            using (MainForm form = Start(Folder()))
            {
                ReportCtrl report = Fill(form);
                DataRowFor(form, "Television")["DESCRIPTION"] = "Television with a long name";
                wdList body = report.ItemListing.ListControl;
                // In location order, rows 0 to 7 hold Bedroom's header, Drill and subtotal,
                // Kitchen's header, two items and subtotal, and Living Room's header. Row 8 is the
                // Television, and the extra 2 pixels land inside it.
                int row = report.ItemListing.ItemHeight * 8 + 2; // Living Room's only item, under its header

                // Moving the mouse over a description cell too narrow for the long name must put
                // the full text into the tooltip window.
                Ui.Call(body, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 10, row, 0));
                Control tip = Field<Control>(Field<ToolTip>(report, "toolTip"), "tooltip_window");
                Assert.Equal("Television with a long name", tip.Text);

                // Two clicks at one point form the double click that opens the item in the detail
                // view.
                XInput.Click(body, 300, row); // clear of the tip
                XInput.Click(body, 300, row);
                Assert.True(form.Detail.Enabled);
                Assert.Equal("Television with a long name", form.Detail.Controls.Find("tbDescription", true)[0].Text);
            }
        }

        [Fact]
        public void ACutOffCostOrValueCellShowsTheLineTotalItDraws()
        {
            using (MainForm form = Start(Folder()))
            {
                ReportCtrl report = Fill(form);
                InventoryDataSet.ItemsRow tv = DataRowFor(form, "Television");
                // The Television's line totals become 20 × 5,000,000 = 100,000,000 cost and 20 ×
                // 4,000,000 = 80,000,000 value, too wide for their cells.
                tv["QTY"] = 20;
                tv["COST"] = 5000000m;
                tv.VALUE = 4000000m;
                wdList body = report.ItemListing.ListControl;
                int row = report.ItemListing.ItemHeight * 8 + 2; // Living Room's only item, under its header
                Control tip = Field<Control>(Field<ToolTip>(report, "toolTip"), "tooltip_window");

                // Hovering 5 pixels inside column 6 and then column 7 must show the line total
                // rather than the unit price, with group separators and two decimals.
                Ui.Call(body, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, report.ItemListing.Columns[6].Left + 5, row, 0));
                Assert.Equal("100,000,000.00", tip.Text);
                Ui.Call(body, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, report.ItemListing.Columns[7].Left + 5, row, 0));
                Assert.Equal("80,000,000.00", tip.Text);
            }
        }

        [Fact]
        public void TheChartTabPrintedInLandscapeKeepsItsChartWithinTheMargins()
        {
            using (MainForm form = Start(Folder()))
            {
                ReportCtrl report = Fill(form);
                // Tab 1 is the chart tab. Landscape is set on the previewer's setup document,
                // which the printed page is expected to follow.
                Ui.Call(Field<torveTec.wdTabs.wdTabCtrl>(report, "wdTabCtrl1"), "SelectTab", 1, false);
                ((PrintDocument)Ui.Call(form.Previewer, "get_SetupDocument")).DefaultPageSettings.Landscape = true;
                PrintDocument chart = Field<PrintDocument>(report, "printDocument");
                PrintController preview = null;
                Rectangle margins = Rectangle.Empty;
                // The handler keeps the controller in use and the page's margin bounds, so the
                // rendered preview image can be checked against them.
                chart.PrintPage += (s, e) => { preview = ((PrintDocument)s).PrintController; margins = e.MarginBounds; };
                WhenDrawn(chart, p => Field<Button>(p, "btnClose").PerformClick());
                Ui.Call(form, "OnPrintManager", null, System.EventArgs.Empty);
                // Mono's preview wraps its PreviewPrintController in a status dialog's controller.
                Bitmap page = (Bitmap)Field<PreviewPrintController>(preview, "underlyingController").GetPreviewPageInfo()[0].Image;
                // frame is the last pixel row that has more than 100 pixels exactly matching
                // Silver. That row must lie between the top and bottom margins.
                int frame = Enumerable.Range(0, page.Height).Last(y => Enumerable.Range(0, page.Width).Count(x => page.GetPixel(x, y).ToArgb() == Color.Silver.ToArgb()) > 100);
                Assert.InRange(frame, margins.Top, margins.Bottom); // the bottom line of the chart's silver frame
            }
        }
    }
}
