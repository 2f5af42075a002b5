/*
 * Handlers for unhandled exceptions on the UI thread and in the app domain; both ignore the
 * exception's details and show the same generic message.
 */
using System;

namespace MireNix.Base {
	public class ExceptionHandling
	{
		public static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
            BriveroState.MessageDisplay.ErrorMessage("An error has occured, please try again");

        }
		public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
            BriveroState.MessageDisplay.ErrorMessage("An error has occured, please try again");
        }
	}
}//End namespace
