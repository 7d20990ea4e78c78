using System;
using System.Windows.Forms;

namespace MasterPlexPlus
{
    static class Program
    {
        /// <summary>
        /// The main entry point: starts the main MDI window, which loads the products and plugins.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MLxMainForm());
        }
    }
}
