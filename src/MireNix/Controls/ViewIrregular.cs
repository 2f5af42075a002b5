/*
 * Builds the pane for an irregular recurrence pattern: a cost escalation view at the top and an
 * irregular recurrence view filling the rest. AfterDisplay triggers the build. The expanded layout
 * puts cost escalation inside a titled ViewExpandedBase group, and the compact layout hands it to
 * a ViewCompactBase button. AfterRecurrenceItem then passes the inherited recurrenceItem and
 * transaction to both child views, so it must run after AfterDisplay or the child fields are still
 * null.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Brivero;

namespace MireNix.Controls
{
    public class ViewIrregular : MireNix.Controls.ViewPattern
    {
        #region "Irregular"

        //Cost Escalation
        internal MireNix.Controls.ViewCostEscalation costEscalation;

        //Irregular Recurrence
        internal MireNix.Controls.ViewIrregularRecurrence irregularRecurrence;


        #endregion

        #region "Compact - Fixed"

        //Cost Escalation
        internal MireNix.Controls.ViewExpandedBase costEscalationGroup;
        /// <summary>
        /// Only the compact layout creates this, so in expanded mode it stays unassigned and
        /// AfterRecurrenceItem skips it.
        /// </summary>
        internal MireNix.Controls.ViewCompactBase costEscalationButton;

        #endregion


        public ViewIrregular() : base()
        {

        }
        /// <summary>
        /// The control stays hidden while children are created and docked, so a half-built layout
        /// is not drawn. Any displayStyle other than Expanded selects the compact layout.
        /// </summary>
        public void InitalisePatternIrregular()
        {
            this.Visible = false;

            if (displayStyle == RecurrenceDisplayEnum.Expanded)
            {
                InitaliseExpandedPatternIrregular();
            }
            else
            {
                InitaliseCompactPatternIrregular();
            }

            this.Visible = true;
        }
        private void InitaliseExpandedPatternIrregular()
        {
            costEscalation = new ViewCostEscalation();
            irregularRecurrence = new ViewIrregularRecurrence();

            costEscalationGroup = new ViewExpandedBase();

            this.SuspendLayout();

            this.costEscalation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.costEscalation.Location = new System.Drawing.Point(0, 0);
            this.costEscalation.Size = new System.Drawing.Size(50, 108);

            this.costEscalationGroup.Location = new System.Drawing.Point(0, 0);
            this.costEscalationGroup.Size = new System.Drawing.Size(50, 110);
            this.costEscalationGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.costEscalationGroup.TabIndex = 0;
            this.costEscalationGroup.TextGroupBox = "Cost Escalation";
            this.costEscalationGroup.DisplayPanel = costEscalation;


            this.irregularRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.irregularRecurrence.Location = new System.Drawing.Point(0, 0);
            this.irregularRecurrence.Size = new System.Drawing.Size(300, 300);

            // The Fill control is added first because WinForms docks children starting from the
            // end of the Controls collection. costEscalationGroup therefore claims a 110-pixel
            // strip at the top, and irregularRecurrence fills what remains, ignoring its 300x300
            // size.
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.irregularRecurrence, this.costEscalationGroup });

            this.ResumeLayout();
        }

        private void InitaliseCompactPatternIrregular()
        {
            costEscalation = new ViewCostEscalation();
            irregularRecurrence = new ViewIrregularRecurrence();
            // costEscalation is passed to the button with its caption instead of being added to
            // Controls, so only the 24-pixel button strip sits above the irregular view.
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

            this.irregularRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.irregularRecurrence.Location = new System.Drawing.Point(0, 0);
            this.irregularRecurrence.Size = new System.Drawing.Size(300, 300);

            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.irregularRecurrence, this.costEscalationButton });

            this.ResumeLayout();
        }
        public override void AfterRecurrenceItem()
        {
            base.AfterRecurrenceItem();

            // The irregular view receives the transaction before the recurrence item, the same
            // order the take-up view uses.
            costEscalation.RecurrenceItem = recurrenceItem;
            irregularRecurrence.transaction = transaction;
            irregularRecurrence.RecurrenceItem = recurrenceItem;

            costEscalation.TransactionItem = transaction;
            // DisplayAssumptionDetails runs only after costEscalation has received both the item
            // and the transaction.
            if (costEscalationButton != null)
            {
                costEscalationButton.DisplayAssumptionDetails();
            }
        }
        public override void AfterDisplay()
        {
            InitalisePatternIrregular();
        }

    }
}
