using System;
using Word = Microsoft.Office.Interop.Word;

namespace MireNix.Reporting
{
    // MSWordApplication, the part that starts Word.
    public partial class MSWordApplication : Object
    {
        /// <summary>
        /// Starts a new Word instance and traps its Quit, so that the next use starts another.
        /// </summary>
        private void CreateWordApplication()
        {
            app = new Word.ApplicationClass();
            app.ApplicationEvents2_Event_Quit += new Word.ApplicationEvents2_QuitEventHandler(App_ApplicationEvents2_Event_Quit);
        }
    }
}
