using Brivero.DCF;
using MireNix.Base;
using MireNix.Model;

namespace MireNix.Views
{
	/// <summary>
	/// Picks the expenses that a loan finances when its syndicate or equity funds from selected
	/// expenses. The project's expense accounts are listed with their transactions; on OK the
	/// ticked rows replace the loan's FinanceItems.
	/// </summary>
	public class ViewLoanFinancing : ViewRelationShip
	{
		#region Constructor
		/// <summary>
		/// The project is null when the loan's root parent is not a project; nothing is listed then.
		/// </summary>
		public ViewLoanFinancing(Project project, Loan loan)
			: base(project, loan == null ? null : loan.FinanceItems, RelationShipDisplayEnum.Expenses, null)
		{
			this.Name = "ViewLoanFinancing";
			this.Text = "Finance Selected Expenses";
		}
		#endregion
	}
}
