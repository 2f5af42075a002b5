/*
 * Specialises the percentage entry panel for capitalisation-rate cost items. It fills and
 * refreshes the same percentage, total and result controls from a CostCapitalisationRate. It
 * rejects a zero rate by restoring the value held before editing, and it opens the relationship
 * dialog limited to revenue relationships.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;
using Brivero.DCF;

namespace MireNix.Controls
{
    public class ViewCapitalisationRate : ViewPercentageOf
    {
		#region InitializeComponent Code
		public ViewCapitalisationRate() : base()
		{
		}
		#endregion
		/// <summary>
		/// The base fill runs first and casts the same item to CostPercentageOf, so the item must
		/// satisfy both casts; a stored rate of 0.08 then shows as 8 in the editor.
		/// </summary>
		public override void AfterCostItem()
		{
			if (this.costItem != null)
			{
				base.AfterCostItem();
				CostCapitalisationRate capitalisationRate = (CostCapitalisationRate)this.costItem;
				percentageOfDetails.Value = Convert.ToDecimal(capitalisationRate.Percentage * 100);
				percentageOfTotalDisplayLabel.Text = capitalisationRate.RelationshipTotal().ToString("C");
				percentageOfResultDisplayLabel.Text = capitalisationRate.CalculatedAmount;
			}
		}
		/// <summary>
		/// Follows the base refresh path but only for a CostCapitalisationRate item: labels first,
		/// then the hook, then the task dates. Any exception is logged and shown rather than
		/// rethrown.
		/// </summary>
		protected override void UpdatePercentageCalculations()
		{
			try
			{
				if (this.costItem is CostCapitalisationRate)
				{
					CostCapitalisationRate capitalisationRate = this.costItem as CostCapitalisationRate; 
					percentageOfTotalDisplayLabel.Text = capitalisationRate.RelationshipTotal().ToString("C");
					percentageOfResultDisplayLabel.Text = capitalisationRate.CalculatedAmount;
					this.AfterUpdatePercentageCalculations();
					UpdatePercentageCalculations(capitalisationRate);
				}
			}
			catch (Exception ex)
			{
				Logger.Error("ViewPercentageOf", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
				return;
			}
		}

		protected override void PercentageOfDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			// Only zero is refused; negative values down to the editor's minimum still pass to the
			// base handler.
			if (percentageOfDetails.Value == 0)
			{
				BriveroState.MessageDisplay.ErrorMessage("Capitalisation Rate should be greater than zero.");
				//Restore value back to original
				if (percOrigCellVal is decimal)
				{
					percentageOfDetails.Value = (decimal)percOrigCellVal;
				}
				else
				{
					// The pre-edit value may be boxed as another type, so its text form is parsed;
					// if parsing fails, the zero stays in the editor.
					decimal parsed;
					if (decimal.TryParse(percOrigCellVal.ToString(), out parsed))
					{
						percentageOfDetails.Value = parsed;
					}
				}
				// Returning here skips the base handler, so the item's percentage is not written
				// and no recalculation runs.
				return;
			}
			base.PercentageOfDetails_AfterExitEditMode(sender, e);
		}

		/// <summary>
		/// Limits the dialog to revenue relationships, where the base panel passes Both.
		/// </summary>
		protected override void PercentageButton_Click(object sender, System.EventArgs e)
		{
			ShowRelationShip(RelationShipDisplayEnum.Revenue);
		}
	}
}
