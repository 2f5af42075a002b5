/*
 * Builds a fixed two-page summary report for a project by placing text boxes at set positions
 * rather than reading a layout from a file. CreateStandardReports creates both pages and adds them
 * to the inherited reports collection. It then fills them through Page1 and Page2 and lets the
 * base class select the first page. Refresh empties each page's display items and rebuilds them
 * with the same two methods, so it relies on CreateStandardReports having set the page fields.
 * Every text box takes its font name and heading X offset from the shared fields.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MireNix.Base;

namespace MireNix.Reporting
{
	/// <summary>
	/// The report is hand crafted, i.e. is not automatically generated as the text boxes will not resize
	/// for traditional spreadsheets
	/// </summary>
	public class CalmeviaSummaryReport : ProjectSummaryReport
	{
		protected ProjectSummaryPage prjSummaryPage1;
		protected ProjectSummaryPage prjSummaryPage2;
		/// <summary>
		/// Font family passed to every Font built on both pages.
		/// </summary>
		protected string fontStdName = "Garamond";
		/// <summary>
		/// X offset shared by the heading text boxes, so the company name and the project
		/// description line up on the left.
		/// </summary>
		protected float tabHeadings = 55.1f;

		protected float tabSides1 = 8.9f;
		protected float tabBody = 191.1f;

		public CalmeviaSummaryReport(Project project)
			: base(project)
		{
			this.description = "Brivero Summary Report";
		}
		public override void CreateStandardReports()
		{
			if(this.project == null)
				return;

			try
			{
				prjSummaryPage1 = new ProjectSummaryPage();
				// Produces "Page No.1", which ProjectSummaryPage.ToString returns for this page.
				prjSummaryPage1.description = "Page No."+1.ToString();
				prjSummaryPage1.pageNumber = 1;
				// Tab size; ProjectSummaryPages.DisplayPages uses it for the rectangle holding the
				// page number on each tab.
				prjSummaryPage1.Size = new Size(20,25);
				this.reports.Add(prjSummaryPage1);

				prjSummaryPage2 = new ProjectSummaryPage();
				prjSummaryPage2.description = "Page No."+2.ToString();
				prjSummaryPage2.pageNumber = 2;
				prjSummaryPage2.Size = new Size(20,25);
				this.reports.Add(prjSummaryPage2);

				Page1(this.prjSummaryPage1);
				Page2(this.prjSummaryPage2);


			}
			catch (System.Exception err)
			{
				// After this message, execution still reaches the base call below, so a page is
				// selected even if filling stopped partway.
				MessageBox.Show("Error found creating summary report. Error message is:\r\r"+err.Message.ToString());
			}
			// The base selects reports[0], which here is page 1.
			base.CreateStandardReports();
		}
		/// <summary>
		/// Adds the two coloured boxes first and then the text boxes that overlap them. The company
		/// name box sits inside the dark block at 0,0, and the description box sits inside the
		/// lighter band.
		/// </summary>
		private void Page1(ProjectSummaryPage psp)
		{
			if(this.project == null)
				return;

			DisplayTextBox textBox1 = new DisplayTextBox();
			textBox1.Location = new PointF(00,20.9f);
			textBox1.Size = new SizeF(544.7f,153.1f);
			textBox1.BackColor = Color.FromArgb(204,204,153);

			DisplayTextBox textBox2 = new DisplayTextBox();
			textBox2.Location = new PointF(0,0);
			textBox2.Size = new SizeF(423.8f,54.6f);
			textBox2.BackColor = Color.FromArgb(51,102,102);

			DisplayTextBox textBox3 = new DisplayTextBox();
			// Throws if MasterProject or Company is null; the exception reaches the caller's catch
			// and its message box.
			textBox3.description = project.MasterProject.Company.ToString();
			textBox3.FontColor = Color.White;
			textBox3.TextAlignment = ContentAlignment.MiddleLeft;
			textBox3.Font = new Font(this.fontStdName,14,FontStyle.Bold);
			textBox3.Location = new PointF(tabHeadings,10.7f);
			textBox3.Size = new SizeF(368.7f,43.9f);


			DisplayTextBox textBox4 = new DisplayTextBox();
			textBox4.description = project.Description.ToString();
			textBox4.TextAlignment = ContentAlignment.MiddleLeft;
			textBox4.Font = new Font(this.fontStdName,36);
			textBox4.Location = new PointF(tabHeadings,75.4f);
			textBox4.Size = new SizeF(489.2f,79.1f);

			psp.displayItems.Add(textBox1);
			psp.displayItems.Add(textBox2);
			psp.displayItems.Add(textBox3);
			psp.displayItems.Add(textBox4);

		}
		/// <summary>
		/// Holds only the project description, at the same place and size as on page 1.
		/// </summary>
		private void Page2(ProjectSummaryPage psp)
		{
			if(this.project == null)
				return;

			DisplayTextBox textBox4 = new DisplayTextBox();
			textBox4.description = project.Description.ToString();
			textBox4.TextAlignment = ContentAlignment.MiddleLeft;
			textBox4.Font = new Font(this.fontStdName,36);
			textBox4.Location = new PointF(tabHeadings,75.4f);
			textBox4.Size = new SizeF(489.2f,79.1f);

			psp.displayItems.Add(textBox4);
		}


		#region Display Summary Reports
		/// <summary>
		/// Clears the items on each page and adds the text boxes again on every call.
		/// </summary>
		public override void Refresh()
		{
			if(this.project == null)
				return;
			try
			{
				// Clearing first keeps each call from stacking a second copy of every text box on
				// the pages.
				this.prjSummaryPage1.displayItems.Clear();
				this.prjSummaryPage2.displayItems.Clear();
				Page1(this.prjSummaryPage1);
				Page2(this.prjSummaryPage2);
			}
			catch (System.Exception err)
			{
				MessageBox.Show("Error found refreshing summary report. Error message is:\r\r"+err.Message.ToString());
			}
		}
		#endregion



	}
}
