using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;

using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;
using Brivero;

namespace MireNix.Controls
{
    public class ViewLease : ViewPattern
    {
        #region Please Do Not Edit this region unless you know what your doing
        /// <summary>
        /// Required field for designer support
        /// </summary>
        internal Panel topPanel;
        internal Panel fillPanel;
        internal Panel leaseCalculation;
        internal ViewCostEscalation costEscalation;
        internal ViewRangeRecurrence rangeRecurrence;
        internal Infragistics.Win.UltraWinEditors.UltraComboEditor leaseStyle;
        internal System.Windows.Forms.Label leaseStyleLabel;
        internal ViewExpandedBase costEscalationGroup;
        internal ViewCompactBase costEscalationButton;
        internal ViewExpandedBase rangeRecurrenceGroup;
        internal ViewCompactBase rangeRecurrenceButton;
        
        #endregion
        #region Public procedure regions

        public ViewLease()
        {
        }

        /// <summary>
        /// Initliase the programmatic elements that are common between versions
        /// </summary>
        public void InitalisePatternLease()
        {
            this.Visible = false;

            if (displayStyle == RecurrenceDisplayEnum.Expanded)
            {
                InitaliseExpandedPatternLease();
            }
            else
            {
                InitaliseCompactPatternLease();
            }

            InitaliseComboBoxes();

            this.Visible = true;
        }

        private void InitaliseExpandedPatternLease()
        {
            topPanel = new System.Windows.Forms.Panel();
            fillPanel = new System.Windows.Forms.Panel();
            leaseCalculation = new System.Windows.Forms.Panel();
            costEscalation = new ViewCostEscalation();
            rangeRecurrence = new ViewRangeRecurrence();
            leaseStyle = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            leaseStyleLabel = new System.Windows.Forms.Label();
            costEscalationGroup = new ViewExpandedBase();
            rangeRecurrenceGroup = new ViewExpandedBase();

            this.SuspendLayout();

            // 
            // topPanel
            // 
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Size = new System.Drawing.Size(this.Width, 134);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.TabIndex = 0;
            // 
            // fillPanel
            // 
            this.fillPanel.Location = new System.Drawing.Point(0, 0);
            this.fillPanel.Size = new System.Drawing.Size(this.Width, 124);
            this.fillPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fillPanel.TabIndex = 2;
            // 
            // leaseCalculation
            // 
            this.leaseCalculation.Location = new System.Drawing.Point(0, 0);
            this.leaseCalculation.Size = new System.Drawing.Size(this.Width, 24);
            this.leaseCalculation.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.leaseCalculation.TabIndex = 1;
            this.leaseCalculation.Controls.AddRange(new System.Windows.Forms.Control[] { leaseStyle, leaseStyleLabel });
            // 
            // costEscalation
            //
            this.costEscalation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.costEscalation.Location = new System.Drawing.Point(0, 0);
            this.costEscalation.Size = new System.Drawing.Size(50, 80);
            this.costEscalation.TabIndex = 0;
            // 
            // costEscalationGroup
            //
            this.costEscalationGroup.Location = new System.Drawing.Point(0, 0);
            this.costEscalationGroup.Size = new System.Drawing.Size(50, 80);
            this.costEscalationGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.costEscalationGroup.TabIndex = 0;
            this.costEscalationGroup.TextGroupBox = "Cost Escalation";
            this.costEscalationGroup.DisplayPanel = this.costEscalation;
            // 
            // rangeRecurrence
            //
            this.rangeRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rangeRecurrence.Location = new System.Drawing.Point(0, 0);
            this.rangeRecurrence.Size = new System.Drawing.Size(250, 110);
            this.rangeRecurrence.TabIndex = 1;
            // 
            // rangeRecurrenceGroup
            //
            this.rangeRecurrenceGroup.Location = new System.Drawing.Point(0, 0);
            this.rangeRecurrenceGroup.Size = new System.Drawing.Size(250, 80);
            this.rangeRecurrenceGroup.Dock = System.Windows.Forms.DockStyle.Right;
            this.rangeRecurrenceGroup.TabIndex = 0;
            this.rangeRecurrenceGroup.TextGroupBox = "Recurrance Range";
            this.rangeRecurrenceGroup.DisplayPanel = this.rangeRecurrence;
            // 
            // leaseStyleLabel
            // 
            this.leaseStyleLabel.Location = new System.Drawing.Point(10, 2);
            this.leaseStyleLabel.Size = new System.Drawing.Size(140, 22);
            this.leaseStyleLabel.Text = "Lease calculation";
            this.leaseStyleLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // leaseStyle
            //
            this.leaseStyle.Location = new System.Drawing.Point(150, 0);
            this.leaseStyle.Size = new System.Drawing.Size(150, 24);
            this.leaseStyle.SelectionChangeCommitted += new System.EventHandler(this.leaseStyle_SelectionChangeCommitted);

            this.topPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.costEscalationGroup, this.rangeRecurrenceGroup, this.leaseCalculation });

            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.fillPanel, this.topPanel });

            this.ResumeLayout();
        }

        private void InitaliseCompactPatternLease()
        {
            topPanel = new System.Windows.Forms.Panel();
            fillPanel = new System.Windows.Forms.Panel();
            leaseCalculation = new System.Windows.Forms.Panel();
            costEscalation = new ViewCostEscalation();
            rangeRecurrence = new ViewRangeRecurrence();
            leaseStyle = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            leaseStyleLabel = new System.Windows.Forms.Label();
            costEscalationButton = new ViewCompactBase(costEscalation, "Cost Escalation");
            rangeRecurrenceButton = new ViewCompactBase(rangeRecurrence, "Recurrence Range");

            this.SuspendLayout();

            // 
            // topPanel
            // 
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Size = new System.Drawing.Size(this.Width, 74);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.TabIndex = 0;
            // 
            // fillPanel
            // 
            this.fillPanel.Location = new System.Drawing.Point(0, 0);
            this.fillPanel.Size = new System.Drawing.Size(this.Width, 100);
            this.fillPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fillPanel.TabIndex = 2;
            // 
            // leaseCalculation
            // 
            this.leaseCalculation.Location = new System.Drawing.Point(0, 0);
            this.leaseCalculation.Size = new System.Drawing.Size(this.Width, 24);
            this.leaseCalculation.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.leaseCalculation.TabIndex = 1;
            this.leaseCalculation.Controls.AddRange(new System.Windows.Forms.Control[] { leaseStyle, leaseStyleLabel });
            // 
            // costEscalation
            //
            this.costEscalation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.costEscalation.Location = new System.Drawing.Point(0, 0);
            this.costEscalation.Size = new System.Drawing.Size(50, 90);
            this.costEscalation.TabIndex = 0;
            this.costEscalation.BackColor = System.Drawing.Color.White;
            this.costEscalation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // costEscalationButton
            //
            this.costEscalationButton.Location = new System.Drawing.Point(0, 0);
            this.costEscalationButton.Size = new System.Drawing.Size(100, 24);
            this.costEscalationButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.costEscalationButton.TabIndex = 0;
            // 
            // rangeRecurrence
            //
            this.rangeRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rangeRecurrence.Location = new System.Drawing.Point(0, 0);
            this.rangeRecurrence.Size = new System.Drawing.Size(100, 80);
            this.rangeRecurrence.TabIndex = 0;
            this.rangeRecurrence.BackColor = System.Drawing.Color.White;
            this.rangeRecurrence.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // rangeRecurrenceButton
            //
            this.rangeRecurrenceButton.Location = new System.Drawing.Point(0, 26);
            this.rangeRecurrenceButton.Size = new System.Drawing.Size(100, 24);
            this.rangeRecurrenceButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rangeRecurrenceButton.TabIndex = 1;
            // 
            // leaseStyleLabel
            // 
            this.leaseStyleLabel.Location = new System.Drawing.Point(10, 2);
            this.leaseStyleLabel.Size = new System.Drawing.Size(140, 22);
            this.leaseStyleLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.leaseStyleLabel.Text = "Lease calculation";
            // 
            // leaseStyle
            //
            this.leaseStyle.Location = new System.Drawing.Point(150, 0);
            this.leaseStyle.Size = new System.Drawing.Size(150, 24);
            this.leaseStyle.SelectionChangeCommitted += new System.EventHandler(this.leaseStyle_SelectionChangeCommitted);

            this.topPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.rangeRecurrenceButton, this.costEscalationButton, this.leaseCalculation });
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.fillPanel, this.topPanel });

            this.ResumeLayout();
        }

        #endregion

        #region Public functions

        public override void AfterRecurrenceItem()
        {
            base.AfterRecurrenceItem();

            costEscalation.RecurrenceItem = recurrenceItem;
            rangeRecurrence.RecurrenceItem = recurrenceItem;
            costEscalation.TransactionItem = transaction;

            if (rangeRecurrenceButton != null)
            {
                rangeRecurrenceButton.DisplayAssumptionDetails();
            }
            if (costEscalationButton != null)
            {
                costEscalationButton.DisplayAssumptionDetails();
            }
            if (recurrenceItem is RecurrenceStyleLease)
            {
                RecurrenceStyleLease leaseStyle = (RecurrenceStyleLease)recurrenceItem;
                this.leaseStyle.Value = leaseStyle.leaseBase.ToString();
                leaseStyle_SelectionChangeCommitted(null, new EventArgs());
            }
        }

        public override void AfterDisplay()
        {
            InitalisePatternLease();
        }

        #endregion

        #region Private procedures/functions

        private void InitaliseComboBoxes()
        {
            this.leaseStyle.Items.Add("Simple");
        }

        private void leaseStyle_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string leaseType = this.leaseStyle.Value.ToString();
            this.fillPanel.Controls.Clear();

            if (leaseType != "Complex")
            {
                ViewLeaseSimple viewLeaseSimple = new ViewLeaseSimple();
                viewLeaseSimple.RecurrenceItem = this.recurrenceItem;
                viewLeaseSimple.Dock = DockStyle.Fill;
                this.fillPanel.Controls.Add(viewLeaseSimple);
            }
        }
        #endregion
    }
}
