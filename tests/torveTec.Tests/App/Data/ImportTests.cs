/*
 * Checks import: a chosen data file's items are saved under a new name, with the images copied
 * into a folder beside the new file. A cancelled first dialog keeps the open file.
 */
using System;
using System.IO;
using torveTec.Filtering;
using Xunit;
using static torveTec.Tests.App.DataRun;

namespace torveTec.Tests.App
{
    public class ImportTests
    {
        [Fact]
        public void ImportSavesTheItemsUnderANewNameWithCopiesOfTheImagesAndACancelKeepsTheOpenFile()
        {
            string dir = Folder(), old = Path.Combine(dir, "old.pio"), imported = Path.Combine(dir, "new.pio");
            using (MainForm form = Start(dir))
            {
                form.NewFile();
                foreach (string item in new[] { "Bed", "Sofa", "Lamp" })
                    AddItem(form, item);
                FileDialogs(old);
                Ui.Call(form, "OnFileSave", null, EventArgs.Empty);
                // The save made a folder named after old.pio beside it, since WriteAllText needs
                // that folder to exist, and the two images go into it.
                foreach (string image in new[] { "a.jpg", "b.jpg" })
                    File.WriteAllText(Path.Combine(dir, "old", image), image);
                byte[] before = File.ReadAllBytes(old);

                // With MoveImageFiles off, the images are copied: both folders hold two files and
                // old.pio stays byte for byte the same.
                form.PIOSettings.MoveImageFiles = false;
                FileDialogs(old, imported);
                form.ImportPreviousVersion();
                Assert.Equal(imported, form.PIOSettings.DataFile);
                Assert.Equal(new[] { "Bed", "Lamp", "Sofa" }, Items(form));
                Assert.Equal(2, Directory.GetFiles(Path.Combine(dir, "new")).Length);
                Assert.Equal(2, Directory.GetFiles(Path.Combine(dir, "old")).Length);
                Assert.Equal(before, File.ReadAllBytes(old));

                // A null answer cancels the import and leaves new.pio and its items loaded.
                FileDialogs((string)null);
                form.ImportPreviousVersion();
                Assert.Equal(imported, form.PIOSettings.DataFile);
                Assert.Equal(new[] { "Bed", "Lamp", "Sofa" }, Items(form));
            }
        }
    }
}
