using System.Windows.Forms;

using MireNix.Base;
using MireNix.Reporting;
using MireNix.Views;

namespace MireNix.Controls
{
	/// <summary>
	/// The Reports tab of a project: the executive summary pages, and the project summary report
	/// written through Word.
	/// </summary>
	public class ControlPrintReports : UserControl
	{
		private ProjectSummary executiveSummary;

		/// <summary>
		/// Shows the executive summary pages of the project on this tab.
		/// </summary>
		public void CreateExecutiveSummaryReport(Project project, ViewProject projectView)
		{
			if (executiveSummary != null)
			{
				this.Controls.Remove(executiveSummary);
				executiveSummary.Dispose();
			}
			executiveSummary = new ProjectSummary(new CalmeviaSummaryReport(project));
			executiveSummary.Dock = DockStyle.Fill;
			this.Controls.Add(executiveSummary);
		}

		/// <summary>
		/// Writes the project summary report from the Word template.
		/// </summary>
		public void ProjectSummaryReport(Project project, ViewProject projectView)
		{
			new CreateProjectSummaryReport().ProduceReport(project, projectView);
		}
	}
}
