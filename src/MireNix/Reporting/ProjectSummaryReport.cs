using System;
using System.Drawing;
using MireNix.Base;
using MireNix.Helper;
using System.IO;
using System.Windows.Forms;

namespace MireNix.Reporting
{
	/// <summary>
	/// Holds the summary pages of one report and tracks which page is drawn; the selected page
	/// follows the PageSelected event of the page collection.
	/// </summary>
	public class ProjectSummaryReport : DisplayLayout
	{
		#region Variables

		internal MireNix.Base.Project project;
		internal ProjectSummaryPages reports;
		internal ProjectSummaryPage selectedPage;

		#endregion

		public ProjectSummaryReport(MireNix.Base.Project project)
		{
			this.project = project;
			reports = new ProjectSummaryPages();
			reports.PageSelected+=new EventHandler(reports_PageSelected);
		}
		/// <summary>
		/// Used by the file import, where no project is attached; subclasses that need a project
		/// return early when it is null.
		/// </summary>
		public ProjectSummaryReport()
		{
			reports = new ProjectSummaryPages();
			reports.PageSelected+=new EventHandler(reports_PageSelected);
		}

		#region Create/Import/Update Reports (Standard Reports)
		public virtual void CreateStandardReports()
		{
			InialiseSelectedPage();
		}

		/// <summary>
		/// Selects the first page when any exist, so after an import or standard build the first
		/// page is the one drawn; with no pages the selection is left unchanged.
		/// </summary>
		public void InialiseSelectedPage()
		{
			try
			{
				if(reports.Count > 0)
					selectedPage = reports[0];
			}
			catch(Exception err)
			{
				MireNix.Helper.Logger.Error("ProjectSummaryReport",err);
				MireNix.Base.BriveroState.MessageDisplay.ErrorMessageGeneral(err);
			}
		}
		#endregion


		#region Handle drawing of the selected report
		/// <summary>
		/// Draws nothing until a page has been selected.
		/// </summary>
		public void DrawReport(Graphics g)
		{
			if(selectedPage!=null)
				selectedPage.DrawPage(g);
		}
		#endregion

		#region Display Summary Reports
		public virtual void Refresh()
		{
			if(this.reports == null)
				return;
			int cnt = reports.Count;
		}
		#endregion

		#region Create Project Reporting
		/// <summary>
		/// This is the main method for updating a report; it reads the page and text frame lines from the stream.
		/// </summary>
		/// <param name="sr">StreamReader object based on the file to be imported</param>
		/// <param name="splitValue">split character to use while reading the text</param>
		public void CreateReport(StreamReader sr, char[] splitValue)
		{
			string input="";
			string[] value;
			ProjectSummaryPage psp = null;
			object item = null;
			try
			{
				// Each line is either a page header "ProjectSummaryPage,description,pageNumber" or
				// an item line whose first field matches the description of the most recent page;
				// item lines before any page header, or for another page, are skipped.
				while((input = sr.ReadLine()) != null)
				{
					value = input.Split(splitValue);
					if(value[0]=="ProjectSummaryPage")
					{
						// A header line with fewer than three fields throws here and ends the
						// whole import, keeping only the pages read so far.
						psp = CreateSummaryPage(value[1].ToString(),value[2].ToString());
					}
					else if (psp != null && psp.description == value[0].ToString() )
					{
						// Item lines need at least twelve fields, since TextFrameItem reads up to
						// index 11; only the TextFrame type is added.
						string itemType = value[5].ToString();
						bool addItem = false;
						item = null;
						if(itemType == "TextFrame")					//child
						{
							item = TextFrameItem(value);
							addItem = true;
						}
						if(addItem && item != null)
							psp.displayItems.Add(item);
					}
				}
			}
			catch (System.Exception err)
			{
				Logger.Error("ProjectSummaryReport", err);
				BriveroState.MessageDisplay.ErrorMessageGeneral(err);
				Console.WriteLine("Error processing 'Create Report' - error was "+err.Message.ToString());
			}
			finally
			{
				// Runs even after a failed read so that whatever pages were loaded still get a
				// selection.
				InialiseSelectedPage();
			}
		}
		/// <summary>
		/// This method creates a summary page with the given description and page number and adds it to the report.
		/// </summary>
		/// <param name="description">The description of the page</param>
		/// <param name="page">The page number as text</param>
		/// <returns>The ProjectSummaryPage that was created</returns>
		public ProjectSummaryPage CreateSummaryPage(string description, string page)
		{
			// A page is still returned when the page number cannot be parsed, but the throw comes
			// before Add, so that page is never put in the collection.
			if(this.reports == null)
				return null;
			ProjectSummaryPage psp = new ProjectSummaryPage();
			try
			{
				psp.description = description;
				psp.pageNumber =  Convert.ToInt32(page);
				// Same tab size as the standard pages, which DisplayPages uses as the tab text
				// rectangle.
				psp.Size = new Size(20,25);
				this.reports.Add(psp);
			}
			catch (System.Exception err)
			{
				Logger.Error("ProjectSummaryPage", err);
				BriveroState.MessageDisplay.ErrorMessageGeneral(err);
			}
			return psp;
		}
		/// <summary>
		/// This method returns a TextFrame based on the values passed into the string
		/// </summary>
		/// <param name="value">
		///		description(string),location(x,y>float),size(width,height>float),item_type(string),background_colour(argb>int),
		///		style(int),font_name(string),bold(bool),italic(bool),font_size(float),text_to_draw(string, optional)
		/// </param>
		/// <returns>DisplayTextBox</returns>
		public DisplayFormat TextFrameItem(string[] value)
		{
			DisplayTextBox displayItem = null;
			try
			{
				float locationX, locationY, width, height;
				// Positions in the file are divided by these factors, so a file x of 72 becomes
				// about 100 units on the page; x and height use one factor, y and width the other,
				// and swapping them shifts the layout slightly.
				float myDPI = 0.7194183F;
				float altDPI = 0.71946794F;
				locationX = Convert.ToSingle(value[1])/(myDPI);
				locationY = Convert.ToSingle(value[2])/(altDPI);
				width = Convert.ToSingle(value[3])/(altDPI);
				height = Convert.ToSingle(value[4])/(myDPI);

				string itemType = value[5].ToString();

				int backColour = Convert.ToInt32(value[6]);

				int style = Convert.ToInt32(value[7]);

				string fontName = value[8].ToString();

				bool bold = Convert.ToBoolean(value[9]);
				bool italic = Convert.ToBoolean(value[10]);
				float fontSize = Convert.ToSingle(value[11]);
				string lineDescription;
				// A thirteenth field holds the text to show; with any other count the text is
				// empty, so a text containing the split character loses everything after it.
				if(value.Length==13)
					lineDescription = value[12].ToString();
				else
					lineDescription = "";

				if(itemType == "TextFrame")
				{
					displayItem = new DisplayTextBox();
					displayItem.Location = new PointF(locationX,locationY);
					displayItem.Size = new SizeF(width,height);
					displayItem.BackColor = Color.FromArgb(backColour);
					displayItem.FontColor = Color.Black;
					// Any parse failure above is logged and yields null, and CreateReport then
					// skips the item rather than stopping.
					if(bold & italic)
						displayItem.Font = new Font(fontName,fontSize,FontStyle.Bold | FontStyle.Italic);
					else if(bold)
						displayItem.Font = new Font(fontName,fontSize,FontStyle.Bold);
					else if(italic)
						displayItem.Font = new Font(fontName,fontSize,FontStyle.Italic);
					else
						displayItem.Font = new Font(fontName,fontSize);
					displayItem.description = lineDescription;
					displayItem.TextAlignment = ContentAlignment.MiddleLeft;
				}
			}
			catch (System.Exception err)
			{
				Logger.Error("ProjectSummaryPage", err);
				BriveroState.MessageDisplay.ErrorMessageGeneral(err);
				Console.WriteLine("Error processing text frame item, error is:"+err.Message.ToString());
			}
			return displayItem;
		}
		#endregion

		#region Properties

		public ProjectSummaryPages AddCustomerReports{get{return this.reports;}set{this.reports=value;}}

		#endregion

		#region Handle update of reports.

		/// <summary>
		/// Used to update the change item used for the display methods.
		/// </summary>
		/// <param name="sender">The object sending the update event </param>
		/// <param name="e">The representation of the event object which passes data</param>
		private void reports_PageSelected(object sender, EventArgs e)
		{
			// The sender must be a ProjectSummaryPage; ProjectSummaryPages raises this event with
			// the page that was hit.
			this.selectedPage = (ProjectSummaryPage)sender;
			RaiseItemSelected( sender,  e);
		}
		#endregion


	}
}
