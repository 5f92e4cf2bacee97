/*
 * Exercises the item panel and the detail view's manager pages. Actions go through buttons, typed
 * text, dialog keys and handlers raised by name. The helpers find controls by name anywhere below
 * a parent, and every test runs inside OnNewFile so the pout timer is stopped however the test
 * ends. Assertions read the form's data set directly, so each action is checked against the rows
 * it should have written or removed.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using torveTec.Filtering;
using Xunit;
using static torveTec.Tests.App.DataRun;

namespace torveTec.Tests.App
{
    /// <summary>The item panel and its managers on a new file, driven through their own buttons and keys.</summary>
    public class ItemsTests
    {
        /// <summary>
        /// Find with true searches all descendants, so the button may sit inside nested containers;
        /// PerformClick runs its Click handlers as a click would.
        /// </summary>
        static void Press(Control parent, string name)
        {
            ((Button)parent.Controls.Find(name, true)[0]).PerformClick();
        }

        static void Type(Control parent, string name, string text)
        {
            parent.Controls.Find(name, true)[0].Text = text;
        }

        /// <summary>
        /// ProcessDialogKey returns true when the panel takes the key, as Enter and Escape are
        /// taken to save or cancel. False means the key is left alone.
        /// </summary>
        static bool Key(Control panel, Keys key)
        {
            return (bool)Ui.Call(panel, "ProcessDialogKey", key);
        }

        /// <summary>New Item, a description, then Enter, as the user adds an item.</summary>
        static void Add(MainForm main, string description)
        {
            ItemCtrl items = Field<ItemCtrl>(main.Detail, "_itemCtrl");
            Press(items, "btnNew");
            Type(items, "tbDescription", description);
            Key(items, Keys.Return);
        }

        /// <summary>
        /// Runs the job on a new file. The manager pout's auto-hide timer outlives a disposed form
        /// and would tick into the next test, so it is stopped first.
        /// </summary>
        static void OnNewFile(Action<MainForm> job)
        {
            using (MainForm main = Start(Folder()))
            {
                // The finally stops the timer even when the job's assert throws, before the using
                // disposes the form.
                try
                {
                    main.NewFile();
                    job(main);
                }
                finally
                {
                    Field<Timer>(main.Detail.GetPout(), "_timer").Stop();
                }
            }
        }

        /// <summary>
        /// GetItemText gives each entry's displayed text, so data-bound entries are listed by the
        /// names the user sees rather than as their objects.
        /// </summary>
        static string[] Listed(ListBox list)
        {
            return list.Items.Cast<object>().Select(list.GetItemText).ToArray();
        }

        static void Select(ListBox list, string text)
        {
            // Text that is not listed gives an index of -1, which clears the selection instead of
            // throwing.
            list.SelectedIndex = Array.IndexOf(Listed(list), text);
        }

        [Fact]
        public void DetailAndReportButtonsSwitchViewsAndTheMenusAndJumpButtonsOpenEachManager()
        {
            OnNewFile(main =>
            {
                // Report and Detail each enable their own view and disable the other one.
                Field<Button>(main, "btnReport").PerformClick();
                Assert.True(main.Report.Enabled && !main.Detail.Enabled);
                Field<Button>(main, "btnDetail").PerformClick();
                Assert.True(main.Detail.Enabled && !main.Report.Enabled);

                // The captions come in the same order as the pout pages 0 to 4 that the other
                // tests pass to SetActivePage: location, category, provider, policy and
                // beneficiary.
                string[] menus = { "OnMenuLocation", "OnMenuCategory", "OnMenuProvider", "OnMenuPolicy", "OnMenuHeir" };
                Assert.Equal(new[] { "Location Manager", "Category Manager", "Provider Manager", "Policy Manager", "Beneficiary Manager" },
                    menus.Select(m => { Ui.Call(main, m, null, EventArgs.Empty); return main.Detail.GetPout().Caption; }).ToArray());

                // the jump buttons open the manager on the item's own category, location, policy and heir
                InventoryDataSet ds = main.Data;
                // The policy row is built column by column with its provider set, and the table
                // assigns its ID when the row is added; the combo below uses that ID.
                DataRow policy = ds.PolicyTable.NewRow();
                policy["NAME"] = "Home";
                policy["TYPE"] = 0;
                policy["EXPIRES"] = DateTime.Today.AddYears(1);
                policy["PROVIDER_ID"] = main.SystemProviderId;
                ds.PolicyTable.Rows.Add(policy);
                DataRow heir = ds.BeneficiaryTable.Rows.Add(null, "Ann", "", "Lee");
                Add(main, "Kettle");
                ItemCtrl items = Field<ItemCtrl>(main.Detail, "_itemCtrl");
                // The kettle is given category 3, location 1, the policy and the heir. Enter then
                // stores them, so each jump opens on a saved value.
                Field<ComboBox>(items, "cbCategory").SelectedValue = 3;
                Field<ComboBox>(items, "cbLocation").SelectedValue = 1;
                Field<CheckBox>(items, "chqInsured").Checked = true;
                Field<ComboBox>(items, "cbPolicy").SelectedValue = policy["ID"];
                Field<CheckBox>(items, "chkAssigned").Checked = true;
                Field<ComboBox>(items, "cbBeneficiary").SelectedValue = heir["ID"];
                Key(items, Keys.Return);
                string[] jumps = { "OnCatMgr", "OnLocMgr", "onPolicyMgr", "onBeneficiaryMgr" };
                // The location and category pages show a ListBox, and its selection is read. The
                // policy and heir pages have none at top level, so the first TextBox inside their
                // child containers gives the name they show.
                string[] shown = jumps.Select(j =>
                {
                    Ui.Call(items, j, null, EventArgs.Empty);
                    Control page = main.Detail.GetPout().ActivePage.Controls[0];
                    ListBox list = page.Controls.OfType<ListBox>().FirstOrDefault();
                    return list != null ? list.GetItemText(list.SelectedItem)
                        : page.Controls.Cast<Control>().SelectMany(p => p.Controls.OfType<TextBox>()).First().Text;
                }).ToArray();
                Assert.Equal(new[] { ds.CategoryTable.FindByID(3).NAME, ds.LocationTable.FindByID(1).NAME, "Home", "Ann" }, shown);
            });
        }

        [Fact]
        public void AnItemIsAddedWithEveryFieldBrowsedEditedAndDeletedAndEscCancelsANewOne()
        {
            OnNewFile(main =>
            {
                InventoryDataSet ds = main.Data;
                ItemCtrl items = Field<ItemCtrl>(main.Detail, "_itemCtrl");
                Press(items, "btnNew");
                string[] fields = { "tbDescription", "tbModel", "tbSerial", "tbNote", "tbPFrom", "tbReceiptLoc", "tbQty", "tbCost", "tbValue" };
                string[] typed = { "Sofa", "Model-M", "SN-1", "Green", "Harrods", "Drawer", "3", "12.5", "20" };
                for (int i = 0; i < fields.Length; i++)
                    Type(items, fields[i], typed[i]);
                Field<ComboBox>(items, "cbLocation").SelectedValue = 2;
                Field<ComboBox>(items, "cbCategory").SelectedValue = 1;
                Field<ComboBox>(items, "cbCondition").SelectedIndex = 2;
                Field<ComboBox>(items, "cbVType").SelectedIndex = 1;
                // The date is set last. With Qty 3, Cost 12.5 and Value 20, the totals below work
                // out to 3 x 12.5 = 37.50 and 3 x 20 = 60.00.
                Field<DateTimePicker>(items, "dtpPDate").Value = new DateTime(2020, 5, 6);
                // totals follow Qty x Cost and Qty x Value as they are typed
                Assert.Equal(new[] { "37.50", "60.00" }, new[] { "tbTotalCost", "tbTotalValue" }.Select(t => items.Controls.Find(t, true)[0].Text));
                // keys that share bits with Escape or Enter are typed or left, not taken as those keys
                Assert.False(Key(items, Keys.M) || Key(items, Keys.OemMinus) || Key(items, Keys.F12));
                // Enter takes the key and saves the new row. The condition and value type come
                // back as shorts equal to the combo indexes chosen, 2 and 1, and location and
                // category come back as the int values chosen.
                Assert.True(Key(items, Keys.Return));
                InventoryDataSet.ItemsRow sofa = (InventoryDataSet.ItemsRow)ds.ItemsTable.Rows[0];
                Assert.Equal(new object[] { "Sofa", "Model-M", "SN-1", "Green", "Harrods", "Drawer", 3, 2, 1, (short)2, (short)1, new DateTime(2020, 5, 6) },
                    new object[] { sofa.DESCRIPTION, sofa.MODEL, sofa.SERIAL, sofa.NOTE, sofa.PFROM, sofa.RECEIPT_LOCATION, sofa.QTY,
                        sofa.LOCATION_ID, sofa.CAT_ID, sofa.CONDITION, sofa.VTYPE, sofa.PURCHASED });

                foreach (string name in new[] { "Lamp", "Clock" })
                    Add(main, name);
                // Escape on a new item drops it, so after Lamp and Clock the table still holds
                // three rows.
                Press(items, "btnNew");
                Type(items, "tbDescription", "Temp");
                Key(items, Keys.Escape);
                Assert.Equal(3, ds.ItemsTable.Count);

                TextBox description = Field<TextBox>(items, "tbDescription");
                // Navigation follows row order, Sofa, Lamp, Clock: First, Next and Last, and then
                // Prev ends on Lamp, the row edited next.
                Assert.Equal(new[] { "Sofa", "Lamp", "Clock", "Lamp" }, new[] { "btnFirst", "btnNext", "btnLast", "btnPrev" }
                    .Select(b => { Press(items, b); return description.Text; }).ToArray());

                Type(items, "tbModel", "Desk lamp");
                Key(items, Keys.Return);
                Assert.Equal("Desk lamp", ds.ItemsTable.Rows[1]["MODEL"]);

                // deleting the lamp takes its warranty and its images with it
                ds.WarrantyTable.Rows.Add(null, ds.ItemsTable.Rows[1]["ID"], main.WarrantyPolicyId, "1 year", DateTime.Today);
                ds.ImageTable.Rows.Add(null, ds.ItemsTable.Rows[1]["ID"], "lamp.jpg", "");
                Func<string> asked = Message();
                Press(items, "btnDelete");
                Assert.Equal("Are you sure you want to delete this item?", asked());
                Assert.Equal(new[] { "Clock", "Sofa" }, Items(main));
                Assert.Equal(0, ds.WarrantyTable.Count + ds.ImageTable.Count);
            });
        }

        [Fact]
        public void ManagersAddRenameAndDeleteAndAnItemIsInsuredAndAssignedThenCleared()
        {
            OnNewFile(main =>
            {
                InventoryDataSet ds = main.Data;
                DetailControl detail = main.Detail;
                Add(main, "Kettle");
                DataRow kettle = ds.ItemsTable.Rows[0];

                // a location and a category: added, renamed and deleted with the items in them
                for (int page = 0; page < 2; page++)
                {
                    // Page 0 holds the location manager and page 1 the category manager. Both are
                    // CategoryManager, so one loop body covers each with its own table.
                    CategoryManager manager = page == 0 ? detail.GetLocationManager() : detail.GetCategoryManager();
                    DataTable table = page == 0 ? (DataTable)ds.LocationTable : ds.CategoryTable;
                    detail.GetPout().SetActivePage(page);
                    ListBox list = (ListBox)manager.Controls.Find("listBox1", true)[0];
                    Press(manager, "btnAdd");
                    Type(manager, "textBox1", "Attic");
                    Press(manager, "btnOK");
                    // Attic is renamed Loft through Edit, and the list must still be in
                    // current-culture order after the rename.
                    Select(list, "Attic");
                    Press(manager, "btnEdit");
                    Type(manager, "textBox1", "Loft");
                    Press(manager, "btnOK");
                    string[] names = Listed(list);
                    Assert.Equal(names.OrderBy(n => n, StringComparer.CurrentCulture), names);
                    // Deleting Loft also deletes the Rake placed in it, leaving only the kettle.
                    // That is why the second pass adds Rake again, and it is again row 1.
                    Add(main, "Rake");
                    ds.ItemsTable.Rows[1][page == 0 ? "LOCATION_ID" : "CAT_ID"] = table.Select("NAME = 'Loft'")[0]["ID"];
                    Select(list, "Loft");
                    Func<string> asked = Message();
                    Press(manager, "btnDelete");
                    Assert.Contains("will be deleted", asked());
                    Assert.DoesNotContain("Loft", Listed(list));
                    Assert.Equal(new[] { "Kettle" }, Items(main));
                    // Unassigned cannot be deleted: its Delete button is disabled while it is
                    // selected.
                    Select(list, "Unassigned");
                    Assert.False(manager.Controls.Find("btnDelete", true)[0].Enabled);
                }

                // a provider, a policy under it and a heir: added, then edited
                ProviderManager providers = detail.GetProviderManager();
                detail.GetPout().SetActivePage(2);
                Field<Button>(providers, "btnNew").PerformClick();
                Field<TextBox>(providers, "tbName").Text = "Acme";
                // Enter confirms a new provider the way OK does and reports the key as taken.
                Assert.True(Key(providers, Keys.Return));
                PolicyManager policies = detail.GetPolicyManager();
                detail.GetPout().SetActivePage(3);
                Field<Button>(policies, "btnNew").PerformClick();
                Field<TextBox>(policies, "tbName").Text = "Home";
                Field<TextBox>(policies, "tbNumber").Text = "HP-1";
                Field<Button>(policies, "btnOK").PerformClick();
                // Fields left untouched take defaults: type 0, the provider just added and an
                // expiry of today.
                DataRow policy = ds.PolicyTable.Select("NAME = 'Home'").Single();
                Assert.Equal(new object[] { 0, ds.ProviderTable.Select("NAME = 'Acme'")[0]["ID"], DateTime.Today },
                    new[] { policy["TYPE"], policy["PROVIDER_ID"], policy["EXPIRES"] });
                BeneficiaryManager heirs = detail.GetBeneficiaryManager();
                detail.GetPout().SetActivePage(4);
                // The first Enter adds the heir and the second saves the middle name typed into
                // the same record. Single shows no second row was made, and DISPLAY joins first,
                // middle and surname with spaces.
                Field<Button>(heirs, "btnNew").PerformClick();
                Field<TextBox>(heirs, "tbFirst").Text = "Ann";
                Field<TextBox>(heirs, "tbSurname").Text = "Lee";
                Assert.True(Key(heirs, Keys.Return));
                Field<TextBox>(heirs, "tbMiddle").Text = "May";
                Assert.True(Key(heirs, Keys.Return));
                DataRow heir = ds.BeneficiaryTable.Rows.Cast<DataRow>().Single();
                Assert.Equal("Ann May Lee", heir["DISPLAY"]);

                // the kettle insured under the policy and left to the heir, then both cleared
                ItemCtrl items = Field<ItemCtrl>(detail, "_itemCtrl");
                Field<CheckBox>(items, "chqInsured").Checked = true;
                Field<ComboBox>(items, "cbPolicy").SelectedValue = policy["ID"];
                Field<CheckBox>(items, "chkAssigned").Checked = true;
                Field<ComboBox>(items, "cbBeneficiary").SelectedValue = heir["ID"];
                Key(items, Keys.Return);
                Assert.Equal(new[] { policy["ID"], heir["ID"] }, new[] { kettle["IPOLICY"], kettle["BENEFICIARY"] });
                // Once saved, the panel's labels show the chosen policy's number and the name of
                // its provider.
                Assert.Equal(new[] { "HP-1", "Acme" }, new[] { Field<Label>(items, "lblPolicyNumber").Text, Field<Label>(items, "lblProvider").Text });
                // Setting Checked does not raise Click, so onInsuredClick and onBeneficiaryClick
                // are called directly. After Enter, both links in the row read -1.
                Field<CheckBox>(items, "chqInsured").Checked = false;
                Ui.Call(items, "onInsuredClick", null, EventArgs.Empty);
                Field<CheckBox>(items, "chkAssigned").Checked = false;
                Ui.Call(items, "onBeneficiaryClick", null, EventArgs.Empty);
                Key(items, Keys.Return);
                InventoryDataSet.ItemsRow row = (InventoryDataSet.ItemsRow)kettle;
                Assert.Equal(new[] { -1, -1 }, new[] { row.IPOLICY, row.BENEFICIARY });
                // -1 selects no policy: the manager stays where it is
                policies.SelectPolicy(-1);
                Assert.Equal("Home", Field<TextBox>(policies, "tbName").Text);

                // deleting the policy and the heir leaves the items they held uninsured and unassigned
                kettle["IPOLICY"] = policy["ID"];
                kettle["BENEFICIARY"] = heir["ID"];
                foreach (Control manager in new Control[] { policies, heirs })
                {
                    detail.GetPout().SetActivePage(manager == policies ? 3 : 4);
                    Func<string> asked = Message();
                    Field<Button>(manager, "btnDelete").PerformClick();
                    Assert.NotNull(asked());
                }
                Assert.Equal(new[] { 0, 0 }, new[] { ds.PolicyTable.Select("NAME = 'Home'").Length, ds.BeneficiaryTable.Count });
                Assert.Equal(new[] { -1, -1 }, new[] { row.IPOLICY, row.BENEFICIARY });
            });
        }

        [Fact]
        public void AFileWithAPolicyReopensAndItsItemsKeepTheirComboValuesAndATypedNewItemIsSaved()
        {
            OnNewFile(main =>
            {
                // The file goes into a second fresh folder. The later save gets no dialog answer
                // and writes to this same path.
                string path = System.IO.Path.Combine(Folder(), "home.pio");
                ItemCtrl items = Field<ItemCtrl>(main.Detail, "_itemCtrl");
                Press(items, "btnNew");
                Type(items, "tbDescription", "Kettle");
                Field<ComboBox>(items, "cbLocation").SelectedValue = 2;
                Field<ComboBox>(items, "cbCategory").SelectedValue = 1;
                Key(items, Keys.Return);
                FileDialogs(path);
                Ui.Call(main, "OnFileSave", null, EventArgs.Empty);
                // typed into a new item and not left: Save is offered and keeps it
                Press(items, "btnNew");
                Type(items, "tbDescription", "Pan");
                // Pan is typed into a new item and never confirmed, yet the opening File menu
                // still offers Save.
                Ui.Call(main, "OnOpeningFileMenu", null, EventArgs.Empty);
                Assert.True(Field<ToolStripMenuItem>(main, "menuItemSave").Enabled);
                // a policy made with no provider to choose, and a heir
                PolicyManager policies = main.Detail.GetPolicyManager();
                main.Detail.GetPout().SetActivePage(3);
                Field<Button>(policies, "btnNew").PerformClick();
                Field<TextBox>(policies, "tbName").Text = "Home";
                Field<Button>(policies, "btnOK").PerformClick();
                main.Data.BeneficiaryTable.Rows.Add(null, "Ann", "", "Lee");
                Ui.Call(main, "OnFileSave", null, EventArgs.Empty);

                // Reopening the saved file must list Pan as well, and the combos show location 2
                // and category 1 by their names.
                FileDialogs(path);
                Ui.Call(main, "OnFileOpen", null, EventArgs.Empty);
                Assert.Equal(new[] { "Kettle", "Pan" }, Items(main));
                Assert.Equal(new[] { "Living Room", "Furniture" }, new[] { "cbLocation", "cbCategory" }.Select(c => items.Controls.Find(c, true)[0].Text));
                // an edit keeps the kettle's location and category, uninsured and unassigned
                Type(items, "tbModel", "K1");
                // Enter after the edit must not reset the combos or the links: the kettle keeps
                // location 2 and category 1 and stays at -1 for policy and heir.
                Key(items, Keys.Return);
                InventoryDataSet.ItemsRow kettle = main.Data.ItemsTable.Rows.Cast<InventoryDataSet.ItemsRow>().Single(r => r.DESCRIPTION == "Kettle");
                Assert.Equal(new[] { 2, 1, -1, -1 }, new[] { kettle.LOCATION_ID, kettle.CAT_ID, kettle.IPOLICY, kettle.BENEFICIARY });
            });
        }
    }
}
