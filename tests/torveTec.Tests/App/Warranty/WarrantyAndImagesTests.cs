/*
 * Drives the running inventory program through its controls to check the warranties and images
 * kept for an item. Each test starts the program with a saved data file that holds one item,
 * Kettle. It then triggers the warranty or image control's handlers by name, answering each modal
 * form with a handler registered beforehand through Modal.WhenShown, PickFile or FileDialogs.
 * Finally it reads the rows back from the shared InventoryDataSet and checks the drawn panes.
 * Every answer must be armed before the call that opens its form, or the form would wait for a
 * user.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torveTec.Filtering;
using torveTec.Tests.wdCtrl;
using torveTec.wdCtrl;
using torveTec.wdListingCtrl;
using Xunit;
using static torveTec.Tests.App.DataRun;

namespace torveTec.Tests.App
{
    public class WarrantyAndImagesTests
    {
        [Fact]
        public void WarrantiesAreAddedEditedAndRemovedAndColouredByExpiry()
        {
            string dir = Folder();
            using (MainForm main = NewFileWithItem(dir))
            {
            InventoryDataSet ds = main.Data;
            NewItem(main, "Toaster"); // the warranties go to a new item not yet committed
            // The policy row is put straight into the data set rather than through a form. Its
            // expiry five days ahead is what gives the second warranty its yellow flag.
            DataRow policy = ds.PolicyTable.NewRow();
            policy["NAME"] = "Extended";
            policy["TYPE"] = 1;
            policy["EXPIRES"] = DateTime.Today.AddDays(5);
            policy["PROVIDER_ID"] = main.SystemProviderId;
            ds.PolicyTable.Rows.Add(policy);
            // Controls are found by their field names inside the form, so a renamed field breaks
            // the lookup.
            WarrantyControl ctrl = Modal.Find<WarrantyControl>(main, "_warrantyCtrl");
            torveTec.wdListingCtrl.wdListingCtrl list = Modal.Find<torveTec.wdListingCtrl.wdListingCtrl>(ctrl, "listCtrl1");

            // the manufacturer's warranty with its own term and an expiry date already past
            Modal.WhenShown<AddWarrantyForm>(f =>
            {
                Modal.Find<TextBox>(f, "textBoxTerm").Text = "1 year";
                // An expiry of yesterday makes this warranty already expired, which the flag check
                // below expects to show as BOLD_TEXT.
                Modal.Find<DateTimePicker>(f, "dateTimePickerExpires").Value = DateTime.Today.AddDays(-1);
                Modal.Find<Button>(f, "btnOK").PerformClick();
            });
            // Ui.Call runs the control's Add click handler directly. The AddWarrantyForm handler
            // registered just above answers the form that it opens.
            Ui.Call(ctrl, "btnAdd_Click", null, EventArgs.Empty);
            // then one under the policy, which expires within the warning days
            bool manufacturerOffered = true;
            Modal.WhenShown<AddWarrantyForm>(f =>
            {
                // The item now has a manufacturer's warranty, and the test expects the form to
                // refuse a second one by disabling this choice.
                manufacturerOffered = Modal.Find<RadioButton>(f, "rbManufacturer").Enabled;
                Modal.Find<Button>(f, "btnOK").PerformClick();
            });
            Ui.Call(ctrl, "btnAdd_Click", null, EventArgs.Empty);

            Assert.False(manufacturerOffered);
            // Both rows carry the ITEM_ID of the uncommitted Toaster, not of the saved Kettle.
            Assert.Equal(new[] { "Toaster", "Toaster" }, ds.WarrantyTable.Select().Select(r => ds.ItemsTable.FindByID((int)r["ITEM_ID"]).DESCRIPTION));
            // Ordered by ID, the first row holds the typed "1 year" and the second an empty term,
            // since nothing was typed for it.
            Assert.Equal(new[] { "1 year", "" }, ds.WarrantyTable.Select("", "ID").Select(r => r["TERM"].ToString()));
            // Expired gives BOLD_TEXT and near expiry gives BOLD_YELLOW, in the list's row order.
            Assert.Equal(new[] { ItemFlag.BOLD_TEXT, ItemFlag.BOLD_YELLOW }, list.Items.Cast<ListItem>().Select(i => i.Flags).ToArray());

            list.SelectItem(0);
            // Editing the selected first row writes the new term and expiry to the manufacturer's
            // row, found by WarrantyPolicyId.
            Modal.WhenShown<TermEditDialog>(d =>
            {
                d.Term = "2 years";
                d.Expires = DateTime.Today.AddYears(2);
                Modal.Find<Button>(d, "btnOK").PerformClick();
            });
            Ui.Call(ctrl, "btnEdit_Click", null, EventArgs.Empty);
            Assert.Equal("2 years", ds.WarrantyTable.Select("POLICY_ID = " + main.WarrantyPolicyId)[0]["TERM"]);
            // With the expiry two years away, neither warning applies and the flags clear to None.
            Assert.Equal(ItemFlag.None, list.Items[0].Flags);

            list.SelectItem(1);
            // The confirmation box is answered with its first button, which lets the removal go
            // ahead.
            Modal.WhenShown<wdMsgBox>(m => Modal.Find<Button>(m, "button1").PerformClick());
            Ui.Call(ctrl, "btnRemove_Click", null, EventArgs.Empty);
            // Only the manufacturer's row is left, so the removed one was the policy warranty in
            // the second list row.
            Assert.Equal(new[] { main.WarrantyPolicyId }, ds.WarrantyTable.Select().Select(r => (int)r["POLICY_ID"]));
            Assert.Equal(1, list.Items.Count);
            // the removed row leaves nothing selected to edit, and a double-click on the blank list edits nothing
            Assert.False(Modal.Find<Button>(ctrl, "btnEdit").Enabled);
            list.SelectItem(-1);
            // No dialog handler is armed here, so the click on index -1 is expected to open
            // nothing and simply return.
            Ui.Call(ctrl, "listCtrl1_ItemClicked", list, new ItemClickedEventArgs(-1));
            }
        }

        [Fact]
        public void EachItemListsItsOwnManufacturersWarranty()
        {
            using (MainForm main = NewFileWithItem(Folder()))
            {
                AddItem(main, "Toaster");
                InventoryDataSet ds = main.Data;
                // Sorted by ID, items[0] is Kettle and items[1] is Toaster.
                int[] items = ds.ItemsTable.Select("", "ID").Select(r => (int)r["ID"]).ToArray();
                for (int i = 0; i < 2; i++)
                {
                    DataRow warranty = ds.WarrantyTable.NewRow();
                    warranty["ITEM_ID"] = items[i];
                    warranty["POLICY_ID"] = main.WarrantyPolicyId;
                    // For i = 0 this gives "1 years" and for i = 1 "2 years". Only the second
                    // item's term is checked.
                    warranty["TERM"] = (i + 1) + " years";
                    warranty["EXPIRES"] = DateTime.Today.AddYears(i + 1);
                    ds.WarrantyTable.Rows.Add(warranty);
                }
                WarrantyControl ctrl = Modal.Find<WarrantyControl>(main, "_warrantyCtrl");
                // Loading the second item must list only its own row, so the first list row shows
                // "2 years" in its term cell.
                ctrl.LoadItems(items[1]);
                var listed = (WarrantyListItem)Modal.Find<torveTec.wdListingCtrl.wdListingCtrl>(ctrl, "listCtrl1").Items[0];
                Assert.Equal("2 years", listed.Cells[1]);
            }
        }

        [Fact]
        public void ImagesAreCopiedOrMovedShownCaptionedViewedAndLocated()
        {
            string dir = Folder();
            string src = Path.Combine(dir, "src");
            Directory.CreateDirectory(src);
            // Two 40 by 30 PNGs filled blue, so any pixel of a thumbnail drawn from them reads
            // blue.
            foreach (string name in new[] { "front.png", "back.png" })
                using (Bitmap bmp = new Bitmap(40, 30))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                        g.Clear(Color.Blue);
                    bmp.Save(Path.Combine(src, name), ImageFormat.Png);
                }
            using (MainForm main = NewFileWithItem(dir))
            {
            string folder = main.ImageFolder;
            ImageControl ctrl = Modal.Find<ImageControl>(main, "_imageCtrl");
            NewItem(main, "Lamp"); // the images go to a new item not yet committed

            // With MoveImageFiles off the source is copied; with it on the source is moved. The
            // checks below look for both files afterwards.
            main.PIOSettings.MoveImageFiles = false;
            PickFile(Path.Combine(src, "front.png"));
            Ui.Call(ctrl, "btnAdd_Click", null, EventArgs.Empty);
            main.PIOSettings.MoveImageFiles = true;
            PickFile(Path.Combine(src, "back.png"));
            Ui.Call(ctrl, "btnAdd_Click", null, EventArgs.Empty);

            Assert.True(File.Exists(Path.Combine(src, "front.png")) && File.Exists(Path.Combine(folder, "front.png")));
            Assert.True(!File.Exists(Path.Combine(src, "back.png")) && File.Exists(Path.Combine(folder, "back.png")));
            ImagePane[] panes = ctrl.pp.Controls.Cast<ImagePane>().ToArray();
            // Captions come from the file names without their extension.
            Assert.Equal(new[] { "front", "back" }, panes.Select(p => p.Caption));
            Assert.Equal(new[] { "Lamp", "Lamp" }, main.Data.ImageTable.Select().Select(r => main.Data.ItemsTable.FindByID((int)r["ITEM_ID"]).DESCRIPTION));
            using (Bitmap shot = new Bitmap(panes[0].Width, panes[0].Height))
            {
                panes[0].DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
                // The point (50, 50) lies inside the thumbnail of the default-width tile.
                Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(50, 50).ToArgb());
            }
            // a wider tile draws its thumbnail centred in the new width, 84 to 124
            panes[0].Width += 100;
            using (Bitmap shot = new Bitmap(panes[0].Width, panes[0].Height))
            {
                panes[0].DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
                // Pixel 104 is the middle of the 84 to 124 span that the comment above gives.
                Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(104, 50).ToArgb());
            }

            // LabelEdit works on the selected pane, so the INFO text lands on the back.png row.
            panes[1].SetSelected = true;
            Modal.WhenShown<EditImageInfoForm>(f =>
            {
                f.InfoText = "Back view";
                Modal.Find<Button>(f, "btnOK").PerformClick();
            });
            ctrl.LabelEdit();
            Assert.Equal("Back view", main.Data.ImageTable.Select("FILENAME = 'back.png'")[0]["INFO"]);

            ArrayList captions = null;
            string title = null;
            // The viewer is handed every pane's caption in order, with INFO replacing the
            // file-name caption for back.png, and it titles itself with the viewed file's name.
            Modal.WhenShown<wdImageViewer>(v => { captions = v.InfoText; title = v.Text; });
            ctrl.ViewImage(panes[1]);
            Assert.Equal(new object[] { "front", "Back view" }, captions.ToArray());
            Assert.Equal("back.png", title);

            // the file goes from disk and is located again under another name
            File.Delete(Path.Combine(folder, "front.png"));
            // The renamed source makes Locate take the name of the file picked, not the name
            // stored in the row.
            File.Move(Path.Combine(src, "front.png"), Path.Combine(src, "found.png"));
            PickFile(Path.Combine(src, "found.png"));
            Ui.Call(panes[0], "btnLocate_Click", null, EventArgs.Empty);
            // The row is still found by its INFO of 'front', while its FILENAME becomes the new
            // name.
            Assert.Equal("found.png", main.Data.ImageTable.Select("INFO = 'front'")[0]["FILENAME"]);
            Assert.Equal(Path.Combine(folder, "found.png"), panes[0].FilePath);
            Assert.True(File.Exists(panes[0].FilePath));

            // a file that is no picture is told once, not at every paint
            File.WriteAllText(Path.Combine(src, "list.png"), "not a picture");
            PickFile(Path.Combine(src, "list.png"));
            Ui.Call(ctrl, "btnAdd_Click", null, EventArgs.Empty);
            int told = 0;
            // Every message box shown while the block runs is counted and closed, so a repeated
            // warning would raise the count above one.
            using (When(f => f is wdMsgBox, f => { told++; f.Close(); return false; }))
            {
                ImagePane text = ctrl.pp.Controls.Cast<ImagePane>().Last();
                using (Bitmap shot = new Bitmap(text.Width, text.Height))
                    for (int i = 0; i < 2; i++)
                        text.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
            }
            Assert.Equal(1, told);
            }
        }

        [Fact]
        public void AfterADeleteTheImagesAndPoliciesTabsShowTheItemNowCurrentAndAddToIt()
        {
            string dir = Folder(), picture = Path.Combine(dir, "lamp.png");
            using (Bitmap bmp = new Bitmap(20, 20))
                bmp.Save(picture, ImageFormat.Png);
            using (MainForm main = NewFileWithItem(dir))
            {
                AddItem(main, "Toaster");
                AddItem(main, "Lamp");
                InventoryDataSet ds = main.Data;
                ItemCtrl items = Modal.Find<ItemCtrl>(main, "_itemCtrl");
                // Stepping back from Lamp selects Toaster, the middle one of Kettle, Toaster and
                // Lamp.
                Modal.Find<Button>(items, "btnPrev").PerformClick();
                // Message is armed before the delete click, in the same way as the other modal
                // answers.
                Message();
                Modal.Find<Button>(items, "btnDelete").PerformClick(); // the Toaster, a middle item
                // After the delete, the description box and the labels on the images and policies
                // tabs must all name the item now current.
                Assert.Equal(new[] { "Lamp", "Lamp", "Lamp" }, new[] { "tbDescription", "lblItemDescImgPage", "lblItemDescPolicyPage" }.Select(n => Modal.Find<Control>(items, n).Text));

                PickFile(picture);
                Ui.Call(Modal.Find<ImageControl>(main, "_imageCtrl"), "btnAdd_Click", null, EventArgs.Empty);
                Modal.WhenShown<AddWarrantyForm>(f => Modal.Find<Button>(f, "btnOK").PerformClick());
                Ui.Call(Modal.Find<WarrantyControl>(main, "_warrantyCtrl"), "btnAdd_Click", null, EventArgs.Empty);
                int lamp = ds.ItemsTable.Rows.Cast<InventoryDataSet.ItemsRow>().Single(r => r.DESCRIPTION == "Lamp").ID;
                // Both new rows must point to Lamp's ID, not to the deleted Toaster's.
                Assert.Equal(new[] { lamp, lamp }, new DataTable[] { ds.ImageTable, ds.WarrantyTable }.Select(t => (int)t.Rows[0]["ITEM_ID"]));
            }
        }

        /// <summary>The started program with a new data file holding one item, saved as home.pio.</summary>
        static MainForm NewFileWithItem(string dir)
        {
            MainForm main = Start(dir);
            main.NewFile();
            AddItem(main, "Kettle");
            // The save dialog's answer must be armed before OnFileSave opens it.
            FileDialogs(Path.Combine(dir, "home.pio"));
            Ui.Call(main, "OnFileSave", null, EventArgs.Empty);
            return main;
        }

        /// <summary>New Item and a description typed, not yet left.</summary>
        static void NewItem(MainForm main, string description)
        {
            ItemCtrl items = Modal.Find<ItemCtrl>(main, "_itemCtrl");
            Modal.Find<Button>(items, "btnNew").PerformClick();
            Modal.Find<TextBox>(items, "tbDescription").Text = description;
        }

        /// <summary>Picks the file in the next file dialog, as the user would. Mono's dialog hangs
        /// when closed while it still makes thumbnails, hence the wait.</summary>
        static void PickFile(string path)
        {
            // The timer keeps ticking every 1.5 seconds until a visible form titled "Open" turns
            // up.
            Timer timer = new Timer { Interval = 1500 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Text == "Open" && f.Visible)
                    {
                        // The timer is disposed before answering, so it fires no second time into
                        // a later dialog.
                        timer.Dispose();
                        // The second combo box in the dialog is the one that takes the path.
                        f.Controls.OfType<ComboBox>().ElementAt(1).Text = path;
                        f.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                        return;
                    }
            };
            timer.Start();
        }
    }
}
