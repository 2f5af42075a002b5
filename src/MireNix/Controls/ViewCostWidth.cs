/*
 * Adds a width row under the inherited length row and binds it to a CostLengthWidth item's Width;
 * the height panel builds on this layout. Unlike the length editor, this editor is nullable, and
 * its exit handler accepts a number typed into an empty field. A changed value is written back,
 * and the master project is saved each time the field is left.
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
	public class ViewCostWidth : ViewCostLength
	{
		public ViewCostWidth() : base()
		 {
			InitialiseCostWidth();
		}
		internal Label widthLabel;
		internal Infragistics.Win.UltraWinEditors.UltraNumericEditor widthDetails;

		private void InitialiseCostWidth()
		{
			// The row position comes from NextEntryPositionUnderLength, which needs the length
			// editor that the base constructor created.
			widthLabel = new Label();
			widthDetails = new UltraNumericEditor();
			this.widthDetails.BeginInit();
			this.widthDetails.SuspendLayout();
			// 
			// widthLabel
			// 
			widthLabel.Location = new Point(labelLeft, NextEntryPositionUnderLength);
			widthLabel.Size = new Size(labelWidth, widthDetails.Height);
			widthLabel.Text = "Width";
			widthLabel.TextAlign = ContentAlignment.MiddleLeft;
			widthLabel.TabIndex = 0;
			widthLabel.Name = "widthLabel";
			// 
			// widthDetails
			// 
			widthDetails.Location = new Point(entryLeft, NextEntryPositionUnderLength);
			widthDetails.Size = new Size(this.Size.Width - entryOffset, widthDetails.Height);
			widthDetails.TabIndex = 1;
			widthDetails.Name = "widthDetails";
			widthDetails.NumericType = NumericType.Double;
			widthDetails.MaskInput = "nn,nnn,nnn.nn";
			// Lets this editor be left empty, unlike the length and height editors.
			widthDetails.Nullable = true;
			widthDetails.AfterExitEditMode += widthDetails_AfterExitEditMode;
			widthDetails.BeforeEnterEditMode += widthDetails_BeforeEnterEditMode;
			widthDetails.Click += widthDetails_Click;
			// 
			// widthPanel
			// 
			this.Controls.AddRange(new Control[] 
				{
						widthLabel,
						widthDetails
				}
				);
			this.Name = "widthPanel";
			// The height panel's initialiser overwrites this when this class serves as its base.
			this.Text = CommonSettings.strDOLLAR + "'s x L x W entry panel";
			this.widthDetails.EndInit();
			this.widthDetails.ResumeLayout(false);
		}

		private void widthDetails_Click(object sender, System.EventArgs e)
		{
			if (IsSelectedAllTextBox)
			{
				this.widthDetails.SelectAll();
			}
		}

		public override void AfterCostItem()
		{
			if (this.costItem != null)
			{
				base.AfterCostItem();
				// The base override first casts the same item to CostLength, so a width item must
				// satisfy that cast as well.
				CostLengthWidth widthItem = (CostLengthWidth)this.costItem;
				this.widthDetails.Value = widthItem.Width;
			}
		}

		private object widthOrigCellVal;
		private void widthDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
		{
			this.widthOrigCellVal = this.widthDetails.Value;
			if (IsSelectedAllTextBox)
			{
				this.widthDetails.SelectAll();
			}
		}

		private void widthDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool changesDetected = false;
			object lengthCurrCellVal = this.widthDetails.Value;
			// The same change rule as for length: reference check, then Equals; an empty new
			// value is ignored, while a value entered into an empty field counts as a change.
			if ((lengthCurrCellVal != widthOrigCellVal) &&
			  (lengthCurrCellVal != null) && ((widthOrigCellVal == null) || !(widthOrigCellVal.Equals(lengthCurrCellVal))))
			{
				changesDetected = true;
			}
			if (changesDetected && (this.costItem is CostLengthWidth))
			{
				((CostLengthWidth)this.costItem).Width = Convert.ToDouble(this.widthDetails.Value);
			}
			// Cleared so that a later exit without a fresh BeforeEnterEditMode compares against an
			// empty start value.
			this.widthOrigCellVal = null;
			BriveroState.Instance.MasterProject.Save();
		}

		protected int NextEntryPositionUnderWidth
		{
			get
			{
				// Chains from the length position rather than from the editor's own Top; both give
				// the same value, because the width row is placed at that position.
				return rowSpacing + this.widthDetails.Height + NextEntryPositionUnderLength;
			}
		}
	}
}
