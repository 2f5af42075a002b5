/*
 * Offers Daily, Weekly, Monthly and Yearly options, with a panel beside them that hosts a pattern
 * editor for the cost recurrence's timing. AfterRecurrenceItem reads the pattern from a
 * RecurrenceStyleFixed or RecurrenceStyleSCurve item, selects the matching option and calls
 * OnValueChanged. OnValueChanged makes sure the cost recurrence's pattern matches the chosen type
 * and replaces the panel's contents with a matching pattern view. ViewFixedCostRecurrence finds
 * this view by name and uses optionSelection, recurrenceItem and timingPatterns to force a monthly
 * timing.
 */
using System;
using System.Collections.Generic;

using Infragistics.Win;
using MireNix.Helper;
using MireNix.Base;
using MireNix.Model;
using System.Windows.Forms;


namespace MireNix.Controls
{
    public class ViewTimingRecurrence : ViewRecurrence
    {
        public ViewTimingRecurrence()
        {
            // The control is hidden while its children are built and shown again afterwards.
            this.Visible = false;
            InitaliseTimingRecurrence();
            this.Visible = true;
        }

        /// <summary>
        /// Builds the timing option set and the pattern panel of the recurrence timing group.
        /// </summary>
        public void InitaliseTimingRecurrence()
        {
            this.optionSelection = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.escalationGrouping = new Infragistics.Win.Misc.UltraGroupBox();
            this.timingPatterns = new System.Windows.Forms.Panel();

            //
            ((System.ComponentModel.ISupportInitialize)(this.escalationGrouping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionSelection)).BeginInit();
            this.SuspendLayout();
            //
            this.optionSelection.Items.Add(new ValueListItem("1", "Daily"));
            // Option values "1" to "4" are the codes that OnValueChanged maps to daily, weekly,
            // monthly and yearly patterns.
            this.optionSelection.Items.Add(new ValueListItem("2", "Weekly"));
            this.optionSelection.Items.Add(new ValueListItem("3", "Monthly"));
            this.optionSelection.Items.Add(new ValueListItem("4", "Yearly"));
            // Docked left at 100 pixels wide, so the pattern panel, docked to fill, takes the rest
            // of the group box.
            this.optionSelection.Dock = DockStyle.Left;
            this.optionSelection.Size = new System.Drawing.Size(100, 100);
            this.optionSelection.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.optionSelection.ItemSpacingVertical = 10;
            this.optionSelection.ItemOrigin = new System.Drawing.Point(8, 0);
            this.optionSelection.BackColor = System.Drawing.Color.WhiteSmoke;
            //
            this.escalationGrouping.Controls.AddRange(new System.Windows.Forms.Control[] { this.optionSelection, this.timingPatterns });
            this.escalationGrouping.Location = new System.Drawing.Point(0, 0);
            this.escalationGrouping.Size = new System.Drawing.Size(50, 150);
            this.escalationGrouping.Controls.Add(this.optionSelection);
            this.escalationGrouping.Dock = DockStyle.Fill;
            this.escalationGrouping.Text = "Recurrence Timing";
            //
            this.timingPatterns.Location = new System.Drawing.Point(100, 0);
            this.timingPatterns.Size = new System.Drawing.Size(300, 50);
            this.timingPatterns.Name = "timingPatterns";
            // Fill docking overrides the location and size set above.
            this.timingPatterns.Dock = DockStyle.Fill;
            //
            //
            // Add the items into the dialog box
            //
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.escalationGrouping });
            //
            ((System.ComponentModel.ISupportInitialize)(this.escalationGrouping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionSelection)).EndInit();
            //
            this.Name = "fixedCostRecurrencePanel";
            // The name set above matches the one ViewFixedCostRecurrence searches for with
            // Controls.Find.
            this.Text = "Fixed cost recurrence entry panel";
            this.ResumeLayout(false);
            //
            // Register Events
            RegisterEvents();
            //
        }
        public override void AfterRecurrenceItem()
        {
            if (this.recurrenceItem == null) return;
            //---------
            this.loading = true;
            // Stays null when the item is neither style, in which case the method returns with
            // loading cleared.
            RecurrencePatternBase recurrencePattern = null;
            //
            // find recurrence base data object
            if (this.recurrenceItem is RecurrenceStyleFixed)
                recurrencePattern = ((RecurrenceStyleFixed)this.recurrenceItem).costRecurrence.recurrencePattern;

            // Checked after the fixed style, so an SCurve item's pattern wins if both checks
            // match.
            if (this.recurrenceItem is RecurrenceStyleSCurve)
                recurrencePattern = ((RecurrenceStyleSCurve)this.recurrenceItem).costRecurrence.recurrencePattern;
            //
            if (recurrencePattern == null) { this.loading = false; return; }
            //
            if (recurrencePattern is RecurrencePatternWeekly)
            {
                // OnValueChanged is called directly so the pattern view is built here, after the
                // option value has been set.
                this.optionSelection.Value = "2";
                this.OnValueChanged("2");
            }
            else if (recurrencePattern is RecurrencePatternMonthly)
            {
                this.optionSelection.Value = "3";
                this.OnValueChanged("3");
            }
            else if (recurrencePattern is RecurrencePatternYearly)
            {
                this.optionSelection.Value = "4";
                this.OnValueChanged("4");
            }
            else
            {
                // Any other pattern type, including daily, selects "1".
                this.optionSelection.Value = "1";
                this.OnValueChanged("1");
            }
            //
            base.AfterRecurrenceItem();
            //
            this.loading = false;
        }
        public override void OnValueChanged(object optionDataValue)
        {
            try
            {
                //
                //
                if (this.recurrenceItem == null) return;
                // The panel is cleared before the null checks, so it is left empty when there is
                // no cost recurrence.
                timingPatterns.Controls.Clear();
                // find recurrence base data object
                CostRecurrenceBase costRecurrence = null;
                if (this.recurrenceItem is RecurrenceStyleFixed)
                    costRecurrence = ((RecurrenceStyleFixed)this.recurrenceItem).costRecurrence;

                if (this.recurrenceItem is RecurrenceStyleSCurve)
                    costRecurrence = ((RecurrenceStyleSCurve)this.recurrenceItem).costRecurrence;
                //---------
                if (costRecurrence == null) return;
                //
                if (optionDataValue.ToString() == "2")
                {
                    // An existing pattern of the same type is kept, so its settings survive
                    // reselecting the option; only a different type is replaced by a new one.
                    if (!(costRecurrence.recurrencePattern is RecurrencePatternWeekly))
                    {
                        costRecurrence.Timing = new RecurrencePatternWeekly();
                    }
                    ViewWeeklyPattern weeklyTiming = new ViewWeeklyPattern();
                    weeklyTiming.TimingPattern = costRecurrence.recurrencePattern;
                    timingPatterns.Controls.Add(weeklyTiming);
                }
                else if (optionDataValue.ToString() == "3")
                {
                    if (!(costRecurrence.recurrencePattern is RecurrencePatternMonthly))
                    {
                        costRecurrence.Timing = new RecurrencePatternMonthly();
                    }
                    ViewMonthlyPattern monthlyTiming = new ViewMonthlyPattern();
                    monthlyTiming.TimingPattern = costRecurrence.recurrencePattern;
                    timingPatterns.Controls.Add(monthlyTiming);
                }
                else if (optionDataValue.ToString() == "4")
                {
                    if (!(costRecurrence.recurrencePattern is RecurrencePatternYearly))
                    {
                        costRecurrence.Timing = new RecurrencePatternYearly();
                    }
                    ViewYearPattern yearlyTiming = new ViewYearPattern();
                    yearlyTiming.TimingPattern = costRecurrence.recurrencePattern;
                    timingPatterns.Controls.Add(yearlyTiming);
                }
                else
                {
                    // Any other value, including "1", gives a daily pattern.
                    if (!(costRecurrence.recurrencePattern is RecurrencePatternDaily))
                    {
                        costRecurrence.Timing = new RecurrencePatternDaily();
                    }
                    ViewDailyPattern dailyTiming = new ViewDailyPattern();
                    dailyTiming.TimingPattern = costRecurrence.recurrencePattern;
                    timingPatterns.Controls.Add(dailyTiming);
                }
                //
                base.OnValueChanged(optionDataValue);
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewTimingRecurrence", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        //
        internal Infragistics.Win.Misc.UltraGroupBox escalationGrouping;
        /// <summary>
        /// Holds the single pattern view for the chosen option; both this class and
        /// ViewFixedCostRecurrence clear it before adding a view.
        /// </summary>
        internal System.Windows.Forms.Panel timingPatterns;
    }
}
