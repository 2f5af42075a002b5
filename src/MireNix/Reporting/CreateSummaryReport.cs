using System;
using System.Windows.Forms;
using System.IO;
using MireNix.Base;

namespace MireNix.Reporting
{
	public class CreateSummaryReport
	{
		/// <summary>
		/// The wait cursor is set on the form active at the start and is reset in finally even if
		/// the import fails.
		/// </summary>
		public static ProjectSummaryReport ImportFromFile(string fileName)
		{	
			ProjectSummaryReport retrievedObject =null;
			Form parent = null;
			try
			{
				parent = Form.ActiveForm;
				if(parent != null)
					parent.Cursor = Cursors.WaitCursor;
				Console.WriteLine("* Importing summary file on the "+DateTime.Now.ToShortDateString()+" at "+DateTime.Now.ToShortTimeString());
				// CreateReportItem closes the stream itself once the header is read.
				retrievedObject = CreateReportItem(File.OpenText(fileName));
				Console.WriteLine("*** Importing finished on the "+DateTime.Now.ToShortDateString()+" at "+DateTime.Now.ToShortTimeString());
			}
			catch(Exception err)
			{
				if(Form.ActiveForm != null)
					Form.ActiveForm.Cursor = Cursors.Default;
				Console.WriteLine("** Error opening on the "+DateTime.Now.ToShortDateString()+" at "+DateTime.Now.ToShortTimeString());
				MessageBox.Show("Error importing summary data\r"+err.ToString()+"\r"+err.StackTrace.ToString());
			}
			finally
			{
				Console.WriteLine("**-** Stream closed on the "+DateTime.Now.ToShortDateString()+" at "+DateTime.Now.ToShortTimeString());
				if(parent != null)
					parent.Cursor = Cursors.Default;
				parent = null;
			}
			return retrievedObject;
		}

		public static ProjectSummaryReport ImportFromFile()
		{
			OpenFileDialog ImportDialog = new OpenFileDialog();
			ImportDialog.Filter = CommonSettings.summaryReportDialogFileTypes;
			ImportDialog.FileName = "";
			ImportDialog.DefaultExt =CommonSettings.summaryReportDefaultTempateExtension;
			ImportDialog.CheckFileExists =true;			// check that file exists, will not continue with a file that doesn't
			ImportDialog.CheckPathExists = true;		// check that the directory path exists, will not continue with a file that doesn't
			ImportDialog.RestoreDirectory =true;		// will restore to the directory that was active before the user opewned the dialog	
			ImportDialog.InitialDirectory = BriveroState.Instance.ApplicationSettings.projects;		// the intial directory used. Normally the app. path of the user structure
			if (ImportDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)				// display import file dialog
			{
				string fileName = ImportDialog.FileName;
				ImportDialog.Dispose();
				// The extension check is case sensitive for mixed case, so only "qsr" or "QSR"
				// endings are accepted.
				if(ImportDialog.FileName.EndsWith("qsr") || ImportDialog.FileName.EndsWith("QSR")) 
				{
					return ImportFromFile(fileName);
				}
				else
					MessageBox.Show("Unexpected import file format.","MireNix", MessageBoxButtons.OK);
				
			}
			if(ImportDialog!=null)
				ImportDialog.Dispose();
			
			return null;
		}

		/// <summary>
		/// The first line must be "SummaryReport,1.0.0,name"; a three-field header with another tag
		/// or version returns null with no message.
		/// </summary>
		public static ProjectSummaryReport CreateReportItem(StreamReader sr)
		{
			string[] value;
			char[] splitValue = new char[]{','};
			ProjectSummaryReport retrievedObject =null;
			// This read is outside the try, so an empty file throws to the caller before the
			// stream is closed; ImportFromFile catches and reports it.
			value = sr.ReadLine().Split(splitValue);

			try
			{
				// check file is in file format 'SummaryReport,version#.#.#,identifer'
				if (value.Length == 3)
				{
					if(value[0] == "SummaryReport" && value[1]== "1.0.0")
					{
						retrievedObject = new ProjectSummaryReport();
						retrievedObject.description = value[2].ToString();
						retrievedObject.CreateReport(sr,splitValue);
					}
				}
				else
				{
					MessageBox.Show("The file selected is of the wrong type for this procedure.");
				}


			}
			catch (System.Exception err)
			{
				MessageBox.Show("Error found creating report item\r\r"+err.Message.ToString());
			}
			finally
			{
				//close the stream
				sr.Close();
			}
			return retrievedObject;
		}
	}

}
