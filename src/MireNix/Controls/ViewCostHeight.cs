/*
 * Adds a height row beneath the inherited length and width rows, so a length-width-height cost
 * item is edited in three numeric fields. The base constructors run first, so the width editor
 * already exists when NextEntryPositionUnderWidth is read to place the new row. The value is
 * remembered when editing starts. On leaving the field, a real change is written to the item's
 * Height and the master project is saved.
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

namespace MireNix.Controls
{
	/// <summary>
	/// Summary description for cost with numeric entry field
	/// </summary>
	public class ViewCostHeight : ViewCostWidth
	{
		public ViewCostHeight()
			: base()
		 {
			InitialiseCostHeight();
		}
		internal Label heightLabel;
		internal Infragistics.Win.UltraWinEditors.UltraNumericEditor heightDetails;

		private void InitialiseCostHeight()
		{
			heightLabel = new Label();
			heightDetails = new UltraNumericEditor();
			this.heightDetails.BeginInit();
			this.heightDetails.SuspendLayout();
			// 
			// heightLabel
			// 
			heightLabel.Location = new Point(labelLeft, NextEntryPositionUnderWidth);
			// The label takes the editor's default height, so label and editor line up on one row.
			heightLabel.Size = new Size(labelWidth, heightDetails.Height);
			heightLabel.Text = "Height";
			heightLabel.TextAlign = ContentAlignment.MiddleLeft;
			heightLabel.TabIndex = 0;
			heightLabel.Name = "heightLabel";
			// 
			// heightDetails
			// 
			heightDetails.Location = new Point(entryLeft, NextEntryPositionUnderWidth);
			heightDetails.Size = new Size(this.Size.Width - entryOffset, heightDetails.Height);
			heightDetails.TabIndex = 1;
			heightDetails.Name = "heightDetails";
			heightDetails.NumericType = NumericType.Double;
			heightDetails.MaskInput = "nn,nnn,nnn.nn";
			heightDetails.AfterExitEditMode += heightDetails_AfterExitEditMode;
			heightDetails.BeforeEnterEditMode += heightDetails_BeforeEnterEditMode;
			heightDetails.Click += heightDetails_Click;
			// 
			// heightPanel
			// 
			this.Controls.AddRange(new Control[] 
				{
						heightLabel,
						heightDetails
				}
				);
			// This initialiser runs after the length and width initialisers, so this name and
			// caption replace the ones they set.
			this.Name = "heightPanel";
			this.Text = CommonSettings.strDOLLAR + "'s x L x W entry panel";
			this.heightDetails.EndInit();
			this.heightDetails.ResumeLayout(false);
		}

		private void heightDetails_Click(object sender, System.EventArgs e)
		{
			if (IsSelectedAllTextBox)
			{
				this.heightDetails.SelectAll();
			}
		}

		public override void AfterCostItem()
		{
			if (this.costItem != null)
			{
				base.AfterCostItem();
				// The base overrides run first and cast the same item to CostLengthWidth and
				// CostLength, so it must satisfy all three casts.
				CostLengthWidthHeight heightItem = (CostLengthWidthHeight)this.costItem;
				this.heightDetails.Value = heightItem.Height;
			}
		}

		private object heightOrigCellVal;
		private void heightDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
		{
			this.heightOrigCellVal = this.heightDetails.Value;
			if (IsSelectedAllTextBox)
			{
				this.heightDetails.SelectAll();
			}
		}

		private void heightDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool changesDetected = false;
			object lengthCurrCellVal = this.heightDetails.Value;
			// The boxed doubles are first compared by reference and then with Equals, so typing
			// 2.5 over 2.5 is not a change; an empty starting value also blocks any write.
			if ((lengthCurrCellVal != heightOrigCellVal) &&
			  (heightOrigCellVal != null) && (lengthCurrCellVal != null) && !(heightOrigCellVal.Equals(lengthCurrCellVal)))
			{
				changesDetected = true;
			}
			if (changesDetected && (this.costItem is CostLengthWidthHeight))
			{
				((CostLengthWidthHeight)this.costItem).Height = Convert.ToDouble(this.heightDetails.Value);
			}
			this.heightOrigCellVal = null;
			// The project is saved on every exit from the field, even when nothing changed.
			BriveroState.Instance.MasterProject.Save();
		}

		protected int NextEntryPositionUnderHeight
		{
			get
			{
				// Like the width and length properties, this one builds on heightDetails.Top,
				// which is itself already at NextEntryPositionUnderWidth.
				return rowSpacing + this.heightDetails.Height + this.heightDetails.Top;
			}
		}
	}
}
