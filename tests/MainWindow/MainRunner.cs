using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BrameRo.Tests.MainWindow
{
    /// <summary>
    /// Runs the main window as the program starts it, on a thread of its own; each step is polled
    /// on the window's thread until it answers true, then the window is closed as a person would.
    /// </summary>
    internal static class MainRunner
    {
        public static void Run(string argument, params Func<BrameRo.Main, bool>[] steps)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                var main = argument == null ? new BrameRo.Main() : new BrameRo.Main(argument);
                int step = 0;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    try
                    {
                        while (step < steps.Length && steps[step](main)) step++;
                        if (step < steps.Length) return;
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    timer.Stop();
                    main.Close();
                };
                timer.Start();
                Application.Run(main);
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(120000), "the main window did not get through its steps");
            if (error != null) throw new Exception(error.Message, error);
        }
    }
}
