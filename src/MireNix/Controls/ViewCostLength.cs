/*
 * Adds a length row under the parent panel's dollar row and binds it to a CostLength item's
 * Length. The value is captured when editing starts and compared when it ends. Only a real change
 * is written back, and the master project is then saved. NextEntryPositionUnderLength tells the
 * width panel that derives from this one where to put its own row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;
using Brivero.DCF;
using MireNix.Views;
namespace MireNix.Controls
{
	/// <summary>
	/// Summary description for cost with numeric entry field
	/// </summary>
	public class ViewCostLength : ViewCostDollar
	{
		public ViewCostLength() : base()
		 {
			InitialiseCostLength();
		}
		internal Label lengthLabel;
		internal UltraNumericEditor lengthDetails;

		private void InitialiseCostLength()
		{
			// Both new controls go at NextEntryPositionUnderDollar, which the base constructor has
			// already made readable by the time this runs.
			lengthLabel = new Label();
			lengthDetails = new UltraNumericEditor();
			this.lengthDetails.BeginInit();
			this.lengthDetails.SuspendLayout();
			// 
			// lengthLabel
			// 
			lengthLabel.Location = new Point(labelLeft, NextEntryPositionUnderDollar);
			lengthLabel.Size = new Size(labelWidth, lengthDetails.Height);
			lengthLabel.Text = "Length";
			lengthLabel.TextAlign = ContentAlignment.MiddleLeft;
			lengthLabel.TabIndex = 0;
			lengthLabel.Name = "lengthLabel";
			// 
			// lengthDetails
			// 
			lengthDetails.Location = new Point(entryLeft, NextEntryPositionUnderDollar);
			lengthDetails.Size = new Size(this.Size.Width - entryOffset, lengthDetails.Height);
			lengthDetails.TabIndex = 1;
			lengthDetails.Name = "lengthDetails";
			lengthDetails.NumericType = NumericType.Double;
			// This mask allows up to eight integer digits with group separators and two decimal
			// places.
			lengthDetails.MaskInput = "nn,nnn,nnn.nn";
			lengthDetails.AfterExitEditMode += lengthDetails_AfterExitEditMode;
			lengthDetails.BeforeEnterEditMode += lengthDetails_BeforeEnterEditMode;
			lengthDetails.Click += lengthDetails_Click;
			// 
			// lengthPanel
			// 
			this.Controls.AddRange(new Control[] 
				{
						lengthLabel,
						lengthDetails
				}
				);
			this.Name = "lengthPanel";
			this.Text = CommonSettings.strDOLLAR + "'s x L entry panel";
			this.lengthDetails.EndInit();
			this.lengthDetails.ResumeLayout(false);
		}

		private void lengthDetails_Click(object sender, System.EventArgs e)
		{
			if (IsSelectedAllTextBox)
			{
				this.lengthDetails.SelectAll();
			}
		}

		public override void AfterCostItem()
		{
			if (this.costItem != null)
			{
				base.AfterCostItem();
				// The item must be a CostLength; any other type throws here, after the base fill
				// has already run.
				CostLength lengthItem = (CostLength)this.costItem;
				this.lengthDetails.Value = lengthItem.Length;
			}
		}

		private object lengthOrigCellVal;
		private void lengthDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
		{
			// Remembered so that the exit handler can tell a real edit from simply entering and
			// leaving the field.
			this.lengthOrigCellVal = this.lengthDetails.Value;
			if (IsSelectedAllTextBox)
			{
				this.lengthDetails.SelectAll();
			}
		}

		private void lengthDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool changesDetected = false;
			object lengthCurrCellVal = this.lengthDetails.Value;
			// If the field held no value when editing began, nothing is written, even when a
			// number is entered.
			if ((lengthCurrCellVal != lengthOrigCellVal) &&
			  (lengthOrigCellVal != null) && (lengthCurrCellVal != null) && !(lengthOrigCellVal.Equals(lengthCurrCellVal)))
			{
				changesDetected = true;
			}
			if (changesDetected && (this.costItem is CostLength))
			{
				((CostLength)this.costItem).Length = Convert.ToDouble(this.lengthDetails.Value);
			}
			this.lengthOrigCellVal = null;
			BriveroState.Instance.MasterProject.Save();
		}

		protected int NextEntryPositionUnderLength 
		{ 
			get
			{
				// The length row sits at NextEntryPositionUnderDollar, so this adds the row's
				// height and the gap: a row at 40 that is 20 high, with spacing 5, puts the next
				// row at 65.
				return rowSpacing + this.lengthDetails.Height + NextEntryPositionUnderDollar;
			}
		}
	}
}
