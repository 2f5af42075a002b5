using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MireNix.Reporting
{
	/// <summary>
	/// Ordered page collection; page order is the order of the tabs drawn left to right.
	/// </summary>
	public class ProjectSummaryPages:System.Collections.CollectionBase
	{
		#region Updatable Events

		public event EventHandler BeforePageSelection;
		public event EventHandler PageSelected;
		public event EventHandler AfterPageSelection;

		#endregion

		#region Item Reference
		/// <summary>
		/// Used as found in vb.net when using 'Item' as the class name.
		/// </summary>
		public ProjectSummaryPage this[int index] 
		{
			get 
			{
				try
				{
					return (ProjectSummaryPage)List[index];
				}
				catch (System.Exception err)
				{
					MireNix.Helper.Logger.Error("ProjectSummaryPage", err);
					MireNix.Base.BriveroState.MessageDisplay.ErrorMessageGeneral(err);
					return null;
				}
			}
		}
		#endregion


		#region Display Pages
		/// <summary>
		/// Used to draw the tab of each page in the collection
		/// </summary>
		/// <param name="g">The Graphics object to draw the items</param>
		public void DisplayPages(Graphics g)
		{
			// Each tab is 20 units wide with a cut corner at top right, placed 25 units apart so
			// there is a 5 unit gap; the third tab starts at x = 55.
			try
			{
				if(this.InnerList.Count == 0)
					return;

				float x = 0;
				foreach (ProjectSummaryPage psp in InnerList)
				{
					//start point + 20 for button
					PointF[] pts = new PointF[]{ new PointF(5+x,5), 
												 new PointF(5+x,30),
												 new PointF(25+x,30),
												 new PointF(25+x,10),
												 new PointF(20+x,5),
												 new PointF(5+x,5)}; 


					// The page location is moved to its tab here, so hit testing in
					// FindSelectedItem only works after the tabs have been drawn at least once.
					psp.Location = new Point(5+Convert.ToInt32(x),5);
					RectangleF rect = new RectangleF(new PointF(psp.Location.X,psp.Location.Y), new SizeF(psp.Size.Width,psp.Size.Height));
					psp.DrawPageOutline(g,pts, rect, psp.pageNumber.ToString());

					x=x+25;
				}
			}
			catch(Exception err)
			{
				MireNix.Helper.Logger.Error("ProjectSummaryPage",err);
				MireNix.Base.BriveroState.MessageDisplay.ErrorMessageGeneral(err);
			}
		}

		#endregion

		#region Handle addition to the collection
		/// <summary>
		/// Used as found in vb.net when using the 'Add' method to the collection.
		/// </summary>
		/// <param name="item">The item to be added to the collection.</param>
		public void Add(object item)
		{
			this.InnerList.Add(item);
		}
		/// <summary>
		/// Used as found in vb.net when using the 'Remove' method to the collection.
		/// </summary>
		/// <param name="item">The item to be removed from the collection.</param>
		public void Remove (object item) 
		{  
			InnerList.Remove(item);
		}

		#endregion

		#region Handle Selection						// the last item will be the one displayed on screen

		/// <summary>
		/// With raiseEvents set, the first page hit raises the three events in order and the method
		/// returns null; without it, no event is raised and the last page hit is returned.
		/// </summary>
		public ProjectSummaryPage FindSelectedItem(int X, int Y, bool raiseEvents)
		{
			ProjectSummaryPage psp = null;
			try
			{
				foreach (ProjectSummaryPage page in this.List)
				{
					if (page.IsItemSelected(X,Y))
					{
						if(raiseEvents)
						{
							if(BeforePageSelection!=null)
								BeforePageSelection(page,new EventArgs());

							if(PageSelected!=null)
								PageSelected(page,new EventArgs());

							if(AfterPageSelection!=null)
								AfterPageSelection(page,new EventArgs());

							break;
						}
						else
							psp = page;
					}
				}
			}
			catch(Exception err)
			{
				MireNix.Helper.Logger.Error("ProjectSummaryPage",err);
				MireNix.Base.BriveroState.MessageDisplay.ErrorMessageGeneral(err);
			}
			return psp;
		}
		#endregion
	}
}
