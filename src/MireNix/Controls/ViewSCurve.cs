/*
 * Builds the pane for an S-curve pattern from four child views: cost escalation and recurrence
 * range in a top panel, and an S-curve view above a timing view in a fill panel. AfterDisplay
 * picks the layout from displayStyle. Expanded puts cost escalation and range inside titled
 * ViewExpandedBase groups, and compact hands them to ViewCompactBase buttons. The S-curve and
 * timing views are docked identically in both layouts. AfterRecurrenceItem then gives all four
 * views the inherited recurrenceItem, gives only cost escalation the transaction, and refreshes
 * whichever buttons exist.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brivero;

namespace MireNix.Controls
{
    public class ViewSCurve : MireNix.Controls.ViewPattern
    {
        #region "Ecpanded SCurve"

        /// <summary>
        /// Docked Top at 116 pixels inside fillPanel in both layouts, with no group or button
        /// around it.
        /// </summary>
        internal MireNix.Controls.ViewSCurveRecurrence scurve;

        /// <summary>
        /// 108 pixels high in the expanded layout and 50 in the compact one, holding cost
        /// escalation and recurrence range.
        /// </summary>
        internal System.Windows.Forms.Panel topPanel;
        /// <summary>
        /// Takes everything below topPanel and holds scurve above timingRecurrence.
        /// </summary>
        internal System.Windows.Forms.Panel fillPanel;

        //Cost Escalation
        internal MireNix.Controls.ViewCostEscalation costEscalation;

        //Fixed Recurrence
        internal MireNix.Controls.ViewRangeRecurrence rangeRecurrence;

        //Fixed Time Recurrence
        internal MireNix.Controls.ViewTimingRecurrence timingRecurrence;

        #endregion

        #region "Compact - SCurve"

        //Cost Escalation
        internal MireNix.Controls.ViewExpandedBase costEscalationGroup;
        /// <summary>
        /// Both button fields are assigned only in compact mode, so AfterRecurrenceItem null-checks
        /// them.
        /// </summary>
        internal MireNix.Controls.ViewCompactBase costEscalationButton;

        //Scurve Recurrence
        internal MireNix.Controls.ViewExpandedBase rangeRecurrenceGroup;
        internal MireNix.Controls.ViewCompactBase rangeRecurrenceButton;

        #endregion


        public ViewSCurve() : base()
        {

        }
        /// <summary>
        /// The control stays hidden while the children are built. Anything other than Expanded
        /// gives the compact layout.
        /// </summary>
        public void InitaliseViewSCurve()
        {
            this.Visible = false;

            if (displayStyle == RecurrenceDisplayEnum.Expanded)
            {
                InitaliseExpandedPatternSCurve();
            }
            else
            {
                InitaliseCompactPatternSCurve();
            }

            this.Visible = true;
        }
        private void InitaliseExpandedPatternSCurve()
        {
            topPanel = new System.Windows.Forms.Panel();
            fillPanel = new System.Windows.Forms.Panel();

            costEscalation = new ViewCostEscalation();
            rangeRecurrence = new ViewRangeRecurrence();
            scurve = new ViewSCurveRecurrence();
            timingRecurrence = new ViewTimingRecurrence();

            costEscalationGroup = new ViewExpandedBase();
            rangeRecurrenceGroup = new ViewExpandedBase();

            this.SuspendLayout();

            // The panel sizes start from the current Width; docking resizes them to the parent
            // when layout resumes, keeping only the Top panel's 108-pixel height.
            topPanel.Location = new System.Drawing.Point(0, 0);
            topPanel.Size = new System.Drawing.Size(this.Width, 108);
            topPanel.Dock = System.Windows.Forms.DockStyle.Top;

            fillPanel.Location = new System.Drawing.Point(0, 0);
            fillPanel.Size = new System.Drawing.Size(this.Width, 100);
            fillPanel.Dock = System.Windows.Forms.DockStyle.Fill;


            costEscalation.Dock = System.Windows.Forms.DockStyle.Fill;
            costEscalation.Location = new System.Drawing.Point(0, 0);
            costEscalation.Size = new System.Drawing.Size(50, 80);
            costEscalation.TabIndex = 0;

            costEscalationGroup.Location = new System.Drawing.Point(0, 0);
            costEscalationGroup.Size = new System.Drawing.Size(50, 80);
            costEscalationGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            costEscalationGroup.TabIndex = 0;
            costEscalationGroup.TextGroupBox = "Cost Escalation";
            costEscalationGroup.DisplayPanel = costEscalation;

            rangeRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            rangeRecurrence.Location = new System.Drawing.Point(0, 0);
            rangeRecurrence.Size = new System.Drawing.Size(250, 110);
            rangeRecurrence.TabIndex = 0;

            rangeRecurrenceGroup.Location = new System.Drawing.Point(0, 0);
            rangeRecurrenceGroup.Size = new System.Drawing.Size(250, 110);
            // Docked Right at 250 pixels, leaving the rest of topPanel's width to
            // costEscalationGroup, for example 350 of 600 pixels.
            rangeRecurrenceGroup.Dock = System.Windows.Forms.DockStyle.Right;
            rangeRecurrenceGroup.TabIndex = 1;
            rangeRecurrenceGroup.TextGroupBox = "Recurrence Range";
            rangeRecurrenceGroup.DisplayPanel = rangeRecurrence;

            scurve.Dock = System.Windows.Forms.DockStyle.Top;
            scurve.Location = new System.Drawing.Point(0, 0);
            scurve.Size = new System.Drawing.Size(this.Width, 116);

            timingRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            timingRecurrence.Location = new System.Drawing.Point(0, 0);
            timingRecurrence.Size = new System.Drawing.Size(this.Width, 130);

            // Fill-docked controls are added before their Right- or Top-docked siblings because
            // WinForms docks from the end of the Controls collection. Reversing the order would
            // let the Fill control claim the space first.
            topPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.costEscalationGroup, this.rangeRecurrenceGroup });

            fillPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.timingRecurrence, this.scurve });

            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.fillPanel, this.topPanel });

            this.ResumeLayout();
        }

        private void InitaliseCompactPatternSCurve()
        {
            topPanel = new System.Windows.Forms.Panel();
            fillPanel = new System.Windows.Forms.Panel();

            costEscalation = new ViewCostEscalation();
            rangeRecurrence = new ViewRangeRecurrence();
            scurve = new ViewSCurveRecurrence();
            timingRecurrence = new ViewTimingRecurrence();

            // The two detail views are passed to ViewCompactBase with their captions rather than
            // added to topPanel themselves.
            costEscalationButton = new ViewCompactBase(costEscalation, "Cost Escalation");
            rangeRecurrenceButton = new ViewCompactBase(rangeRecurrence, "Recurrence Range");

            this.SuspendLayout();

            topPanel.Location = new System.Drawing.Point(0, 0);
            topPanel.Size = new System.Drawing.Size(this.Width, 50);
            topPanel.Dock = System.Windows.Forms.DockStyle.Top;


            fillPanel.Location = new System.Drawing.Point(0, 0);
            fillPanel.Size = new System.Drawing.Size(this.Width, 100);
            fillPanel.Dock = System.Windows.Forms.DockStyle.Fill;


            costEscalation.Dock = System.Windows.Forms.DockStyle.Fill;
            costEscalation.Location = new System.Drawing.Point(0, 0);
            costEscalation.Size = new System.Drawing.Size(50, 90);
            costEscalation.TabIndex = 0;
            costEscalation.BackColor = System.Drawing.Color.White;
            costEscalation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            costEscalationButton.Location = new System.Drawing.Point(0, 0);
            costEscalationButton.Size = new System.Drawing.Size(100, 24);
            costEscalationButton.Dock = System.Windows.Forms.DockStyle.Top;
            costEscalationButton.TabIndex = 0;

            rangeRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            rangeRecurrence.Location = new System.Drawing.Point(0, 0);
            rangeRecurrence.Size = new System.Drawing.Size(100, 80);
            rangeRecurrence.TabIndex = 0;
            rangeRecurrence.BackColor = System.Drawing.Color.White;
            rangeRecurrence.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            // Its Location is overridden by Fill docking: topPanel is 50 high,
            // costEscalationButton takes the top 24, and this button fills the remaining 26.
            rangeRecurrenceButton.Location = new System.Drawing.Point(0, 26);
            rangeRecurrenceButton.Size = new System.Drawing.Size(100, 24);
            rangeRecurrenceButton.Dock = System.Windows.Forms.DockStyle.Fill;
            rangeRecurrenceButton.TabIndex = 1;

            scurve.Dock = System.Windows.Forms.DockStyle.Top;
            scurve.Location = new System.Drawing.Point(0, 0);
            scurve.Size = new System.Drawing.Size(this.Width, 116);

            timingRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            timingRecurrence.Location = new System.Drawing.Point(0, 0);
            timingRecurrence.Size = new System.Drawing.Size(this.Width, 130);

            topPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.rangeRecurrenceButton, this.costEscalationButton });

            // This is the same as the expanded layout: scurve docks to the top of fillPanel first
            // and timingRecurrence fills below it.
            fillPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.timingRecurrence, this.scurve });

            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.fillPanel, this.topPanel });

            this.ResumeLayout();
        }

        public override void AfterRecurrenceItem()
        {
            base.AfterRecurrenceItem();

            // All four views are created by AfterDisplay, so this must run after it. Unlike
            // ViewPatternFixed, no child here except costEscalation receives the transaction.
            costEscalation.RecurrenceItem = recurrenceItem;
            rangeRecurrence.RecurrenceItem = recurrenceItem;
            scurve.RecurrenceItem = recurrenceItem;
            timingRecurrence.RecurrenceItem = recurrenceItem;

            costEscalation.TransactionItem = transaction;

            // The buttons are refreshed after their views hold their values. Both are null in
            // expanded mode and are skipped.
            if (rangeRecurrenceButton != null)
            {
                rangeRecurrenceButton.DisplayAssumptionDetails();
            }

            if (costEscalationButton != null)
            {
                costEscalationButton.DisplayAssumptionDetails();
            }
        }
        public override void AfterDisplay()
        {
            InitaliseViewSCurve();
        }
    }
}
