using System;
using System.Windows.Forms;

namespace BrameRo.PaletteEditor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application. BrameRo starts it with no argument or with
        /// one palette path.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                Application.Run(new Main(args));
            }
            catch (Exception e)
            {
                // Startup failures end here as a message box.
                MessageBox.Show(e.Message);
            }
        }
    }
}
