/*
 * Builds the percentage-of entry panel: a button that opens the relationship dialog, a percentage
 * editor, and two blue labels showing the relationship total as currency and the calculated
 * amount. AfterCostItem fills these from a CostPercentageOf item. A changed percentage is written
 * back, and UpdatePercentageCalculations then refreshes the labels, calls the
 * AfterUpdatePercentageCalculations hook and recomputes the parent transaction's task start and
 * stop. An OK from the dialog triggers the same refresh and recalculates the transaction. For
 * duty-calculation costs it also resets the dates from the period payment dates. Derived panels
 * override the handlers and the refresh to work on their own cost types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;
using MireNix.Views;
using Brivero.DCF;

namespace MireNix.Controls
{
	/// <summary>
	/// Summary description for cost with numeric entry field
	/// </summary>
	public class ViewPercentageOf : ViewCostDetails
	{
		#region InitializeComponent Code
		public ViewPercentageOf() : base()
		 {
			InitialisePercentageOf();
		}

		internal UltraCurrencyEditor percentageOfDetails;
		internal Label percentageOfTotalLabel;
		internal Label percentageOfTotalDisplayLabel;
		internal Label percentageOfResultLabel;
		internal Label percentageOfResultDisplayLabel;
		internal UltraButton percentageButton;

		private void InitialisePercentageOf()
		{
			this.percentageOfDetails = new UltraCurrencyEditor();
			this.percentageOfTotalLabel = new Label();
			this.percentageOfTotalDisplayLabel = new Label();
			this.percentageOfResultLabel = new Label();
			this.percentageOfResultDisplayLabel = new Label();
			this.percentageButton = new UltraButton();
			this.percentageOfDetails.BeginInit();
			this.percentageOfDetails.SuspendLayout();
			// 
			// percentageButton
			// 
			this.percentageButton.Location = new Point(labelLeft, 2);
			this.percentageButton.Size = new Size(90, percentageOfDetails.Height + 2);
			this.percentageButton.Text = "Relationships";
			this.percentageButton.TabIndex = 1;
			this.percentageButton.Name = "percentageButton";
			this.percentageButton.Click += PercentageButton_Click;
			// 
			// percentageOfDetails
			// 
			this.percentageOfDetails.Location = new Point(this.percentageButton.Width + 5, 2);
			// The editor sits at the button's width plus 5, so it starts at x=95 next to the
			// 90-wide button, at the same top.
			this.percentageOfDetails.Size = new Size(75, percentageOfDetails.Height);
			this.percentageOfDetails.TabIndex = 2;
			this.percentageOfDetails.Name = "percentageOfDetails";
			// The range of -100 to 1000 bounds what can be entered; the mask adds a literal
			// percent sign after up to four integer and four decimal digits.
			this.percentageOfDetails.MaxValue = 1000;
			this.percentageOfDetails.MinValue = -100;
			this.percentageOfDetails.MaskInput = "nnnn.nnnn\\%";
			this.percentageOfDetails.AfterExitEditMode += PercentageOfDetails_AfterExitEditMode;
			this.percentageOfDetails.BeforeEnterEditMode += PercentageOfDetails_BeforeEnterEditMode;
			// 
			// percentageOfTotalLabel
			// 
			this.percentageOfTotalLabel.Location = new Point(labelLeft, (this.percentageButton.Height + this.percentageButton.Top + rowSpacing));
			// The total row starts one row gap below the button, and the result row starts one gap
			// below the total label.
			this.percentageOfTotalLabel.Size = new Size(labelWidth, percentageOfDetails.Height);
			this.percentageOfTotalLabel.Text = "Total";
			this.percentageOfTotalLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.percentageOfTotalLabel.TabIndex = 3;
			this.percentageOfTotalLabel.Name = "percentageOfTotalLabel";
			// 
			// percentageOfTotalDisplayLabel
			// 
			this.percentageOfTotalDisplayLabel.Location = new Point(entryLeft, (this.percentageButton.Height + this.percentageButton.Top + rowSpacing));
			this.percentageOfTotalDisplayLabel.Size = new Size(this.Size.Width - entryOffset, percentageOfDetails.Height);
			this.percentageOfTotalDisplayLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.percentageOfTotalDisplayLabel.TabIndex = 4;
			this.percentageOfTotalDisplayLabel.ForeColor = Color.Blue;
			this.percentageOfTotalDisplayLabel.Name = "percentageOfTotalDisplayLabel";
			// 
			// percentageOfResultLabel
			// 
			this.percentageOfResultLabel.Location = new Point(labelLeft, (this.percentageOfTotalLabel.Height + this.percentageOfTotalLabel.Top + rowSpacing));
			this.percentageOfResultLabel.Size = new Size(labelWidth, percentageOfDetails.Height);
			this.percentageOfResultLabel.Text = "% " + CommonSettings.strDOLLAR + "'s";
			this.percentageOfResultLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.percentageOfResultLabel.TabIndex = 5;
			this.percentageOfResultLabel.Name = "percentageOfResultLabel";
			// 
			// percentageOfResultDisplayLabel
			// 
			this.percentageOfResultDisplayLabel.Location = new Point(entryLeft, (this.percentageOfTotalLabel.Height + this.percentageOfTotalLabel.Top + rowSpacing));
			this.percentageOfResultDisplayLabel.Size = new Size(this.Size.Width - entryOffset, percentageOfDetails.Height);
			this.percentageOfResultDisplayLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.percentageOfResultDisplayLabel.TabIndex = 6;
			this.percentageOfResultDisplayLabel.ForeColor = Color.Blue;
			this.percentageOfResultDisplayLabel.Name = "percentageOfTotalDisplayLabel";
			// 
			// percentageOfPanel
			// 
			this.Controls.AddRange(new Control[] 
				{
							this.percentageButton,
						this.percentageOfDetails, 
						this.percentageOfTotalLabel,
						this.percentageOfTotalDisplayLabel,
						this.percentageOfResultLabel,
						this.percentageOfResultDisplayLabel
				}
				);
			this.Name = "percentageOfPanel";
			this.Text = "% of entry panel";
			this.percentageOfDetails.EndInit();
			this.percentageOfDetails.ResumeLayout(false);
		}
		#endregion
		public override void AfterCostItem()
		{
			if (this.costItem != null)
			{
				base.AfterCostItem();
				CostPercentageOf percOf = (CostPercentageOf)this.costItem;
				// The item's Percentage is multiplied by 100 for display, so 0.25 shows as 25.
				percentageOfDetails.Value = Convert.ToDecimal(percOf.Percentage * 100);
				percentageOfTotalDisplayLabel.Text = percOf.RelationshipTotal().ToString("C");
				percentageOfResultDisplayLabel.Text = percOf.CalculatedAmount;
			}
		}

		protected object percOrigCellVal;
		protected virtual void PercentageOfDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
		{
			// Captured so that the exit handler can detect a real change; derived panels also use
			// it to restore a rejected value.
			this.percOrigCellVal = this.percentageOfDetails.Value;
		}

		protected virtual void PercentageOfDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool changesDetected = false;
			object percentageOfCurrCellVal = this.percentageOfDetails.Value;
			// A value is written only when the old and new values are both non-null and differ by
			// Equals; boxed decimals 12.5 and 12.50 compare equal, so that edit is ignored.
			if ((percentageOfCurrCellVal != percOrigCellVal) &&
			  (percOrigCellVal != null) && (percentageOfCurrCellVal != null) && !(percOrigCellVal.Equals(percentageOfCurrCellVal)))
			{
				changesDetected = true;
			}
			if (changesDetected && (this.costItem is CostPercentageOf))
			{
				CostPercentageOf percOf = ((CostPercentageOf)this.costItem);
				decimal percentage = Convert.ToDecimal(this.percentageOfDetails.Value);
				percOf.Percentage = percentage;
				// Unlike the dimension panels, no project save happens here; only the labels and
				// task dates are refreshed.
				UpdatePercentageCalculations();
			}
			this.percOrigCellVal = null;
		}

		protected virtual void PercentageButton_Click(object sender, System.EventArgs e)
		{
			// The base panel shows both kinds of relationship; derived panels can pass a narrower
			// choice.
			ShowRelationShip(RelationShipDisplayEnum.Both);
		}

		protected void ShowRelationShip(RelationShipDisplayEnum relationShipDisplay)
		{
			try
			{
				if (this.costItem is CostPercentageOf)
				{
					CostPercentageOf percOf = this.costItem as CostPercentageOf;
					// The item's root parent must be a Project, and below its parent must be a
					// Transaction; otherwise the casts throw into the catch block.
					var viewRelation = new ViewRelationShip((Project)percOf.RootParent, percOf, relationShipDisplay);
					if (viewRelation.ShowDialog() == DialogResult.OK)
					{
						// Only an OK result refreshes the panel and recalculates the parent
						// transaction.
						this.UpdatePercentageCalculations();
						((Transaction)percOf.Parent).Calculate();
						// This test looks at the current transaction held in BriveroState, not at
						// the item's parent.
						if (BriveroState.Instance.CurrentTransaction.Cost is CostDutyCalculation &&
							(BriveroState.Instance.CurrentTransaction.Cost as CostDutyCalculation).Relationships.Count > 0)
						{
							// Every period's payment date is collected so that the task runs from
							// the earliest date to the latest; with no periods, the dates stay as
							// they were.
							var dates = BriveroState.Instance.CurrentTransaction.transactionPeriods.Cast<TransactionPeriod>().Select(c => c.paymentDate).ToList();
							if (dates.Count > 0)
							{
								BriveroState.Instance.CurrentTransaction.taskStart = dates.Min();
								BriveroState.Instance.CurrentTransaction.TaskStop = dates.Max();

								// Only the active MDI child is updated here, whereas the refresh
								// in UpdatePercentageCalculations updates every open ViewProject.
								var viewProject = BriveroState.Shell.ActiveMdiChild as ViewProject;
								if (viewProject != null)
								{
									viewProject.viewTransactionEntry1.startDetails.Value = dates.Min();
									viewProject.viewTransactionEntry1.stopDetails.Value = dates.Max();
								}
							}

						}
					}
					// Disposed after both OK and cancel, because a form shown with ShowDialog is
					// not disposed when it closes.
					viewRelation.Dispose();
				}
			}
			catch (Exception ex)
			{
				// Errors are logged, reported to the user and swallowed, so none escapes the click
				// handler.
				Logger.Error("ViewPercentageOf", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
				return;
			}
		}

		/// <summary>
		/// Virtual so that a derived panel can run the same refresh against its own cost type;
		/// exceptions are logged and shown, not rethrown.
		/// </summary>
		protected virtual void UpdatePercentageCalculations()
		{
			try
			{
				if (this.costItem is CostPercentageOf)
				{
					CostPercentageOf percOf = this.costItem as CostPercentageOf;
					percentageOfTotalDisplayLabel.Text = percOf.RelationshipTotal().ToString("C");
					percentageOfResultDisplayLabel.Text = percOf.CalculatedAmount;
					this.AfterUpdatePercentageCalculations();
					UpdatePercentageCalculations(percOf);
				}
			}
			catch (Exception ex)
			{
				Logger.Error("ViewPercentageOf", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
				return;
			}
		}
		/// <summary>
		/// Recomputes the parent transaction's task dates from the item's relationships and pushes
		/// them into the open project views; an item with no root parent is skipped entirely.
		/// </summary>
		protected void UpdatePercentageCalculations(CostPercentageOf percOf)
		{
			//2100 00:00:00 = Latest/Highest possible date
			//1980 00:00:00 = Earliest/lowest possible date 

			//Calculate Dates
			if (percOf.RootParent != null)
			{
				int effectivenessPeriodDays = 0;
				// For a duty-calculation cost, the offset is the PaymentRequired of the first
				// DutyEffectiveness entry, or 0 when there is none or no DutyCalculation.
				if (((Transaction)percOf.Parent).Cost is CostDutyCalculation)
				{
					//effectivenessPeriodDays = Effectiveness Period measured in Days
					if ((((Transaction)percOf.Parent).Cost as CostDutyCalculation).DutyCalculation == null)
					{
						effectivenessPeriodDays = 0;
					}
					else
					{
						effectivenessPeriodDays =
							(((Transaction)percOf.Parent).Cost as CostDutyCalculation).DutyCalculation.DutyEffectiveness.Count > 0 ?
							(((Transaction)percOf.Parent).Cost as CostDutyCalculation).DutyCalculation.DutyEffectiveness[0].PaymentRequired : 0;
					}
				}
				// Task start and stop are moved only for costs that are not duty calculations, and
				// each only when its relationship date differs from its marker value.
				if (!(((Transaction)percOf.Parent).Cost is CostDutyCalculation))
				{
					if (percOf.GetInitialDateRelationShip() != new DateTime(2100, 1, 1, 0, 0, 0, 0))
					{
						((Transaction)percOf.Parent).TaskStart = percOf.GetInitialDateRelationShip().AddDays(effectivenessPeriodDays);
					}
					if (percOf.GetLastDateRelationShip() != new DateTime(1980, 1, 1, 0, 0, 0, 0))
					{
						((Transaction)percOf.Parent).TaskStop = percOf.GetLastDateRelationShip().AddDays(effectivenessPeriodDays);
					}
				}

				// Every open ViewProject receives the parent transaction's start, stop and
				// duration, whether or not it shows that transaction.
				var mdiChildren = BriveroState.Shell.MdiChildren;
				if (mdiChildren.Length > 0)
				{
					foreach (Form mdiForm in mdiChildren)
					{
						if (mdiForm is ViewProject)
						{
							//Transaction Start
							((ViewProject)mdiForm).viewTransactionEntry1.startDetails.Value = ((Transaction)percOf.Parent).TaskStart;
							((ViewProject)mdiForm).viewTransactionEntry1.stopDetails.Value = ((Transaction)percOf.Parent).TaskStop;
							(((ViewProject)mdiForm).viewTransactionEntry1.stopDetails as Control).Refresh();
							((ViewProject)mdiForm).viewTransactionEntry1.durationDetails.Value = ((Transaction)percOf.Parent).TaskDuration;
						}
					}
				}
			}
		}
		/// <summary>
		/// An empty hook for derived panels, called after the labels are refreshed and before the
		/// task dates are recalculated.
		/// </summary>
		protected virtual void AfterUpdatePercentageCalculations()
		{
		}
	}
}
