/*
 * Checks the report's filter panel in two ways. Conditions on text, number, date and enum columns
 * each narrow the listing and Clear restores it, and hidden columns together with the panel's
 * height and pin survive a restart. Conditions are set through the filter list's embedded
 * controls, the Apply and Clear handlers are called by name, and Listed counts the plain item
 * entries after each press.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torveTec.Filtering;
using torveTec.wdListingCtrl;
using torveTec.wdPout;
using Xunit;
using static torveTec.Tests.App.DataRun;

namespace torveTec.Tests.App
{
    public class ReportFilterTests
    {
        static FilterControl Filter(MainForm form)
        {
            return Field<FilterControl>(form.Report, "filterCtrl1");
        }

        static int Listed(MainForm form)
        {
            // Entries with no flags are items. Headers and subtotals carry flags, so they are not
            // counted.
            return form.Report.ItemListing.Items.Cast<ListItem>().Count(l => l.Flags == ItemFlag.None);
        }

        /// <summary>Sets one row's operator and value as the user does, then presses Apply or Clear.</summary>
        static int Press(MainForm form, string button, int row = 0, int op = 0, Action<Control> value = null)
        {
            FilterControl filter = Filter(form);
            ((ComboBox)filter.FilterList.GetEmbeddedControl(row, 1)).SelectedIndex = op;
            value?.Invoke(filter.FilterList.GetEmbeddedControl(row, 2));
            Ui.Call(filter, button + "_Click", null, EventArgs.Empty); // the pout is collapsed: its buttons are disabled
            return Listed(form);
        }

        [Fact]
        public void TextNumberDateAndEnumConditionsEachNarrowTheReportAndClearRestoresIt()
        {
            using (MainForm form = Start(Folder()))
            {
                form.NewFile();
                foreach (string d in new[] { "Chair", "Table", "Lamp" }) AddItem(form, d);
                InventoryDataSet.ItemsRow[] rows = form.Data.ItemsTable.Rows.Cast<InventoryDataSet.ItemsRow>().ToArray();
                // The rows get locations 1 to 3, quantity 1, values 0, 30 and 60, purchase years
                // one apart, and conditions 0, 1 and 1. With these, each condition below keeps two
                // items or one.
                for (int i = 0; i < 3; i++)
                {
                    rows[i]["LOCATION_ID"] = i + 1;
                    rows[i]["QTY"] = 1;
                    rows[i].VALUE = 30 * i;
                    rows[i]["PURCHASED"] = new DateTime(2020 + i, 1, 1);
                    rows[i].CONDITION = (short)(i == 0 ? 0 : 1);
                }
                form.Report.ResetAndRefresh();
                Assert.Equal(3, Listed(form));
                Assert.Equal(1, Press(form, "btnApply", 0, 2, c => c.Text = "amp"));        // Description contains
                Assert.Equal(3, Press(form, "btnClear"));
                // Value at least 30 keeps the Table (30) and the Lamp (60).
                Assert.Equal(2, Press(form, "btnApply", 7, 3, c => c.Text = "30"));         // Value >= 30
                Assert.Equal(3, Press(form, "btnClear"));
                // Only the first two purchase dates fall before the chosen date.
                Assert.Equal(2, Press(form, "btnApply", 8, 2, c => ((DateTimePicker)c).Value = new DateTime(2021, 6, 1))); // Purchased <=
                Assert.Equal(3, Press(form, "btnClear"));
                // The Table and the Lamp have condition 1, which matches index 1.
                Assert.Equal(2, Press(form, "btnApply", 13, 1, c => ((ComboBox)c).SelectedIndex = 1)); // Condition = Good
                Assert.Equal(3, Press(form, "btnClear"));
            }
        }

        [Fact]
        public void HiddenColumnsAndTheFilterPanelSizeAndPinAreKeptAcrossARestart()
        {
            string dir = Folder();
            using (MainForm form = Start(dir, false))
            {
                form.NewFile();
                AddItem(form, "Chair");
                ((CheckBox)Filter(form).FilterList.GetEmbeddedControl(1, 3)).Checked = false;
                Press(form, "btnApply");
                Assert.False(form.Report.ItemListing.Columns[1].Visible);
                wdPoutBottom pout = Field<wdPoutBottom>(form.Report, "wdPoutBottom1");
                // Height and pin are set on the panel before the close, so the restart can show
                // they were kept.
                pout.Height = 200;
                pout.Pin();
                FileDialogs(Path.Combine(dir, "home.pio"));
                // FileDialogs supplies the path for any file dialog the close opens.
                form.Close();
            }
            using (MainForm form = Start(dir))
            {
                for (int i = 0; i < 30; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); } // the panels show 900 ms after the last file opens
                wdPoutBottom pout = Field<wdPoutBottom>(form.Report, "wdPoutBottom1");
                Assert.Equal(200, pout.Height);
                // The second start must bring back the pinned panel at its height and keep column
                // 1 hidden.
                Assert.True(pout.Pinned);
                lvColumnCollection columns = form.Report.ItemListing.Columns;
                Assert.False(columns[1].Visible);
                Assert.Equal(columns[0].Right, columns[2].Left); // the hidden column's header leaves no gap
                Assert.False(((CheckBox)Filter(form).FilterList.GetEmbeddedControl(1, 3)).Checked);
            }
        }
    }
}
