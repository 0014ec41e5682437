/*
 * Entry point of the race-day client: starts MainForm on the UI thread.
 */
using System;
using System.Windows.Forms;

namespace ObriRio.RaceClient
{
	internal static class Program
	{
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
