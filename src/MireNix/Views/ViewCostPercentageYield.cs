using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;

using MireNix.Base;
using MireNix.Controls;
using MireNix.Helper;
using MireNix.Model;

namespace MireNix.Views
{
	/// <summary>
	/// Entry panel of a percentage-of-area-yield cost (%/Area): the percentage and relationships of
	/// a percentage-of cost, plus the area the result is multiplied by.
	/// </summary>
	public class ViewCostPercentageYield : ViewPercentageOf
	{
		#region Data member declarations
		internal System.Windows.Forms.Label areaLabel;
		internal Infragistics.Win.UltraWinEditors.UltraNumericEditor areaDetails;

		private object areaOrigCellVal = null;

		/// <summary>
		/// When set, entering or clicking the area selects its whole text.
		/// </summary>
		public virtual bool IsSelectedAllTextBox { get; set; }
		#endregion

		#region Constructor
		public ViewCostPercentageYield() : base()
		{
			InitializeComponent();
			IsSelectedAllTextBox = true;
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.areaLabel = new System.Windows.Forms.Label();
			this.areaDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			((System.ComponentModel.ISupportInitialize)(this.areaDetails)).BeginInit();
			this.areaDetails.SuspendLayout();
			// 
			// areaLabel
			// 
			this.areaLabel.Location = new System.Drawing.Point(labelLeft, this.percentageOfResultLabel.Top + this.percentageOfResultLabel.Height + rowSpacing);
			this.areaLabel.Size = new System.Drawing.Size(labelWidth, areaDetails.Height);
			this.areaLabel.Text = "Area";
			this.areaLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.areaLabel.TabIndex = 7;
			this.areaLabel.Name = "areaLabel";
			// 
			// areaDetails
			// 
			this.areaDetails.Location = new System.Drawing.Point(entryLeft, this.areaLabel.Top);
			this.areaDetails.Size = new System.Drawing.Size(this.Size.Width - entryOffset, areaDetails.Height);
			this.areaDetails.TabIndex = 8;
			this.areaDetails.Name = "areaDetails";
			this.areaDetails.PromptChar = ' ';
			this.areaDetails.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.areaDetails.MaskInput = "n,nnn,nnn,nnn.nn";
			this.areaDetails.AfterExitEditMode += new System.EventHandler(this.areaDetails_AfterExitEditMode);
			this.areaDetails.BeforeEnterEditMode += new CancelEventHandler(this.areaDetails_BeforeEnterEditMode);
			this.areaDetails.Click += new EventHandler(this.areaDetails_Click);
			// 
			// percentageYieldPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.areaLabel, this.areaDetails });
			this.Name = "percentageYieldPanel";
			this.Text = "%/Area entry panel";
			((System.ComponentModel.ISupportInitialize)(this.areaDetails)).EndInit();
			this.areaDetails.ResumeLayout(false);
		}

		/// <summary>
		/// The base shows the percentage and relationship total; the result shown here is the
		/// cost's total, which is multiplied by the area.
		/// </summary>
		public override void AfterCostItem()
		{
			if (this.costItem != null)
			{
				base.AfterCostItem();
				CostPercentageAreaYield c = (CostPercentageAreaYield)this.costItem;
				this.areaDetails.Value = c.Area;
				this.percentageOfResultDisplayLabel.Text = c.TotalDisplay();
			}
		}

		protected override void AfterUpdatePercentageCalculations()
		{
			if (this.costItem is CostPercentageAreaYield)
			{
				this.percentageOfResultDisplayLabel.Text = ((CostPercentageAreaYield)this.costItem).TotalDisplay();
			}
		}

		private void areaDetails_Click(object sender, EventArgs e)
		{
			if (IsSelectedAllTextBox)
			{
				areaDetails.SelectAll();
			}
		}

		private void areaDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
		{
			areaOrigCellVal = this.areaDetails.Value;
			if (IsSelectedAllTextBox)
			{
				areaDetails.SelectAll();
			}
		}

		/// <summary>
		/// A changed area is written to the cost, the labels and dates are refreshed, and the
		/// project is saved, as the other entry panels do.
		/// </summary>
		private void areaDetails_AfterExitEditMode(object sender, EventArgs e)
		{
			try
			{
				object curValue = this.areaDetails.Value;
				if (this.costItem is CostPercentageAreaYield && areaOrigCellVal != null && curValue != null
					&& !areaOrigCellVal.Equals(curValue))
				{
					((CostPercentageAreaYield)this.costItem).Area = Convert.ToDouble(curValue);
					this.UpdatePercentageCalculations();
				}
				this.areaOrigCellVal = null;

				BriveroState.Instance.MasterProject.Save();
			}
			catch (Exception ex)
			{
				Logger.Error("ViewCostPercentageYield", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		#endregion
	}
}
