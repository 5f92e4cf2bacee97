/*
 * Starts the whole program through StartedApp and checks the start and restart cases: the trial
 * reminder and welcome, the evaluation count and its expiry, a missing or wrong licence, options,
 * tips, the registration request, About, and menu actions with no file open. app.Answer is a
 * callback run on each dialog the program shows. app.Saw is asked by form type name, with or
 * without a shown text. State passes between runs through the config file, the registry and the
 * test folder, so each restart depends on what the previous run wrote.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using torveTec.Filtering;
using Xunit;

namespace torveTec.Tests.App
{
    public class StartTests
    {
        [Fact]
        public void FirstStartRecordsTheTrialWelcomeSetsTheDataFolderAndARestartOpensWhereTheWindowWasLeft()
        {
            using (StartedApp app = new StartedApp())
            {
                string folder = Path.Combine(app.Dir, "data");
                // The welcome dialog's single text box gets the data folder, and every dialog is
                // then confirmed with OK.
                app.Answer = f =>
                {
                    if (f is WelcomeDialog) StartedApp.All(f).OfType<TextBox>().Single().Text = folder;
                    StartedApp.Ok(f);
                };
                app.Start();
                // A first start shows 21 days left and records the trial under the current user's
                // registry key.
                Assert.True(app.Saw("ReminderForm", "21 days remaining"));
                Assert.True(app.Saw("WelcomeDialog"));
                Assert.NotNull(Registry.CurrentUser.OpenSubKey(StartedApp.TrialKey));
                MenuStrip menus = app.Main.Controls.OfType<MenuStrip>().Single();
                Assert.True(menus.Visible);
                Assert.Equal(new[] { "File", "&Tools", "&Help" }, menus.Items.Cast<ToolStripItem>().Select(i => i.Text));
                // The window is moved so the restart can show that it reopens at the last
                // position.
                app.Main.Location = new Point(100, 60);

                app.Restart();
                // With no message box on restart, the config written at exit was accepted.
                Assert.False(app.Saw("wdMsgBox"));
                Assert.False(app.Saw("WelcomeDialog"));
                Assert.Equal(folder, app.Main.PIOSettings.PioFolder);
                Assert.Equal(new Point(100, 60), app.Main.Location);
            }
        }

        /// <summary>Starts again as if the evaluation had begun days ago: the config's first run and its file date move back.</summary>
        static void RestartBegunDaysAgo(StartedApp app, int days)
        {
            app.Main.Close();
            // The first-run date in the config and the config file's write time move back by the
            // same number of days. The last case in the next test shows that moving only the date
            // fails verification.
            app.Main.PIOSettings.FirstRunDate = DateTime.Now.AddDays(-days).ToString("s");
            app.Main.PIOSettings.WriteConfigDocument();
            File.SetLastWriteTime(Path.Combine(app.Dir, "torveTec", "PIO2", "PIO.cfg"), DateTime.Now.AddDays(-days));
            app.Start();
        }

        [Fact]
        public void TheEvaluationKeepsItsDaysWhenTheConfigIsRewrittenAndOnceExpiredSavesNoData()
        {
            using (StartedApp app = new StartedApp())
            {
                string path = Path.Combine(app.Dir, "home.pio");
                app.Start();
                RestartBegunDaysAgo(app, 3);
                // 21 days minus 3 leaves 18, and the count must still be 18 after exit rewrites
                // the config.
                app.Restart(); // Exit rewrites the config
                Assert.False(app.Saw("wdMsgBox"));
                Assert.True(app.Saw("ReminderForm", "18 days remaining"));

                app.Main.NewFile();
                DataRun.AddItem(app.Main, "Chair");
                // During the first save the file dialog is left to FileDialogs, and every other
                // form is confirmed.
                app.Answer = f => { if (f.GetType().Name != "DialogForm") StartedApp.Ok(f); };
                DataRun.FileDialogs(path);
                app.Menu("OnFileSave");
                app.Answer = StartedApp.Ok;
                // StartWithNone false makes the next start reopen the saved file, so its item can
                // be checked under an expired trial.
                app.Main.PIOSettings.StartWithNone = false;
                // Moving the start back 22 days leaves 21 - 22 = -1 days.
                RestartBegunDaysAgo(app, 22);
                // The file's bytes are read right after the start, before any save is attempted.
                byte[] saved = File.ReadAllBytes(path);
                Assert.True(app.Saw("ReminderForm", "-1 days remaining"));
                Assert.Equal(new[] { "Chair" }, DataRun.Items(app.Main));
                DataRun.AddItem(app.Main, "Table");
                app.Menu("OnFileSave");
                app.Menu("OnFileNew");
                DataRun.AddItem(app.Main, "Lamp");
                app.Menu("OnExit");
                // After expiry, Save, New and Exit write nothing. The file is unchanged, no other
                // .pio file appears, and no file dialog was shown.
                Assert.Equal(saved, File.ReadAllBytes(path));
                Assert.Equal(new[] { path }, Directory.GetFiles(app.Dir, "*.pio", SearchOption.AllDirectories));
                Assert.False(app.Saw("DialogForm"));

                // Only the first-run date moves here, while the file keeps its earlier time, so
                // the two disagree.
                app.Main.PIOSettings.FirstRunDate = DateTime.Now.AddDays(-21).ToString("s"); // not the file's date
                app.Main.PIOSettings.WriteConfigDocument();
                app.Start();
                Assert.True(app.Saw("wdMsgBox", "Config verification failed."));
            }
        }

        [Fact]
        public void WithoutItsLicenceFileTheProgramSaysSoAndCloses()
        {
            using (StartedApp app = new StartedApp())
            {
                // The licence path names a file that does not exist. The program must report it,
                // dispose its main form and leave the test folder empty.
                app.Start(Path.Combine(app.Dir, "PIO.Licence"));
                Assert.True(app.Saw("wdMsgBox", "Licence missing"));
                Assert.True(app.Main.IsDisposed);
                Assert.Empty(Directory.GetFiles(app.Dir, "*", SearchOption.AllDirectories));
            }
        }

        [Theory]
        [InlineData(0)]
        [InlineData(256)]
        public void ARegistrationWithAWrongKeyStaysAnEvaluation(int keyLength)
        {
            string key = Convert.ToBase64String(new byte[keyLength]);
            using (StartedApp app = new StartedApp())
            {
                string licence = Path.Combine(app.Dir, "PIO.Licence");
                // The licence holds a name and a key built from keyLength bytes. With either
                // length, the program must remain an evaluation and show the reminder.
                File.WriteAllText(licence, "<PIO_Licence><name>Ann Example</name><key>" + key + "</key></PIO_Licence>");
                app.Start(licence);
                Assert.True(app.Main.Licence.IsEvaluation);
                Assert.True(app.Saw("ReminderForm"));
            }
        }

        [Fact]
        public void OptionsComeBackAfterARestartAndCancelChangesNothing()
        {
            using (StartedApp app = new StartedApp())
            {
                app.Start();
                app.Answer = f =>
                {
                    if (f is OptionsForm)
                    {
                        // rbLast, rbCopy and an expiry of 30 must come back as StartWithNone
                        // false, MoveImageFiles false and ExpiryDaysWarning 30.
                        StartedApp.Find<RadioButton>(f, "rbLast").Checked = true;
                        StartedApp.Find<RadioButton>(f, "rbCopy").Checked = true;
                        StartedApp.Find<NumericUpDown>(f, "numericUpDownExpiry").Value = 30;
                    }
                    StartedApp.Ok(f);
                };
                app.Menu("OnOptions");
                app.Restart();
                // settings is kept so the Cancel case below checks the same live object that the
                // dialog would change.
                PioConfig settings = app.Main.PIOSettings;
                Assert.Equal(new object[] { false, false, 30 }, new object[] { settings.StartWithNone, settings.MoveImageFiles, settings.ExpiryDaysWarning });

                app.Answer = f =>
                {
                    StartedApp.Find<RadioButton>(f, "rbNone").Checked = true;
                    StartedApp.Find<NumericUpDown>(f, "numericUpDownExpiry").Value = 5;
                    // Values changed and then cancelled must not reach the settings.
                    StartedApp.Find<Button>(f, "btnCancel").PerformClick();
                };
                app.Menu("OnOptions");
                Assert.Equal(new object[] { false, false, 30 }, new object[] { settings.StartWithNone, settings.MoveImageFiles, settings.ExpiryDaysWarning });
            }
        }

        [Fact]
        public void TipsShowAndStayAwayAtStartOnceTheBoxIsCleared()
        {
            using (StartedApp app = new StartedApp())
            {
                app.Start();
                Assert.True(app.Saw("wdTips"));
                app.Answer = f =>
                {
                    // The tips window's only check box is cleared before closing, which must keep
                    // the tips from showing at the next start.
                    StartedApp.All(f).OfType<CheckBox>().Single().Checked = false;
                    f.Close();
                };
                // Clearing Seen makes the next Saw show that the menu opened the tips, rather than
                // the start.
                app.Seen.Clear();
                app.Menu("OnMenuTips");
                Assert.True(app.Saw("wdTips"));

                app.Answer = StartedApp.Ok;
                app.Restart();
                Assert.False(app.Saw("wdTips"));
            }
        }

        [Fact]
        public void TheRegistrationRequestIsWrittenAndShown()
        {
            using (StartedApp app = new StartedApp())
            {
                app.Start();
                bool[] enabled = new bool[2];
                string path = null, view = null, outbox = Path.Combine(app.Dir, "outbox.txt");
                // The outbox variable is set so the mail that the link creates can be read back
                // from outbox.txt.
                Environment.SetEnvironmentVariable("MAPI32_OUTBOX", outbox);
                app.Answer = f =>
                {
                    TextBox name = StartedApp.Find<TextBox>(f, "tbName"), email = StartedApp.Find<TextBox>(f, "tbEmail");
                    Button generate = StartedApp.Find<Button>(f, "btnGenerate");
                    // enter types a name and an email and runs both validation handlers, which
                    // decide whether Generate is enabled.
                    Action<string, string> enter = (n, m) =>
                    {
                        name.Text = n;
                        email.Text = m;
                        Ui.Call(f, "OnValidateName", name, EventArgs.Empty);
                        Ui.Call(f, "OnValidateEmail", email, EventArgs.Empty);
                    };
                    // Generate must stay disabled for an empty name and for an incomplete email.
                    enter("", "ann@example.com");
                    enabled[0] = generate.Enabled;
                    enter("Ann Example", "ann@example");
                    enabled[1] = generate.Enabled;
                    enter("Ann Example", "ann.start.test@example.com");
                    generate.PerformClick();
                    // lblMsg holds the path of the written request file, which is read back below.
                    path = StartedApp.Find<Label>(f, "lblMsg").Text;
                    StartedApp.Find<Button>(f, "btnView").PerformClick();
                    view = StartedApp.Find<Control>(f, "textBoxDummy1").Text;
                    Ui.Call(StartedApp.Find<LinkLabel>(f, "lblLink"), "OnClick", EventArgs.Empty);
                    f.Close();
                };
                app.Menu("OnMenuRegister");
                // The request file is deleted in finally, even when an assertion fails.
                try
                {
                    Assert.Equal(new[] { false, false }, enabled);
                    XmlDocument request = new XmlDocument();
                    request.Load(path);
                    // The request's elements must appear in exactly this order, and wid must be 40
                    // characters long.
                    Assert.Equal(new[] { "name", "email", "requestDate", "version", "wru", "wid" },
                        request.DocumentElement.ChildNodes.Cast<XmlNode>().Select(n => n.Name));
                    Assert.Equal("Ann Example", request.DocumentElement["name"].InnerText);
                    Assert.Equal(40, request.DocumentElement["wid"].InnerText.Length);
                    Assert.Contains("<email>ann.start.test@example.com</email>", view);
                    string[] mail = File.ReadAllLines(outbox);
                    Assert.StartsWith("To: ", mail[0]);
                    Assert.StartsWith("Subject: ", mail[1]);
                    // The attachment line gives the request path with backslashes turned into
                    // forward slashes.
                    Assert.Equal("Attachment: " + path.Replace('\\', '/'), mail[2]);
                }
                finally
                {
                    File.Delete(path);
                }
            }
        }

        [Fact]
        public void AboutOpensWithAndWithoutAFile()
        {
            using (StartedApp app = new StartedApp())
            {
                app.Start();
                string about = null;
                app.Answer = f =>
                {
                    // Texts collects the About dialog's text. With no data at the first opening,
                    // no item counts appear.
                    about = StartedApp.Texts(f);
                    StartedApp.Ok(f);
                };
                app.Menu("OnMenuAbout");
                Assert.Contains("Version: ", about);
                Assert.Contains("|Evaluation copy|", about);
                Assert.DoesNotContain("Items:", about);

                // A new data set with one category row gives About something to count: no items,
                // images or locations, and one category. Data goes back to null afterwards.
                app.Main.Data = new InventoryDataSet();
                app.Main.Data.CategoryTable.Rows.Add(0, "Unassigned");
                app.Menu("OnMenuAbout");
                app.Main.Data = null;
                Assert.Contains("Items: 0 Images 0, Locations: 0 Categories 1", about);
            }
        }

        [Fact]
        public void SavePrintAndExitWithNoFileOpenDoNotThrow()
        {
            using (StartedApp app = new StartedApp())
            {
                app.Start();
                app.Menu("OnFileSave");
                // Closing whatever form Print opens lets OnMenuPrint return with no file open.
                // Exit must then dispose the main form.
                app.Answer = f => f.Close();
                app.Menu("OnMenuPrint");
                app.Menu("OnExit");
                Assert.True(app.Main.IsDisposed);
            }
        }
    }
}
