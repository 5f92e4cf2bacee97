using System;
using System.Drawing;
using System.Windows.Forms;

namespace torveTec.Tests.wdCtrl
{
    /// <summary>Acts on a modal form once it shows (from a timer on the UI thread), and reads the screen.</summary>
    internal static class Modal
    {
        public static void WhenShown<T>(Action<T> act) where T : Form
        {
            WhenShown(null, act);
        }

        /// <summary>As WhenShown, for the form with this caption only (null: any).</summary>
        public static void WhenShown<T>(string caption, Action<T> act) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is T && f.Visible && (caption == null || f.Text == caption))
                    {
                        timer.Dispose();
                        try { act((T)f); }
                        finally { if (f.Visible) f.Close(); }
                        return;
                    }
            };
            timer.Start();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>The colour on screen at a point of the control, as the user sees it.</summary>
        public static Color Pixel(Control c, int x, int y)
        {
            Application.DoEvents();
            using (var bmp = new Bitmap(1, 1))
            {
                using (var g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(c.PointToScreen(new Point(x, y)), Point.Empty, bmp.Size);
                return bmp.GetPixel(0, 0);
            }
        }
    }
}
