/*
 * Drives the main form through the report's menu actions and the print preview. Each test starts
 * the program on a new folder, makes a new file, adds items through the item panel and calls the
 * form's private handlers by name with Ui.Call. Every dialog a handler opens is answered by a
 * callback registered with When, WhenDrawn or AnswerPrint, and that registration must come before
 * the call that opens the dialog. Results are read back from the data rows, from the previewer's
 * buttons and page count, and from counters attached to the report's and item sheet's
 * PrintDocument events.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using torveTec.Filtering;
using Xunit;
using static torveTec.Tests.App.DataRun;

namespace torveTec.Tests.App
{
    public class ReportActionsTests
    {
        /// <summary>
        /// Returns the item rows in table order, so index 0 is the first item added.
        /// </summary>
        static InventoryDataSet.ItemsRow[] Rows(MainForm form)
        {
            return form.Data.ItemsTable.Rows.Cast<InventoryDataSet.ItemsRow>().ToArray();
        }

        /// <summary>Answers the next print dialog (Mono shows it in a DialogForm) with OK.</summary>
        static void AnswerPrint()
        {
            // The print dialog is matched by its type name. This must be registered before the
            // action that opens the dialog.
            When(f => f.GetType().Name == "DialogForm", f => { Find<Button>(f, "OK").PerformClick(); return true; });
        }

        [Fact]
        public void EachActionWritesItsColumnOfTheListedItemsOnly()
        {
            using (MainForm form = Start(Folder()))
            {
                form.NewFile();
                AddItem(form, "Chair");
                AddItem(form, "Table");
                AddItem(form, "Lamp"); // the item panel's current item, listed
                InventoryDataSet.ItemsRow[] rows = Rows(form);
                // Moving the Chair to location 2 puts it outside the base filter set below. Only
                // the Table and the Lamp are then listed, and the actions must leave the Chair
                // untouched.
                rows[0]["LOCATION_ID"] = 2;
                foreach (InventoryDataSet.ItemsRow row in rows) row.VALUE = 20;
                // The policy and beneficiary rows are added straight to their tables and their
                // generated IDs are kept. The expected values below name these IDs, which the
                // Insurance and Beneficiary dialogs, answered with a plain OK, are expected to
                // write.
                int policy = (int)form.Data.PolicyTable.Rows.Add(null, "Home", "1", "", "", DateTime.Today.AddYears(1), 0m, 0, form.SystemProviderId)["ID"];
                int heir = (int)form.Data.BeneficiaryTable.Rows.Add(null, "Ann", "", "Lee")["ID"];
                // OnShowReport switches to the report view. The base filter and the menu actions
                // below then act on that view.
                Ui.Call(form, "OnShowReport", null, EventArgs.Empty);
                // The base filter takes effect only after ResetAndRefresh rebuilds the listing,
                // and that listing is the set the actions apply to.
                form.Report.BaseFilter = "LOCATION_ID = 0";
                form.Report.ResetAndRefresh();

                // Each When is registered before the handler that opens its dialog. A rise of 10
                // percent on a value of 20 gives the expected 22.
                When<PriceChangeDialog>(d => { Field<NumericUpDown>(d, "nudPercent").Value = 10; Field<Button>(d, "btnOK").PerformClick(); });
                Ui.Call(form, "OnMenuAdjustValuation", null, EventArgs.Empty);
                When<BeneficiaryDialog>(d => Field<Button>(d, "btnOK").PerformClick());
                Ui.Call(form, "OnMenuSetBeneficiary", null, EventArgs.Empty);
                When<SetInsuranceForm>(d => Field<Button>(d, "btnOK").PerformClick());
                Ui.Call(form, "OnMenuSetInsurance", null, EventArgs.Empty);
                When<SetConditionForm>(d => { Field<ComboBox>(d, "cbChoice").SelectedIndex = 2; Field<Button>(d, "btnOK").PerformClick(); });
                Ui.Call(form, "OnMenuSetCondition", null, EventArgs.Empty);
                When<CategoryDialog>(d => { Field<TextBox>(d, "tbLocation").Text = "Safe"; Field<Button>(d, "btnOK").PerformClick(); });
                Ui.Call(form, "OnMenuSetReceiptLocation", null, EventArgs.Empty);
                When<WarrantyDialog>(d => { Field<ComboBox>(d, "cbChoice").SelectedIndex = 1; Field<Button>(d, "btnOK").PerformClick(); });
                Ui.Call(form, "OnMenuSetValuationType", null, EventArgs.Empty);

                form.RaiseFileRequired(); // as Save does: the item panel commits its boxes
                // Anonymous objects compare by their property values. Each literal below must have
                // the same type as its column (decimal, int, short, string), or two objects
                // holding equal numbers would still differ.
                Func<InventoryDataSet.ItemsRow, object> columns = r => new { r.VALUE, r.BENEFICIARY, r.IPOLICY, r.CONDITION, r.RECEIPT_LOCATION, r.VTYPE };
                var changed = new { VALUE = 22m, BENEFICIARY = heir, IPOLICY = policy, CONDITION = (short)2, RECEIPT_LOCATION = "Safe", VTYPE = (short)1 };
                var untouched = new { VALUE = 20m, BENEFICIARY = -1, IPOLICY = -1, CONDITION = (short)0, RECEIPT_LOCATION = "", VTYPE = (short)0 };
                // The Chair keeps the row defaults. The Table, and the Lamp that the item panel
                // holds, must both carry every action's value even after the panel commits.
                Assert.Equal(new object[] { untouched, changed, changed }, rows.Select(columns));
            }
        }

        [Fact]
        public void PrintManagerPagesTheReportAndTheItemSheetEachFromItsFirstPage()
        {
            using (MainForm form = Start(Folder()))
            {
                form.NewFile();
                AddItem(form, "Chair");
                // The bulk adds happen while IsLoading is true. They give 81 items and 10 images
                // on the first item, enough for both the report and the item sheet to run past one
                // page.
                form.IsLoading = true;
                for (int i = 0; i < 80; i++)
                    form.Data.ItemsTable.Rows.Add(null, "Item" + i);
                for (int i = 0; i < 10; i++)
                    form.Data.ImageTable.Rows.Add(null, Rows(form)[0].ID, "photo" + i + ".jpg", "");
                form.IsLoading = false;
                Ui.Call(form, "OnShowReport", null, EventArgs.Empty);
                form.Report.ResetAndRefresh();

                var pages = new List<string>();
                // Notes the first page shown and whether Next is enabled, clicks Next until it
                // turns off, then checks that the page reached is PageCount minus one, the last
                // page counting from zero.
                Action<PrintPreviewer> page = p =>
                {
                    var next = Field<Button>(p, "btnNext");
                    pages.Add(p.CurrentPage + " " + next.Enabled);
                    while (next.Enabled) next.PerformClick();
                    pages.Add(p.CurrentPage == p.PageCount - 1 ? "last" : "?");
                    Field<Button>(p, "btnClose").PerformClick();
                };
                When(page);
                Ui.Call(form, "OnPrintManager", null, EventArgs.Empty);
                // Showing the detail view makes the second Print Manager preview the item sheet.
                // That preview must again open on page 0, although the report's preview was paged
                // to its end.
                Ui.Call(form, "OnShowDetail", null, EventArgs.Empty);
                When(page);
                Ui.Call(form, "OnPrintManager", null, EventArgs.Empty);
                // Both documents open on page 0 with pages after it and end on their last page.
                Assert.Equal(new[] { "0 True", "last", "0 True", "last" }, pages);
            }
        }

        [Fact]
        public void PageSetupShowsTheDocumentsMarginsAndItsMarginsLeaveTheItemSheetOnOnePage()
        {
            using (MainForm form = Start(Folder()))
            {
                form.NewFile();
                AddItem(form, "Chair");
                var shown = new List<string>();
                // next starts true, so the final assertion passes only if the preview reads a
                // disabled Next button.
                bool next = true;
                // Page Setup (in a DialogForm under Mono): the margins it shows are noted, new ones typed or none, then OK.
                Action<string> answerSetup = typed => When(f => f.GetType().Name == "DialogForm", f =>
                {
                    // The margin boxes are found as the text boxes inside the group box whose
                    // caption starts with Margins.
                    TextBox[] margins = StartedApp.All(f).OfType<GroupBox>().Single(g => g.Text.StartsWith("Margins")).Controls.OfType<TextBox>().ToArray();
                    shown.Add(string.Join(" ", margins.Select(b => b.Text)));
                    // A null typed value leaves each box as shown, so OK submits the margins
                    // unchanged.
                    foreach (TextBox box in margins) box.Text = typed ?? box.Text;
                    Find<Button>(f, "OK").PerformClick();
                    return true;
                });
                When<PrintPreviewer>(p =>
                {
                    // Page Setup opens three times. The first two are left unchanged, to show that
                    // an unchanged OK does not move the margins. The third has 60 typed into every
                    // box.
                    foreach (string typed in new[] { null, null, "60" })
                    {
                        answerSetup(typed);
                        Field<Button>(p, "btnPageSetup").PerformClick();
                    }
                    // With 60 in every margin the item sheet must fit on one page, so Next is read
                    // after the third setup and must be off.
                    next = Field<Button>(p, "btnNext").Enabled;
                    Field<Button>(p, "btnClose").PerformClick();
                });
                Ui.Call(form, "OnPrintManager", null, EventArgs.Empty);
                // All three readings are noted before anything is typed. The default of 100
                // hundredths of an inch (25.4 mm) shows as 25, and the typed 60 shows only through
                // the page count.
                Assert.Equal(new[] { "25 25 25 25", "25 25 25 25", "25 25 25 25" }, shown);
                Assert.False(next);
            }
        }

        [Fact]
        public void MarginsThatLeaveNoRoomForARowPrintTheReportARowAPageAndCountThosePages()
        {
            using (MainForm form = Start(Folder()))
            {
                form.NewFile();
                AddItem(form, "Chair");
                Ui.Call(form, "OnShowReport", null, EventArgs.Empty);
                form.Report.ResetAndRefresh();
                // Margins are given in hundredths of an inch, so 98 on the left and right is about
                // 25 mm.
                PrintDocument report = Field<PrintDocument>(form.Report, "printDocument");
                ((PrintDocument)Ui.Call(form.Previewer, "get_SetupDocument")).DefaultPageSettings.Margins = new Margins(98, 98, 570, 570); // 145 mm top and bottom, which Page Setup takes
                int printed = 0, counted = 0;
                // printed counts every PrintPage raised while the preview renders, one per page.
                report.PrintPage += (s, e) => printed++;
                // The callback runs once this document's preview is drawn, so PageCount is read
                // after every page has rendered.
                WhenDrawn(report, p =>
                {
                    counted = p.PageCount;
                    Field<Button>(p, "btnClose").PerformClick();
                });
                Ui.Call(form, "OnPrintManager", null, EventArgs.Empty);
                // Items counts every listing entry, headers and subtotals included, and each entry
                // must get a page of its own.
                Assert.Equal(form.Report.ItemListing.Items.Count, printed);
                Assert.Equal(printed, counted); // the rows fill the pages exactly
            }
        }

        [Fact]
        public void TheItemSheetsPageCountIsThePagesItPrints()
        {
            using (MainForm form = Start(Folder()))
            {
                form.NewFile();
                AddItem(form, "Chair");
                form.IsLoading = true;
                // Eight images on the single item give the sheet more to print than fits on its
                // first page.
                for (int i = 0; i < 8; i++)
                    form.Data.ImageTable.Rows.Add(null, Rows(form)[0].ID, "photo" + i + ".jpg", "");
                form.IsLoading = false;
                // sheet is the item panel's own document. setup is the previewer's document, whose
                // default margins the sheet is expected to use.
                PrintDocument sheet = Field<PrintDocument>(form.Controls.Find("_itemCtrl", true)[0], "_printDocument");
                PrintDocument setup = (PrintDocument)Ui.Call(form.Previewer, "get_SetupDocument");
                int printed = 0, counted = 0;
                bool next = true;
                // The handlers stay attached across all three previews. Resetting the count at
                // BeginPrint makes printed the page count of the latest run only.
                sheet.BeginPrint += (s, e) => printed = 0;
                sheet.PrintPage += (s, e) => { if (++printed == 5) e.HasMorePages = false; }; // a runaway preview is stopped
                // The margins as given (100 hundredths of an inch), then 100 mm top and bottom, where the images start on page 2,
                // then 145 mm, which leave no room for them.
                foreach (var (margins, images) in new[] { (setup.DefaultPageSettings.Margins, 8), (new Margins(98, 98, 394, 394), 8), (new Margins(98, 98, 570, 570), 0) })
                {
                    // Each case sets the margins, previews the sheet, and expects three things:
                    // the number of images rendered, a page count equal to the pages printed, and
                    // Next enabled only when more than one page printed.
                    setup.DefaultPageSettings.Margins = margins;
                    WhenDrawn(sheet, p =>
                    {
                        counted = p.PageCount;
                        next = Field<Button>(p, "btnNext").Enabled;
                        Field<Button>(p, "btnClose").PerformClick();
                    });
                    Ui.Call(form, "OnPrintManager", null, EventArgs.Empty);
                    // _imagesRendered is read from the panel after the preview. It must be 8 when
                    // the images fit somewhere and 0 when 145 mm margins leave no room.
                    Assert.Equal(images, Field<int>(form.Controls.Find("_itemCtrl", true)[0], "_imagesRendered"));
                    Assert.Equal(printed, counted);
                    Assert.Equal(printed > 1, next);
                }
            }
        }

        [Fact]
        public void PrintReachesThePrinterBeforeAndAfterAPreviewAndThePreviewStaysAPreview()
        {
            // Two of the four runs go to a real printer, so the test fails at once when none is
            // installed.
            Assert.True(PrinterSettings.InstalledPrinters.Count > 0, "Print needs a printer (e.g. CUPS with a cups-pdf queue)");
            using (MainForm form = Start(Folder()))
            {
                form.NewFile();
                AddItem(form, "Chair");
                Ui.Call(form, "OnShowReport", null, EventArgs.Empty);
                var printed = new List<bool>();
                PrintDocument report = Field<PrintDocument>(form.Report, "printDocument");
                // Each printed page records whether its controller was a preview. With one item
                // the report prints one page per run, giving four entries.
                report.PrintPage += (s, e) => printed.Add(((PrintDocument)s).PrintController.IsPreview);

                WhenDrawn(report, p => Field<Button>(p, "btnClose").PerformClick());
                Ui.Call(form, "OnPrintManager", null, EventArgs.Empty);
                // AnswerPrint is registered before OnMenuPrint, and it confirms the print dialog
                // that the handler opens.
                AnswerPrint();
                Ui.Call(form, "OnMenuPrint", null, EventArgs.Empty);
                // Print is pressed from inside the preview, so the dialog answer is registered
                // within the callback before the click.
                WhenDrawn(report, p => { AnswerPrint(); Field<Button>(p, "btnPrint").PerformClick(); Field<Button>(p, "btnClose").PerformClick(); });
                Ui.Call(form, "OnPrintManager", null, EventArgs.Empty);
                // The sequence is preview, print, preview, print. A print between previews must
                // not leave the document printing during the next preview, and a preview must not
                // leave it previewing during the next print.
                Assert.Equal(new[] { true, false, true, false }, printed);
            }
        }
    }
}
