using System.Linq;
using System.Windows.Forms;
using torveTec.Filtering;
using torveTec.wdListingCtrl;
using Xunit;
using static torveTec.Tests.App.DataRun;

namespace torveTec.Tests.App
{
    public class ReportTests
    {
        [Fact]
        public void TheReportGroupsByLocationWithTotalsAndAPriceChangeTouchesOnlyTheListedItems()
        {
            using (MainForm form = Start(Folder()))
            {
                form.NewFile();
                AddItem(form, "Chair");
                AddItem(form, "Table");
                AddItem(form, "Lamp");
                InventoryDataSet.ItemsRow[] rows = form.Data.ItemsTable.Rows.Cast<InventoryDataSet.ItemsRow>().ToArray();
                int[] location = { 1, 1, 2 }, qty = { 2, 1, 1 };
                decimal[] cost = { 10, 5, 7 }, value = { 20, 50, 100 };
                for (int i = 0; i < 3; i++)
                {
                    rows[i]["LOCATION_ID"] = location[i];
                    rows[i]["QTY"] = qty[i];
                    rows[i]["COST"] = cost[i];
                    rows[i].VALUE = value[i];
                }
                ReportCtrl report = form.Report;
                report.Grouping = RelatedEntity.Location;
                report.ResetAndRefresh();
                ListItem[] listed = report.ItemListing.Items.Cast<ListItem>().ToArray();
                Assert.Equal(2, listed.Count(l => (l.Flags & ItemFlag.GroupHeader) == ItemFlag.GroupHeader));
                Assert.Equal(2, listed.Count(l => (l.Flags & ItemFlag.Summary) == ItemFlag.Summary));
                Assert.Equal(32m, Field<decimal>(report, "qTotalCost"));
                Assert.Equal(190m, Field<decimal>(report, "qTotalValue"));

                report.BaseFilter = "LOCATION_ID = 1";
                report.ResetAndRefresh();
                When<PriceChangeDialog>(d =>
                {
                    Field<NumericUpDown>(d, "nudPercent").Value = 10;
                    Field<Button>(d, "btnOK").PerformClick();
                });
                report.ShowPriceChangeDialog();
                Assert.Equal(new[] { 22m, 55m, 100m }, rows.Select(r => r.VALUE));
            }
        }
    }
}
