/*
 * Builds grid controls on the shared BaseGridLayouts base for a project's financial views. Two
 * result grids lay out fixed row labels under a single Results column, and their RefreshData
 * bodies are empty. WorkSheetEntry shows the project ledger's cash accounts as a three-level tree:
 * expense and income groups, then their accounts, then transactions. Each row's UserData holds the
 * model object that RefreshRow reads to fill the cells. InitiateLayout must run before rows are
 * added, because filling, sorting and editing all address columns 0–7 by position, and edits are
 * written back to the model by reflection using the column names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Helper;
using Brivero.DCF;
using MireNix.Ledger;

namespace MireNix.Controls
{
    public class SimpleFinancialPerformance : BaseGridLayouts
    {
        public SimpleFinancialPerformance()
        {
            this.Name = "simpleFinancialPerformance";
        }

        public override void RefreshData()
        {
        }

        public override void RefreshText()
        {
        }
    }


    /// <summary>
    /// Read-only results grid with one label column plus a Results column; each indicator row
    /// carries its own value type and percentage or dollar format, and RefreshData writes no
    /// values.
    /// </summary>
    public class KeyIndicators : BaseGridLayouts
    {
        public KeyIndicators()
        {
            this.Name = "keyIndicators";

            // The layout is built in the constructor, so the labelled rows exist as soon as the
            // control is created.
            InitiateLayout();
        }

        public override void InitiateLayout()
        {
            base.InitiateLayout();

            Clear();

            AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.Columns;
            AllowEditing = false;
            HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;

            // One fixed column holds the row labels and one fixed row is the header; the counts
            // start at just those fixed cells and the helper calls below append the rest.
            Cols.Fixed = 1;
            Rows.Fixed = 1;

            Cols.Count = 1;

            // Resetting the count to the header row means a repeated InitiateLayout rebuilds the
            // labels rather than appending a second set.
            Rows.Count = 1;

            //====================================
            // Column Details
            InitaliseColumnDetails("Results", "");

            //====================================
            //Row Details
            InialiseRowDetails(0, "Accounting rate of return", typeof(double), FormatTypeEnum.Percentage);
            InialiseRowDetails(0, "Equity internal rate of return", typeof(double), FormatTypeEnum.Percentage);
            InialiseRowDetails(0, "Gross profit rate", typeof(double), FormatTypeEnum.Percentage);
            InialiseRowDetails(0, "Income return on costs", typeof(double), FormatTypeEnum.Percentage);
            InialiseRowDetails(0, "Internal rate of return", typeof(double), FormatTypeEnum.Percentage);
            InialiseRowDetails(0, "Net profit rate", typeof(double), FormatTypeEnum.Percentage);
            InialiseRowDetails(0, "Net present value", typeof(decimal), FormatTypeEnum.Dollar);
            InialiseRowDetails(0, "Present value", typeof(decimal), FormatTypeEnum.Dollar);
            InialiseRowDetails(0, "Return on costs", typeof(double), FormatTypeEnum.Percentage);
            InialiseRowDetails(0, "Return on investment", typeof(double), FormatTypeEnum.Percentage);
            InialiseRowDetails(0, "Return on sales", typeof(double), FormatTypeEnum.Percentage);

            //=======================================
            //additional setup

            Cols[0].Width = 180;

            // The header row is shrunk to 3 pixels, leaving the labels in column 0 as the visible
            // captions.
            Rows[0].Height = 3;
        }

        public override void RefreshData()
        {
        }
    }

    /// <summary>
    /// Same pattern as KeyIndicators, except that the double type and Decimal format are set once
    /// on the Results column, so the ratio rows are added without a type of their own.
    /// </summary>
    public class KeyRatios : BaseGridLayouts
    {
        public KeyRatios()
        {
            this.Name = "keyIndicators";

            InitiateLayout();
        }

        public override void InitiateLayout()
        {
            base.InitiateLayout();

            Clear();

            AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.Columns;
            HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;

            Cols.Fixed = 1;
            Rows.Fixed = 1;

            Cols.Count = 1;

            Rows.Count = 1;

            //====================================
            // Column Details
            InitaliseColumnDetails("Results", "",typeof(double), FormatTypeEnum.Decimal);

            //====================================
            //Row Details
            InialiseRowDetails(0, "Benefit cost ratio");
            InialiseRowDetails(0, "Break-even cash throw-off");
            InialiseRowDetails(0, "Debt to value ratio");
            InialiseRowDetails(0, "Debt service coverage ratio");
            InialiseRowDetails(0, "Payback-period ratio");
            InialiseRowDetails(0, "Operating ratio");

            //=======================================
            //additional setup

            Cols[0].Width = 180;

            Rows[0].Height = 3;
        }

        public override void RefreshData()
        {
        }
    }

    /// <summary>
    /// Editable ledger worksheet: rows form a tree of account groups (level 0), accounts (level 1)
    /// and transactions (level 2), each carrying its model object in UserData.
    /// </summary>
    public class WorkSheetEntry : BaseGridLayouts
    {

        /// <summary>
        /// Only the AfterEdit handler is wired here; InitiateLayout is not called, so the owner has
        /// to lay out the columns before InitaliseDetails fills rows that index columns up to 7.
        /// </summary>
        public WorkSheetEntry()
        {
            AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(WorkSheetEntry_AfterEdit);
        }
        public override void InitiateLayout()
        {
            // Redraw and the updating flag are held off while the columns are rebuilt and are
            // restored near the end of the method.
            Redraw = false;
            updating = true;
            base.InitiateLayout();

            Clear();

            AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.Columns;
            AllowEditing = true;
            HighLight = C1.Win.C1FlexGrid.HighLightEnum.Always;
            SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;

            Cols.Fixed = 0;
            Rows.Fixed = 1;

            // With no fixed column, column 0 is an ordinary column that also carries the tree
            // lines.
            Cols.Count = 0;

            Rows.Count = 1;

            //====================================
            // Column Details
            InitaliseColumnDetails("Description", "Description", typeof(String), FormatTypeEnum.String);
            InitaliseColumnDetails("DetailDescription", "Detail Description", typeof(String), FormatTypeEnum.String);
            InitaliseColumnDetails("CostCentreCode", "Cost Centre Code", typeof(String), FormatTypeEnum.String);
            InitaliseColumnDetails("Amount", "Amount", typeof(decimal), FormatTypeEnum.Dollar);
            InitaliseColumnDetails("TotalAmount", "Total " + CommonSettings.strDOLLAR + "'s", typeof(decimal), FormatTypeEnum.Dollar);
            InitaliseColumnDetails("Difference", "Difference", typeof(decimal), FormatTypeEnum.Dollar);
            InitaliseColumnDetails("Percentage", "%", typeof(double), FormatTypeEnum.Percentage);
            // Use is created untyped and then given type Boolean, which makes the grid render it
            // as a check box.
            var use = InitaliseColumnDetails("Use", "Use");
            use.DataType = typeof(Boolean);

            Cols[0].Width = 350;
            Cols[1].Width = 300;
            Cols[2].Width = 100;
            Cols[6].Width = 50;
            Cols[7].Width = 50;

            // Lock read-only columns.
            Cols[0].AllowEditing = false;
            Cols[4].AllowEditing = false;
            Cols[5].AllowEditing = false;
            Cols[6].AllowEditing = false;
            Cols[5].AllowSorting = false;
            Cols[6].AllowSorting = false;
            Cols[7].AllowSorting = false;

            // The tree is drawn in column 0 with lines, expand symbols and leaf marks, following
            // the node levels set when rows are added.
            Tree.Column = 0;
            Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf;

            Redraw = true;
            updating = false;
            // This loop runs last and locks columns 0 through 6 regardless of the flags set above,
            // leaving Use as the only column that is editable at column level.
            for (int i = 0; i < 7; i++)
            {
                Cols[i].AllowEditing = false;
            }
        }

        /// <summary>
        /// Appends the expense group and then the income group below the existing rows, so it
        /// expects a freshly laid-out grid; if no project is set it returns before adding anything.
        /// </summary>
        public void InitaliseDetails()
        {
            Redraw = false;
            updating = true;
            if (project == null)
            {
                return;
            }
            LedgerCash cash = project.ledger.CashAccounts;

            AddAccountGroup(cash.Expenses);
            AddAccountGroup(cash.Income);

            updating = false;
            Redraw = true;
            // After the rows are rebuilt, restores the scroll offset held in
            // verticalScrollPosition when one has been stored.
            if (!verticalScrollPosition.IsEmpty)
            {
                this.ScrollPosition = verticalScrollPosition;
            }

        }

        /// <summary>
        /// Appends one level-0 group row and then, directly beneath it, its account rows and their
        /// transaction rows; the tree shape comes purely from append order plus node levels.
        /// </summary>
        private void AddAccountGroup(AccountGroup accGrp)
        {
            try
            {
                C1.Win.C1FlexGrid.Row row = Rows.Add();
                row.UserData = accGrp;
                row.IsNode = true;
                row.Node.Level = 0;
                // RefreshRow below sets AllowEditing to true whenever UserData is an
                // AccountOutline, overriding this line.
                row.AllowEditing = false;
                // The GrandTotal style covers every column of the row, from 0 to the last.
                C1.Win.C1FlexGrid.CellRange rg = GetCellRange(row.Index, 0, row.Index, Cols.Count - 1);
                rg.Style = Styles["GrandTotal"];

                RefreshRow(row);
                if (accGrp.SubAccounts.Count > 0)
                {
                    Brivero.Financial.Ledger.AccountCollection accCollection = new Brivero.Financial.Ledger.AccountCollection();
                    Dictionary<string, string> dicAccountOrderCollection = BriveroState.Instance.CurrentProject.AccountOrderCollection;
                    // With an order list present, only sub-accounts whose Description exactly
                    // matches a key are shown, still in the group's own order. For example, keys
                    // {Rent, Fees} and accounts Fees, Rent, Other give rows Fees, Rent.
                    if (dicAccountOrderCollection != null && dicAccountOrderCollection.Count > 0)
                    {
                        foreach (Account acc in accGrp.SubAccounts)
                        {
                            if (dicAccountOrderCollection.Where(c => c.Key == acc.Description).Count() > 0)
                            {
                                accCollection.Add(acc);
                            }
                        }
                    }
                    else
                    {
                        // Without an order list, every sub-account is shown in the group's own
                        // order.
                        accCollection = accGrp.SubAccounts;
                    }
                    foreach (Account account in accCollection)
                    {
                        AddAccount(account);
                    }
                }
                // Called only after the child rows are appended, so the node and all its children
                // exist at that point.
                ResetNodeOnSavedSetting(row);
            }
            catch (Exception ee)
            {
                // A failure is logged and shown, and the rows already added stay in the grid.
                Logger.Error("WorkSheetEntry", ee);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ee);
            }
        }

        /// <summary>
        /// Appends a level-1 account row styled Subtotal0, followed by its transaction rows.
        /// </summary>
        private void AddAccount(Account acc)
        {
            try
            {
                C1.Win.C1FlexGrid.Row row = Rows.Add();
                row.UserData = acc;
                C1.Win.C1FlexGrid.CellRange rg = GetCellRange(row.Index, 0, row.Index, Cols.Count - 1);
                rg.Style = Styles["Subtotal0"];
                row.IsNode = true;
                row.AllowEditing = false;
                row.Node.Level = 1;
                RefreshRow(row);
                if (acc.Transactions.Count > 0)
                {
                    foreach (Model.Transaction tran in acc.Transactions)
                    {
                        // The check compares only the runtime type's simple name, so namespaces
                        // are ignored and transactions of any other type name are listed.
                        if (tran.GetType().Name != "TransactionSystem")
                        {
                            AddTransaction(tran);
                        }
                    }
                }
                ResetNodeOnSavedSetting(row);
            }
            catch (Exception ee)
            {
                Logger.Error("WorkSheetEntry", ee);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ee);
            }
        }

        /// <summary>
        /// Appends a level-2 transaction row with no style of its own; errors here go to a message
        /// box and are not logged.
        /// </summary>
        private void AddTransaction(Model.Transaction tran)
        {
            try
            {

                C1.Win.C1FlexGrid.Row row = Rows.Add();
                row.UserData = tran;
                row.IsNode = true;
                row.Node.Level = 2;
                RefreshRow(row);
            }
            catch (Exception ee)
            {
                System.Windows.Forms.MessageBox.Show(ee.Message);
            }
        }

        #region Sorting Data
        /// <summary>
        /// Sorts each shown account's transactions in place and then rebuilds the grid from the
        /// model. For example, column 4 with type_sort 2 turns totals 100, 500, 250 into 500, 250,
        /// 100 within each account, while groups and accounts keep their order.
        /// </summary>
        public void SortColumn(int columnIndexSort, int type_sort)
        {
            updating = true;
            Redraw = false;
            LedgerCash cash = project.ledger.CashAccounts;

            AddAccountGroupWithSort(cash.Expenses, columnIndexSort, type_sort);
            AddAccountGroupWithSort(cash.Income, columnIndexSort, type_sort);
            // Every row after the header is removed; because AddAccount reads acc.Transactions,
            // the rebuilt rows follow the order just sorted.
            Rows.RemoveRange(1, Rows.Count - 1);
            AddAccountGroup(cash.Expenses);
            AddAccountGroup(cash.Income);
            updating = false;
            Redraw = true;

            if (!verticalScrollPosition.IsEmpty)
            {
                this.ScrollPosition = verticalScrollPosition;
            }
        }

        /// <summary>
        /// Adds no rows; it only reorders the Transactions collections of the accounts that
        /// AddAccountGroup will go on to show.
        /// </summary>
        private void AddAccountGroupWithSort(AccountGroup accGrp, int columnIndexSort, int type_sort)
        {

            try
            {
                if (accGrp.SubAccounts.Count > 0)
                {
                    Brivero.Financial.Ledger.AccountCollection accCollection = new Brivero.Financial.Ledger.AccountCollection();
                    Dictionary<string, string> dicAccountOrderCollection = BriveroState.Instance.CurrentProject.AccountOrderCollection;
                    if (dicAccountOrderCollection != null && dicAccountOrderCollection.Count > 0)
                    {
                        // For each order key, the first sub-account with that Description is taken
                        // and the inner loop stops. The sort is in place, so the order of
                        // accCollection does not change the result.
                        foreach (KeyValuePair<string, string> entry in dicAccountOrderCollection)
                        {
                            foreach (Account acc in accGrp.SubAccounts)
                            {
                                if (acc.Description.Equals(entry.Key))
                                {
                                    accCollection.Add(acc);
                                    break;
                                }

                            }

                        }
                    }
                    else
                    {
                        accCollection = accGrp.SubAccounts;
                    }
                    foreach (Account acc in accCollection)
                    {
                        if (acc.Transactions != null)
                        {
                            System.Collections.IComparer myComparer = new MireNix.Controls.WorkSheetEntry.SortColumWorkSheetClass(columnIndexSort, type_sort);
                            acc.Transactions.Sort(myComparer);
                        }
                    }

                }

            }
            catch (Exception ee)
            {
                Logger.Error("WorkSheetEntry", ee);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ee);
            }
        }

        /// <summary>
        /// Compares two transactions by grid column 0–4. type_sort 1 sorts ascending and any other
        /// value sorts descending by swapping the operands.
        /// </summary>
        public class SortColumWorkSheetClass : System.Collections.IComparer
        {
            private readonly int type_sort;
            private readonly int columnIndexSort;

            public SortColumWorkSheetClass(int _columnIndexSort, int _type_sort)
            {
                this.type_sort = _type_sort;
                this.columnIndexSort = _columnIndexSort;
            }

            public int Compare(Object x, Object y)
            {
                // If a collection holds something that is not a Transaction, these casts throw,
                // and the exception surfaces through the Sort call into AddAccountGroupWithSort's
                // handler.
                MireNix.Model.Transaction tran1 = (MireNix.Model.Transaction)x;
                MireNix.Model.Transaction tran2 = (MireNix.Model.Transaction)y;
                int returnValue = 0;
                switch (this.columnIndexSort)
                {
                    case 0:
                        if (type_sort == 1)//ASC
                        {
                            // Ascending compares only the text before the first '~',
                            // case-insensitively in the current culture, while the descending
                            // branch compares the full Description strings.
                            returnValue = new System.Collections.CaseInsensitiveComparer().Compare(tran1.Description.Split('~')[0], tran2.Description.Split('~')[0]);
                        }
                        else//desc
                        {
                            returnValue = new System.Collections.CaseInsensitiveComparer().Compare(tran2.Description, tran1.Description);
                        }
                        break;
                    case 1:
                        // The detail text is used only when the split gives exactly two parts:
                        // "Rent~Level 2" gives "Level 2", while "Rent" and "A~B~C" both compare as
                        // "".
                        string[] tran1_Details = tran1.Description.Split('~');
                        string[] tran2_Details = tran2.Description.Split('~');
                        if (type_sort == 1)//ASC
                        {
                            returnValue = new System.Collections.CaseInsensitiveComparer().Compare((tran1_Details.Length == 2) ? tran1_Details[1] : "", (tran2_Details.Length == 2) ? tran2_Details[1] : "");
                        }
                        else//desc
                        {
                            returnValue = new System.Collections.CaseInsensitiveComparer().Compare((tran2_Details.Length == 2) ? tran2_Details[1] : "", (tran1_Details.Length == 2) ? tran1_Details[1] : "");
                        }
                        break;

                    case 2:

                        if (type_sort == 1)//ASC
                        {
                            // Compares the transaction's CostCentre property.
                            returnValue = new System.Collections.CaseInsensitiveComparer().Compare(tran1.CostCentre, tran2.CostCentre);
                        }
                        else//desc
                        {
                            returnValue = new System.Collections.CaseInsensitiveComparer().Compare(tran2.CostCentre, tran1.CostCentre);
                        }
                        break;
                    case 3:

                        if (type_sort == 1)//ASC
                        {
                            // Compares the per-unit amount, with zero units treated as one to
                            // avoid dividing by zero: a total of 1200 over 4 units gives 300, and
                            // over 0 units gives 1200.
                            returnValue = new System.Collections.CaseInsensitiveComparer().Compare(tran1.Cost.Total() / ((tran1.Cost.TotalUnitNumber() == 0) ? 1 : tran1.Cost.TotalUnitNumber()), tran2.Cost.Total() / ((tran2.Cost.TotalUnitNumber() == 0) ? 1 : tran2.Cost.TotalUnitNumber()));
                        }
                        else//desc
                        {
                            returnValue = new System.Collections.CaseInsensitiveComparer().Compare(tran2.Cost.Total() / ((tran2.Cost.TotalUnitNumber() == 0) ? 1 : tran2.Cost.TotalUnitNumber()), tran1.Cost.Total() / ((tran1.Cost.TotalUnitNumber() == 0) ? 1 : tran1.Cost.TotalUnitNumber()));
                        }
                        break;
                    case 4:

                        if (type_sort == 1)//ASC
                        {
                            // Compares the cost totals directly.
                            returnValue = new System.Collections.CaseInsensitiveComparer().Compare(tran1.Cost.Total(), tran2.Cost.Total());
                        }
                        else//desc
                        {
                            returnValue = new System.Collections.CaseInsensitiveComparer().Compare(tran2.Cost.Total(), tran1.Cost.Total());
                        }
                        break;
                }
                // Any other column index leaves 0, so every pair counts as equal.
                return returnValue;

            }
        }
        #endregion

        /// <summary>
        /// Runs the base refresh first and then refreshes every row, including the header, which
        /// RefreshRow skips because its UserData is null.
        /// </summary>
        public override void RefreshData()
        {
            try
            {
                base.RefreshData();
                foreach (C1.Win.C1FlexGrid.Row row in Rows)
                {
                    RefreshRow(row);
                }
            }
            catch (Exception ee)
            {
                System.Windows.Forms.MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// Fills the cells of one row from the model object in UserData; the account and
        /// transaction branches are independent type checks.
        /// </summary>
        private void RefreshRow(C1.Win.C1FlexGrid.Row row)
        {
            try
            {

                if (row.UserData == null)
                {
                    return;
                }

                //==================================
                // Handle node (Account)
                if (row.UserData is AccountOutline)
                {
                    // Allow editing of Account Nodes..
                    row.AllowEditing = true;
                    AccountOutline account = (AccountOutline)row.UserData;
                    row[0] = account.Description;

                    if (account is AccountGroup)
                    {
                        // Groups and accounts put their total in column 4, the same column
                        // transactions use for their period total.
                        row[4] = ((AccountGroup)account).Total();
                    }
                    if (row.UserData is Account)
                    {
                        row[4] = ((Account)account).Total();
                    }
                    // The Use box is cleared when any transaction has Use false and set when all
                    // have Use true. For example, three transactions with one unused give false;
                    // with no transactions the cell is left unchanged.
                    if (row.UserData is Ledger.WorkBreakDown)
                    {
                        if (((Ledger.WorkBreakDown)row.UserData).Transactions.Count > 0)
                        {
                            if (((Ledger.WorkBreakDown)row.UserData).Transactions.Cast<Model.Transaction>().Count(c => c.Use == false) > 0)
                            {
                                row[7] = false;
                            }
                            else
                            {
                                row[7] = true;
                            }
                        }

                    }
                }
                //-------------------------------
                // Handle leaf (Transaction)
                bool costTypeIsCalculation = false;
                if (row.UserData is Model.Transaction)
                {
                    // Don't allow editing of transaction rows
                    row.AllowEditing = false;
                    Model.Transaction transaction = (Model.Transaction)row.UserData;
                    string desc = transaction.Description;
                    // The description splits at the first '~' only: "Rent~Level 2~A" shows "Rent"
                    // in column 0 and "Level 2~A" in column 1.
                    if (desc.Contains("~"))
                    {
                        row[0] = desc.Substring(0, desc.IndexOf('~'));
                        row[1] = desc.Substring(desc.IndexOf('~') + 1); ;
                    }
                    else
                    {
                        row[0] = desc;
                        row[1] = "";
                    }
                    // Single quotes are doubled so that names containing apostrophes still form a
                    // valid Select filter. Rows whose class_code is 'BLANK' are excluded, the
                    // first match supplies the code, and no match leaves the cell empty.
                    DataRow[] drcostcentre = BriveroState.Instance.dtCostCentre.Select("class_code<>'BLANK' AND class_name='" + row[0].ToString().Replace("'", "''") + "' AND type_name='" + (transaction.Account.Description ?? "").Replace("'", "''") + "'");
                    row[2] = drcostcentre.Length > 0 ? drcostcentre[0]["class_code"].ToString() : "";
                    // Dollar costs show their amount and put the changed amount in column 5. Duty
                    // calculations show the period total, and any other cost is cast to
                    // CostPercentageOf, so an unexpected cost type throws and leaves the row
                    // partly filled.
                    if (transaction.cost is Model.CostDollar)
                    {
                        row[3] = ((Model.CostDollar)transaction.cost).Dollar;
                        row[5] = ((Model.CostDollar)transaction.cost).AmountChanged();
                    }
                    else
                    {
                        if (transaction.Cost is Model.CostDutyCalculation)
                        {
                            row[3] = transaction.transactionPeriods.Total();
                        }
                        else
                        {
                            row[3] = ((Model.CostPercentageOf)transaction.cost).Total();
                        }
                    }
                    // Column 4 always shows the transaction's period total, whatever the cost
                    // type.
                    row[4] = transaction.transactionPeriods.Total();
                    if (costTypeIsCalculation)
                    {
                        row[4] = row[3];
                    }

                    row[7] = transaction.Use;
                }// Is Transaction

            }
            catch (Exception ee)
            {
                // Errors are caught per row, so RefreshData carries on with the next row after
                // logging and showing the error.
                Logger.Error("WorkSheetEntry", ee);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ee);
            }
        }

        #region AfterEdit
        /// <summary>
        /// Writes an edited cell back to the row's model object by setting the property named after
        /// the edited column through reflection.
        /// </summary>
        private void WorkSheetEntry_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            try
            {
                C1.Win.C1FlexGrid.Row row = Rows[e.Row];
                C1.Win.C1FlexGrid.Column col = Cols[e.Col];

                object data = row.UserData;

                if (data == null)
                {
                    // The header, or any row without a model object, sets Cancel and stops without
                    // writing anything.
                    e.Cancel = true;
                    return;
                }

                // The raw cell value is converted to the column's DataType before being passed as
                // the setter argument.
                object editData = GetCorrectDataType(col.DataType, this[e.Row, e.Col]);

                if (data is Model.Transaction)
                {
                    if (e.Col == 0)
                    {
                        Model.Transaction transaction = (Model.Transaction)data;
                        // Column 0 sets the transaction's Description property from the whole cell
                        // text.
                        transaction.GetType().InvokeMember(col.Name.ToString(), System.Reflection.BindingFlags.SetProperty, null, transaction, new[] { editData });

                    }

                    if (e.Col == 1)
                    {
                        Model.Cost cost = ((Model.Transaction)data).cost;
                        if (cost is Model.CostDollar)
                        {
                            // Column 1 sets DetailDescription on the cost only when it is a
                            // CostDollar; edits to other cost types are not written back.
                            cost.GetType().InvokeMember(col.Name.ToString(), System.Reflection.BindingFlags.SetProperty, null, cost, new[] { editData });
                        }

                    }
                    if (e.Col == 5)
                    {
                        Model.Transaction transaction = (Model.Transaction)data;
                        // Column 5 sets the transaction's Difference property; edits in any column
                        // other than 0, 1 and 5 are not written back here.
                        transaction.GetType().InvokeMember(col.Name.ToString(), System.Reflection.BindingFlags.SetProperty, null, transaction, new[] { editData });

                    }
                }
            }
            catch (Exception ee)
            {
                // A failure, such as a missing property or an argument of the wrong type, is only
                // logged; no message is shown and the cell is not reset here.
                Logger.Error("WorkSheetEntry", ee);
            }
        }

        #endregion
    }
}
