/*
 * Shows the project's cash-ledger expense and income accounts as a three-level tree grid: account
 * groups, then accounts, then transactions. Every row carries a description, amounts and a Use
 * checkbox, and the control keeps a caller-supplied list of the ticked items. InitiateLayout
 * builds the four columns, and InitaliseDetails then appends rows so that every parent row sits
 * above its children. RefreshRow fills each row's text and totals and ticks the row when its item
 * is already in SelectedItems. After a checkbox edit, the tick is carried down to children and up
 * to parents, the selected list is rebuilt from every ticked row, and ItemSelectedEvent fires.
 */
using C1.Win.C1FlexGrid;
using System;
using MireNix.Ledger;
using System.Collections;
using MireNix.Model;
using Brivero.DCF;
using System.Windows.Forms;
using Brivero.Financial;
using MireNix.Base;
using MireNix.Helper;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinDock;

namespace MireNix.Controls
{
    public class RelationshipSelector : BaseGridLayouts
    {
        /// <summary>
        /// Ticked row items shared with the caller. The setter stores the caller's list itself, and
        /// each checkbox edit clears and refills that same list, so it must be assigned before the
        /// user edits a tick.
        /// </summary>
        private ArrayList selectedItems;
        /// <summary>
        /// Transaction kept out of the tree: AddTransaction skips the object that is this same
        /// reference, so set it before InitaliseDetails.
        /// </summary>
        public object masterItem;

        public RelationshipSelector()
            : base()
        {
            // Every finished cell edit goes through this handler, which cascades ticks and
            // rebuilds the selection.
            this.AfterEdit += new RowColEventHandler(RelationshipSelector_AfterEdit);
        }

        public ArrayList SelectedItems
        {
            get { return selectedItems; }
            set { selectedItems = value; }
        }
        public object MasterItem { get { return masterItem; } set { masterItem = value; } }
        /// <summary>
        /// Fires only after an accepted Use edit, once SelectedItems already holds the new
        /// selection.
        /// </summary>
        public event EventHandler ItemSelectedEvent;
        private void RaiseItemSelectedEvent()
        {
            if (ItemSelectedEvent != null)
                ItemSelectedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Resets the grid to a header row and four columns. The other methods address the columns
        /// by index (0 Description, 1 Amount, 2 TotalAmount, 3 Use), so adding or reordering
        /// columns here means changing every numeric index below.
        /// </summary>
        public override void InitiateLayout()
        {
            base.InitiateLayout();
            //Start afresh
            Clear();
            AllowResizing = AllowResizingEnum.Columns;
            this.AllowEditing = true;
            //Remove headers.This is very important for the tree manager to recognise
            //node levels
            this.Cols.Fixed = 0;
            this.Rows.Fixed = 1;
            this.Cols.Count = 0;
            this.Rows.Count = 1; //One empty row for subheadings
            InitaliseColumnDetails("Description", "Description", typeof(string), FormatTypeEnum.String);

            InitaliseColumnDetails("Amount", "Amount", typeof(decimal), FormatTypeEnum.Dollar);
            InitaliseColumnDetails("TotalAmount", "Total " + CommonSettings.strDOLLAR + "'s", typeof(decimal), FormatTypeEnum.Dollar);
            // Typing Use as bool makes its cells checkboxes, whose state TickCheckboxColumn reads
            // through GetCellCheck.
            InitaliseColumnDetails("Use", "Use").DataType = typeof(bool);

            //Set Some Defaults
            Cols[0].Width = 250;
            Cols[3].Width = 50;
            // Of the value columns only Use stays editable; AfterEdit also ignores any edit that
            // lands in column 0 or 1.
            Cols[1].AllowEditing = false;
            Cols[2].AllowEditing = false;
            Cols[3].AllowEditing = true;

            // Tree lines and expand symbols are drawn in the Description column, using the node
            // levels that the Add methods set.
            this.Tree.Column = 0;
            this.Tree.Style = TreeStyleFlags.RightLines | TreeStyleFlags.Symbols;
            this.ExtendLastCol = true;
        }
        /// <summary>
        /// Recomputes every row, the header included; RefreshRow returns early for rows without
        /// UserData.
        /// </summary>
        public override void RefreshData()
        {
            base.RefreshData();
            foreach (Row row in Rows)
            {
                RefreshRow(row);
            }
        }
        /// <summary>
        /// Fills one row from its UserData. Group and account rows get a description and a total,
        /// and transaction rows get description, amount and total; each row is then ticked from
        /// selectedItems. Any exception is logged and shown, which can leave the row partly filled.
        /// </summary>
        private void RefreshRow(Row row)
        {
            try
            {
                if (row.UserData == null)
                    return;
                if (row.UserData is AccountOutline)
                {

                    AccountOutline accRowData = (AccountOutline)row.UserData;
                    row[0] = accRowData.Description;
                    // Group and account rows write only columns 0 and 2, so column 1 stays empty
                    // for them.
                    if (accRowData is AccountGroup)
                    {
                        row[2] = ((AccountGroup)accRowData).Total();
                    }
                    if ((row.UserData) is Account)
                    {
                        row[2] = ((Account)accRowData).Total();
                    }

                }
                else if (row.UserData is Transaction)
                {
                    System.Decimal total;
                    total = 0;
                    Transaction tran = (Transaction)row.UserData;
                    // Text before the first '~' becomes the description, and the tail from the '~'
                    // on, tilde included, goes to column 1. For example, "Rent~North" gives "Rent"
                    // and "~North".
                    if (!string.IsNullOrEmpty(tran.Description) && tran.Description.Contains("~"))
                    {
                        int indexo = tran.Description.IndexOf('~');
                        row[0] = tran.Description.Substring(0, indexo);
                        try
                        {
                            // The tail is written only when column 1 is string-typed; with the
                            // decimal column from InitiateLayout, only the part before '~' is
                            // shown.
                            if (this.Cols[1].DataType == typeof(string))
                            {
                                row[1] = tran.Description.Substring(indexo);
                            }
                        }
                        catch (Exception)
                        {
                            row[1] = "";
                        }
                    }
                    else
                    {
                        row[0] = tran.Description;
                        if (this.Cols[1].DataType == typeof(string))
                        {
                            row[1] = "";
                        }

                    }

                    // For irregular recurrence the total is the sum of the payment amounts of each
                    // irregular entry, unless BalancePayment is set.
                    if (tran.Recurrence is RecurrenceStyleIrregular)
                    {

                        RecurrenceStyleIrregular recurr = (RecurrenceStyleIrregular)tran.Recurrence;
                        decimal amount = tran.cost.Total();

                        TaxGST consumption = project.ConsumptionTax;
                        ConsumptionTypeEnum gstType = ConsumptionTypeEnum.None;
                        CostDollar CD = tran.cost as CostDollar;
                        if (CD != null)
                        {
                            gstType = CD.ConsumptionTax;
                        }
                        // A balance payment takes the whole cost total and ignores the individual
                        // irregular entries.
                        if(recurr.BalancePayment)
                        {
                            total = tran.Cost.Total();
                        }
                        else
                            foreach(IrregularBase ir in recurr.irregulars)
                        {
                            // Rate entries get a per-unit amount and other entries get the full
                            // amount. For example, with a cost total of 1200 over 12 units, an
                            // IrregularRate receives 100 and other kinds receive 1200; each
                            // returned period's paymentAmount is added.
                            TransactionPeriod tp = ir.Total(ir is IrregularRate ? amount / tran.cost.TotalUnitNumber() : amount, consumption,
                                    gstType);
                            total += tp.paymentAmount;
                        }

                        CostDollar costDollar = tran.cost as CostDollar;
                        if (costDollar != null)
                        {
                            row[1] = costDollar.Dollar;
                            row[2] = total;
                        }
                        // A percentage cost shows its own total in both column 1 and column 2 at
                        // this point.
                        CostPercentage costPercentage = tran.cost as CostPercentage;
                        if (costPercentage != null)
                        {
                            row[1] = costPercentage.Total();
                            row[2] = row[1];
                        }
                    }
                    else
                    {
                        // Without irregular recurrence, dollar costs and CostPercentageOf costs
                        // use the cost total, and any other cost type leaves total at 0.
                        CostDollar costDollar = tran.cost as CostDollar;
                        if (costDollar != null)
                        {
                            row[1] = costDollar.Dollar;
                            total = tran.cost.Total();
                        }
                        else if (tran.cost is CostPercentageOf)
                        {
                            total = tran.cost.Total();
                        }
                    }

                    // Whichever branch ran, column 2 of a transaction row ends up holding total.
                    row[2] = total;
                }
                // This runs for group and account rows too, so any level can start out ticked.
                IsItemPresent(row);
            }
            catch (Exception ex)
            {
                Logger.Error("RelationshipSelector", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }

        }

        /// <summary>
        /// Writes 1 to column 3 when the row's UserData is the same object as an entry of
        /// selectedItems, and 0 otherwise. A null or empty list gives 0, and the break keeps the 1
        /// once a match is found.
        /// </summary>
        private void IsItemPresent(Row row)
        {
            try
            {
                int Result = 0;

                if (selectedItems != null && selectedItems.Count > 0)
                {
                    foreach (object ao in selectedItems)
                    {

                        if (row.UserData == ao)
                        {
                            Result = 1;
                            break;
                        }
                        else
                        {

                            Result = 0;
                        }
                    }
                }
                row[3] = Result;
            }
            catch (Exception ex)
            {

                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Appends rows below the existing ones, so call InitiateLayout first to start from the
        /// header alone. Expenses or Revenue shows that single group unfiltered; any other value
        /// shows both groups and hides transactions tied to tranRemoveInRelationShip. It does
        /// nothing without a project.
        /// </summary>
        public void InitaliseDetails(RelationShipDisplayEnum rsde, Transaction tranRemoveInRelationShip = null)
        {
            try
            {
                if (project == null)
                {
                    return;
                }

                LedgerCash ledger = project.ledger.CashAccounts;

                if (rsde == RelationShipDisplayEnum.Expenses)
                {
                    AddAccountGroup(ledger.Expenses, null);
                }
                else if (rsde == RelationShipDisplayEnum.Revenue)
                {
                    AddAccountGroup(ledger.Income, null);
                }
                else
                {
                    AddAccountGroup(ledger.Expenses, tranRemoveInRelationShip);
                    AddAccountGroup(ledger.Income, tranRemoveInRelationShip);
                }

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Adds a level-0 group row, styled GrandTotal across every column, followed by one subtree
        /// per sub-account. Parents always precede their children, and the tick cascade depends on
        /// that order.
        /// </summary>
        private void AddAccountGroup(AccountGroup accGrp, Transaction tranRemoveInRelationShip = null)
        {
            try
            {
                Row r = this.Rows.Add();
                r.UserData = accGrp;
                r.IsNode = true;
                r.Node.Level = 0; //Level 1
                CellRange rg;
                rg = this.GetCellRange(r.Index, 0, r.Index, this.Cols.Count - 1);
                rg.Style = this.Styles["GrandTotal"];
                RefreshRow(r);

                if (accGrp.SubAccounts.Count > 0)
                {
                    foreach (Account row in accGrp.SubAccounts)
                    {
                        AddAccount(row, tranRemoveInRelationShip);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("RelationshipSelector", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        /// <summary>
        /// Adds a level-1 account row styled Subtotal0, then its transactions at level 2, filtered
        /// when tranRemoveInRelationShip is given.
        /// </summary>
        private void AddAccount(Account acc, Transaction tranRemoveInRelationShip = null)
        {
            try
            {
                Row r = this.Rows.Add();
                r.UserData = acc;

                CellRange rg;
                rg = this.GetCellRange(r.Index, 0, r.Index, this.Cols.Count - 1);
                rg.Style = this.Styles["Subtotal0"];
                r.IsNode = true;
                r.Node.Level = 1; //Level 2
                RefreshRow(r);

                if (acc.Transactions.Count > 0)
                {
                    foreach (Transaction row in acc.Transactions)
                    {
                        if (tranRemoveInRelationShip == null)
                        {
                            AddTransaction(row);
                        }
                        else
                        {
                            // Counts the related Transactions whose own CostPercentageOf
                            // relationships contain tranRemoveInRelationShip; a transaction
                            // without a CostPercentageOf cost counts 0.
                            int i = row.Cost is CostPercentageOf ? ((CostPercentageOf)row.Cost).Relationships.ToArray().Where(c => c is Transaction).Cast<Transaction>().Where(c => c.Cost is CostPercentageOf && ((CostPercentageOf)c.Cost).Relationships.Contains(tranRemoveInRelationShip)).Count() : 0;
                            // Example with T as the transaction to remove: if B is a percentage of
                            // T, B is skipped directly. If C is a percentage of B, C is skipped
                            // through i = 1. If D is a percentage of C, D is still shown. Only
                            // direct and one-step links are filtered.
                            if (!(row.Cost is CostPercentageOf && ((CostPercentageOf)row.Cost).Relationships.Contains(tranRemoveInRelationShip)) && i <= 0)
                            {
                                AddTransaction(row);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("RelationshipSelector", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        private void AddTransaction(Transaction tran)
        {
            try
            {
                // masterItem is typed object, so this comparison is by reference.
                if (tran == masterItem)
                    return;
                Row r = this.Rows.Add();
                r.UserData = tran;
                r.IsNode = true;
                r.Node.Level = 2; //Level 3
                RefreshRow(r);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Handles a finished edit. It rejects edits in columns 0 and 1, cascades the tick,
        /// rebuilds selectedItems from every ticked row and raises ItemSelectedEvent. Errors are
        /// shown in a message box.
        /// </summary>
        private void RelationshipSelector_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                if (e.Col < 2)
                {
                    e.Cancel = true;
                    return;
                }

                Row row = Rows[e.Row];
                // The cascade runs before the null check and reads the tick that was just entered.
                TickCheckboxColumn(row);

                if (row.UserData == null)
                {
                    e.Cancel = true;
                    return;
                }

                // The caller's list is rebuilt from scratch rather than patched, so it always
                // mirrors the grid's ticks.
                selectedItems.Clear();


                foreach (Row r in Rows)
                {
                    // Row 0 is the header. Every other ticked row adds its UserData, so groups,
                    // accounts and transactions can all appear in the list.
                    if (r.Index != 0 && (bool)r[3] == true)
                    {
                        selectedItems.Add(r.UserData);

                    }
                }

                RaiseItemSelectedEvent();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Carries the edited row's tick through the tree. A group sets all of its accounts and
        /// their transactions, and an account sets its transactions and then rechecks its group. A
        /// transaction ticks its account only when all of that account's transactions are ticked,
        /// and unticks its account and group when it is cleared.
        /// </summary>
        private void TickCheckboxColumn(Row row)
        {
            try
            {
                int level = row.Node.Level;
                if (level == 0)
                {
                    CheckEnum check = GetCellCheck(row.Index, 3);
                    Brivero.Financial.Ledger.AccountCollection subaccs = ((AccountGroup)row.UserData).SubAccounts;
                    ArrayList arrList = subaccs.InnerItems;
                    if (check == CheckEnum.Checked)
                    {

                        foreach (Row r in Rows)
                        {
                            // Index 0 is the header and index 1 is the first group row, neither of
                            // them a child, so the scan starts at 2. Only accounts in this group
                            // and transactions whose Account is in it change.
                            if (r.Index >= 2)
                            {
                                if (r.Node.Level == 1)
                                {
                                    Account acc = (Account)r.UserData;
                                    if (arrList.Contains(acc))
                                    {
                                        r[3] = true;
                                    }
                                }
                                else if (r.Node.Level == 2)
                                {
                                    Account acc = ((Transaction)r.UserData).Account;
                                    if (arrList.Contains(acc))
                                    {
                                        r[3] = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (Row r in Rows)
                        {
                            if (r.Index >= 2)
                            {
                                if (r.Node.Level == 1)
                                {
                                    Account acc = (Account)r.UserData;
                                    if (arrList.Contains(acc))
                                    {
                                        r[3] = false;
                                    }
                                }
                                else if (r.Node.Level == 2)
                                {
                                    Account acc = ((Transaction)r.UserData).Account;
                                    if (arrList.Contains(acc))
                                    {
                                        r[3] = false;
                                    }
                                }
                            }
                        }

                    }
                }
                else if (level == 1)
                {
                    Account acc = (Account)row.UserData;
                    if (GetCellCheck(row.Index, 3) == CheckEnum.Checked)
                    {
                        TickCheckboxLevel1(acc);
                    }
                    else
                    {
                        UnTickCheckboxLevel1(acc);
                    }
                }
                else if (level == 2)
                {
                    // A ticked transaction ticks its account only if every transaction of that
                    // account is ticked.
                    if (GetCellCheck(row.Index, 3) == CheckEnum.Checked)
                    {
                        bool tickParent = true;

                        Account acc = ((Transaction)row.UserData).Account;
                        // Index of the account row. It is found before any sibling transaction
                        // because the account row sits above its transactions.
                        int znode = 0;
                        foreach (Row r in Rows)
                        {
                            if (r.Index != 0)
                            {
                                if (r.Node.Level == 1)
                                {
                                    if ((Account)r.UserData == acc)
                                    {
                                        znode = r.Index;
                                    }
                                }
                                else if (r.Node.Level == 2)
                                {
                                    if (((Transaction)r.UserData).Account == acc)
                                    {
                                        if ((bool)r[3] == false)
                                        {
                                            tickParent = false;
                                            // Stopping early is safe here: the account row was
                                            // already passed, since it sits above its
                                            // transactions.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        if (tickParent)
                        {
                            // The account row must be ticked before TickCheckboxLevel1 checks the
                            // sibling accounts, or its own unticked state would keep the group
                            // unticked.
                            Rows[znode][3] = true;
                            TickCheckboxLevel1(acc);
                        }
                    }
                    else
                    {
                        // Unticking a transaction clears its account and that account's group. The
                        // group row sits above the account row, so xnode is set before the break.
                        Account acc = ((Transaction)row.UserData).Account;
                        int xnode = 0;
                        foreach (Row r in Rows)
                        {
                            if (r.Index != 0)
                            {
                                if (r.Node.Level == 0)
                                {
                                    if (((AccountGroup)r.UserData).SubAccounts.InnerItems.Contains(acc))
                                    {
                                        xnode = r.Index;
                                    }
                                }
                                else if (r.Node.Level == 1)
                                {
                                    if ((Account)r.UserData == acc)
                                    {
                                        r[3] = false;
                                        break;
                                    }
                                }
                            }
                        }
                        Rows[xnode][3] = false;
                    }

                }
            }
            catch (Exception ex)
            {

                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Clears the ticks on every transaction of the account and on the group that contains it.
        /// The account row itself keeps the value the user just entered.
        /// </summary>
        private void UnTickCheckboxLevel1(Account currentAcc)
        {
            try
            {

                Row xRow = null;
                foreach (Row r in Rows)
                {
                    if (r.Index != 0)
                    {
                        if (r.Node.Level == 0)
                        {
                            if (((AccountGroup)r.UserData).SubAccounts.InnerItems.Contains(currentAcc))
                            {
                                xRow = r;
                            }
                        }
                        else if (r.Node.Level >= 2)
                        {
                            if (((Transaction)r.UserData).Account == currentAcc)
                            {
                                r[3] = false;
                            }
                        }
                    }
                }

                // The group can no longer be fully ticked once one of its accounts is cleared.
                xRow[3] = false;
            }
            catch (Exception ex)
            {

                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Ticks every transaction of the account, then ticks the containing group only if each of
        /// that group's accounts is ticked. Example: with accounts A and B, ticking A while B is
        /// unticked leaves the group false, and ticking B afterwards sets it true.
        /// </summary>
        private void TickCheckboxLevel1(Account currentAcc)
        {
            try
            {
                bool tickParent = true;
                Row xRow = null;
                Brivero.Financial.Ledger.AccountCollection subAccList = null;
                foreach (Row r in Rows)
                {
                    if (r.Index != 0)
                    {
                        if (r.Node.Level == 0)
                        {
                            subAccList = ((AccountGroup)r.UserData).SubAccounts;
                            foreach (Account acc in subAccList)
                            {

                            }
                            // Remembers the matching group row, and continue moves on to the next
                            // row.
                            if (subAccList.InnerItems.Contains(currentAcc))
                            {
                                xRow = r;
                                continue;
                            }
                        }
                        if (r.Node.Level == 2)
                        {
                            if (((Transaction)r.UserData).Account == currentAcc)
                            {
                                r[3] = true;
                            }
                        }
                        else if (r.Node.Level == 1)
                        {
                            // Only accounts below the matching group row that belong to it are
                            // checked. The account being ticked is already true at this point.
                            if ((bool)r[3] == false && xRow != null)
                            {
                                if (((AccountGroup)xRow.UserData).SubAccounts.InnerItems.Contains((Account)r.UserData))
                                {
                                    tickParent = false;
                                }
                            }
                        }
                    }
                }
                // Group rows in other groups are untouched; only the group holding currentAcc gets
                // the result.
                xRow[3] = tickParent;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);

            }
        }
    }
}
