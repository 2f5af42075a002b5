using System;
using System.Windows.Forms;

using MireNix.Reporting;

namespace MireNix.Views
{
	/// <summary>
	/// The report setup of a Developer project. It sorts the cost centre groups into the same
	/// sections as the Property Manager setup (ReportSetup1), whose lists, buttons and results
	/// (strRepSetup, accountOrderCollection) it uses; the three cost groups are the developer's
	/// Land, Development and Operating costs, as the Developer reports name them.
	/// </summary>
	public class ReportSetup : ReportSetup1
	{
		#region Constructor
		public ReportSetup()
		{
			InitializeComponent();
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// label6
			// 
			this.Relabel("label6", "Land Costs:");
			// 
			// label7
			// 
			this.Relabel("label7", "Development Costs:");
			// 
			// label8
			// 
			this.Relabel("label8", "Operating Costs:");
			// 
			// ReportSetup
			// 
			this.Name = "ReportSetup";
			this.Text = "Report Setup - Developer";
			this.ResumeLayout(false);
		}

		private void Relabel(string labelName, string text)
		{
			Control[] found = this.Controls.Find(labelName, true);
			if (found.Length > 0)
				found[0].Text = text;
		}
		#endregion
	}
}
