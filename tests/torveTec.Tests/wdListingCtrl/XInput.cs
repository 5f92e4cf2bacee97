/*
 * Drives real pointer and keyboard input for UI tests by faking events through XTest on one
 * display connection, which is opened when the class is first used. Each public call sends one
 * fake event and then does one of two things: it pumps the WinForms message loop briefly so the
 * control under test handles the event before the test goes on, or, when another loop is already
 * running, it only flushes the X buffer. Click, Press and Park are built from these single sends.
 * MoveTo takes control-relative points and converts them to screen coordinates.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace torveTec.Tests.wdListingCtrl
{
    /// <summary>Real mouse and key input through the X server's XTest extension (the display Xvfb gives).</summary>
    internal static class XInput
    {
        /// <summary>
        /// Keysyms for Key and Press; each is turned into a keycode for the current display at send
        /// time.
        /// </summary>
        public const int Control = 0xffe3, Shift = 0xffe1, Down = 0xff54, Up = 0xff52, Home = 0xff50, End = 0xff57, PageUp = 0xff55;

        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
        [DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, ulong delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool press, ulong delay);

        /// <summary>
        /// A null name makes Xlib take the display from the DISPLAY environment variable; this one
        /// connection is shared by every call and never closed.
        /// </summary>
        static readonly IntPtr display = XOpenDisplay(IntPtr.Zero);

        // pump false: only send, for use inside another message loop (a drag's).
        public static void MoveTo(Control c, int x, int y, bool pump = true)
        {
            Point p = c.PointToScreen(new Point(x, y));
            // Screen -1 lets XTest use the pointer's current screen; delay 0 sends the event at
            // once.
            XTestFakeMotionEvent(display, -1, p.X, p.Y, 0);
            if (pump) Pump(); else XFlush(display);
        }

        // Leaves the pointer in the screen's far corner, off the windows other tests show.
        public static void Park()
        {
            XTestFakeMotionEvent(display, -1, 4000, 4000, 0);
            Pump();
        }

        public static void Button(bool press, bool pump = true)
        {
            // Button 1 is the primary (left) mouse button.
            XTestFakeButtonEvent(display, 1, press, 0);
            if (pump) Pump(); else XFlush(display);
        }

        public static void Click(Control c, int x, int y)
        {
            MoveTo(c, x, y);
            Button(true);
            Button(false);
        }

        public static void Key(int keysym, bool press)
        {
            XTestFakeKeyEvent(display, XKeysymToKeycode(display, (IntPtr)keysym), press, 0);
            Pump();
        }

        public static void Press(int keysym)
        {
            Key(keysym, true);
            Key(keysym, false);
        }

        public static void Pump()
        {
            XFlush(display);
            // Eight rounds of a 15 ms sleep followed by DoEvents give about 120 ms for the X
            // server to deliver the event and for the timers and repaints it starts to run.
            for (int i = 0; i < 8; i++)
            {
                System.Threading.Thread.Sleep(15);
                Application.DoEvents();
            }
        }
    }
}
