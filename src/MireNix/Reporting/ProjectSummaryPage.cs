/*
 * Represents one page of a summary report: its page number, its list of display items, and the
 * drawing of its tab and hover label. ProjectSummaryPages.DisplayPages sets each page's Location
 * and calls DrawPageOutline. ProjectSummaryReport.DrawReport calls DrawPage only for the selected
 * page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MireNix.Reporting
{
	public class ProjectSummaryPage : DisplayFormat
	{
		#region Variables

		internal int pageNumber;
		internal DisplayItems displayItems;

		#endregion

		public ProjectSummaryPage()
			: base()
		{
			// Created here so report builders can add items at once; the PageItems setter can
			// still replace it with null, which DrawPage checks.
			this.displayItems = new DisplayItems();
			this.BackColor = Color.White;
			this.LineColor = Color.Black;
		}

		#region Properties
		public DisplayItems PageItems {
			get {return this.displayItems;}
			set { this.displayItems = value;}
		}
	
		#endregion

		#region Handle Drawing of Page

		public void DrawPage(Graphics g)
		{
			try
			{
				if(this.displayItems != null)
					displayItems.DrawItems(g);
			}
			catch(Exception err)
			{
				// Drawing errors are shown in a message box and not passed on to the caller.
				MessageBox.Show("Error Line No.132 :\r\r"+err.Message.ToString(),"Project Summary Report Class - Project Summary Page");
			}
			finally
			{}
		}


		/// <summary>
		/// Draws the page tab outline and the text shown on it
		/// </summary>
		/// <param name="g">The Graphics object to draw the outline</param>
		public void DrawPageOutline(Graphics g, PointF[] points, RectangleF rect, string valueToDisplay)
		{
			try
			{
				g.FillPolygon(this.BrushBackColor,points);
				g.DrawLines(this.PenLine,points);
				g.DrawString(valueToDisplay, this.Font, this.brushTextColor,rect, GetRightTextAlignment(textAlignment));
			}
			catch(Exception err)
			{
				MireNix.Helper.Logger.Error("ProjectSummaryPage",err);
				MireNix.Base.BriveroState.MessageDisplay.ErrorMessageGeneral(err);
			}
		}

		public void DrawPageHover(Graphics g)
		{
			try
			{
				// The label box is 30 by 10 and sits 15 units above the tab; a tab at (30,5) gives
				// a box starting at (30,-10).
				RectangleF rect = new RectangleF(location.X, location.Y-15, 30, 10);
				g.FillRectangle(this.hoverBackColor, rect);
				g.DrawString("Page No."+this.pageNumber.ToString(), this.font, this.brushTextColor,rect, GetRightTextAlignment(ContentAlignment.MiddleLeft));
			}
			catch(Exception err)
			{
				MireNix.Helper.Logger.Error("ProjectSummaryPage",err);
				MireNix.Base.BriveroState.MessageDisplay.ErrorMessageGeneral(err);
			}
		}
		#endregion

		#region To String
		public override string ToString()
		{
			// An empty description yields a placeholder instead of a blank entry in lists.
			if(this.description!="")
				return this.description.ToString();
			else
				return "Page description missing";
		}
		#endregion
	}
}
