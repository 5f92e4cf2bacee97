using System;
using System.Collections;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using torveTec.Filtering;

namespace torveTec.Tests.App
{
    /// <summary>Starts the program on a config and data folder of its own, and answers its dialogs as the user would.</summary>
    internal static class DataRun
    {
        public static string Folder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pio-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The first start in a folder writes its config: that data folder, no tips, a trial begun today.
        /// The test host is not beside the program: the licence path is set as MainForm's ctor would,
        /// and PIOCatLoc.txt is put beside the host, where File > New reads it.
        /// </summary>
        public static MainForm Start(string dir, bool loadNothing = true)
        {
            PutCatLocBesideHost();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dir, "cfg"));
            Action putBackTrialKey = StartedApp.KeepTrialKey(); // the config's save writes the window position into it
            var form = new MainForm();
            form.Disposed += delegate { putBackTrialKey(); };
            typeof(MainForm).GetField("_licenceFileName", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(form, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PIO.Licence"));
            if (!File.Exists(Path.Combine(dir, "cfg", "torveTec", "PIO2", "PIO.cfg")))
            {
                PioConfig config = form.PIOSettings;
                config.PioFolder = dir;
                config.TipsAtStartup = false;
                config.StartWithNone = loadNothing;
                config.ExpiryDaysWarning = 14;
                config.PoutMgr = config.PoutFilter = "-1,false";
                config.FirstRunDate = DateTime.Now.ToString("s");
                config.WriteConfigDocument();
            }
            When<ReminderForm>(r => r.Close());
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>File > New reads PIOCatLoc.txt beside the program, here the test host.</summary>
        public static void PutCatLocBesideHost()
        {
            string catLoc = Path.Combine(Application.StartupPath, "PIOCatLoc.txt");
            if (!File.Exists(catLoc))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PIOCatLoc.txt"), catLoc);
        }

        /// <summary>Adds an item as the user does: New on the item panel, a description, then the edit is ended.</summary>
        public static void AddItem(MainForm form, string description)
        {
            Control items = form.Controls.Find("_itemCtrl", true)[0];
            ((Button)items.Controls.Find("btnNew", true)[0]).PerformClick();
            Control text = items.Controls.Find("tbDescription", true)[0];
            text.Text = description;
            text.DataBindings[0].WriteValue(); // as leaving the box does
            items.BindingContext[form.Data, "items"].EndCurrentEdit();
        }

        public static string[] Items(MainForm form)
        {
            return form.Data.ItemsTable.Rows.Cast<InventoryDataSet.ItemsRow>().Select(r => r.DESCRIPTION).OrderBy(d => d).ToArray();
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static C Find<C>(Control parent, string text) where C : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is C && (text == null || c.Text == text)) return (C)c;
                C inner = Find<C>(c, text);
                if (inner != null) return inner;
            }
            return null;
        }

        /// <summary>Acts once on the next shown form of type T; disposing the result stops waiting.</summary>
        public static IDisposable When<T>(Action<T> act) where T : Form
        {
            return When(f => f is T, f => { act((T)f); return true; });
        }

        /// <summary>
        /// Acts once on the next print preview of the document after it has drawn the document, waiting at most 30 s:
        /// Mono prints the document into the preview only when the preview paints, which is once X has mapped the window.
        /// </summary>
        public static void WhenDrawn(PrintDocument document, Action<PrintPreviewer> act)
        {
            bool drawn = false;
            PrintPageEventHandler draw = (s, e) => drawn = true;
            document.PrintPage += draw;
            When<PrintPreviewer>(p =>
            {
                Ui.Until(() => drawn, 30000);
                document.PrintPage -= draw;
                act(p);
            });
        }

        /// <summary>Answers the next file dialogs in turn: a path chooses it, null cancels.</summary>
        public static void FileDialogs(params string[] paths)
        {
            int next = 0;
            Form last = null;
            When(f => f != last && f.GetType().Name == "DialogForm", f =>
            {
                last = f;
                string path = paths[next++];
                foreach (Control c in f.Controls)
                    if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown) c.Text = path;
                Find<Button>(f, path == null ? "Cancel" : f.Text == "Save As" ? "Save" : "Open").PerformClick();
                return next == paths.Length;
            });
        }

        /// <summary>Closes the next message box and hands back its text.</summary>
        public static Func<string> Message()
        {
            string text = null;
            When<torveTec.wdCtrl.wdMsgBox>(box => { text = Field<string>(box, "m_msg"); Find<Button>(box, "OK").PerformClick(); });
            return () => text;
        }

        /// <summary>Acts on each shown form that matches until the act returns true.</summary>
        public static IDisposable When(Func<Form, bool> match, Func<Form, bool> act)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in new ArrayList(Application.OpenForms))
                    if (f.Visible && match(f))
                    {
                        if (act(f)) timer.Dispose();
                        return;
                    }
            };
            timer.Start();
            return timer;
        }
    }
}
