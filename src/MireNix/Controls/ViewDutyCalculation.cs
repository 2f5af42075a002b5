/*
 * Shows a duty-calculation cost item as a panel built on ViewPercentageOf: the inherited
 * percentage input and result controls are hidden, and a duty drop-down plus a result label are
 * added in their place. LoadDutyDetails fills the drop-down from the project's state-region taxes
 * and duties, and committing a choice looks the duty up by description, assigns it to the
 * CostDutyCalculation and shows its result. The cost item must be a CostDutyCalculation whose
 * rootParent is a Project, because the selection, loading and total code all cast to those types.
 * Whenever the base class recalculates, the result label is rewritten with the item's total.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Brivero.DCF.Model;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;
using MireNix.Views;

namespace MireNix.Controls
{
    public class ViewDutyCalculation : ViewPercentageOf
    {
        
        #region INITIALISE

        internal Label      dutySelectionLabel;
        /// <summary>
        /// Holds duty descriptions as plain strings, so each item's DataValue is the description
        /// text later used for the lookup.
        /// </summary>
        internal UltraComboEditor      dutySelectionDetails;

        internal Label      dutyResultLabel;
        internal Label      dutyResultDisplayLabel;
        
        public ViewDutyCalculation()
        {
            InitialiseDutyCalculation();
            
            // The inherited percentage input and result are hidden because this panel shows a duty
            // instead; LoadDutyDetails hides them again.
            percentageOfDetails.Visible = false;
            percentageOfResultDisplayLabel.Visible = false;
            percentageOfResultLabel.Visible = false;
        }

        private void InitialiseDutyCalculation()
        {
            this.dutySelectionLabel = new Label();

            this.dutySelectionDetails = new UltraComboEditor();
           
            this.dutyResultLabel = new Label();
            this.dutyResultDisplayLabel = new Label();
            
            ((System.ComponentModel.ISupportInitialize)(this.dutySelectionDetails)).BeginInit();
            this.dutySelectionDetails.SuspendLayout();

            //Dutys 
            //
            //dutySelectionLabel
            //
            this.dutySelectionLabel.Location = new System.Drawing.Point(labelLeft, percentageOfResultLabel.Height - 24 + percentageOfResultLabel.Top + rowSpacing);
            this.dutySelectionLabel.Size = new System.Drawing.Size(labelWidth, percentageOfDetails.Height);
            this.dutySelectionLabel.Text = "Duty";
            this.dutySelectionLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.dutySelectionLabel.TabIndex = 0;
            this.dutySelectionLabel.Name = "dutySelectionLabel";
            
            //dutySelectionDetails
            //
            this.dutySelectionDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            // The DropDownList style set above lets the user pick only one of the loaded
            // descriptions, not type free text.
            this.dutySelectionDetails.MaxDropDownItems = 8;
            this.dutySelectionDetails.DropDownListWidth = -1;
            // Both parts of the duty row share one top: percentageOfResultLabel's Top, plus its
            // Height less 24, plus rowSpacing. With a 24-pixel label at Top 40 and rowSpacing 8
            // that gives 48, one spacing below the hidden label's top.
            this.dutySelectionDetails.Location = new System.Drawing.Point(entryLeft, percentageOfResultLabel.Height - 24 + percentageOfResultLabel.Top + rowSpacing);
            this.dutySelectionDetails.Size = new System.Drawing.Size(this.Size.Width - entryOffset, percentageOfDetails.Height);
            this.dutySelectionDetails.TabIndex = 20;
            this.dutySelectionDetails.Name = "dutySelectionDetails";
            // Committing a choice in this list is the only place in this class where the selected
            // duty is written back to the cost item.
            this.dutySelectionDetails.SelectionChangeCommitted += new System.EventHandler(dutySelectionDetails_SelectionChangeCommitted);
            //

            //Duty result
            //
            //dutyResultLabel
            //
            this.dutyResultLabel.Location = new System.Drawing.Point(labelLeft, dutySelectionLabel.Height + dutySelectionLabel.Top + rowSpacing);
            this.dutyResultLabel.Size = new System.Drawing.Size(labelWidth, percentageOfDetails.Height);
            this.dutyResultLabel.Text = "Duty " + CommonSettings.strDOLLAR + "'s";
            this.dutyResultLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.dutyResultLabel.TabIndex = 0;
            this.dutyResultLabel.Name = "dutyResultLabel";

            //dutyResultDisplayLabel
            //
            this.dutyResultDisplayLabel.Location = new System.Drawing.Point(entryLeft, dutySelectionLabel.Height + dutySelectionLabel.Top + rowSpacing);
            this.dutyResultDisplayLabel.Size = new System.Drawing.Size(this.Size.Width - entryOffset, percentageOfDetails.Height);
            this.dutyResultDisplayLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.dutyResultDisplayLabel.TabIndex = 0;
            this.dutyResultDisplayLabel.Name = "dutyResultDisplayLabel";
            this.dutyResultDisplayLabel.ForeColor = Color.Blue;
            //


            this.Controls.AddRange(new Control[] { dutySelectionLabel, dutySelectionDetails, dutyResultLabel, dutyResultDisplayLabel});

            this.Name = "dutyCalculationPanel";
            this.Text = "Duty calculation entry panel";

            ((System.ComponentModel.ISupportInitialize)(this.dutySelectionDetails)).EndInit();
            this.dutySelectionDetails.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Does nothing until a cost item is attached. Otherwise the base class reacts first, and
        /// then the recalculation runs so the total label matches the new item.
        /// </summary>
        public override void AfterCostItem()
        {
            if (costItem == null)
                return;

            base.AfterCostItem();
            AfterUpdatePercentageCalculations();
        }

        /// <summary>
        /// The selected description is looked up in the project's taxes-and-duties collection, and
        /// the TaxDutyManager found becomes the item's DutyCalculation. Any exception is logged and
        /// shown to the user rather than passed on, including one caused by nothing being selected
        /// or by a cost item of another type.
        /// </summary>
        private void dutySelectionDetails_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                string dutyDescription    = dutySelectionDetails.SelectedItem.DataValue.ToString();
                
                CostDutyCalculation costTaxCalculation     = (CostDutyCalculation)costItem;
                Project                 project                 = (Project)costTaxCalculation.rootParent;
                TaxDutyManagerCollection taxAndDutyCollection   = project.StateRegion.taxesAndDuties;

                // The disableEvents flags are raised on the project, the cost item and the
                // collection before DutyCalculation is assigned, and cleared afterwards in reverse
                // order.
                project.disableEvents = true;
                costTaxCalculation.disableEvents = true;
                taxAndDutyCollection.disableEvents = true;
                
                costTaxCalculation.DutyCalculation = (TaxDutyManager)taxAndDutyCollection.GetItem(dutyDescription);
                // This shows DutyResult, whereas AfterUpdatePercentageCalculations shows Total()
                // as currency; the next recalculation replaces this text.
                dutyResultDisplayLabel.Text = costTaxCalculation.DutyResult;

               
                //Release disable events
                //
                taxAndDutyCollection.disableEvents = false;
                costTaxCalculation.disableEvents = false;
                // After events are re-enabled, the next step runs only when the current
                // transaction has transaction periods. It sets the active project window's
                // transaction start to the earliest PaymentDate and its stop to the latest, so the
                // active MDI child must be a ViewProject.
                project.DisableEvents = false;


                //Apply to Transaction date, if there are TransactionPeriods set
                if (BriveroState.Instance.CurrentTransaction.TransactionPeriods.Count > 0)
                {
                    ((ViewProject)BriveroState.Shell.ActiveMdiChild).viewTransactionEntry1.startDetails.Value = (from c in BriveroState.Instance.CurrentTransaction.TransactionPeriods.Cast<TransactionPeriod>()
                                                                                                                 select c.PaymentDate).Min();

                    ((ViewProject)BriveroState.Shell.ActiveMdiChild).viewTransactionEntry1.stopDetails.Value = (from c in BriveroState.Instance.CurrentTransaction.TransactionPeriods.Cast<TransactionPeriod>()
                                                                                                                select c.PaymentDate).Max();
                }

            }

            catch (Exception ex)
            {
                // Errors are logged under this class name and reported through the shared message
                // display.
                Logger.Error("ViewDutyCalculation", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Adds the Description of every item in the project's state-region taxes and duties to the
        /// list, then preselects the cost item's current duty. Items are appended without clearing
        /// the list, so each call adds the whole set again.
        /// </summary>
        public void LoadDutyDetails()
        {
            try
            {
                CostDutyCalculation costTaxManager = ((CostDutyCalculation)costItem);
                
                foreach(BriveroBaseItemClass item in ((Project)costTaxManager.rootParent).StateRegion.taxesAndDuties)
                {
                    dutySelectionDetails.Items.Add(item.Description);
                }


                if (costTaxManager.DutyCalculation != null)
                {
                    // Selection matches by value, so the saved duty is shown only when its
                    // ToString text equals one of the added descriptions.
                    dutySelectionDetails.Value = costTaxManager.DutyCalculation.ToString();
                }

                percentageOfDetails.Visible = false;
                percentageOfResultDisplayLabel.Visible = false;
                percentageOfResultLabel.Visible = false;

            }

            catch (Exception ex)
            {
                Logger.Error("ViewDutyCalculation", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Runs the base recalculation first, then shows the cost item's Total() in the current
        /// culture's currency format; for example, 1234.5 becomes $1,234.50 under en-US.
        /// </summary>
        protected override void AfterUpdatePercentageCalculations()
        {
            base.AfterUpdatePercentageCalculations();

            CostDutyCalculation costTaxCalculation     = (CostDutyCalculation)costItem;
            dutyResultDisplayLabel.Text = costTaxCalculation.Total().ToString("C");
        } 
        
    }
}
