/*
 * Starts the program with visual styles enabled and MainForm as the main window.
 */
using System;
using System.Windows.Forms;

namespace torveTec.Filtering
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
