/*
 * Wraps MessageBox so that every dialog shown through these methods uses applicationName as its
 * caption. Each method fixes its own buttons and icon and returns the DialogResult, so the caller
 * can branch on the button pressed. EventLog writes the text to the Windows event log under a
 * fixed source and shows nothing.
 */
namespace MireNix.Base
{
	using System;
	using System.Windows.Forms;
	using System.Diagnostics;


	public class Messages
	{
		string applicationName = "MireNix";

		public Messages()
		{
		}

		public DialogResult StandardMessage(string text)
		{
			return MessageBox.Show(text,applicationName,MessageBoxButtons.OK,MessageBoxIcon.Information);
		}

		public DialogResult ErrorMessage(string text)
		{
			return MessageBox.Show(text,applicationName,MessageBoxButtons.OK,MessageBoxIcon.Error);
		}
		public DialogResult ErrorMessage(Exception ex)
		{
			// Shows only the exception's message, with Abort, Retry and Ignore buttons. The caller
			// therefore receives Abort, Retry or Ignore, never OK.
			return MessageBox.Show(ex.Message,applicationName,MessageBoxButtons.AbortRetryIgnore,MessageBoxIcon.Error);
		}	
		
		public DialogResult ExclamationMessage(string text)
		{
			return MessageBox.Show(text,applicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
		}

		public DialogResult QustionMessage(string text)
		{
			return MessageBox.Show(text,applicationName,MessageBoxButtons.OKCancel,MessageBoxIcon.Question);
		}

		public DialogResult AskQuestion(string text)
		{
			return MessageBox.Show(text,applicationName,MessageBoxButtons.YesNo,MessageBoxIcon.Question);
		}

		public DialogResult ExitApplication()
		{
			return MessageBox.Show("Do you want to exit?",applicationName,MessageBoxButtons.YesNo,MessageBoxIcon.Question);
		}

		public  DialogResult PerformCalculations()
		{
			// Delegates to QustionMessage, so the result is OK or Cancel.
			return QustionMessage("Proceed with calculation?");
		}

		public DialogResult CalculationsComplete()
		{
			return MessageBox.Show("The calculations are complete",applicationName,MessageBoxButtons.OK,MessageBoxIcon.Information);
		}

		public void EventLog(string errorMessages)
		{
			// Nothing is caught here, so an exception from setting up or writing the entry reaches
			// the caller.
			EventLog logEvents = new EventLog();
			logEvents.Source = "MireNix Application";
			logEvents.WriteEntry(errorMessages);
		}

		public DialogResult ErrorMessageGeneral(Exception e) 
		{
			// With a debugger attached, execution stops here before the box is shown. Without a
			// debugger the break is skipped.
			if (Debugger.IsAttached)
				Debugger.Break();
			return MessageBox.Show("General Exception: \r\n\n" + e.Message,applicationName,MessageBoxButtons.OK,MessageBoxIcon.Error);
		}

		public DialogResult DeleteMessage(string itemDescription)
		{
			return MessageBox.Show("Do you wish to delete the item '" + itemDescription + "'?", applicationName,MessageBoxButtons.YesNo,MessageBoxIcon.Question);
		}

		public DialogResult StopMessage(string message)
		{
			return MessageBox.Show(message,applicationName,MessageBoxButtons.OK,MessageBoxIcon.Error);
		}
	}
}
