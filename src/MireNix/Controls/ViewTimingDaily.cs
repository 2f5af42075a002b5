/*
 * Provides the panels that edit a recurrence timing pattern: a shared base panel, plus daily and
 * weekly variants that place their inputs inside an option set. Assigning TimingPattern runs
 * BeforeTimingPattern, stores the pattern, then runs AfterTimingPattern, where each variant copies
 * the pattern into its controls with the loading flag raised so option changes made by that
 * copying are not written back. Choosing an option goes through optionSelection_ValueChanged to
 * OnValueChanged, which the daily panel uses to replace the pattern. Editing the period field or a
 * weekday box instead writes into the existing pattern and saves the master project.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using MireNix.Base;
using MireNix.Model;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Win;

namespace MireNix.Controls
{
    /// <summary>
    /// Base panel that holds the pattern being edited and routes the option set's ValueChanged to
    /// the virtual OnValueChanged. Subclasses create optionSelection first and then call
    /// RegisterEvents.
    /// </summary>
    public class ViewTimingBase : Panel
    {
        /// <summary>
        /// Pattern being edited; it stays null until TimingPattern is assigned.
        /// </summary>
        internal RecurrencePatternBase timingPattern;
        internal UltraOptionSet optionSelection;

        private System.ComponentModel.Container components;

        /// <summary>
        /// Raised while AfterTimingPattern copies the pattern into the controls, so change events
        /// fired by that copying are not treated as user edits.
        /// </summary>
        protected bool loading = false;

        public ViewTimingBase()
        {
            this.BorderStyle = BorderStyle.None;
            this.Dock = DockStyle.Fill;

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.timingPattern = null;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public virtual void BeforeTimingPattern()
        {
           
        }

        public virtual void AfterTimingPattern()
        {
           
        }

        /// <summary>
        /// Write-only. Assigning runs BeforeTimingPattern, stores the value, then runs
        /// AfterTimingPattern, so overrides of AfterTimingPattern see the new pattern and can fill
        /// the controls from it.
        /// </summary>
        public RecurrencePatternBase TimingPattern
        {
            set
            {
                BeforeTimingPattern();
                this.timingPattern = value;
                AfterTimingPattern();
            }
        }

        /// <summary>
        /// Must be called after optionSelection exists; if it is still null nothing is subscribed
        /// and option changes never reach OnValueChanged. Each call adds another handler, so a
        /// second call would run OnValueChanged twice per change.
        /// </summary>
        protected void RegisterEvents()
        {
            if (this.optionSelection != null)
            {
                this.optionSelection.ValueChanged += new EventHandler(this.optionSelection_ValueChanged);
            }
        }

        /// <summary>
        /// Hook for subclasses, called with the DataValue of the newly checked option; the base
        /// version does nothing.
        /// </summary>
        public virtual void OnValueChanged(object optionDataValue)
        {

        }

        /// <summary>
        /// Ignores changes that leave no item checked, and any change made while loading is set.
        /// </summary>
        private void optionSelection_ValueChanged(object sender, EventArgs e)
        {
            if (this.optionSelection.CheckedItem == null)
                return;

            if (loading)
                return;

            OnValueChanged(this.optionSelection.CheckedItem.DataValue);
        }
         
    }


    /// <summary>
    /// Daily recurrence editor offering every N days, every weekday or every workday; the N field
    /// sits inside the option set beside the first option.
    /// </summary>
    public class ViewDailyPattern : ViewTimingBase
    {
        internal UltraNumericEditor dayDetails;
        internal Label dayDisplay;

        /// <summary>
        /// Editor value captured when editing starts and compared on exit to decide whether
        /// EveryPeriod is written; reset to null afterwards.
        /// </summary>
        private object dayOrigCellVal;
        
        public ViewDailyPattern()
        {
            InitaliseDailyPattern();
        }

        private void InitaliseDailyPattern()
        {
           
            this.optionSelection = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.dayDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            
            this.dayDisplay = new Label();

            ((System.ComponentModel.ISupportInitialize)(this.optionSelection)).BeginInit();
            this.optionSelection.SuspendLayout();

            // 
            // daily recurrence
            // 
            // optionSelection
            // 

            Infragistics.Win.ValueListItem item1 = new Infragistics.Win.ValueListItem();
            // OnValueChanged compares against these DataValue strings: "1" is every N days, "2"
            // every weekday, "3" every workday. Their order also gives the CheckedIndex values 0,
            // 1 and 2 used in AfterTimingPattern.
            item1.DisplayText = "Every";
            item1.DataValue = "1";

            Infragistics.Win.ValueListItem item2 = new Infragistics.Win.ValueListItem();
            item2.DisplayText = "Every weekday";
            item2.DataValue = "2";

            Infragistics.Win.ValueListItem item3 = new Infragistics.Win.ValueListItem();
            item3.DisplayText = "Every workday";
            item3.DataValue = "3";
            
            
           
            this.optionSelection.Items.Add(item1);
            this.optionSelection.Items.Add(item2);
            this.optionSelection.Items.Add(item3);

            this.optionSelection.Dock = System.Windows.Forms.DockStyle.Fill;
           this.optionSelection.BorderStyle = UIElementBorderStyle.Solid;
            this.optionSelection.ItemSpacingVertical = 10;
            this.optionSelection.ItemOrigin = new System.Drawing.Point(8, 0);
            this.optionSelection.MinColumnWidth = 160;

            // dayDetails
            // 
            this.dayDetails.Location = new System.Drawing.Point(65, 2);
            this.dayDetails.Size = new Size(40, 24);
            // The mask takes up to three digits.
            this.dayDetails.MaskInput = "nnn";

            this.dayDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(dayDetails_BeforeEnterEditMode);
            this.dayDetails.AfterExitEditMode += new EventHandler(dayDetails_AfterExitEditMode);
            this.dayDetails.Click += new EventHandler(dayDetails_Click);

            // The numeric field and its label are children of the option set, placed right of the
            // "Every" item text so the row reads as every N day(s).
            this.optionSelection.Controls.AddRange(new Control[] { this.dayDetails, this.dayDisplay });


            // 
            // dayDisplay
            // 
            this.dayDisplay.Location = new System.Drawing.Point(110, 2);
            this.dayDisplay.Size = new System.Drawing.Size(50, 24);
            this.dayDisplay.TextAlign = ContentAlignment.MiddleLeft;
            this.dayDisplay.Text = "day(s)";


            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.optionSelection});

            this.Name = "rangeRecurrencePanel";
            this.Text = "Range Recurrence Panel";


            ((System.ComponentModel.ISupportInitialize)(this.optionSelection)).EndInit();
            this.optionSelection.ResumeLayout(false);

            // Subscribed last, once optionSelection is built and filled.
            this.RegisterEvents(); 
        }

        /// <summary>
        /// Selects the whole number on click so typing replaces it.
        /// </summary>
        private void dayDetails_Click(object sender, EventArgs e)
        {
            this.dayDetails.SelectAll();

        }

        /// <summary>
        /// Weekday and workday patterns check options 1 and 2. Any other pattern is cast to
        /// RecurrenceEveryDay, its everyPeriod goes into the field, and option 0 is checked.
        /// loading stays true throughout, so these CheckedIndex changes do not come back through
        /// OnValueChanged and replace the pattern.
        /// </summary>
        public override void AfterTimingPattern()
        {
            if (timingPattern == null)
                return;

            this.loading = true;

            if (timingPattern.pattern is RecurrenceWeekDay)
            {
                this.optionSelection.CheckedIndex = 1;
            }
            else if (timingPattern.pattern is RecurrenceWorkDay)
            {
                this.optionSelection.CheckedIndex = 2;
            }
            else
            {
                this.dayDetails.Value = ((RecurrenceEveryDay)timingPattern.pattern).everyPeriod;
                this.optionSelection.CheckedIndex = 0;
            }

            base.AfterTimingPattern(); 
            
            this.loading = false;
        }


        /// <summary>
        /// Replaces the pattern with a new object for the chosen option through the Pattern
        /// property, so settings of the previous pattern are not carried over. The period field is
        /// enabled only for every N days.
        /// </summary>
        public override void OnValueChanged(object optionDataValue)
        {
            if (timingPattern == null)
                return;
            
            if (optionDataValue.ToString() == "2")
            {
                DisplayOccurenceInput(false);
                timingPattern.Pattern = new RecurrenceWeekDay();
            }
            else if (optionDataValue.ToString() == "3")
            {
                DisplayOccurenceInput(false);
                timingPattern.Pattern = new RecurrenceWorkDay();
            }
            else
            {
                DisplayOccurenceInput(true);
                RecurrenceEveryDay patternType = new RecurrenceEveryDay();
                // Convert.ToInt32 turns a null editor value into 0 here.
                patternType.everyPeriod = Convert.ToInt32(dayDetails.Value);
                timingPattern.Pattern = patternType;
            }

            base.OnValueChanged(optionDataValue);

        }

        /// <summary>
        /// Enables the period field only for the every-N-days option; the weekday and workday
        /// choices take no period.
        /// </summary>
        public void DisplayOccurenceInput(bool display)
        {
            if (display)
            {
                dayDetails.Enabled = true;
            }
            else
            {
                dayDetails.Enabled = false;
            }
        }

        
        //Edit handling
        //
        private void dayDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            // Remembers the value on entering edit mode so AfterExitEditMode can tell whether it
            // changed.
            this.dayOrigCellVal = dayDetails.Value;
            this.dayDetails.SelectAll(); 
             
        }

        /// <summary>
        /// Pushes an edited period into the pattern. A change counts only when both values are
        /// non-null and differ by Equals; reference inequality alone is not enough, because two
        /// boxed equal numbers are separate objects. For example, 3 changed to 5 writes EveryPeriod
        /// 5, while 3 to 3, or a value that was null on either side, writes nothing.
        /// </summary>
        private void dayDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            bool cellHasChanged = false;

            // fetch the new value for the cell.                
            object newCellValue = dayDetails.Value;

            if (newCellValue != this.dayOrigCellVal &&
                (this.dayOrigCellVal != null && newCellValue != null) &&
                !(this.dayOrigCellVal.Equals(newCellValue)))
            {
                cellHasChanged = true;
            }

            // If the value has changed, we need to push this back in
            if (cellHasChanged)
            {
                if (timingPattern != null)
                {
                    // Patterns that are not a RecurrenceEvery are left as they are.
                    if (timingPattern.pattern is RecurrenceEvery)
                    {
                        ((RecurrenceEvery)timingPattern.pattern).EveryPeriod = Convert.ToInt32(dayDetails.Value);
                    }
                }
            }

            this.dayOrigCellVal = null;
            // The master project is saved on every exit from edit mode, whether or not the value
            // changed.
            BriveroState.Instance.MasterProject.Save();
        }
    }

    /// <summary>
    /// Weekly recurrence editor: one "Recur every" option with a week-count field and seven day
    /// check boxes, all placed inside the option set.
    /// </summary>
    public class ViewWeeklyPattern : ViewTimingBase
    {
        internal UltraNumericEditor dayDetails;

        internal Label dayDisplay;
      
        internal UltraCheckEditor useMonday;
        internal UltraCheckEditor useTuesday;
        internal UltraCheckEditor useWednesday;
        internal UltraCheckEditor useThursday;
        internal UltraCheckEditor useFriday;
        internal UltraCheckEditor useSaturday;
        internal UltraCheckEditor useSunday;

        /// <summary>
        /// Week count captured on entering edit mode. It is restored when the entered value is
        /// rejected, and used to detect a change.
        /// </summary>
        private object dayOrigCellVal = null;

        public ViewWeeklyPattern()
        {
            InitaliseWeeklyPattern();
        }

        private void InitaliseWeeklyPattern()
        {
            this.optionSelection = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.dayDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();

            this.dayDisplay = new Label();
            this.useMonday = new UltraCheckEditor();
            this.useTuesday = new UltraCheckEditor();
            this.useWednesday = new UltraCheckEditor();
            this.useThursday = new UltraCheckEditor();
            this.useFriday = new UltraCheckEditor();
            this.useSaturday = new UltraCheckEditor();
            this.useSunday = new UltraCheckEditor();

            ((System.ComponentModel.ISupportInitialize)(this.optionSelection)).BeginInit();
            this.optionSelection.SuspendLayout();

            // 
            // weekly recurrence
            // 
            // optionSelection
            // 

            Infragistics.Win.ValueListItem item1 = new Infragistics.Win.ValueListItem();
            item1.DisplayText = "Recur every";
            item1.DataValue = "1";

            
            this.optionSelection.Items.Add(item1);

            this.optionSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionSelection.BorderStyle = UIElementBorderStyle.Solid;
            this.optionSelection.ItemSpacingVertical = 10;
            this.optionSelection.ItemOrigin = new System.Drawing.Point(8, 0);

            // dayDetails
            // 
            this.dayDetails.Location = new System.Drawing.Point(100, 2);
            this.dayDetails.Size = new Size(40, 24);
            this.dayDetails.MaskInput = "nnn";
            // Nullable lets the field be cleared; AfterExitEditMode then restores the previous
            // count, because a null value converts to 0.
            this.dayDetails.Nullable = true;
            
            this.dayDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(dayDetails_BeforeEnterEditMode);
            this.dayDetails.AfterExitEditMode += new EventHandler(dayDetails_AfterExitEditMode);
            this.dayDetails.Click += new EventHandler(dayDetails_Click);


            // The day boxes are children of the option set below the "Recur every" row: Monday to
            // Thursday on the row at y 30, Friday to Sunday at y 59.
            this.optionSelection.Controls.AddRange(new Control[] { this.dayDetails, this.dayDisplay,
                                                                    this.useMonday, this.useTuesday, this.useWednesday, this.useThursday, 
                                                                    this.useFriday, this.useSaturday, this.useSunday}); 

            // 
            // dayDisplay
            // 
            this.dayDisplay.Location = new System.Drawing.Point(145, 2);
            this.dayDisplay.Size = new System.Drawing.Size(90, 24);
            this.dayDisplay.TextAlign = ContentAlignment.MiddleLeft;
            this.dayDisplay.Text = "week(s) on:";
           
            // 
            // useMonday
            // 
            // 
            this.useMonday.Location = new System.Drawing.Point(8, 30);
            this.useMonday.Size = new Size(90, 24);
            this.useMonday.Text = "Monday";
            // Each box has its own handler, but all of them pass the box to ChangeCheck, which
            // picks the day by the box's Text.
            this.useMonday.CheckedChanged += new EventHandler(this.useMonday_CheckedChanged);

            // 
            // useTuesday
            // 
            // 
            this.useTuesday.Location = new System.Drawing.Point(103, 30);
            this.useTuesday.Size = new Size(90, 24);
            this.useTuesday.Text = "Tuesday";
            this.useTuesday.CheckedChanged += new EventHandler(this.useTuesday_CheckedChanged);

            // 
            // useWednesday
            // 
            // 
            this.useWednesday.Location = new System.Drawing.Point(198, 30);
            this.useWednesday.Size = new Size(100, 24);
            this.useWednesday.Text = "Wednesday";
            this.useWednesday.CheckedChanged += new EventHandler(this.useWednesday_CheckedChanged);

            // 
            // useThursday
            // 
            // 
            this.useThursday.Location = new System.Drawing.Point(303, 30);
            this.useThursday.Size = new Size(90, 24);
            this.useThursday.Text = "Thursday";
            this.useThursday.CheckedChanged += new EventHandler(this.useThursday_CheckedChanged);

            // 
            // useFriday
            // 
            // 
            this.useFriday.Location = new System.Drawing.Point(8, 59);
            this.useFriday.Size = new Size(90, 24);
            this.useFriday.Text = "Friday";
            this.useFriday.CheckedChanged += new EventHandler(this.useFriday_CheckedChanged);

            // 
            // useSaturday
            // 
            // 
            this.useSaturday.Location = new System.Drawing.Point(103, 59);
            this.useSaturday.Size = new Size(90, 24);
            this.useSaturday.Text = "Saturday";
            this.useSaturday.CheckedChanged += new EventHandler(this.useSaturday_CheckedChanged);

            // 
            // useSunday
            // 
            // 
            this.useSunday.Location = new System.Drawing.Point(198, 59);
            this.useSunday.Size = new Size(90, 24);
            this.useSunday.Text = "Sunday";
            this.useSunday.CheckedChanged += new EventHandler(this.useSunday_CheckedChanged);
    
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.optionSelection});

            this.Name = "weeklyRecurrencePanel";
            this.Text = "Weekly Recurrence Panel";

            ((System.ComponentModel.ISupportInitialize)(this.optionSelection)).EndInit();
            this.optionSelection.ResumeLayout(false);

    
            // Option changes reach the base OnValueChanged, which does nothing here because this
            // panel has no override.
            this.RegisterEvents(); 

 
        }
        
        private void dayDetails_Click(object sender, EventArgs e)
        {
            this.dayDetails.SelectAll();
        }
     
        /// <summary>
        /// Fills the controls only when the pattern is a RecurrenceEveryWeek, setting option 0, the
        /// week count and each day box's CheckedValue from the pattern. For any other pattern type
        /// the controls keep their previous contents. Any box change events raised here skip
        /// ChangeCheck, because loading is set.
        /// </summary>
        public override void AfterTimingPattern()
        {
            if (timingPattern == null)
                return;
                        
            this.loading = true;
            
            
            if (this.timingPattern.pattern is RecurrenceEveryWeek)
            {
                RecurrenceEveryWeek patternType = (RecurrenceEveryWeek)timingPattern.pattern;
                
                this.optionSelection.CheckedIndex = 0;
                this.dayDetails.Value = patternType.everyPeriod;
                this.useMonday.CheckedValue = patternType.monday;
                this.useTuesday.CheckedValue = patternType.tuesday;
                this.useWednesday.CheckedValue = patternType.wednesday;
                this.useThursday.CheckedValue = patternType.thursday;
                this.useFriday.CheckedValue = patternType.friday;
                this.useSaturday.CheckedValue = patternType.saturday;
                this.useSunday.CheckedValue = patternType.sunday;
            }
            
            base.AfterTimingPattern();

            this.loading = false;
        }

        private void dayDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.dayOrigCellVal = dayDetails.Value;
        }

        /// <summary>
        /// Validates the entry, then writes the week count. A value that converts to 0 or less,
        /// including a cleared field, or one that cannot be converted, puts the earlier value back
        /// and returns before saving; with 2 in the field, typing 0 restores 2. A valid different
        /// value, such as 2 changed to 3, sets EveryPeriod to 3 on a RecurrenceEvery pattern.
        /// </summary>
        private void dayDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            // first make sure we are not dealing with some random value
            try
            {
                if (Convert.ToInt32(this.dayDetails.Value) <= 0)
                {
                    this.dayDetails.Value = this.dayOrigCellVal;
                    return;
                }
            }
            catch (Exception )
            {
                this.dayDetails.Value = this.dayOrigCellVal;
                return;
            }

            bool cellHasChanged = false;

            // test to see if the cell value has changed
            // fetch the new value for the cell.                
            object newCellValue = dayDetails.Value;

            // Same change test as the daily panel: both values non-null and unequal by Equals.
            if (newCellValue != this.dayOrigCellVal &&
                (this.dayOrigCellVal != null && newCellValue != null) &&
                !(this.dayOrigCellVal.Equals(newCellValue)))
            {
                cellHasChanged = true;
            }

            // If the value has changed, we need to push this back in
            if (cellHasChanged)
            {
                if (timingPattern != null)
                {
                    if (timingPattern.pattern is RecurrenceEvery)
                    {
                        ((RecurrenceEvery)timingPattern.pattern).EveryPeriod = Convert.ToInt32(dayDetails.Value);
                    }
                }
            }

            this.dayOrigCellVal = null;
            // Saved after every accepted exit, whether or not the value changed.
            BriveroState.Instance.MasterProject.Save();
        }

        /// <summary>
        /// Skips writing to the pattern while loading, but saves the master project on every
        /// change, including changes made during loading; the other six day handlers work the same
        /// way.
        /// </summary>
        private void useMonday_CheckedChanged(object sender, EventArgs e)
        {
           
            if (!this.loading)
                ChangeCheck(useMonday);

            BriveroState.Instance.MasterProject.Save();
        }

        private void useTuesday_CheckedChanged(object sender, EventArgs e)
        {
           
            if (!this.loading)
                ChangeCheck(useTuesday);

             BriveroState.Instance.MasterProject.Save();
        }

        private void useWednesday_CheckedChanged(object sender, EventArgs e)
        {
            
             if (!this.loading)
                ChangeCheck(useWednesday);

             BriveroState.Instance.MasterProject.Save();
        }

        private void useThursday_CheckedChanged(object sender, EventArgs e)
        {
           
            if (!this.loading)
                ChangeCheck(useThursday);

             BriveroState.Instance.MasterProject.Save();
        }

        private void useFriday_CheckedChanged(object sender, EventArgs e)
        {
            
            if (!this.loading)
                ChangeCheck(useFriday);

             BriveroState.Instance.MasterProject.Save();
        }

        private void useSaturday_CheckedChanged(object sender, EventArgs e)
        {
           
            if (!this.loading)
                ChangeCheck(useSaturday);

             BriveroState.Instance.MasterProject.Save();
        }

        private void useSunday_CheckedChanged(object sender, EventArgs e)
        {
            
            if (!this.loading)
                ChangeCheck(useSunday);

             BriveroState.Instance.MasterProject.Save();
        }

        /// <summary>
        /// Copies a day box's Checked state to the matching day property of a RecurrenceEveryWeek
        /// pattern, choosing the day by the box's Text caption. A caption that matches no case, or
        /// a pattern of another type, changes nothing. timingPattern must already be set before
        /// this is called.
        /// </summary>
        private void ChangeCheck(UltraCheckEditor checkEditor)
        {
            
            if (timingPattern.pattern is RecurrenceEveryWeek)
            {
                RecurrenceEveryWeek pattern = (RecurrenceEveryWeek)timingPattern.pattern;

                switch (checkEditor.Text)
                {
                    case "Monday":
                        pattern.Monday = checkEditor.Checked;
                        break;
                    case "Tuesday":
                        pattern.Tuesday = checkEditor.Checked;
                        break;
                    case "Wednesday":
                        pattern.Wednesday = checkEditor.Checked;
                        break;
                    case "Thursday":
                        pattern.Thursday = checkEditor.Checked;
                        break;
                    case "Friday":
                        pattern.Friday = checkEditor.Checked;
                        break;
                    case "Saturday":
                        pattern.Saturday = checkEditor.Checked;
                        break;
                    case "Sunday":
                        pattern.Sunday = checkEditor.Checked;
                        break;
                }
            }
        }

       
    }
}
