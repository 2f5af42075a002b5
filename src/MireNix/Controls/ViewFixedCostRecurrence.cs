/*
 * Lets the user choose how a fixed cost recurs: spread evenly, or charged at a rate per unit, with
 * numeric editors for the units to apply and the units already used. AfterRecurrenceItem copies
 * the RecurrenceStyleFixed's cost recurrence into the controls. OnValueChanged goes the other way:
 * it replaces that cost recurrence with a new object of the chosen kind and carries over any
 * existing range. The unit editors write their values back into a CostRecurrenceRatePerUnit and
 * then save the master project. UpdateApplyUnitsDisplay prices one unit from the transaction,
 * rewrites the label and the first option's text, and adds or removes a fourth option depending on
 * whether the transaction is a stock item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Infragistics.Win;
using MireNix.Helper;
using MireNix.Base;
using MireNix.Model;
using MireNix.Views;
using System.Windows.Forms;

namespace MireNix.Controls
{
    public class ViewFixedCostRecurrence : ViewRecurrence
    {
        public ViewFixedCostRecurrence()
        {
            InitaliseFixedCostRecurrence();
        }

        /// <summary>
        /// Builds the option set and the unit entry controls of the fixed cost recurrence panel.
        /// </summary>
        public void InitaliseFixedCostRecurrence()
        {
            // The editors and labels below are added as children of the option set, so their
            // locations are in the option set's coordinates and they sit beside its items.
            this.optionSelection = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.applyUnitsDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.totalUnitsDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.applyUnitsInformation = new System.Windows.Forms.Label();
            this.totalUnitsInformation = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.optionSelection)).BeginInit();
            this.SuspendLayout();
            //
            // Spread Option
            this.optionSelection.Items.Add(new ValueListItem("1", "Spread"));
            // Option values are the codes that OnValueChanged switches on: "1" is spread evenly
            // and "3" is rate per unit. "4" only gets an item when UpdateApplyUnitsDisplay inserts
            // one for a stock item. Item index 0 has its text rewritten by
            // UpdateApplyUnitsDisplay.
            this.optionSelection.Items.Add(new ValueListItem("3", "Use"));
            this.optionSelection.Dock = DockStyle.Fill;
            this.optionSelection.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.optionSelection.ItemSpacingVertical = 5;
            this.optionSelection.ItemOrigin = new System.Drawing.Point(5, 0);
            this.optionSelection.TabIndex = 0;
            //
            // Unit Selection Details, Apply these number of units
            this.applyUnitsDetails.Location = new System.Drawing.Point(45,38);
            // Only the width is fixed at 50; the editor keeps its default height, which the rows
            // below use for spacing.
            this.applyUnitsDetails.Size = new System.Drawing.Size(50, applyUnitsDetails.Height);
            // Five digit placeholders, so at most five digits can be typed.
            this.applyUnitsDetails.MaskInput = "nnnnn";
            // Only the apply editor can be cleared to null; the total units editor is not made
            // nullable.
            this.applyUnitsDetails.Nullable = true;
            // The handler records the value before editing, so that AfterExitEditMode can tell
            // whether it changed or restore it.
            this.applyUnitsDetails.BeforeEnterEditMode += new CancelEventHandler(applyUnitsDetails_BeforeEnterEditMode);
            this.applyUnitsDetails.AfterExitEditMode += new System.EventHandler(this.applyUnitsDetails_AfterExitEditMode);
            this.applyUnitsDetails.Click += new EventHandler(applyUnitsDetails_Click);
            // The editor sits on the second option row, at x 45, to the right of that option's
            // text.
            this.optionSelection.Controls.Add(this.applyUnitsDetails);
            // Unit Selection readonly display label
            this.applyUnitsInformation.Location = new System.Drawing.Point(applyUnitsDetails.Left + applyUnitsDetails.Width + 5, applyUnitsDetails.Location.Y);
            // The label starts 5 pixels right of the editor, at x = 45 + 50 + 5 = 100, on the same
            // row. It is 350 wide and as tall as the editor.
            this.applyUnitsInformation.Size = new System.Drawing.Size(350, applyUnitsDetails.Height);
            this.applyUnitsInformation.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.applyUnitsInformation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.optionSelection.Controls.Add(this.applyUnitsInformation);
            //
            // Total Units consumed by Expense
            this.totalUnitsDetails.Location = new System.Drawing.Point(applyUnitsDetails.Location.X, applyUnitsDetails.Top + applyUnitsDetails.Height + 5);
            // The total units editor is placed one editor height plus 5 pixels below the apply
            // editor, in the same column.
            this.totalUnitsDetails.Size = new System.Drawing.Size(50, totalUnitsDetails.Height + 5);
            this.totalUnitsDetails.MaskInput = "nnnnn";
            this.totalUnitsDetails.BeforeEnterEditMode += new CancelEventHandler(totalUnitsDetails_BeforeEnterEditMode);
            this.totalUnitsDetails.AfterExitEditMode += new System.EventHandler(this.totalUnitsDetails_AfterExitEditMode);
            this.totalUnitsDetails.Click += new EventHandler(totalUnitsDetails_Click);
            this.optionSelection.Controls.Add(this.totalUnitsDetails);
            // Unit Selection readonly display label
            this.totalUnitsInformation.Location = new System.Drawing.Point(applyUnitsDetails.Location.X + applyUnitsDetails.Width + 5, applyUnitsDetails.Location.Y + applyUnitsDetails.Height + 5);
            // The label lines up with the apply label's x and with the second row's y.
            this.totalUnitsInformation.Size = new System.Drawing.Size(350, totalUnitsDetails.Height);
            this.applyUnitsInformation.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.totalUnitsInformation.Text = "units have been used.";
            this.totalUnitsInformation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.optionSelection.Controls.Add(this.totalUnitsInformation);
            //
            // Add the items into the dialog box
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.optionSelection });
            //
            this.Name = "fixedCostRecurrencePanel";
            // The name set above is also given to ViewTimingRecurrence; OnValueChanged finds the
            // timing panel by that name and casts the first match to ViewTimingRecurrence.
            this.Text = "Fixed cost recurrence entry panel";
            ((System.ComponentModel.ISupportInitialize)(this.optionSelection)).EndInit();
            this.ResumeLayout(false);
            //
            // Register Events
            RegisterEvents();
            //
        }
        /// <summary>
        /// Clicking selects the whole value, so typing replaces it rather than appending to it.
        /// </summary>
        void applyUnitsDetails_Click(object sender, EventArgs e)
        {
            this.applyUnitsDetails.SelectAll();
        }
        void totalUnitsDetails_Click(object sender, EventArgs e)
        {
            this.totalUnitsDetails.SelectAll();
        }
        /// <summary>
        /// Once a item is selected, this method will be run first.
        /// </summary>
        public override void AfterRecurrenceItem()
        {
            // Maps the model to an option. Apply-on-occurrence gives "2". Rate per unit gives "3"
            // and fills both editors. Spread evenly gives "4" when IsSpreadApplyUnit is 1,
            // otherwise "1". Only the rate-per-unit case enables the unit editors. Exceptions are
            // logged and shown rather than thrown.
            try
            {
                // find recurrence base data object
                if (this.recurrenceItem == null || !(this.recurrenceItem is RecurrenceStyleFixed)) 
                    return;
                //---------
                this.loading = true;
                // The guard above guarantees this cast succeeds.
                RecurrenceStyleFixed recurrenceItemData = (RecurrenceStyleFixed)this.recurrenceItem;
                //
                this.UpdateApplyUnitsDisplay(0);
                if (recurrenceItemData.costRecurrence is CostRecurrenceApplyCostOnRecurrence)
                {
                    this.DisplayOccurenceInput(false);
                    // An apply-on-occurrence recurrence is option "2", which has no item in this
                    // set, so no option is checked.
                    this.optionSelection.Value = "2";
                }
                else if (recurrenceItemData.costRecurrence is CostRecurrenceRatePerUnit)
                {
                    this.DisplayOccurenceInput(true);
                    CostRecurrenceRatePerUnit costRecurrence = (CostRecurrenceRatePerUnit)recurrenceItemData.costRecurrence;
                    this.applyUnitsDetails.Value = costRecurrence.applyUnit;
                    this.totalUnitsDetails.Value = costRecurrence.totalUnits;
                    // Recomputes the label with the stored unit count, so the total shown is the
                    // unit price times applyUnit.
                    this.UpdateApplyUnitsDisplay(costRecurrence.applyUnit);
                    this.optionSelection.Value = "3";
                }
                else if (recurrenceItemData.costRecurrence is CostRecurrenceSpreadEvenly)
                {
                    // IsSpreadApplyUnit is the flag that OnValueChanged sets to 1 for option "4",
                    // so it tells the two spread-evenly options apart.
                    int SpreadApplyUnit = ((CostRecurrenceSpreadEvenly)recurrenceItemData.costRecurrence).IsSpreadApplyUnit;
                    this.DisplayOccurenceInput(false);
                    this.optionSelection.Value = (SpreadApplyUnit == 1) ? "4" : "1";
                }
                //
                base.AfterRecurrenceItem();
                // Cleared only after the base has handled the item, so the whole refresh runs with
                // loading set.
                this.loading = false;
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewFixedCostRecurrence", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        /// <summary>
        /// Builds a fresh cost recurrence of the chosen kind and assigns it, so the previous
        /// object's settings are dropped except its range. The range is captured before the swap
        /// and put back afterwards if the new object is also a CostRecurrenceRange.
        /// </summary>
        public override void OnValueChanged(object optionDataValue)
        {
            try
            {
                if (this.recurrenceItem == null) return;
                //
                // if range exists then copy it
                //
                RecurrenceRangeBase recurrenceRange = null;
                // find recurrence base data object
                RecurrenceStyleFixed recurrenceItemData = (RecurrenceStyleFixed)this.recurrenceItem;
                //
                if (recurrenceItemData.costRecurrence is CostRecurrenceRange)
                {
                    //
                    recurrenceRange = ((CostRecurrenceRange)recurrenceItemData.costRecurrence).recurrenceRange;
                }
                //
                if (optionDataValue.ToString() == "2")
                {
                    // Option "2" has no item in this set, but a caller can still pass it; it gives
                    // a cost applied on each occurrence.
                    this.DisplayOccurenceInput(false);
                    // this will be a Cost On Recurrence
                    CostRecurrenceApplyCostOnRecurrence costRecurrence = new CostRecurrenceApplyCostOnRecurrence();
                    recurrenceItemData.CostRecurrence = costRecurrence;

                }
                else if (optionDataValue.ToString() == "3")
                {
                    this.DisplayOccurenceInput(true);
                    // this will be a rate per unit cost
                    CostRecurrenceRatePerUnit costRecurrence = new CostRecurrenceRatePerUnit() { applyUnit = Convert.ToInt16(applyUnitsDetails.Value), totalUnits = Convert.ToInt16(totalUnitsDetails.Value) };
                    // Convert.ToInt16 turns a null editor value into 0, so empty editors give zero
                    // units.
                    recurrenceItemData.CostRecurrence = costRecurrence;
                    // The timing panel is looked up in the active project window, in the second
                    // transaction entry view when cash flow is selected and in the first one
                    // otherwise.
                    ViewProject p = (ViewProject)BriveroState.Shell.ActiveMdiChild;
                    ViewTimingRecurrence vtm;
                    //
                    if (p.IsCashFlowSelected())
                        vtm = ((ViewTimingRecurrence)p.viewTransactionEntry2.Controls.Find("fixedCostRecurrencePanel", true)[0]);
                    else
                        vtm = ((ViewTimingRecurrence)p.viewTransactionEntry1.Controls.Find("fixedCostRecurrencePanel", true)[0]);

                    // If the timing view shows a different option, it is switched to "3"
                    // (monthly). When it is already on "3", or has no value, the else branch
                    // rebuilds its monthly pattern directly.
                    if (vtm.optionSelection.Value != null && vtm.optionSelection.Value.ToString() != "3")
                    {
                        vtm.optionSelection.Value = "3";
                    }
                    else
                    {
                        // Unlike ViewTimingRecurrence.OnValueChanged, this always assigns a new
                        // monthly pattern, even when the current one is already monthly, then puts
                        // a fresh monthly pattern view in the timing panel.
                        CostRecurrenceBase costRecurrence1 = ((RecurrenceStyleFixed)vtm.recurrenceItem).costRecurrence;
                        costRecurrence1.Timing = new RecurrencePatternMonthly();
                        ViewMonthlyPattern monthlyTiming = new ViewMonthlyPattern();
                        monthlyTiming.TimingPattern = costRecurrence1.recurrencePattern;
                        vtm.timingPatterns.Controls.Clear();
                        vtm.timingPatterns.Controls.Add(monthlyTiming);
                    }
                }
                else if (optionDataValue.ToString() == "4")
                {
                    // Option "4" is spread evenly with IsSpreadApplyUnit set to 1, which
                    // AfterRecurrenceItem reads back to reselect "4".
                    this.DisplayOccurenceInput(false);
                    // this will be a weekly or monthly cost
                    CostRecurrenceSpreadEvenly costRecurrence = new CostRecurrenceSpreadEvenly();
                    costRecurrence.IsSpreadApplyUnit = 1;
                    recurrenceItemData.CostRecurrence = costRecurrence;
                }
                else
                {
                    // Any other value, including "1", gives a plain spread-evenly recurrence.
                    this.DisplayOccurenceInput(false);
                    // this will be a weekly or monthly cost
                    CostRecurrenceSpreadEvenly costRecurrence = new CostRecurrenceSpreadEvenly();
                    recurrenceItemData.CostRecurrence = costRecurrence;
                }
                //
                // if costRecurrence is not being set with a range this means we are readding the real range
                if (recurrenceRange != null && recurrenceItemData.costRecurrence is CostRecurrenceRange)
                {
                    ((CostRecurrenceRange)recurrenceItemData.costRecurrence).Range = recurrenceRange;
                }
                //
                base.OnValueChanged(optionDataValue);
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewFixedCostRecurrence", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        /// <summary>
        /// The unit editors are enabled only for the rate-per-unit option and disabled for every
        /// other option.
        /// </summary>
        public void DisplayOccurenceInput(bool display)
        {
            this.applyUnitsDetails.Enabled = display;
            this.totalUnitsDetails.Enabled = display;
        }

        /// <summary>
        /// The stored value is the baseline for change detection and the fallback if the new entry
        /// cannot be converted.
        /// </summary>
        private void applyUnitsDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.applyUnitOrigCellVal = this.applyUnitsDetails.Value;
            this.applyUnitsDetails.SelectAll();  // prepairs user to type in new value.
        }
        private void applyUnitsDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            try
            {
                //
                try
                {
                    // Conversion is only a probe. On failure the old value is restored, focus
                    // returns to the editor and nothing is saved. A null value converts to 0 and
                    // passes.
                    Convert.ToInt32(this.applyUnitsDetails.Value);
                }
                catch (System.Exception)
                {
                    this.applyUnitsDetails.Value = this.applyUnitOrigCellVal;
                    this.applyUnitsDetails.Focus();
                    return;
                }
                //

                bool validData = false;
                // A change counts when the old value was null and the new one is non-empty, or
                // when both are non-null and not equal. For example, 5 to 5 writes nothing and
                // null to 3 writes 3. The project is saved after every edit, changed or not.
                object val = this.applyUnitsDetails.Value;
                //
                if (this.applyUnitOrigCellVal == null && val != null && string.IsNullOrEmpty(val.ToString())==false) validData = true;
                //
                if (val != this.applyUnitOrigCellVal && this.applyUnitOrigCellVal != null && val != null && !this.applyUnitOrigCellVal.Equals(val)) validData = true;
                //
                if (validData)
                {
                    // This cast assumes the rate-per-unit option; any other cost recurrence throws
                    // and is caught below.
                    CostRecurrenceRatePerUnit costRecurrence = (CostRecurrenceRatePerUnit)((RecurrenceStyleFixed)(this.recurrenceItem)).costRecurrence;
                    costRecurrence.ApplyUnit = Convert.ToInt32(this.applyUnitsDetails.Value);
                    //
                    this.UpdateApplyUnitsDisplay(costRecurrence.applyUnit);
                }
                //
                this.applyUnitOrigCellVal = null;
                //
                // instigate the project save
                BriveroState.Instance.MasterProject.Save();
                //
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewFixedCostRecurrence", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Keeps the total units value from before editing, for the comparison when editing ends.
        /// </summary>
        private void totalUnitsDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.totalUnitsOrigCellVal = this.totalUnitsDetails.Value;
            this.totalUnitsDetails.SelectAll();  // prepairs user to type in new value.
        }
        private void totalUnitsDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            try
            {
                bool validData = false;
                // Only a change from one non-null value to a different non-null value is written.
                // A first entry after null is not written.
                object val = this.totalUnitsDetails.Value;
                //
                if (val != this.totalUnitsOrigCellVal && this.totalUnitsOrigCellVal != null && val != null && !this.totalUnitsOrigCellVal.Equals(val)) validData = true;
                //
                if (validData)
                {
                    CostRecurrenceRatePerUnit costRecurrence = (CostRecurrenceRatePerUnit)((RecurrenceStyleFixed)(this.recurrenceItem)).costRecurrence;
                    costRecurrence.TotalUnits = Convert.ToInt32(this.totalUnitsDetails.Value);
                }
                //
                this.applyUnitOrigCellVal = null;
                //
                // instigate the project save
                BriveroState.Instance.MasterProject.Save();
                //
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewFixedCostRecurrence", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        /// <summary>
        /// Prices one unit as the transaction's cost total divided by its unit count, or 0 when
        /// there are no units. It then shows that price and price × unitsToApply, and makes the
        /// options match the transaction's stock status.
        /// </summary>
        private void UpdateApplyUnitsDisplay(int unitsToApply)
        {
            try
            {
                // 
                this.optionSelection.BeginInit();
                this.SuspendLayout();
                // 
                if (this.transaction != null)
                {
                    //
                    // find the number of units that the transaction wants
                    decimal numberOfUnits = this.transaction.cost.TotalUnitNumber();
                    //
                    // Because this is a count of the units passed in.... capounded cost movement is basically comming from an End Of Month recurrence per Brivero opinion.
                    if (this.transaction.Cost is CostArea)
                    {
                        // Months are counted inclusively from start to stop. For example, start
                        // month 11 and stop month 2 of the next year give 1 + 12 + (2 − 11) = 4.
                        // TypePeriod 1 uses 4 units. Otherwise years are used, with a minimum of
                        // 1: 4 / 12 gives 1, and 30 months gives 2.5.
                        decimal monthsInTransaction = (decimal)(1 + ((this.transaction.taskStop.Year - this.transaction.taskStart.Year) * 12) + (this.transaction.taskStop.Month - this.transaction.taskStart.Month));
                        if (((CostArea)this.transaction.Cost).TypePeriod == 1) numberOfUnits = monthsInTransaction;
                        else numberOfUnits = (monthsInTransaction / 12) < 1 ? 1 : (monthsInTransaction / 12);
                    }
                    // if the number of units is not given then no calculation is required as we are imputing the cost per unit to this entry.
                    decimal amountPerUnit = (numberOfUnits == 0) ? 0 : this.transaction.cost.Total() / numberOfUnits;
                    // For example, a total of 1200 over 4 units is 300 per unit, and applying 2
                    // units shows 600.
                    decimal amountTotal = amountPerUnit * Convert.ToDecimal(unitsToApply);
                    //
                    this.applyUnitsInformation.Text = "units @ " + CommonSettings.strDOLLAR + amountPerUnit.ToString("0.00") + " each totaling " + CommonSettings.strDOLLAR + amountTotal.ToString("0.00") + ", until";
                    // Stock items show "Use … at Settlement Date" on the first item, and other
                    // transactions show "Spread … evenly". This text formats with the culture
                    // currency format, while the label uses CommonSettings.strDOLLAR.
                    this.optionSelection.Items[0].DisplayText = this.transaction.isStockItem ? "Use " + amountPerUnit.ToString("C") + " at Settlement Date" : "Spread " + amountPerUnit.ToString("C") + " evenly over time period.";
                    //
                    // is this a stock item?... if not then remove the use option to complete the distribution system.
                    if (this.transaction.IsStockItem==false && this.optionSelection.Items.Count == 3)
                    {
                        // Removes the inserted "4" item for a non-stock transaction. The editors
                        // and labels then move up one 20-pixel row so they stay beside the "Use"
                        // item. The set starts with two items, so this only runs after an earlier
                        // insert.
                        this.optionSelection.Items.RemoveAt(1);
                        this.totalUnitsDetails.Location = new System.Drawing.Point(this.totalUnitsDetails.Location.X, this.totalUnitsDetails.Location.Y - 20);
                        this.applyUnitsDetails.Location = new System.Drawing.Point(this.applyUnitsDetails.Location.X, this.applyUnitsDetails.Location.Y - 20);
                        this.applyUnitsInformation.Location = new System.Drawing.Point(this.applyUnitsInformation.Location.X, this.applyUnitsInformation.Location.Y - 20);
                        this.totalUnitsInformation.Location = new System.Drawing.Point(this.totalUnitsInformation.Location.X, this.totalUnitsInformation.Location.Y - 20);
                    }
                    else if (this.transaction.IsStockItem == true && this.optionSelection.Items.Count < 3)
                    {
                        // A stock item gets a second spread option, "4", at index 1. The editors
                        // and labels move down 20 pixels to follow the "Use" item, which is now
                        // third.
                        this.optionSelection.Items.Insert(1, new ValueListItem("4", "Spread " + amountPerUnit.ToString("C") + " evenly over time period."));
                        this.totalUnitsDetails.Location = new System.Drawing.Point(this.totalUnitsDetails.Location.X, this.totalUnitsDetails.Location.Y + 20);
                        this.applyUnitsDetails.Location = new System.Drawing.Point(this.applyUnitsDetails.Location.X, this.applyUnitsDetails.Location.Y + 20);
                        this.applyUnitsInformation.Location = new System.Drawing.Point(this.applyUnitsInformation.Location.X, this.applyUnitsInformation.Location.Y + 20);
                        this.totalUnitsInformation.Location = new System.Drawing.Point(this.totalUnitsInformation.Location.X, this.totalUnitsInformation.Location.Y + 20);
                    }
                    //
                    //
                    // An apply-on-occurrence recurrence has no item; defaulting it to "1" would replace it.
                    if (this.optionSelection.Value == null && !(this.recurrenceItem is RecurrenceStyleFixed && ((RecurrenceStyleFixed)this.recurrenceItem).costRecurrence is CostRecurrenceApplyCostOnRecurrence)) this.optionSelection.Value = "1";
                }
                else
                {
                    // With no transaction, both texts show zero amounts and the item count is left
                    // unchanged.
                    this.applyUnitsInformation.Text = "units @ " + CommonSettings.strDOLLAR + "0.00 each totaling " + CommonSettings.strDOLLAR + "0.00, until";
                    this.optionSelection.Items[0].DisplayText = "Spread " + CommonSettings.strDOLLAR + "0.00 evenly over time period.";
                }
                // 
                optionSelection.EndInit();
                // Repaints the option set and its child controls so the rewritten item text
                // appears.
                optionSelection.Invalidate(true);
                this.ResumeLayout(true);
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewFixedCostRecurrence", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        /// <summary>
        /// Reprices with the units currently in the editor; a null value converts to 0.
        /// </summary>
        public override void OnTransactionCalculateEvent()
        {
            //
            this.UpdateApplyUnitsDisplay(Convert.ToInt32(this.applyUnitsDetails.Value));
            base.OnTransactionCalculateEvent();
        }
        /// <summary>
        /// Shows the cost recurrence's own text, or "Not required..." when the item is not a
        /// RecurrenceStyleFixed.
        /// </summary>
        public override string ToString()
        {
            string str = "Not required...";
            if (this.recurrenceItem is RecurrenceStyleFixed)
                str = ((RecurrenceStyleFixed)this.recurrenceItem).costRecurrence.ToString();
            return str;
        }
        /// <summary>
        /// Values captured when editing starts and compared when it ends.
        /// </summary>
        private object applyUnitOrigCellVal;
        private object totalUnitsOrigCellVal;
        //
        //
        internal Infragistics.Win.UltraWinEditors.UltraNumericEditor applyUnitsDetails;
        internal Infragistics.Win.UltraWinEditors.UltraNumericEditor totalUnitsDetails;
        internal System.Windows.Forms.Label applyUnitsInformation;
        internal System.Windows.Forms.Label totalUnitsInformation;
    }
}
