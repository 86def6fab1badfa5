using System;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BrameRo.Tests")]

namespace BrameRo
{
	static class Program
	{
		/// <summary>
		/// Opens the main window, on the .map or .layer file given, and again after Switch User.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			Main main;
			do
			{
				main = args.Length > 0 ? new Main(args[0]) : new Main();
				args = new string[0];
				Application.Run(main);
			}
			while (main._SwitchUser);
		}
	}
}
