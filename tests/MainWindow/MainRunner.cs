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
        /// <summary>
        /// Whether the next run plays interface sounds; runs are quiet otherwise. Mono's
        /// SoundPlayer, stopping a sound that is still opening its device, can abort the whole
        /// test process in ALSA.
        /// </summary>
        public static bool Sounds;

        public static void Run(string argument, params Func<BrameRo.Main, bool>[] steps)
        {
            BrameRo.Properties.Settings.Default.SoundEffects = Sounds;
            Sounds = false;
            Exception error = null;
            int step = 0;
            var thread = new Thread(() =>
            {
                var main = argument == null ? new BrameRo.Main() : new BrameRo.Main(argument);
                SynchronizationContext.SetSynchronizationContext(new WindowContext(main));
                bool busy = false;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    // A step that opens a modal dialog keeps running while the timer ticks again.
                    if (busy) return;
                    busy = true;
                    try
                    {
                        while (step < steps.Length && steps[step](main)) step++;
                        if (step < steps.Length) return;
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        busy = false;
                    }
                    timer.Stop();
                    if (!main.IsDisposed) main.Close();
                };
                timer.Start();
                Application.Run(main);
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            bool autoInstall = WindowsFormsSynchronizationContext.AutoInstall;
            WindowsFormsSynchronizationContext.AutoInstall = false;
            thread.Start();
            bool done = thread.Join(120000);
            WindowsFormsSynchronizationContext.AutoInstall = autoInstall;
            Assert.True(done, "the main window did not get through step " + step + "; open: " +
                string.Join(", ", System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<Form>(Application.OpenForms), f => f.GetType().Name + " '" + f.Text + "'")));
            if (error != null) throw new Exception(error.Message, error);
        }

        /// <summary>
        /// Mono's Windows Forms context posts to a control made on the first thread that used it,
        /// which is gone once an earlier test's window has closed; here a window's thread posts
        /// to its window, as in the program, which has the one window thread.
        /// </summary>
        sealed class WindowContext : SynchronizationContext
        {
            private readonly Control _window;

            public WindowContext(Control window)
            {
                _window = window;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                if (!_window.IsDisposed) _window.BeginInvoke(d, state);
            }
        }
    }
}
