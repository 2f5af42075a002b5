using System;
using System.Windows.Forms;

using MireNix.Base;
using MireNix.Helper;
using MireNix.Views;

namespace MireNix
{
    /// <summary>
    /// The start of the program.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Checks the licence, writes the default tables on first start, takes the currency, tax unit
        /// and week start of the chosen country, then runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (SecurityHelper.CheckSecurty() == false)
                return;

            CSVCheckingExistent.CheckAndCreateCSV();
            viewCalmeviaConfiguration.ApplyChosenCountry();

            ViewBriveroDCF shell = new ViewBriveroDCF();
            BriveroState.Shell = shell;
            Application.Run(shell);

            BriveroState.LogOff();
        }
    }
}
