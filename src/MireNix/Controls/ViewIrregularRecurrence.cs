/*
 * Hosts a recurrence editor panel for the irregular payment style: a grid of entered payments,
 * add/edit/remove buttons and a balance-payment row with its own date and running totals.
 * AfterRecurrenceItem loads the grid and balance controls from a RecurrenceStyleIrregular while
 * the inherited loading flag keeps the control handlers from writing back. Each button handler
 * changes the item's irregulars list, re-sorts it by payment date, recalculates, refreshes the
 * grid, updates the totals and saves the master project. Balance checkbox and date changes write
 * to the model and push the transaction's start, stop and duration into every open ViewProject
 * window.
 */
namespace MireNix.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using C1.Win.C1FlexGrid;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinEditors;
    using MireNix.Base;
    using MireNix.Helper;
    using MireNix.Model;
    using MireNix.Views;

    /// <summary>
    /// Works only when recurrenceItem is a RecurrenceStyleIrregular; with any other style the
    /// handlers and AfterRecurrenceItem do nothing to the model.
    /// </summary>
    public class ViewIrregularRecurrence : ViewRecurrence
    {

        internal UltraGroupBox irregularGrouping;
        internal UltraButton addButton;
        internal UltraButton editButton;
        internal UltraButton removeButton;
        internal System.Windows.Forms.Panel rightPanel;
        internal System.Windows.Forms.Panel bottomPanel;
        /// <summary>
        /// Grid row 0 is not a payment, so grid row N matches irregulars[N - 1] in the edit and
        /// remove handlers.
        /// </summary>
        internal IrregularResult enteredItems;
        internal System.Windows.Forms.Label balanceResult;
        internal System.Windows.Forms.Label totalResult;
        internal System.Windows.Forms.Label totalLabel;
        internal UltraDateTimeEditor balanceDateDetails;
        internal UltraCheckEditor balanceUseDetails;

        /// <summary>
        /// Holds the date editor's value from entering edit mode until leaving it, then goes back
        /// to null, so each edit compares against its own start value.
        /// </summary>
        private object balanceDateOrigCellVal;

        public ViewIrregularRecurrence() : base()
        {
            // Raised control events during construction see loading set and return before touching
            // the model.
            this.loading = true;
            this.InitaliseIrregularRecurrence();
            this.loading = false;
        }

        private void InitaliseIrregularRecurrence()
        {
            this.irregularGrouping = new Infragistics.Win.Misc.UltraGroupBox();
            this.addButton = new Infragistics.Win.Misc.UltraButton();
            this.editButton = new Infragistics.Win.Misc.UltraButton();
            this.removeButton = new Infragistics.Win.Misc.UltraButton();
            this.rightPanel = new System.Windows.Forms.Panel();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.enteredItems = new IrregularResult();
            this.balanceUseDetails = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.balanceDateDetails = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.balanceResult = new System.Windows.Forms.Label();
            this.totalResult = new System.Windows.Forms.Label();
            this.totalLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.irregularGrouping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.balanceDateDetails)).BeginInit();
            // Layout is held until every child is configured and docked, then resumed without
            // forcing an immediate pass.
            this.rightPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // enteredItems
            // 
            this.enteredItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enteredItems.Location = new System.Drawing.Point(0, 0);
            this.enteredItems.Size = new System.Drawing.Size(200, 200);
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(5, 5);
            this.addButton.Name = "ultraButton1";
            this.addButton.Size = new System.Drawing.Size(90, 30);
            this.addButton.TabIndex = 0;
            this.addButton.Text = "Add";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // editButton
            // 
            this.editButton.Location = new System.Drawing.Point(5, 40);
            this.editButton.Name = "ultraButton1";
            this.editButton.Size = new System.Drawing.Size(90, 30);
            this.editButton.TabIndex = 0;
            this.editButton.Text = "Edit";
            this.editButton.Click += new System.EventHandler(this.editButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Location = new System.Drawing.Point(5, 75);
            this.removeButton.Name = "ultraButton1";
            this.removeButton.Size = new System.Drawing.Size(90, 30);
            this.removeButton.TabIndex = 0;
            this.removeButton.Text = "Remove";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // rightPanel
            // 
            this.rightPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightPanel.Location = new System.Drawing.Point(0, 0);
            this.rightPanel.Size = new System.Drawing.Size(100, 100);
            this.rightPanel.Name = "rightPanel";
            // The three buttons are stacked 35 pixels apart (5, 40, 75) inside the right-docked
            // strip.
            this.rightPanel.Controls.AddRange(
                new System.Windows.Forms.Control[] { this.addButton, this.editButton, this.removeButton });
            // 
            // balanceUseDetails
            // 
            this.balanceUseDetails.Location = new System.Drawing.Point(5, 5);
            this.balanceUseDetails.Size = new System.Drawing.Size(180, 24);
            this.balanceUseDetails.Text = "Use balance payment";
            // Toggling this box decides whether the balance date is editable and how the two
            // totals are split.
            this.balanceUseDetails.CheckedChanged +=
                new System.EventHandler(this.balanceUseDetails_CheckedChanged);
            // 
            // balanceDateDetails
            // 
            this.balanceDateDetails.Location = new System.Drawing.Point(185, 5);
            this.balanceDateDetails.Size = new System.Drawing.Size(120, 24);
            this.balanceDateDetails.DateTime = new System.DateTime(2005, 8, 5, 0, 0, 0, 0);
            this.balanceDateDetails.DateTime = System.DateTime.Today;
            this.balanceDateDetails.Value = new System.DateTime(2005, 8, 5, 0, 0, 0, 0);
            // The editor starts at today's date; AfterRecurrenceItem replaces it with the model's
            // balance payment date.
            this.balanceDateDetails.Value = System.DateTime.Today;
            // Before/after edit-mode handlers detect typed changes; AfterCloseUp catches picks
            // from the drop-down calendar.
            this.balanceDateDetails.BeforeEnterEditMode +=
                new System.ComponentModel.CancelEventHandler(this.balanceDateDetails_BeforeEnterEditMode);
            this.balanceDateDetails.AfterExitEditMode +=
                new System.EventHandler(this.balanceDateDetails_AfterExitEditMode);
            this.balanceDateDetails.AfterCloseUp +=
                new System.EventHandler(this.balanceDateDetails_AfterCloseUp);
            // 
            // balanceResult
            // 
            this.balanceResult.Location = new System.Drawing.Point(315, 5);
            this.balanceResult.Size = new System.Drawing.Size(120, 24);
            // Placeholder text only; UpdateScreenFigures overwrites both result labels once
            // loading is false.
            this.balanceResult.Text = CommonSettings.strDOLLAR + "1,000.00";
            this.balanceResult.ForeColor = System.Drawing.Color.DarkBlue;
            this.balanceResult.BackColor = System.Drawing.Color.WhiteSmoke;
            this.balanceResult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // totalLabel
            // 
            this.totalLabel.Location = new System.Drawing.Point(190, 28);
            this.totalLabel.Size = new System.Drawing.Size(120, 24);
            this.totalLabel.Text = "Total";
            this.totalLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // totalResult
            // 
            this.totalResult.Location = new System.Drawing.Point(315, 28);
            this.totalResult.Size = new System.Drawing.Size(120, 24);
            this.totalResult.Text = CommonSettings.strDOLLAR + "1,000.00";
            this.totalResult.ForeColor = System.Drawing.SystemColors.ControlText;
            this.totalResult.BackColor = System.Drawing.Color.WhiteSmoke;
            this.totalResult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bottomPanel
            // 
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 0);
            this.bottomPanel.Size = new System.Drawing.Size(100, 60);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Controls.AddRange(
                new System.Windows.Forms.Control[] { this.balanceUseDetails, this.balanceDateDetails, this.balanceResult, this.totalLabel, this.totalResult, });
            // 
            // irregularGrouping
            // 
            this.irregularGrouping.Location = new System.Drawing.Point(0, 0);
            this.irregularGrouping.Size = new System.Drawing.Size(50, 200);
            this.irregularGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.irregularGrouping.Text = "Irregular styles";
            // WinForms docks controls from the end of the collection backwards, so rightPanel
            // takes its strip first and the Fill grid gets the remaining space; reversing this
            // array would let the grid cover the buttons.
            this.irregularGrouping.Controls.AddRange(
                new System.Windows.Forms.Control[] { this.enteredItems, this.rightPanel, });
            // 
            // ViewIrregularRecurrence
            // 
            this.Name = "irregularCostRecurrencePanel";
            this.Text = "Irregular cost recurrence entry panel";
            // Same docking order: bottomPanel is docked first and the group box fills what is left
            // above it.
            this.Controls.AddRange(
                new System.Windows.Forms.Control[] { this.irregularGrouping, this.bottomPanel, });
            ((System.ComponentModel.ISupportInitialize)(this.irregularGrouping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.balanceDateDetails)).EndInit();
            this.rightPanel.ResumeLayout(false);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

            this.RegisterEvents();
        }

        public override void AfterRecurrenceItem()
        {
            // Set so that assigning Checked and Value below does not trigger the handlers' model
            // writes and saves.
            this.loading = true;
            try
            {
                // For any other recurrence style the base method is not called and the controls
                // keep their previous contents.
                if (this.recurrenceItem is RecurrenceStyleIrregular)
                {
                    RecurrenceStyleIrregular rp = (RecurrenceStyleIrregular)this.recurrenceItem;
                    // The grid is bound to the item and transaction before its layout is built.
                    this.enteredItems.InitaliseClass(rp, this.transaction);
                    this.enteredItems.InitiateLayout();

                    // balance values
                    this.balanceUseDetails.Checked = rp.BalancePayment;
                    this.balanceDateDetails.Value = rp.BalancePaymentDate;
                    // The balance date is editable only while the balance payment is used,
                    // matching balanceUseDetails_CheckedChanged.
                    if (this.balanceUseDetails.Checked)
                    {
                        this.balanceDateDetails.ReadOnly = false;
                    }
                    else
                    {
                        this.balanceDateDetails.ReadOnly = true;
                    }

                    base.AfterRecurrenceItem();
                }
            }
            catch (Exception ex)
            {
                // Failures here go only to the console; the user sees no message and loading is
                // still reset below.
                System.Console.WriteLine("Error - AfterRecurrenceItem, line 1494: message is: " + ex.Message.ToString());
            }
            finally
            {
                // Cleared before UpdateScreenFigures, which returns at once while loading is true.
                this.loading = false;

                this.UpdateScreenFigures();
            }
        }

        private void UpdateScreenFigures()
        {
            // Skips work during construction and loading, when the grid figures are not yet set.
            if (this.loading) return;

            // With the balance payment used, the balance is folded into the total; for example
            // BalanceFigure 200 and GrandTotal 800 show a balance of 0.00 and a total of 1,000.00,
            // and unchecked they show 200.00 and 800.00.
            if (this.balanceUseDetails.Checked)
            {
                // Formatting with "C" uses the current culture's currency symbol and decimals.
                this.balanceResult.Text = decimal.Zero.ToString("C");
                this.totalResult.Text = (this.enteredItems.BalanceFigure + this.enteredItems.GrandTotal).ToString("C");
            }
            else
            {
                this.balanceResult.Text = this.enteredItems.BalanceFigure.ToString("C");
                this.totalResult.Text = this.enteredItems.GrandTotal.ToString("C");
            }
        }

        private void balanceUseDetails_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // These early returns leave the method, so the totals are not refreshed on those
                // paths.
                if (this.loading) return;
                if (this.recurrenceItem == null) return;

                if (this.recurrenceItem is RecurrenceStyleIrregular)
                {
                    RecurrenceStyleIrregular rp = (RecurrenceStyleIrregular)this.recurrenceItem;
                    // The flag is written to the model before the date editor is locked or
                    // unlocked and the project is saved.
                    rp.BalancePayment = this.balanceUseDetails.Checked;
                }

                if (this.balanceUseDetails.Checked)
                {
                    this.balanceDateDetails.ReadOnly = false;
                }
                else
                {
                    this.balanceDateDetails.ReadOnly = true;
                }

                // Every open ViewProject window gets the transaction's current start, stop and
                // duration, so the entry fields reflect the changed balance setting; stop is
                // refreshed after its value is set.
                if (BriveroState.Shell.MdiChildren.Length != 0)
                {
                    foreach (System.Windows.Forms.Form mdiChild in BriveroState.Shell.MdiChildren)
                    {
                        if (mdiChild is ViewProject)
                        {
                            ((ViewProject)mdiChild).viewTransactionEntry1.startDetails.Value = this.transaction.TaskStart;
                            ((ViewProject)mdiChild).viewTransactionEntry1.stopDetails.Value = this.transaction.TaskStop;
                            ((ViewProject)mdiChild).viewTransactionEntry1.stopDetails.Refresh();
                            ((ViewProject)mdiChild).viewTransactionEntry1.durationDetails.Value = this.transaction.TaskDuration;

                        }
                    }
                }

                // Saved after the views are updated; an exception anywhere above skips the save
                // but is logged and shown.
                BriveroState.Instance.MasterProject.Save();
            }
            catch (Exception ex)
            {
                Logger.Error("ViewIrregularRecurrence", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }

            // Runs after the catch as well, so the labels are refreshed even when saving fails.
            this.UpdateScreenFigures();
        }

        private void balanceDateDetails_AfterCloseUp(object sender, EventArgs e)
        {
            try
            {
                // Ignores the close-up raised while the editor is being loaded or before an item
                // is attached.
                if (this.loading) return;
                if (this.recurrenceItem == null) return;

                if (this.recurrenceItem is RecurrenceStyleIrregular)
                {
                    RecurrenceStyleIrregular rp = (RecurrenceStyleIrregular)this.recurrenceItem;
                    // Convert.ToDateTime throws if Value is not convertible; the catch logs and
                    // shows the error and the model keeps its old date.
                    rp.BalancePaymentDate = System.Convert.ToDateTime(this.balanceDateDetails.Value);
                }

                // Pushes the transaction's start, stop and duration into each open ViewProject, as
                // the checkbox handler does, but this handler does not save the project itself.
                if (BriveroState.Shell.MdiChildren.Length != 0)
                {
                    foreach (System.Windows.Forms.Form mdiChild in BriveroState.Shell.MdiChildren)
                    {
                        if (mdiChild is ViewProject)
                        {
                            ((ViewProject)mdiChild).viewTransactionEntry1.startDetails.Value = this.transaction.TaskStart;
                            ((ViewProject)mdiChild).viewTransactionEntry1.stopDetails.Value = this.transaction.TaskStop;
                            ((ViewProject)mdiChild).viewTransactionEntry1.stopDetails.Refresh();
                            ((ViewProject)mdiChild).viewTransactionEntry1.durationDetails.Value = this.transaction.TaskDuration;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewIrregularRecurrence", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        private void balanceDateDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Captures the value before typing starts so AfterExitEditMode can tell whether the
            // user changed it.
            this.balanceDateOrigCellVal = this.balanceDateDetails.Value;
        }

        private void balanceDateDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            // Only a real change reruns the close-up logic, so leaving the editor without editing
            // writes nothing.
            bool changed = false;

            object newVal = this.balanceDateDetails.Value;

            // Values are boxed objects, so this reference test alone is not enough; Equals below
            // decides.
            if (newVal != this.balanceDateOrigCellVal)
            {
                // A change from or to null does not count; only two non-null values that differ,
                // such as one day and the next, set changed.
                if (this.balanceDateOrigCellVal != null &&
                     newVal != null &&
                     !this.balanceDateOrigCellVal.Equals(newVal))
                {
                    changed = true;
                }
            }
            if (changed)
            {
                // Reuses the close-up handler so typed dates follow the same model write and view
                // update as picked dates.
                this.balanceDateDetails_AfterCloseUp(sender, e);
            }

            // Cleared so a stale value cannot be compared on the next edit.
            this.balanceDateOrigCellVal = null;
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.recurrenceItem is RecurrenceStyleIrregular)
                {
                    // A zero cost total blocks adding payments; a non-zero total of either sign
                    // passes.
                    if (this.transaction.cost.Total() == decimal.Zero)
                    {
                        BriveroState.MessageDisplay.ErrorMessage("The Irregular Pattern requires a Cost");
                        return;
                    }

                    RecurrenceStyleIrregular ifs = (RecurrenceStyleIrregular)this.recurrenceItem;

                    // The dialog is given the transaction's cost and is disposed on both the OK
                    // and cancel paths.
                    ViewIrregularEntry rse = new ViewIrregularEntry(this.transaction.cost);
                    rse.ShowDialog();
                    if (rse.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        // An OK result with no payment set still runs the sort, recalculation,
                        // refresh and save below.
                        if (rse.irregularBase != null)
                        {
                            ifs.irregulars.Add(rse.irregularBase);
                        }

                        // Keeps irregulars in payment-date order so grid rows and list indexes
                        // stay aligned for edit and remove.
                        this.SortIrregularItem(ifs);

                        // Calculate runs before RefreshData so the grid and the totals read the
                        // updated figures.
                        this.recurrenceItem.Calculate();
                        this.enteredItems.RefreshData();
                        rse.Dispose();
                        BriveroState.Instance.MasterProject.Save();
                    }
                    else
                    {
                        rse.Dispose();
                    }

                    // Runs after both OK and cancel, so the labels always reflect the current
                    // grid.
                    this.UpdateScreenFigures();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewIrregularRecurrence", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        private void SortIrregularItem(RecurrenceStyleIrregular rsi)
        {
            // Builds a date-ordered copy first; OrderBy is stable, so payments on the same date
            // keep their relative order.
            List<IrregularBase> newSortedList = new List<IrregularBase>();
            newSortedList.AddRange(rsi.irregulars.Cast<IrregularBase>().OrderBy(c => c.PaymentDate));

            // Emptied from the end so removals never shift the indexes still to be visited, and
            // the same collection instance is kept rather than replaced.
            for (int i = rsi.irregulars.Count - 1; i >= 0; i--)
            {
                rsi.irregulars.RemoveAt(i);
            }

            // Refills the cleared collection from the sorted copy, leaving it in ascending
            // payment-date order.
            foreach (IrregularBase ib in newSortedList)
            {
                rsi.irregulars.Add(ib);
            }
        }

        private void editButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.recurrenceItem is RecurrenceStyleIrregular)
                {
                    // RowSel counts grid rows, which start one before the list; for example RowSel
                    // 3 edits irregulars[2], and RowSel 0 or no selection gives a negative
                    // position and the message below.
                    int position = this.enteredItems.RowSel - 1;
                    if (position < 0)
                    {
                        BriveroState.MessageDisplay.ErrorMessage("No Rows to edit");
                        return;
                    }

                    RecurrenceStyleIrregular rsi = (RecurrenceStyleIrregular)this.recurrenceItem;

                    // The dialog opens pre-filled with the selected payment and the transaction's
                    // cost.
                    ViewIrregularEntry rse = new ViewIrregularEntry(this.transaction.cost, rsi.irregulars[position]);
                    rse.ShowDialog();
                    if (rse.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        if (rse.irregularBase != null)
                        {
                            // The edited payment replaces the old one by removal and append; the
                            // sort below moves it back into date order.
                            rsi.irregulars.RemoveAt(position);
                            rsi.irregulars.Add(rse.irregularBase);
                        }

                        this.SortIrregularItem(rsi);

                        this.recurrenceItem.Calculate();
                        this.enteredItems.RefreshData();
                        rse.Dispose();

                        // The wait cursor covers the scan of all project transactions below.
                        if (BriveroState.Shell.Cursor != System.Windows.Forms.Cursors.WaitCursor)
                        {
                            BriveroState.Shell.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                        }

                        // Duty cost transactions whose Relationships contain the current
                        // transaction take their start and stop from the earliest and latest
                        // payment dates in their own periods. A duty transaction with no periods
                        // keeps its dates.
                        foreach (object item in BriveroState.Instance.CurrentProject.Transactions)
                        {
                            if (item != BriveroState.Instance.CurrentTransaction &&
                                item is Transaction &&
                                ((Transaction)item).Cost is CostDutyCalculation &&
                                ((CostDutyCalculation)((Transaction)item).Cost).Relationships.Contains(BriveroState.Instance.CurrentTransaction) &&
                                ((Transaction)item).TransactionPeriods.Cast<TransactionPeriod>().Any())
                            {

                                ((Transaction)item).taskStart = ((Transaction)item).TransactionPeriods.Cast<TransactionPeriod>().Min(c => c.PaymentDate);
                                ((Transaction)item).taskStop = ((Transaction)item).TransactionPeriods.Cast<TransactionPeriod>().Max(c => c.PaymentDate);
                            }
                        }

                        // Restored after the scan; the save happens with the normal cursor.
                        BriveroState.Shell.Cursor = System.Windows.Forms.Cursors.Default;
                        BriveroState.Instance.MasterProject.Save();
                    }
                    else
                    {
                        rse.Dispose();
                    }

                    // Runs after both OK and cancel so the totals always match the grid.
                    this.UpdateScreenFigures();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewIrregularRecurrence", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.recurrenceItem is RecurrenceStyleIrregular)
                {
                    // Same grid-to-list offset as editing: RowSel 1 deletes irregulars[0], and a
                    // header or empty selection shows the message.
                    int position = this.enteredItems.RowSel - 1;
                    if (position < 0)
                    {
                        BriveroState.MessageDisplay.ErrorMessage("No Rows to delete");
                        return;
                    }

                    // The grid row is position + 1 because grid rows are offset by one from list
                    // indexes.
                    Row delRow = this.enteredItems.Rows[position + 1];

                    // The first column of the selected row names the payment in the confirmation
                    // prompt.
                    string strMsg = "Delete '" + delRow[0].ToString() + "'?";
                    string strTitle = "MireNix - Irregular pattern";
                    System.Windows.Forms.MessageBoxButtons btns = System.Windows.Forms.MessageBoxButtons.YesNo;
                    // Nothing changes unless the user answers Yes; No leaves the list, grid and
                    // saved project untouched.
                    if (System.Windows.Forms.MessageBox.Show(
                        this,
                        strMsg,
                        strTitle,
                        btns,
                        System.Windows.Forms.MessageBoxIcon.Exclamation,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1,
                        System.Windows.Forms.MessageBoxOptions.RightAlign)
                        == System.Windows.Forms.DialogResult.Yes)
                    {
                        RecurrenceStyleIrregular rsi = (RecurrenceStyleIrregular)this.recurrenceItem;
                        // Removal is by list index, so this relies on the list and grid being in
                        // the same order, which each sort keeps.
                        rsi.irregulars.RemoveAt(position);

                        // Removing from a sorted list keeps it sorted; the sort keeps the same
                        // ordering rule as add and edit.
                        this.SortIrregularItem(rsi);

                        // Recalculated before refreshing and updating totals so the grid and
                        // labels show figures without the deleted payment.
                        this.recurrenceItem.Calculate();
                        this.enteredItems.RefreshData();
                        this.UpdateScreenFigures();
                        BriveroState.Instance.MasterProject.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewIrregularRecurrence", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
    }
}
