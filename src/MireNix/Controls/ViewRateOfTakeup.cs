/*
 * Builds the pane for a rate-of-take-up pattern: a cost escalation view at the top and a take-up
 * rate view filling the rest. AfterDisplay chooses between an expanded layout, with cost
 * escalation inside a titled ViewExpandedBase group, and a compact one, with it behind a
 * ViewCompactBase button. The take-up view is docked the same way in both layouts.
 * AfterRecurrenceItem then passes the inherited item and transaction to both children.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Brivero;

namespace MireNix.Controls
{
    public class ViewRateOfTakeup : MireNix.Controls.ViewPattern
    {
        #region "Expand - Rate Of Take-up"

        //Cost Escalation
        internal MireNix.Controls.ViewCostEscalation costEscalation;

        //TakeUp Rate Recurrence
        internal MireNix.Controls.ViewTakeupRate takeupRateRecurrence;

        #endregion

        #region "Compact - Fixed"

        //Cost Escalation
        internal MireNix.Controls.ViewExpandedBase costEscalationGroup;
        /// <summary>
        /// Assigned only in compact mode, which the null check in AfterRecurrenceItem relies on.
        /// </summary>
        internal MireNix.Controls.ViewCompactBase costEscalationButton;

        #endregion

        public ViewRateOfTakeup()
            : base()
        {

        }
        /// <summary>
        /// The control stays hidden during the build. Any displayStyle other than Expanded yields
        /// the compact layout.
        /// </summary>
        public void InitalisePatternRateOfTakeup()
        {
            this.Visible = false;

            if (displayStyle == RecurrenceDisplayEnum.Expanded)
            {
                InitaliseExpandedPatternRateOfTakeup();
            }
            else
            {
                InitaliseCompactPatternRateOfTakeup();
            }

            this.Visible = true;
        }
        private void InitaliseExpandedPatternRateOfTakeup()
        {
            costEscalation = new ViewCostEscalation();
            takeupRateRecurrence = new ViewTakeupRate();

            costEscalationGroup = new ViewExpandedBase();

            this.SuspendLayout();

            this.costEscalation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.costEscalation.Location = new System.Drawing.Point(0, 0);
            this.costEscalation.Size = new System.Drawing.Size(50, 108);
            this.costEscalation.TabIndex = 0;

            this.costEscalationGroup.Location = new System.Drawing.Point(0, 0);
            this.costEscalationGroup.Size = new System.Drawing.Size(50, 110);
            this.costEscalationGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.costEscalationGroup.TabIndex = 0;
            this.costEscalationGroup.TextGroupBox = "Cost Escalation";
            this.costEscalationGroup.DisplayPanel = costEscalation;

            this.takeupRateRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.takeupRateRecurrence.Location = new System.Drawing.Point(0, 0);
            this.takeupRateRecurrence.Size = new System.Drawing.Size(300, 300);
            this.takeupRateRecurrence.TabIndex = 1;

            // The Fill view is added before the Top group because WinForms docks children from the
            // end of the Controls collection. The group gets a 110-pixel strip, and
            // takeupRateRecurrence fills the space below it.
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.takeupRateRecurrence, this.costEscalationGroup });

            this.ResumeLayout();
        }

        private void InitaliseCompactPatternRateOfTakeup()
        {
            costEscalation = new ViewCostEscalation();
            takeupRateRecurrence = new ViewTakeupRate();
            // costEscalation is handed to the button instead of being added to Controls, so only
            // the 24-pixel button sits above the take-up view.
            costEscalationButton = new ViewCompactBase(costEscalation, "Cost Escalation");

            this.SuspendLayout();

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

            this.takeupRateRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.takeupRateRecurrence.Location = new System.Drawing.Point(0, 0);
            this.takeupRateRecurrence.Size = new System.Drawing.Size(300, 300);
            this.takeupRateRecurrence.TabIndex = 1;

            // This follows the same order rule as the expanded layout: the button docks to the top
            // first, then the take-up view fills the rest.
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.takeupRateRecurrence, this.costEscalationButton});

            this.ResumeLayout();
        }
        /// <summary>
        /// AfterDisplay must have run first, otherwise the child views are null. The take-up view
        /// receives the transaction before its item, so its rate combo is filled when the item
        /// is shown.
        /// </summary>
        public override void AfterRecurrenceItem()
        {
            base.AfterRecurrenceItem();

            costEscalation.RecurrenceItem = recurrenceItem;
            takeupRateRecurrence.TransactionItem = transaction;
            takeupRateRecurrence.RecurrenceItem = recurrenceItem;

            // costEscalation receives its transaction after its item, the reverse of the take-up
            // view's order.
            costEscalation.TransactionItem = transaction;

            // Null in expanded mode, where no button is created.
            if (costEscalationButton != null)
            {
                costEscalationButton.DisplayAssumptionDetails();
            }
        }
        public override void AfterDisplay()
        {
            InitalisePatternRateOfTakeup();
        }
    }
}
