/*
 * Runs the main form unless another process of this same executable already exists, in which case
 * that process's window is brought forward and this launch ends. Startup exceptions are shown in a
 * message box.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace AnimationViewer
{
	static class Program
	{
		#region DLLImports

		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
		static extern IntPtr SetForegroundWindow(IntPtr hWnd);
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			try
			{
				// A second launch exits before any form is created.
				if (AppIsAlreadyRunning())
					Application.Exit();
				else
					Application.Run(new Main(args));
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		static bool AppIsAlreadyRunning()
		{
			Process curProcess = Process.GetCurrentProcess();
			// Several processes can share a process name, so only those with the same executable
			// path, compared case-insensitively, count as running copies.
			foreach (Process processes in Process.GetProcessesByName(curProcess.ProcessName))
				if (processes.Id != curProcess.Id)
					if (processes.MainModule.FileName.ToLower().Equals(curProcess.MainModule.FileName.ToLower()))
					{
						SetForegroundWindow(processes.MainWindowHandle);
						return true;
					}
			return false;
		}
	}
}
