/*
 * Edits a monthly recurrence that reads as "Every [day] of every [n] month(s)": one option item
 * hosts two numeric editors and two labels. AfterTimingPattern copies the pattern's day and period
 * into the editors once a timing pattern is present. Each editor records its value on entering
 * edit mode. On leaving, invalid input restores that value, a real change is written to the
 * pattern, and the master project is saved. A changed day also resets the task start and stop
 * dates of other transactions whose duty-cost relationships include the current transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Drawing;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using System.ComponentModel;
using Brivero.DCF;

namespace MireNix.Controls {
#region Monthly RecurrencePanel DisplayControl
// *********************************** Monthly RecurrencePanel DisplayControl
public class ViewMonthlyPattern : ViewTimingBase {
    /// <summary>
    /// Day of the month, limited to 1 to 31 when editing ends.
    /// </summary>
    internal Infragistics.Win.UltraWinEditors.UltraNumericEditor dayDetails;
    /// <summary>
    /// Number of months between occurrences; any positive value is accepted.
    /// </summary>
    internal Infragistics.Win.UltraWinEditors.UltraNumericEditor monthDetails;
    internal System.Windows.Forms.Label dayDisplay;
    internal System.Windows.Forms.Label monthDisplay;

    /// <summary>
    /// Captured when each editor enters edit mode; they serve as the restore target for refused
    /// input and as the baseline for change detection, and are cleared after each exit.
    /// </summary>
    private object dayOrigCellVal = null;
    private object monthOrigCellVal = null;
    #region Generated Windows Control Interface
    public ViewMonthlyPattern() {
        InitaliseMonthlyPattern();
    }
    private void InitaliseMonthlyPattern() {
        this.optionSelection = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
        this.dayDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
        this.monthDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
        this.dayDisplay = new System.Windows.Forms.Label();
        this.monthDisplay = new System.Windows.Forms.Label();
        this.optionSelection.BeginInit();
        this.optionSelection.SuspendLayout();

        // The single option item; the editors and labels are child controls of the option set,
        // laid out along this item's row.
        Infragistics.Win.ValueListItem valueListItemDay = new Infragistics.Win.ValueListItem();
        valueListItemDay.DisplayText = "Every";
        valueListItemDay.DataValue = "1";
        this.optionSelection.Items.Add(valueListItemDay);

        this.optionSelection.Dock = System.Windows.Forms.DockStyle.Fill;
        this.optionSelection.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
        this.optionSelection.ItemSpacingVertical = 10;
        this.optionSelection.ItemOrigin = new System.Drawing.Point(8, 0);

        // Positions below are relative to the option set, which fills this panel; from left, the
        // day editor is at 65, "of every" at 110, the month editor at 175 and "month(s)" at 220.
        this.optionSelection.Controls.AddRange(new System.Windows.Forms.Control[] { this.dayDetails, this.dayDisplay, this.monthDetails,
        this.monthDisplay });

        // dayDetails
        this.dayDetails.Location = new System.Drawing.Point(65, 2);
        this.dayDetails.Size = new System.Drawing.Size(40, 24);
        // The mask allows up to three digits; the exit handler then narrows the day to 1 to 31.
        this.dayDetails.MaskInput = "nnn";
        // Nullable lets the editor be emptied; an emptied value then fails the parse on exit and
        // gets its old value back.
        this.dayDetails.Nullable = true;
        this.dayDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.dayDetails_BeforeEnterEditMode);
        this.dayDetails.AfterExitEditMode += new System.EventHandler(this.dayDetails_AfterExitEditMode);
        this.dayDetails.Click += new System.EventHandler(this.dayDetails_Click);

        // dayDisplay
        this.dayDisplay.Location = new System.Drawing.Point(110, 2);
        this.dayDisplay.Size = new System.Drawing.Size(60, 24);
        this.dayDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.dayDisplay.Text = "of every";

        // monthDetails
        this.monthDetails.Location = new System.Drawing.Point(175, 2);
        this.monthDetails.Size = new System.Drawing.Size(40, 24);
        this.monthDetails.MaskInput = "nnn";
        this.monthDetails.Nullable = true;
        this.monthDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.monthDetails_BeforeEnterEditMode);
        this.monthDetails.AfterExitEditMode += new System.EventHandler(this.monthDetails_AfterExitEditMode);
        this.monthDetails.Click += new System.EventHandler(this.monthDetails_Click);

        // monthDisplay
        this.monthDisplay.Location = new System.Drawing.Point(220, 2);
        this.monthDisplay.Size = new System.Drawing.Size(60, 24);
        this.monthDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.monthDisplay.Text = "month(s)";

        this.Controls.AddRange(new System.Windows.Forms.Control[] { this.optionSelection});

        this.Name = "weeklyRecurrencePanel";
        this.Text = "Weekly Recurrence Panel";
        this.optionSelection.EndInit();
        this.optionSelection.ResumeLayout(false);

        RegisterEvents();
    }
    #endregion
    // *************************
    // Days Precendence events
    private void dayDetails_Click(object sender, System.EventArgs e) {
        // Selecting on click lets a typed number replace the old one instead of being inserted
        // into it.
        dayDetails.SelectAll();
    }
    private void monthDetails_Click(object sender, System.EventArgs e) {
        monthDetails.SelectAll();
    }
    public override void AfterTimingPattern() {
        // Nothing is shown until a timing pattern has been set.
        if (this.timingPattern == null)
            return;

        loading = true;
        // The pattern is cast to both RecurrenceEvery and RecurrenceEveryMonth, so it must be of a
        // type that is both; any other type throws here.
        this.monthDetails.Value = ((RecurrenceEvery)this.timingPattern.pattern).everyPeriod;
        this.dayDetails.Value = ((RecurrenceEveryMonth)this.timingPattern.pattern).everyDay;
        // Checks the only option item, at index 0.
        this.optionSelection.CheckedIndex = 0;
        base.AfterTimingPattern();
        loading = false;

    }
    /// <summary>
    /// Only the day editor is switched; the month editor stays enabled.
    /// </summary>
    public void DisplayOccurenceInput(bool display) {
        if (display) {
            dayDetails.Enabled = true;
        }
        else {
            dayDetails.Enabled = false;
        }
    }
    // ******************************************
    // Assumption Event handlers
    // ****************************************

    // day Details procesing ***********
    private void dayDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e) {
        // Captured before editing so the exit handler can restore it or compare against it.
        dayOrigCellVal = this.dayDetails.Value;
        dayDetails.SelectAll();
    }

    private void dayDetails_AfterExitEditMode(object sender, System.EventArgs e) {

        bool changed = false;
        // newVal is the boxed editor value; a null or empty value makes the parse below throw, and
        // the catch then restores the old value.
        object newVal = this.dayDetails.Value;
        try {
            int tmpVal = int.Parse(newVal.ToString());
            // Days outside 1 to 31 are refused and restore the previous value; nothing is saved.
            if (tmpVal <= 0 || tmpVal > 31) {
                this.dayDetails.Value = this.dayOrigCellVal;
                return;
            }
        }
        catch (Exception exce) {
            this.dayDetails.Value = this.dayOrigCellVal;
            return;
        }
        // Check number changed 
        if (newVal != this.dayOrigCellVal && this.dayOrigCellVal != null && newVal != null && !(this.dayOrigCellVal.Equals(newVal))) {
            changed = true;
        }

        if (changed && this.timingPattern != null) {
            // The write goes through the RecurrenceEveryMonth cast, so the pattern must be of that
            // type for the update to succeed.
            if (timingPattern.pattern is RecurrenceEvery) {
                ((RecurrenceEveryMonth)this.timingPattern.pattern).EveryDay = Convert.ToInt32(this.dayDetails.Value);
                // Update the start and stop of the duty calculations related to the current transaction
                if (BriveroState.Shell.Cursor != Cursors.WaitCursor)
                    BriveroState.Shell.Cursor = Cursors.WaitCursor;
                // Each other transaction whose duty-cost relationships include the current one
                // gets taskStart and taskStop reset to the earliest and latest PaymentDate of its
                // periods; one without periods keeps its dates.
                foreach (object obj in BriveroState.Instance.CurrentProject.Transactions) {
                    // Only Transaction objects other than the current one are touched, and only
                    // when their Cost is a CostDutyCalculation. Any() keeps Min and Max from
                    // running on an empty period list, which would throw.
                    if (obj != BriveroState.Instance.CurrentTransaction && obj is Transaction)
                        if (((Transaction)obj).Cost is CostDutyCalculation && ((CostDutyCalculation)((Transaction)obj).Cost).Relationships.Contains(BriveroState.Instance.CurrentTransaction) && ((Transaction)obj).TransactionPeriods.Cast<TransactionPeriod>().Any()) {
                            ((Transaction)obj).taskStart = ((Transaction)obj).TransactionPeriods.Cast<TransactionPeriod>().Min(c => c.PaymentDate);
                            ((Transaction)obj).taskStop = ((Transaction)obj).TransactionPeriods.Cast<TransactionPeriod>().Max(c => c.PaymentDate);
                        }
                }
                // Reset to the default cursor every time, even if the wait cursor was already
                // showing before this handler ran.
                BriveroState.Shell.Cursor = Cursors.Default;
            }
        }
        // Clearing the baseline means a later exit without a new enter never counts as a change.
        this.dayOrigCellVal = null;
        // Saving happens on every exit that passes validation, whether or not the value changed.
        BriveroState.Instance.MasterProject.Save();
    }
    // *******************************
    // Months processing
    // *******************************
    private void monthDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e) {
        monthOrigCellVal = this.monthDetails.Value;
        monthDetails.SelectAll();
    }

    private void monthDetails_AfterExitEditMode(object sender, System.EventArgs e) {
        bool changed = false;
        // Same flow as the day handler but with only a lower bound: 0 or a negative number is
        // refused, and with the three-digit mask the largest accepted period is 999.
        object newVal = this.monthDetails.Value;
        try {
            int tmpVal = int.Parse(newVal.ToString());
            if (tmpVal <= 0) {
                this.monthDetails.Value = this.monthOrigCellVal;
                return;
            }
        }
        catch (Exception exce) {
            this.monthDetails.Value = this.monthOrigCellVal;
            return;
        }
        if (newVal != this.monthOrigCellVal && this.monthOrigCellVal != null && newVal != null && !(this.monthOrigCellVal.Equals(newVal))) {
            changed = true;
        }
        if (changed && this.timingPattern != null) {
            // Here the type check is RecurrenceEveryMonth and the write goes through a
            // RecurrenceEvery cast, the reverse of the day handler's pair.
            if (this.timingPattern.pattern is RecurrenceEveryMonth) {
                ((RecurrenceEvery)this.timingPattern.pattern).EveryPeriod = Convert.ToInt32(this.monthDetails.Value);
            }
        }
        this.monthOrigCellVal = null;
        BriveroState.Instance.MasterProject.Save();
    }
}
    // *********************************** End Monthly DisplayControl
#endregion
}
