/*
 * Drives the main form's file commands end to end against real files in a fresh folder: new, save,
 * open, password, start-up reopening, exit and the expiry plaque. Each test starts a form on that
 * folder and builds data through the form's own handlers, raised by name. It then checks either
 * the saved zip itself or a second form that opens the file again. File dialogs are answered by
 * handing FileDialogs the paths in the order the command asks for them, with null for a declined
 * dialog. Prompts are answered by handlers registered with When before the command that shows
 * them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using torveTec.Filtering;
using torveTec.wdCtrl;
using torveTec.Tests.wdListingCtrl;
using Xunit;
using static torveTec.Tests.App.DataRun;

namespace torveTec.Tests.App
{
    public class DataFileTests
    {
        /// <summary>
        /// Raises the File menu's opening handler first, as opening the menu does, so Save's
        /// Enabled is read as the user would see it rather than as it was last set.
        /// </summary>
        static bool SaveEnabled(MainForm form)
        {
            Ui.Call(form, "OnOpeningFileMenu", null, EventArgs.Empty);
            return Field<ToolStripMenuItem>(form, "menuItemSave").Enabled;
        }

        /// <summary>
        /// Hands FileDialogs the path and then saves, so a save that has to ask where to write gets
        /// this path and the form takes it as its data file.
        /// </summary>
        static void SaveAs(MainForm form, string path)
        {
            FileDialogs(path);
            Ui.Call(form, "OnFileSave", null, EventArgs.Empty);
        }

        /// <summary>
        /// Hands FileDialogs the path and then opens it; when the loaded data has changes, the open
        /// may save them first, which the password test relies on.
        /// </summary>
        static void Open(MainForm form, string path)
        {
            FileDialogs(path);
            Ui.Call(form, "OnFileOpen", null, EventArgs.Empty);
        }

        [Fact]
        public void NewTakesCategoriesAndLocationsFromPIOCatLocSaveAsksForANameAndOpenBringsTheItemsBack()
        {
            string dir = Folder(), path = Path.Combine(dir, "home.pio");
            using (MainForm form = Start(dir))
            {
                // Save stays disabled while there is no file, turns on once two items are pending,
                // and goes off again after the save writes them.
                Assert.False(SaveEnabled(form));
                form.NewFile();
                // A new file starts with an Unassigned row at ID 0 in both the category and the
                // location tables, and with more locations than that one.
                Assert.Equal("Unassigned", form.Data.CategoryTable.FindByID(0).NAME);
                Assert.Equal("Unassigned", form.Data.LocationTable.FindByID(0).NAME);
                Assert.True(form.Data.LocationTable.Count > 1);
                AddItem(form, "Chair");
                AddItem(form, "Table");
                Assert.True(SaveEnabled(form));
                SaveAs(form, path);
                Assert.False(SaveEnabled(form));
                // The saved file is a zip whose data sits in the dataFile.pio entry beside a
                // second entry named a.
                using (var zip = new ZipFile(path))
                {
                    Assert.NotEqual(-1, zip.FindEntry("dataFile.pio", false));
                    Assert.NotEqual(-1, zip.FindEntry("a", false));
                }
                form.NewFile();
                // NewFile drops the items, so whatever comes back after the open below can only
                // come from the saved zip.
                Assert.Empty(Items(form));
                FileDialogs(null, path); // Open first offers to save the blank new file: declined
                Ui.Call(form, "OnFileOpen", null, EventArgs.Empty);
                // Items lists descriptions sorted, so Chair and Table come back in that order.
                Assert.Equal(new[] { "Chair", "Table" }, Items(form));
            }
        }

        [Fact]
        public void APasswordIsAskedForAtEveryOpenAWrongOneIsRefusedAndCancelKeepsTheOpenFile()
        {
            string dir = Folder(), locked = Path.Combine(dir, "locked.pio"), open = Path.Combine(dir, "open.pio");
            using (MainForm form = Start(dir))
            {
                form.NewFile();
                AddItem(form, "Ring");
                SaveAs(form, locked);
                // The set-password form is answered by filling both boxes with the same text and
                // pressing OK. It is shown by OnMenuPassword, so the handler is registered first.
                When<PasswordSetForm>(p =>
                {
                    foreach (MaskedTextBox box in new[] { "tbNew", "tbRepeat" }.Select(n => (MaskedTextBox)p.Controls.Find(n, true)[0]))
                        box.Text = "pw";
                    Find<Button>(p, "OK").PerformClick();
                });
                Ui.Call(form, "OnMenuPassword", null, EventArgs.Empty);
                Ui.Call(form, "OnFileSave", null, EventArgs.Empty); // the new password alone is saved
                form.NewFile();
                AddItem(form, "Lamp");
                SaveAs(form, open);
                using (ZipFile zip = new ZipFile(locked), plain = new ZipFile(open)) // a zip tool reads the items of the file without a password only
                    Assert.Equal(new[] { true, false }, new[] { zip.GetEntry("dataFile.pio").IsCrypted, plain.GetEntry("dataFile.pio").IsCrypted });

                // A wrong password leaves the prompt on screen after OK, which refused records
                // before Cancel closes it. The cancelled open must then leave open.pio and its
                // Lamp loaded.
                bool refused = false;
                When<PasswordPrompt>(p =>
                {
                    Find<MaskedTextBox>(p, null).Text = "wrong";
                    Find<Button>(p, "OK").PerformClick();
                    refused = p.Visible;
                    Find<Button>(p, "Cancel").PerformClick();
                });
                Open(form, locked);
                Assert.True(refused);
                Assert.Equal(open, form.PIOSettings.DataFile);
                Assert.Equal(new[] { "Lamp" }, Items(form));

                // Opening the locked file must ask every time, so prompts reads 1 and then 2. The
                // second round's open first saves the Watch0 added in round one, and only a save
                // that keeps the password lets that round prompt again and still find Ring.
                int prompts = 0;
                for (int round = 0; round < 2; round++)
                {
                    When<PasswordPrompt>(p => { prompts++; Find<MaskedTextBox>(p, null).Text = "pw"; Find<Button>(p, "OK").PerformClick(); });
                    Open(form, locked);
                    Assert.Equal(round + 1, prompts);
                    Assert.Contains("Ring", Items(form));
                    AddItem(form, "Watch" + round); // saved by the next Open: the password must stay
                }
                string before = Path.Combine(dir, "before.pio"); // the same file with its data in the clear, as saved before the data took the password
                // Entries are read with the password and written through a ZipOutputStream that
                // has none, so both come out unencrypted in the copy.
                using (ZipFile zip = new ZipFile(locked) { Password = "pw" })
                using (ZipOutputStream copy = new ZipOutputStream(File.Create(before)))
                    foreach (string entry in new[] { "dataFile.pio", "a" })
                    {
                        copy.PutNextEntry(new ZipEntry(entry));
                        zip.GetInputStream(zip.GetEntry(entry)).CopyTo(copy);
                    }
                // The copy is still opened with the password answered, and it must hold Watch0,
                // which the second round's open saved into the locked file before the copy was
                // taken.
                When<PasswordPrompt>(p => { Find<MaskedTextBox>(p, null).Text = "pw"; Find<Button>(p, "OK").PerformClick(); });
                Open(form, before);
                Assert.Contains("Watch0", Items(form));
                // The unencrypted file must open without any prompt; the using keeps this handler
                // to that one open, and Lamp must be the only item.
                bool asked = false;
                using (When<PasswordPrompt>(p => { asked = true; p.Close(); }))
                    Open(form, open);
                Assert.Equal(new[] { "Lamp" }, Items(form));
                Assert.False(asked);
            }
        }

        [Fact]
        public void AStartReopensTheLastFileUnlessLoadNothingIsSetAndAFileThatIsNoZipIsRefused()
        {
            string dir = Folder(), path = Path.Combine(dir, "last.pio"), bad = Path.Combine(dir, "bad.pio");
            using (MainForm form = Start(dir, loadNothing: false))
            {
                form.NewFile();
                AddItem(form, "Clock");
                SaveAs(form, path);
            }
            // A second form on the same folder shows Clock without any Open, so its start reopened
            // last.pio.
            using (MainForm form = Start(dir))
            {
                Assert.Equal(new[] { "Clock" }, Items(form));
                // After StartWithNone is set and SaveFileX runs, the next start on the folder
                // loads nothing and Data stays null.
                form.PIOSettings.StartWithNone = true;
                Ui.Call(form, "SaveFileX");
            }
            using (MainForm form = Start(dir))
            {
                Assert.Null(form.Data);
                // A plain text file named .pio is refused with a message naming the file, and
                // DataFile ends empty. Message is set up before the open so the box it shows can
                // be read back afterwards.
                File.WriteAllText(bad, "not a zip");
                Func<string> message = Message();
                Open(form, bad);
                Assert.Equal("bad.pio\nis not a valid datafile or may be corrupt", message());
                Assert.Equal("", form.PIOSettings.DataFile);
            }
        }

        [Fact]
        public void ExpiredAndExpiringPoliciesAndWarrantiesColourThePlaqueAndMinusOneHidesIt()
        {
            using (MainForm form = Start(Folder()))
            {
                form.NewFile();
                var plaque = Field<wdPlaquePanel>(form, "plaqueExpiry");
                var tip = Field<ToolTip>(form, "toolTip");
                var policies = form.Data.PolicyTable;
                // Home expired yesterday and Car expires in five days. With a policy expired, the
                // plaque reads Expired in LightSalmon, and the tip text is checked exactly, its
                // trailing spaces included, while no warranty is involved.
                policies.Rows.Add(null, "Home", "1", "", "", DateTime.Today.AddDays(-1), 0m, 0, form.SystemProviderId);
                policies.Rows.Add(null, "Car", "2", "", "", DateTime.Today.AddDays(5), 0m, 0, form.SystemProviderId);
                form.UpdateStatusPanel();
                Assert.True(plaque.Visible);
                Assert.Equal(Color.LightSalmon, plaque.PanelColor);
                Assert.Equal("Expired", plaque.Caption);
                Assert.Equal("Policy Expired  ", tip.GetToolTip(plaque));

                // An expired warranty on an item, added on top of the expired policy, turns the
                // plaque Tomato and adds Warranty Expired to the tip.
                AddItem(form, "Fridge");
                form.Data.WarrantyTable.Rows.Add(null, 0, form.WarrantyPolicyId, "1 year", DateTime.Today.AddDays(-1));
                form.UpdateStatusPanel();
                Assert.Equal(Color.Tomato, plaque.PanelColor);
                Assert.Equal("Policy Expired Warranty Expired", tip.GetToolTip(plaque));

                // An ExpiryDaysWarning of -1 hides the plaque, even though both expired rows are
                // still in their tables.
                form.PIOSettings.ExpiryDaysWarning = -1;
                form.UpdateStatusPanel();
                Assert.False(plaque.Visible);
            }
        }

        [Fact]
        public void APolicyDeletedFromASavedFileLeavesThePlaqueToThePoliciesThatAreLeft()
        {
            string dir = Folder();
            using (MainForm form = Start(dir))
            {
                form.NewFile();
                var plaque = Field<wdPlaquePanel>(form, "plaqueExpiry");
                var policies = form.Data.PolicyTable;
                // Home falls within the warning and Car is a year out, so once the file is saved
                // only Home can be keeping the plaque visible.
                int home = (int)policies.Rows.Add(null, "Home", "1", "", "", DateTime.Today.AddDays(5), 0m, 0, form.SystemProviderId)["ID"];
                policies.Rows.Add(null, "Car", "2", "", "", DateTime.Today.AddYears(1), 0m, 0, form.SystemProviderId);
                SaveAs(form, Path.Combine(dir, "policies.pio")); // the deleted row stays in its table until the next save
                Assert.True(plaque.Visible);
                // Home is deleted through the Policy Manager page and its confirmation box, the
                // way a user would do it.
                PolicyManager manager = form.Detail.GetPolicyManager();
                form.Detail.GetPout().SetActivePage(3);
                manager.SelectPolicy(home);
                Func<string> asked = Message();
                Field<Button>(manager, "btnDelete").PerformClick();
                Assert.NotNull(asked());
                // With Home deleted, the plaque hides without an UpdateStatusPanel call. A Boat
                // row due tomorrow brings it back as Expires Soon, so the plaque follows row
                // changes in the policy table itself.
                Assert.False(plaque.Visible);
                policies.Rows.Add(null, "Boat", "3", "", "", DateTime.Today.AddDays(1), 0m, 0, form.SystemProviderId);
                Assert.Equal("Expires Soon", plaque.Caption);
                Assert.True(plaque.Visible);
                Field<Timer>(form.Detail.GetPout(), "_timer").Stop(); // the open pout's timer outlives the form
            }
        }

        [Fact]
        public void CtrlSSavesAnEditMadeAfterTheFileMenuShowedNothingToSave()
        {
            string dir = Folder(), path = Path.Combine(dir, "keys.pio");
            using (MainForm form = Start(dir))
            {
                form.NewFile();
                AddItem(form, "Desk");
                SaveAs(form, path);
                var strip = Field<MenuStrip>(form, "menuStrip");
                // The File menu is opened and closed with real clicks inside its bounds, so Save's
                // Enabled was last set while nothing was pending.
                Rectangle file = Field<ToolStripMenuItem>(form, "menuItemFile").Bounds;
                XInput.Click(strip, file.X + 5, file.Y + 5); // the File menu opens with Save disabled
                Assert.False(Field<ToolStripMenuItem>(form, "menuItemSave").Enabled);
                XInput.Click(strip, file.X + 5, file.Y + 5); // and closes
                AddItem(form, "Stool");
                // Once Stool is added, Ctrl+S goes in through the description box's ProcessCmdKey.
                // The second form must reopen both items, which proves the shortcut saved even
                // though the menu last showed Save disabled.
                Control box = form.Controls.Find("tbDescription", true)[0];
                var keyDown = System.Windows.Forms.Message.Create(box.Handle, 0x100, (IntPtr)(int)Keys.S, IntPtr.Zero);
                Ui.Call(box, "ProcessCmdKey", keyDown, Keys.Control | Keys.S); // Ctrl+S as the message loop hands it on
            }
            using (MainForm form = Start(dir))
            {
                Open(form, path);
                Assert.Equal(new[] { "Desk", "Stool" }, Items(form));
            }
        }

        [Fact]
        public void FileSaveWritesWhatTheItemPanelShowsAndANewPolicyStaysOutOfAnUninsuredItem()
        {
            string dir = Folder(), path = Path.Combine(dir, "panel.pio");
            using (MainForm form = Start(dir))
            {
                form.NewFile();
                AddItem(form, "Kettle");
                AddItem(form, "TV");
                SaveAs(form, path);
                Assert.False(SaveEnabled(form));
                // policies added in the manager while the uninsured kettle is shown, and a description typed into it, not left
                ItemCtrl items = Field<ItemCtrl>(form.Detail, "_itemCtrl");
                PolicyManager policies = form.Detail.GetPolicyManager();
                form.Detail.GetPout().SetActivePage(3);
                Field<Timer>(form.Detail.GetPout(), "_timer").Stop(); // the open pout's timer outlives the form
                // After each new policy is confirmed, Prev brings the panel back to the kettle,
                // the first row, which is the row read back below as Jug.
                foreach (string name in new[] { "Boat", "Auto" })
                {
                    Field<Button>(policies, "btnNew").PerformClick();
                    Field<TextBox>(policies, "tbName").Text = name;
                    Field<Button>(policies, "btnOK").PerformClick();
                    Field<Button>(items, "btnPrev").PerformClick();
                }
                Field<TextBox>(items, "tbDescription").Text = "Jug";
                // The typed but unconfirmed description alone is enough for Save to be offered.
                // The save writes it into the row and leaves IPOLICY at -1, so neither new policy
                // attached itself to the uninsured item.
                Assert.True(SaveEnabled(form));
                Ui.Call(form, "OnFileSave", null, EventArgs.Empty);
                InventoryDataSet.ItemsRow jug = form.Data.ItemsTable.Rows.Cast<InventoryDataSet.ItemsRow>().First();
                Assert.Equal(new object[] { "Jug", -1, "Jug", false }, new object[] { jug.DESCRIPTION, jug.IPOLICY,
                    Field<TextBox>(items, "tbDescription").Text, Field<CheckBox>(items, "chqInsured").Checked });
                Assert.False(SaveEnabled(form));
                // then insured under a policy, picked and not left
                Field<CheckBox>(items, "chqInsured").Checked = true;
                // The policy combo is set by value, using the ID of the row named Boat, and that
                // choice must be enough to offer Save again.
                Field<ComboBox>(items, "cbPolicy").SelectedValue = form.Data.PolicyTable.Select("NAME = 'Boat'")[0]["ID"];
                Assert.True(SaveEnabled(form));
                Ui.Call(form, "OnFileSave", null, EventArgs.Empty);
                Assert.Equal(new object[] { "Boat", true }, new object[] { Field<ComboBox>(items, "cbPolicy").Text, Field<CheckBox>(items, "chqInsured").Checked });
            }
            // A fresh form that opens the file must find Jug under Boat, so the second save
            // carried both the description and the policy.
            using (MainForm form = Start(dir))
            {
                Open(form, path);
                InventoryDataSet.ItemsRow jug = form.Data.ItemsTable.Rows.Cast<InventoryDataSet.ItemsRow>().First();
                Assert.Equal(new object[] { "Jug", "Boat" }, new object[] { jug.DESCRIPTION, form.Data.PolicyTable.FindByID(jug.IPOLICY).NAME });
            }
        }

        [Fact]
        public void ExitSavesPendingChangesFirst()
        {
            string dir = Folder(), path = Path.Combine(dir, "exit.pio");
            using (MainForm form = Start(dir))
            {
                form.NewFile();
                AddItem(form, "Desk");
                SaveAs(form, path);
                AddItem(form, "Stool");
                // OnExit runs with Stool unsaved and no dialog answer given, so it must save to
                // the file's known path before closing; the second form then finds both items.
                Ui.Call(form, "OnExit", null, EventArgs.Empty);
            }
            using (MainForm form = Start(dir))
            {
                Open(form, path);
                Assert.Equal(new[] { "Desk", "Stool" }, Items(form));
            }
        }
    }
}
