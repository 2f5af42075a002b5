/*
 * Edits a yearly recurrence on one option row, which holds a combo of month names, a numeric
 * day-of-month editor and a numeric period editor. AfterTimingPattern fills the combo from
 * MonthEnum and copies the pattern's day, period and month into the controls. Picking a month
 * writes it to the pattern and saves at once. The two numeric editors capture their value on
 * entering edit mode, restore it when input is refused, write real changes to the pattern and save
 * on each accepted exit.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Drawing;
using System.Windows.Forms;
using MireNix.Helper;
using MireNix.Base;
using MireNix.Model;
using Brivero.DCF;

namespace MireNix.Controls {
    #region Yearly RecurrencePanel DisplayControl
    // *********************************** Yearly RecurrencePanel DisplayControl
    public class ViewYearPattern : ViewTimingBase {
        /// <summary>
        /// Holds the month; each item's data value is its 1-based position among MonthEnum's names.
        /// </summary>
        internal Infragistics.Win.UltraWinEditors.UltraComboEditor yearDetails;
        /// <summary>
        /// Holds the day of the month, which is written to the pattern's Day.
        /// </summary>
        internal Infragistics.Win.UltraWinEditors.UltraNumericEditor monthDetails;
        /// <summary>
        /// Holds the pattern's everyPeriod value.
        /// </summary>
        internal Infragistics.Win.UltraWinEditors.UltraNumericEditor everyDetails;
        /// <summary>
        /// Captured on entering edit mode; they serve as restore targets and change-detection
        /// references, and are cleared after each exit.
        /// </summary>
        private object monthOrigCellVal = null;
        private object everyOrigCellVal = null;
        #region Generated Windows Control Interface
        public ViewYearPattern()
        {
            InitaliseYearPattern();
        }
        private void InitaliseYearPattern() {
            this.optionSelection = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.yearDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.monthDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.everyDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.optionSelection.BeginInit();
            this.optionSelection.SuspendLayout();

            Infragistics.Win.ValueListItem valueListItemDay = new Infragistics.Win.ValueListItem();
            valueListItemDay.DisplayText = "Every";
            valueListItemDay.DataValue = "1";
            this.optionSelection.Items.Add(valueListItemDay);
            this.optionSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionSelection.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.optionSelection.ItemSpacingVertical = 10;
            this.optionSelection.ItemOrigin = new System.Drawing.Point(8, 0);
            // No labels are added, so only the three editors sit beside the option text.
            this.optionSelection.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                  this.yearDetails,
                                                                                  this.monthDetails,
                                                                                  this.everyDetails
                                                                                });
            // 
            // yearDetails
            // 
            this.yearDetails.DropDownListWidth = -1;
            // DropDown style also allows typing, but only a committed list selection reaches the
            // handler that writes the month.
            this.yearDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.yearDetails.Location = new System.Drawing.Point(65, 2);
            this.yearDetails.Name = "yearDetails";
            this.yearDetails.Size = new System.Drawing.Size(165, 24);
            this.yearDetails.SelectionChangeCommitted += new System.EventHandler(this.yearDetails_SelectionChangeCommitted);
            // 
            // monthDetails
            // 
            this.monthDetails.Location = new System.Drawing.Point(235, 2);
            this.monthDetails.Size = new System.Drawing.Size(40, 24);
            this.monthDetails.MaskInput = "nnn";
            this.monthDetails.Nullable = true;
            this.monthDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.monthDetails_BeforeEnterEditMode);
            this.monthDetails.AfterExitEditMode += new System.EventHandler(this.monthDetails_AfterExitEditMode);
            this.monthDetails.Click += new System.EventHandler(this.monthDetails_Click);
            // 
            // everyDetails
            // 
            this.everyDetails.Location = new System.Drawing.Point(280, 2);
            this.everyDetails.Size = new System.Drawing.Size(40, 24);
            this.everyDetails.MaskInput = "nnn";
            this.everyDetails.Nullable = true;
            this.everyDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.everyDetails_BeforeEnterEditMode);
            this.everyDetails.AfterExitEditMode += new System.EventHandler(this.everyDetails_AfterExitEditMode);
            this.everyDetails.Click += new System.EventHandler(this.everyDetails_Click);
            // 
            // yearlyRecurrencePanel
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {this.optionSelection});
            this.Name = "yearlyRecurrencePanel";
            this.Text = "Yearly Recurrence Panel";
            this.optionSelection.EndInit();
            this.optionSelection.ResumeLayout(false);

            this.RegisterEvents();
        }
        #endregion
        // ***********************
        // Every Event handlers

        private void everyDetails_Click(object sender, System.EventArgs e) {
            everyDetails.SelectAll();
        }
        private void monthDetails_Click(object sender, System.EventArgs e) {
            monthDetails.SelectAll();
        }

        public override void AfterTimingPattern() {
            try {
                // Returns before loading is raised, so a missing pattern leaves the controls
                // untouched.
                if (timingPattern == null) {
                    return;
                }
                loading = true;
                // Example: the first name from Enum.GetNames gets data value 1, the second gets 2,
                // and so on. Each call appends another full set of items, because the list is
                // never cleared.
                int x1 = 1;
                foreach (string s1 in Enum.GetNames(typeof(MonthEnum)))
                    yearDetails.Items.Add(x1++, s1);

                this.monthDetails.Value = ((RecurrenceEveryYear)this.timingPattern.pattern).day;
                this.everyDetails.Value = ((RecurrenceEveryYear)this.timingPattern.pattern).everyPeriod;
                // Setting Value to the month as an int selects the item with that data value,
                // which matches only when MonthEnum's numbers equal their 1-based positions.
                this.yearDetails.Value = Convert.ToInt32(((RecurrenceEveryYear)this.timingPattern.pattern).month);
                this.optionSelection.CheckedIndex = 0;
                base.AfterTimingPattern();
                loading = false;
            }
            catch (Exception e) {
                // log the exception
                Logger.Error("ViewYearPattern", e);
                // Errors are logged and shown to the user instead of being thrown to the caller.
                BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
        }

        /// <summary>
        /// Month change selection request
        /// </summary>
        /// <param name="sender"></param>     
        /// <param name="e"></param>
        private void yearDetails_SelectionChangeCommitted(object sender, System.EventArgs e) {
            // Example: choosing the third item gives 3, which is cast back to the MonthEnum value
            // 3.
            int newYear = Convert.ToInt32(this.yearDetails.SelectedItem.DataValue);
            ((RecurrenceEveryYear)this.timingPattern.pattern).Month = (MonthEnum)newYear;
            // Saved immediately, without the change check that the numeric editors use.
            BriveroState.Instance.MasterProject.Save();
        }
        // ********************************
        // Month Processing handlers
        // *************************************
        private void monthDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e) {
            // Captured so the exit handler can restore it or compare against it.
            monthOrigCellVal = monthDetails.Value;
            monthDetails.SelectAll();
        }

        /// <summary>
        /// Checks the day of the month, held in monthDetails; values outside 1 to 31 or non-numeric
        /// input restore the value captured on entry.
        /// </summary>
        private void monthDetails_AfterExitEditMode(object sender, System.EventArgs e) {
            try {
                // Convert.ToInt32 turns a null value into 0, so a cleared editor fails the range
                // check and is restored; a value that cannot be converted throws and is restored
                // by the catch.
                int val = Convert.ToInt32(monthDetails.Value);
                if (val <= 0 || val > 31) {
                    monthDetails.Value = monthOrigCellVal;
                    return;
                }
            }
            catch (Exception exce) {
                monthDetails.Value = monthOrigCellVal;
                return;
            }

            bool changed = false;
            object newVal = this.monthDetails.Value;
            // The values are boxed, so != compares references and Equals decides. For example, 5
            // to 12 is a change and 12 to 12 is not, and an editor that was empty on entry never
            // counts as changed.
            if (newVal != this.monthOrigCellVal && this.monthOrigCellVal != null && newVal != null && !(this.monthOrigCellVal.Equals(newVal))) {
                changed = true;
            }
            if (changed && this.timingPattern != null) {
                if (this.timingPattern.pattern is RecurrenceEveryYear) {
                    ((RecurrenceEveryYear)this.timingPattern.pattern).Day = Convert.ToInt32(this.monthDetails.Value);
                }
            }
            // Cleared so a later exit without a new enter cannot count as a change.
            this.monthOrigCellVal = null;
            // Update the database object		
            BriveroState.Instance.MasterProject.Save();

        }
        // ***************************
        // Every Processing handlers
        // ***********************
        private void everyDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e) {
            this.everyOrigCellVal = this.everyDetails.Value;
            everyDetails.SelectAll();
        }

        private void everyDetails_AfterExitEditMode(object sender, System.EventArgs e) {
            try {
                // Only a lower bound applies: 0, a negative number or a cleared editor restores
                // the old value, and with the three-digit mask 999 is the largest accepted period.
                int val = Convert.ToInt32(everyDetails.Value);
                if (val <= 0) {
                    everyDetails.Value = everyOrigCellVal;
                    return;
                }
            }
            catch (Exception exce) {
                everyDetails.Value = everyOrigCellVal;
                return;
            }

            bool changed = false;
            object newVal = this.everyDetails.Value;
            if (newVal != this.everyOrigCellVal && this.everyOrigCellVal != null && newVal != null && !(this.everyOrigCellVal.Equals(newVal))) {
                changed = true;
            }
            if (changed && this.timingPattern != null) {
                // The type check is on RecurrenceEveryYear while the write goes through the
                // RecurrenceEvery cast, so the pattern must be both.
                if (this.timingPattern.pattern is RecurrenceEveryYear) {
                    ((RecurrenceEvery)this.timingPattern.pattern).EveryPeriod = Convert.ToInt32(this.everyDetails.Value);
                }
            }
            this.everyOrigCellVal = null;
            // Saves on every accepted exit, whether or not the value changed.
            BriveroState.Instance.MasterProject.Save();
        }
    }
    // *********************************** End Yearly DisplayControl
    #endregion
}
