/*
 * Starts the program by enabling visual styles and running Form1's message loop on a
 * single-threaded apartment thread until the form closes.
 */
using System;
using System.Windows.Forms;

namespace CppCLRWinformsProjekt
{
	static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1());
		}
	}
}
