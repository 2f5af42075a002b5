/*
 * Builds the pane for a fixed recurrence pattern from four child views: cost escalation,
 * recurrence range, cost structure and timing. AfterDisplay picks an expanded or compact layout
 * from displayStyle. Both layouts put cost escalation and range in a top panel, and cost structure
 * above timing in a fill panel. Expanded wraps three of the views in titled ViewExpandedBase
 * groups, while compact hands them to ViewCompactBase buttons. AfterRecurrenceItem later gives the
 * inherited recurrenceItem and transaction to the children and refreshes any buttons, so
 * AfterDisplay must have run first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brivero;

namespace MireNix.Controls
{
    public class ViewPatternFixed : MireNix.Controls.ViewPattern
    {
        #region "Expand - Fixed"

        /// <summary>
        /// Top strip holding cost escalation and recurrence range: 108 pixels high in the expanded
        /// layout and 50 in the compact one.
        /// </summary>
        internal System.Windows.Forms.Panel topPanel;
        /// <summary>
        /// Takes all the space below topPanel and holds timingRecurrence, with the cost structure
        /// group or button docked above it.
        /// </summary>
        internal System.Windows.Forms.Panel fillPanel;

        //Cost Escalation
        internal MireNix.Controls.ViewCostEscalation costEscalation;

        //Fixed Recurrence
        internal MireNix.Controls.ViewRangeRecurrence rangeRecurrence;

        //Fixed Cost Recurrence
        internal MireNix.Controls.ViewFixedCostRecurrence fixedCostRecurrence;

        //Fixed Time Recurrence
        internal MireNix.Controls.ViewTimingRecurrence timingRecurrence;

        #endregion

        #region "Compact - Fixed"

        //Cost Escalation
        internal MireNix.Controls.ViewExpandedBase costEscalationGroup;
        /// <summary>
        /// This and the other two ViewCompactBase fields are assigned only by the compact layout;
        /// in expanded mode they stay unassigned and are skipped by the null checks in
        /// AfterRecurrenceItem.
        /// </summary>
        internal MireNix.Controls.ViewCompactBase costEscalationButton;

        //Fixed Recurrence
        internal MireNix.Controls.ViewExpandedBase rangeRecurrenceGroup;
        internal MireNix.Controls.ViewCompactBase rangeRecurrenceButton;

        //Fixed Cost Recurrence
        internal MireNix.Controls.ViewExpandedBase fixedCostGroup;
        internal MireNix.Controls.ViewCompactBase fixedCostButton;

        #endregion


        public ViewPatternFixed() : base()
        {

        }
        /// <summary>
        /// The control stays hidden while the children are built and docked. Any displayStyle other
        /// than Expanded selects the compact layout.
        /// </summary>
        public void InitalisePatternFixed()
        {
            this.Visible = false;

            if (displayStyle == RecurrenceDisplayEnum.Expanded)
            {
                InitaliseExpandedPatternFixed();
            }
            else
            {
                InitaliseCompactPatternFixed();
            }

            this.Visible = true;
        }
        private void InitaliseExpandedPatternFixed()
        {
            topPanel = new System.Windows.Forms.Panel();
            fillPanel = new System.Windows.Forms.Panel();

            costEscalation = new ViewCostEscalation();
            rangeRecurrence = new ViewRangeRecurrence();
            fixedCostRecurrence = new ViewFixedCostRecurrence();
            timingRecurrence = new ViewTimingRecurrence();

            costEscalationGroup = new ViewExpandedBase();
            rangeRecurrenceGroup = new ViewExpandedBase();
            fixedCostGroup = new ViewExpandedBase();

            this.SuspendLayout();

            // The current Width is only a starting value; Top and Fill docking stretch the panel
            // to the parent's width when layout resumes, keeping the 108-pixel height of this Top
            // panel.
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Size = new System.Drawing.Size(this.Width, 108);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.TabIndex = 0;

            this.fillPanel.Location = new System.Drawing.Point(0, 0);
            this.fillPanel.Size = new System.Drawing.Size(this.Width, 100);
            this.fillPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fillPanel.TabIndex = 1;

            this.costEscalation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.costEscalation.Location = new System.Drawing.Point(0, 0);
            this.costEscalation.Size = new System.Drawing.Size(50, 80);
            this.costEscalation.TabIndex = 0;

            this.costEscalationGroup.Location = new System.Drawing.Point(0, 0);
            this.costEscalationGroup.Size = new System.Drawing.Size(50, 80);
            this.costEscalationGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.costEscalationGroup.TabIndex = 0;
            this.costEscalationGroup.TextGroupBox = "Cost Escalation";
            this.costEscalationGroup.DisplayPanel = costEscalation;

            this.rangeRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rangeRecurrence.Location = new System.Drawing.Point(0, 0);
            this.rangeRecurrence.Size = new System.Drawing.Size(250, 110);
            this.rangeRecurrence.TabIndex = 1;

            this.rangeRecurrenceGroup.Location = new System.Drawing.Point(0, 0);
            this.rangeRecurrenceGroup.Size = new System.Drawing.Size(250, 110);
            // Docked Right at 250 pixels, so the Fill-docked costEscalationGroup gets the rest of
            // topPanel; a 600-pixel-wide panel leaves it 350 pixels.
            this.rangeRecurrenceGroup.Dock = System.Windows.Forms.DockStyle.Right;
            this.rangeRecurrenceGroup.TabIndex = 0;
            this.rangeRecurrenceGroup.TextGroupBox = "Recurrence Range";
            this.rangeRecurrenceGroup.DisplayPanel = rangeRecurrence;

            this.fixedCostRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fixedCostRecurrence.Location = new System.Drawing.Point(0, 0);
            this.fixedCostRecurrence.Size = new System.Drawing.Size(this.Width, 116);
            this.fixedCostRecurrence.TabIndex = 0;

            this.fixedCostGroup.Location = new System.Drawing.Point(0, 0);
            this.fixedCostGroup.Size = new System.Drawing.Size(this.Width, 136);
            this.fixedCostGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.fixedCostGroup.TabIndex = 0;
            this.fixedCostGroup.TextGroupBox = "Cost Structure";
            this.fixedCostGroup.DisplayPanel = fixedCostRecurrence;

            // The timing view goes straight into fillPanel with no group box around it, unlike the
            // other three views.
            this.timingRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timingRecurrence.Location = new System.Drawing.Point(0, 0);
            this.timingRecurrence.Size = new System.Drawing.Size(this.Width, 130);
            this.timingRecurrence.TabIndex = 1;

            // Order matters because WinForms docks children starting from the end of the Controls
            // collection. rangeRecurrenceGroup takes its right-hand strip before
            // costEscalationGroup fills the remainder. The same rule puts the 136-pixel
            // fixedCostGroup above timingRecurrence.
            this.topPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.costEscalationGroup, this.rangeRecurrenceGroup });

            this.fillPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.timingRecurrence, this.fixedCostGroup });

            // topPanel is added last so it docks first, and fillPanel receives only the height
            // left below it.
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.fillPanel, this.topPanel });

            this.ResumeLayout();
        }

        private void InitaliseCompactPatternFixed()
        {
            topPanel = new System.Windows.Forms.Panel();
            fillPanel = new System.Windows.Forms.Panel();

            costEscalation = new ViewCostEscalation();
            rangeRecurrence = new ViewRangeRecurrence();
            fixedCostRecurrence = new ViewFixedCostRecurrence();
            timingRecurrence = new ViewTimingRecurrence();

            // Each detail view is handed to a ViewCompactBase with its caption rather than added
            // to a panel. In compact mode the panels therefore hold only the three buttons and
            // timingRecurrence.
            costEscalationButton = new ViewCompactBase(costEscalation, "Cost Escalation");
            rangeRecurrenceButton = new ViewCompactBase(rangeRecurrence, "Recurrence Range");
            fixedCostButton = new ViewCompactBase(fixedCostRecurrence, "Cost Structure");

            this.SuspendLayout();

            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Size = new System.Drawing.Size(this.Width, 50);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.TabIndex = 0;

            this.fillPanel.Location = new System.Drawing.Point(0, 0);
            this.fillPanel.Size = new System.Drawing.Size(this.Width, 100);
            this.fillPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fillPanel.TabIndex = 1;


            // The compact layout gives the detail views a white background and a single border;
            // the expanded layout leaves both at their defaults.
            this.costEscalation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.costEscalation.Location = new System.Drawing.Point(0, 0);
            this.costEscalation.Size = new System.Drawing.Size(50, 90);
            this.costEscalation.TabIndex = 0;
            this.costEscalation.BackColor = System.Drawing.Color.White;
            this.costEscalation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            this.costEscalationButton.Location = new System.Drawing.Point(0, 0);
            this.costEscalationButton.Size = new System.Drawing.Size(100, 24);
            this.costEscalationButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.costEscalationButton.TabIndex = 0;

            this.rangeRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rangeRecurrence.Location = new System.Drawing.Point(0, 0);
            this.rangeRecurrence.Size = new System.Drawing.Size(100, 80);
            this.rangeRecurrence.TabIndex = 0;
            this.rangeRecurrence.BackColor = System.Drawing.Color.White;
            this.rangeRecurrence.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            // The (0, 26) location is overridden by Fill docking but matches the result: topPanel
            // is 50 high, costEscalationButton takes the top 24, and this button fills the
            // remaining 26.
            this.rangeRecurrenceButton.Location = new System.Drawing.Point(0, 26);
            this.rangeRecurrenceButton.Size = new System.Drawing.Size(100, 24);
            this.rangeRecurrenceButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rangeRecurrenceButton.TabIndex = 1;

            this.fixedCostRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fixedCostRecurrence.Location = new System.Drawing.Point(0, 0);
            this.fixedCostRecurrence.Size = new System.Drawing.Size(100, 116);
            this.fixedCostRecurrence.TabIndex = 0;
            this.fixedCostRecurrence.BackColor = System.Drawing.Color.White;
            this.fixedCostRecurrence.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            this.fixedCostButton.Location = new System.Drawing.Point(0, 26);
            this.fixedCostButton.Size = new System.Drawing.Size(100, 24);
            this.fixedCostButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.fixedCostButton.TabIndex = 0;

            this.timingRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timingRecurrence.Location = new System.Drawing.Point(0, 0);
            this.timingRecurrence.Size = new System.Drawing.Size(this.Width, 130);
            this.timingRecurrence.TabIndex = 1;

            // The Fill-docked button is listed first, so costEscalationButton docks to the top
            // before rangeRecurrenceButton fills below it.
            this.topPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.rangeRecurrenceButton, this.costEscalationButton });

            this.fillPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.timingRecurrence, this.fixedCostButton });

            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.fillPanel, this.topPanel });

            this.ResumeLayout();
        }
        /// <summary>
        /// rangeRecurrence and timingRecurrence receive only the item. fixedCostRecurrence and
        /// costEscalation also receive the transaction, after their item.
        /// </summary>
        public override void AfterRecurrenceItem()
        {
            base.AfterRecurrenceItem();

            costEscalation.RecurrenceItem = recurrenceItem;
            rangeRecurrence.RecurrenceItem = recurrenceItem;
            fixedCostRecurrence.RecurrenceItem = recurrenceItem;
            timingRecurrence.RecurrenceItem = recurrenceItem;

            fixedCostRecurrence.TransactionItem = transaction;
            costEscalation.TransactionItem = transaction;

            // The buttons are refreshed last, after their views hold both values. All three are
            // null in expanded mode and are skipped.
            if (rangeRecurrenceButton != null)
            {
                rangeRecurrenceButton.DisplayAssumptionDetails();
            }

            if (costEscalationButton != null)
            {
                costEscalationButton.DisplayAssumptionDetails();
            }

            if (fixedCostButton != null)
            {
                fixedCostButton.DisplayAssumptionDetails();
            }
        }
        public override void AfterDisplay()
        {
            InitalisePatternFixed();
        }

    }
}
