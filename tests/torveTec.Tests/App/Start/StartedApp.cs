using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using torveTec.Filtering;

namespace torveTec.Tests.App
{
    /// <summary>
    /// Starts MainForm as Program.Main does, on a config folder and trial registry key of its own, and
    /// answers every modal dialog it opens: each dialog's texts go into Seen, then Answer closes it.
    /// The test host is not beside the program, so the licence path is set as MainForm's ctor would.
    /// </summary>
    internal sealed class StartedApp : IDisposable
    {
        internal const string TrialKey = @"Software\torveTec\PIO2";
        internal readonly string Dir = Path.Combine(Path.GetTempPath(), "pio-start-" + Guid.NewGuid().ToString("N"));
        internal readonly List<string> Seen = new List<string>();
        internal Action<Form> Answer = Ok;
        internal MainForm Main;
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        readonly Action putBackTrialKey = KeepTrialKey();

        internal StartedApp()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dir);
            Registry.CurrentUser.DeleteSubKeyTree(TrialKey, false);
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (dialog == null) return;
                Seen.Add(dialog.GetType().Name + ": " + Texts(dialog));
                Answer(dialog);
            };
            timer.Start();
        }

        internal void Start(string licence = null)
        {
            Seen.Clear();
            DataRun.PutCatLocBesideHost();
            Main = new MainForm();
            typeof(MainForm).GetField("_licenceFileName", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(Main, licence ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PIO.Licence"));
            Main.Show();
            for (int i = 0; i < 10; i++) { Application.DoEvents(); Thread.Sleep(20); }
        }

        internal void Restart()
        {
            Main.Close();
            Start();
        }

        internal void Menu(string handler)
        {
            Ui.Call(Main, handler, null, EventArgs.Empty);
        }

        internal bool Saw(string dialog, string text = "")
        {
            return Seen.Any(s => s.StartsWith(dialog + ":") && s.Contains(text));
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        internal static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>The texts a person sees on the dialog; a wdMsgBox paints its message from m_msg.</summary>
        internal static string Texts(Form dialog)
        {
            FieldInfo msg = dialog.GetType().GetField("m_msg", BindingFlags.Instance | BindingFlags.NonPublic);
            return dialog.Text + "|" + (msg == null ? "" : msg.GetValue(dialog)) + "|" + string.Join("|", All(dialog).Select(c => c.Text));
        }

        /// <summary>
        /// Reads the trial key and its values as the tests found them; the action returned puts them back,
        /// so a real install's reinstall marker and window position outlive the tests.
        /// </summary>
        internal static Action KeepTrialKey()
        {
            Dictionary<string, object> found = null;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(TrialKey))
                if (key != null) found = key.GetValueNames().ToDictionary(n => n, n => key.GetValue(n));
            return () =>
            {
                Registry.CurrentUser.DeleteSubKeyTree(TrialKey, false);
                if (found == null) return;
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TrialKey))
                    foreach (KeyValuePair<string, object> value in found) key.SetValue(value.Key, value.Value);
            };
        }

        /// <summary>Presses the dialog's OK button, or closes a dialog that has none.</summary>
        internal static void Ok(Form dialog)
        {
            Button ok = All(dialog).OfType<Button>().FirstOrDefault(b => b.Visible && b.Text.Replace("&", "") == "OK");
            if (ok != null) ok.PerformClick(); else dialog.Close();
        }

        public void Dispose()
        {
            timer.Stop();
            if (Main != null && !Main.IsDisposed) Main.Close();
            putBackTrialKey();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            Directory.Delete(Dir, true);
        }
    }
}
