/*
 * Builds a project's ledger settings from three parts. The first is a project cash ledger whose
 * expense and income accounts come from the type names in the shared cost centre table. The second
 * is a fixed accrual chart of accounts. The third is a relationship object that groups cash
 * accounts into sales, leasing, maintenance and finance sets, taken from an optional mapping
 * string. Both public constructors create and register the three parts, then fill the accrual
 * ledger and then the cash ledger, so the mapping step can write into the relationship object.
 * Serialization stores the three parts under fixed keys, and OnDeserialization restores their
 * back-references and registration. Rate keeps a collection of rate profiles and gives a date's
 * profile percentage plus a caller's margin.
 */
namespace MireNix.Model
{
    using System;
    using Brivero.DCF.Model;
    using MireNix.Ledger;
    using System.Reflection;
    using System.ComponentModel;
    using MireNix.Base;
    using MireNix.Views;
    using MireNix.Helper;
    using System.Runtime.Serialization;
    using System.Data;
    using Infragistics.Win;
    using C1.Win.C1FlexGrid;
    using Inf = Infragistics.Win;
    using Brivero.Financial;
    using Brivero;
    using Financial = Brivero.Financial;

    /// <summary>
    /// This is the chart of accounts settings.  Either accrual or cash accounting
    /// </summary>
    [Serializable()]
    [Description("Defines two distinct accounting methods; Work Break Down (WBD) methodology, which is a simple project cash entry.  The other is you current accounting system ledger accounts or chart of accounts (COA).  You only select WBD items and each WBD is link to a known COA.  This is a once only set up and should only be changed by your manager of accountant.")]
    [Category("Settings")]
    [TypeConverter(typeof(BriveroDCFConverter))]
    public class ProjectLedger : BriveroBaseClass
    {

        /// <summary>
        /// Only the string constructor assigns this. It is used only inside the mapping block of
        /// CreateCashLedger, which is skipped whenever mapping is null, as it is after the
        /// parameterless constructor.
        /// </summary>
        private readonly ClsCommonFunction comFunc;
        /// <summary>
        /// Cash (project) ledger holding the Expenses and Income account types built by
        /// CreateCashLedger.
        /// </summary>
        protected LedgerCash cashLedger;
        /// <summary>
        /// Holds the account groups built from the mapping: Sales, SalesCosts, Leasing,
        /// LeasingCosts, OperatingExpenses and FinanceCosts. Its Parent points back to this ledger.
        /// </summary>
        protected CashAccountingRelationship cashRelationships;
        /// <summary>
        /// Accrual ledger filled with a fixed set of account types, classes and accounts by
        /// CreateAccuralLedger.
        /// </summary>
        protected LedgerAccural chartOfAccounts;
        /// <summary>
        /// Read through SplitMapper by the section names Sales, Sales_Cost, Rental, Rental_Cost,
        /// Maintenance and Finance. Each entry is parsed as a position in the cash ledger's income
        /// or expense sub-accounts.
        /// </summary>
        protected string mapping;

        /// <summary>
        /// Long hand costing Maintenance, Finance, Leasing
        /// </summary>
        /// <param name="temp"></param>
        public ProjectLedger(string temp)
        {
            // The ledgers are created and registered before the Create methods run, because those
            // methods fill these objects in place.
            cashLedger = new LedgerCash();
            Register(true, cashLedger);
            // Both mapping and comFunc must be assigned before CreateCashLedger is called, since
            // its mapping block reads them.
            mapping = temp;
            comFunc = new ClsCommonFunction();

            chartOfAccounts = new LedgerAccural();
            Register(true, chartOfAccounts);

            // The relationship object must exist before CreateCashLedger, which assigns its
            // collections when a mapping is present.
            cashRelationships = new CashAccountingRelationship() { Parent = this };
            Register(true, cashRelationships);

            // Runs only after all three parts are created and registered. The accrual ledger is
            // built first, then the cash ledger and its relationships.
            CreateAccuralLedger();
            CreateCashLedger();
        }

        /// <summary>
        /// Same set-up as the string constructor but with no mapping. The cash accounts are still
        /// built, and CreateCashLedger assigns no relationship collections.
        /// </summary>
        public ProjectLedger()
        {
            cashLedger = new LedgerCash();
            Register(true, cashLedger);

            chartOfAccounts = new LedgerAccural();
            Register(true, chartOfAccounts);

            cashRelationships = new CashAccountingRelationship() { Parent = this };
            Register(true, cashRelationships);

            CreateAccuralLedger();
            CreateCashLedger();
        }

        /// <summary>
        /// Undoes the registration of the two ledgers made by the constructors.
        /// </summary>
        ~ProjectLedger()
        {
            Register(false, cashLedger);
            Register(false, chartOfAccounts);
        }

        /// <summary>
        /// Work Break Down.  Project ammendments.  Expenditures 
        /// </summary>
        public LedgerCash CashAccounts
        {
            get { return cashLedger; }
        }

        /// <summary>
        /// Chart of Accounts
        /// </summary>
        [DisplayName("Chart Of Accounts")]
        public LedgerAccural ChartOfAccounts
        {
            get { return chartOfAccounts; }
        }

        /// <summary>
        /// relationships between cash and accrual
        /// </summary>
        public CashAccountingRelationship CashRelationships
        {
            get { return cashRelationships; }
        }

        /// <summary>
        /// Create Cash or standard accounting accounts
        /// </summary>
        public void CreateCashLedger()
        {
            try
            {
                // The Expenses type is created before its sub-accounts are added under it. The
                // Income type follows the same pattern below.
                this.cashLedger.Expenses = this.cashLedger.InitaliseAccountType(this, "Expenses", AccountSignEnum.Debit, AccountClasificationEnum.Expense);

                // Rows whose class_code is 'BLANK' are left out. Of the remaining rows, those with
                // cost_type other than 'R' feed expense accounts here, and those with 'R' feed
                // income accounts below.
                DataRow[] rows = BriveroState.Instance.dtCostCentre.Select("class_code<>'BLANK' AND cost_type <> 'R'", "class_code ASC");
                var fc = new CostCenterFunc();
                // Adds one sub-account under Expenses for each value GetDistictColumn returns from
                // the type_name column of the selected rows, each with the description "Unknown".
                foreach (object dtRow in fc.GetDistictColumn(rows, "type_name"))
                {
                    this.cashLedger.InitaliseWBSAccount(this.cashLedger.Expenses, dtRow.ToString(), "Unknown");
                }

                this.cashLedger.Income = this.cashLedger.InitaliseAccountType(this, "Income",
                                                                             AccountSignEnum.Credit,
                                                                             AccountClasificationEnum.Income);

                // Reuses the same helper with the complementary filter, so each non-BLANK row
                // feeds exactly one of the two account types.
                rows = BriveroState.Instance.dtCostCentre.Select("class_code<>'BLANK' AND cost_type = 'R'", "class_code ASC");
                foreach (object dtRow in fc.GetDistictColumn(rows, "type_name"))
                {
                    this.cashLedger.InitaliseWBSAccount(this.cashLedger.Income, dtRow.ToString(), "Unknown");
                }

                // With no mapping string, the relationship object is left as it is and no groups
                // are built.
                if (mapping != null)
                {
                    // Sales and SalesCosts are always created when a mapping exists, even if their
                    // sections are empty. For example, if the Sales section yields "0" and "2",
                    // Sales holds the income sub-accounts at positions 0 and 2.
                    this.cashRelationships.Sales = new Financial.Ledger.AccountCollection();
                    foreach (string acc in comFunc.SplitMapper(mapping, "Sales"))
                    {
                        // A non-numeric entry or an out-of-range position throws here and jumps to
                        // the catch. Groups assigned before the failure stay set, and the ones
                        // after it are not built.
                        var account = (Account)this.cashLedger.Income.SubAccounts[int.Parse(acc)];
                        this.cashRelationships.Sales.Add(account);
                    }

                    // Sales costs are looked up among the expense sub-accounts, not the income
                    // ones.
                    this.cashRelationships.SalesCosts = new Financial.Ledger.AccountCollection();
                    foreach (string acc in comFunc.SplitMapper(mapping, "Sales_Cost"))
                    {
                        var account = (Account)this.cashLedger.Expenses.SubAccounts[int.Parse(acc)];
                        this.cashRelationships.SalesCosts.Add(account);
                    }

                    // The Rental_Cost section is read only when Rental has entries. Rental costs
                    // listed without any rental income are therefore not applied.
                    if (comFunc.SplitMapper(mapping, "Rental").Count > 0)
                    {
                        this.cashRelationships.Leasing = new Financial.Ledger.AccountCollection();
                        foreach (string acc in comFunc.SplitMapper(mapping, "Rental"))
                        {
                            var account = (Account)this.cashLedger.Income.SubAccounts[int.Parse(acc)];
                            this.cashRelationships.Leasing.Add(account);
                        }

                        this.cashRelationships.LeasingCosts = new Financial.Ledger.AccountCollection();
                        foreach (string acc in comFunc.SplitMapper(mapping, "Rental_Cost"))
                        {
                            var account = (Account)this.cashLedger.Expenses.SubAccounts[int.Parse(acc)];
                            this.cashRelationships.LeasingCosts.Add(account);
                        }
                    }

                    // Maintenance entries fill OperatingExpenses from the expense sub-accounts.
                    // When the section is empty, OperatingExpenses is not assigned here.
                    if (comFunc.SplitMapper(mapping, "Maintenance").Count > 0)
                    {
                        var array = comFunc.SplitMapper(mapping, "Maintenance");
                        this.cashRelationships.OperatingExpenses = new Financial.Ledger.AccountCollection();
                        foreach (string acc in array)
                        {
                            var account = (Account)this.cashLedger.Expenses.SubAccounts[int.Parse(acc)];
                            this.cashRelationships.OperatingExpenses.Add(account);
                        }
                    }

                    // Finance entries fill FinanceCosts from the expense sub-accounts, under the
                    // same empty-section rule as Maintenance.
                    if (comFunc.SplitMapper(mapping, "Finance").Count > 0)
                    {
                        this.cashRelationships.FinanceCosts = new Financial.Ledger.AccountCollection();
                        foreach (string acc in comFunc.SplitMapper(mapping, "Finance"))
                        {
                            var account = (Account)this.cashLedger.Expenses.SubAccounts[int.Parse(acc)];
                            this.cashRelationships.FinanceCosts.Add(account);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is only logged. The constructor carries on, and whatever accounts and
                // groups were built before the failure remain.
                Logger.Error("ProjectLedger", ex);
            }
        }

        /// <summary>
        /// Create Accural accounting accounts
        /// </summary>
        public void CreateAccuralLedger()
        {
            try
            {
                // Each account type is created first, then its classes are added, then accounts
                // are added to each class. Each class is fetched back by its position in the
                // type's SubAccounts.
                this.chartOfAccounts.Assets = this.chartOfAccounts.InitaliseAccountType(this, "Asset", AccountSignEnum.Debit, AccountClasificationEnum.Asset);
                this.chartOfAccounts.InitaliseAccountClass(this.chartOfAccounts.Assets, "Current Assets", "Cash held and those assets, which are expected to be sold or otherwise realised within the next twelve months.");
                // Position 0 is the Current Assets class added just above. Inserting another class
                // call before it would shift every position used below for this type.
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[0], "Cash at Bank", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[0], "Cash on Hand", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[0], "Accounts Receivable (Debtors )", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[0], "Provision for Doubtful Debts", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[0], "Inventory (Stock)", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[0], "Bills Received", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[0], "Expense Prepaid", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[0], "Income Accrued", "");
                // Non-Current Assets is the second class added under Assets, so its accounts use
                // position 1.
                this.chartOfAccounts.InitaliseAccountClass(this.chartOfAccounts.Assets, "Non-Current Assets", "Assets which in the ordinary course of business are expected to be retained for at least twelve months.");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[1], "Land", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[1], "Building/Premises", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[1], "Accumulated Depresication of Buildings", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[1], "Plant and Equipment", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[1], "Accumulated Depresication of Plant and Equipment", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[1], "Motor Vehicles", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[1], "Accumulated Depresication of Motor Vehicles", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[1], "Office Furniture & Equipment", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[1], "Accumulated Depresication of Office Furniture & Equipment", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[1], "Goodwill", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[1], "Patents", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[1], "Trademarks", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Assets.SubAccounts[1], "Investments", "");

                // Expenses gets four classes in order: Cost of Sales at 0, Marketing at 1,
                // Administration at 2 and Financial at 3. The accounts below use these positions.
                this.chartOfAccounts.Expenses = this.chartOfAccounts.InitaliseAccountType(this, "Expenses", AccountSignEnum.Debit, AccountClasificationEnum.Expense);
                this.chartOfAccounts.InitaliseAccountClass(this.chartOfAccounts.Expenses, "Cost of Sales", "Cost of acquiring and placing in a saleable condition and location the trading goods which have been sold.");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[0], "Purchases", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[0], "Purchases Returns", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[0], "Freight Inwards / Cartage Inwards", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[0], "Customs Duty", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[0], "Transit Insurance - Inwards", "");
                this.chartOfAccounts.InitaliseAccountClass(this.chartOfAccounts.Expenses, "Marketing", "Expenses incurred in the promotion, selling and distribution of trading goods.");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[1], "Sales Salaries / Wages", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[1], "Advertising", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[1], "Freight Outwards / Cartage Outwards", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[1], "Commission Paid", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[1], "Depreciation of Non-Current Assets (marketings)", "");
                this.chartOfAccounts.InitaliseAccountClass(this.chartOfAccounts.Expenses, "Administration", "Expenses incurred in the general organisation and running of the business.");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Office Salaries / Wages", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Electricity / Light and Power", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "General Expenses", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Insurance", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Motor Vehicle Expenses", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Office Expenses", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Photocopying", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Postage", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Rates / Rates and Taxes", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Rent / Office Rent", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Repairs and Maintenance", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Stationary", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Telephone", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Depreciation of Non-Current Assets (administration)", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[2], "Loss on Disposal of Non-Current Assets", "");
                this.chartOfAccounts.InitaliseAccountClass(this.chartOfAccounts.Expenses, "Financial", "Expenses incurred in the supply or obtaining of resources.");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[3], "Discount Allowed / Expenses", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[3], "Interest / expenses", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[3], "Bad Debts", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[3], "Doubtful Debts", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Expenses.SubAccounts[3], "Bank Charges", "");

                // Liabilities uses a credit sign, with Current Liabilities at position 0 and
                // Non-Current Liabilities at position 1.
                this.chartOfAccounts.Liability = this.chartOfAccounts.InitaliseAccountType(this, "Liabilities", AccountSignEnum.Credit, AccountClasificationEnum.Liability);
                this.chartOfAccounts.InitaliseAccountClass(this.chartOfAccounts.Liability, "Current Liabilities", "Those liabilities which are expected to be paid within twelve months.");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Liability.SubAccounts[0], "Bank Overdraft", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Liability.SubAccounts[0], "Account Payable (Creditors)", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Liability.SubAccounts[0], "Bills Payable", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Liability.SubAccounts[0], "Goods and Services Tax", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Liability.SubAccounts[0], "Expense Accrued", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Liability.SubAccounts[0], "Income Recevied in Advance", "");
                this.chartOfAccounts.InitaliseAccountClass(this.chartOfAccounts.Liability, "Non-Current Liabilities", "Those liabilities which are not expected to be repaid for at least twelve months.");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Liability.SubAccounts[1], "Mortgage", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Liability.SubAccounts[1], "Long term loan", "");

                // Owners Equity uses a credit sign and has a single class, Proprietorship, at
                // position 0.
                this.chartOfAccounts.OwnersEquity = this.chartOfAccounts.InitaliseAccountType(this, "Owners Equity", AccountSignEnum.Credit, AccountClasificationEnum.Equity);
                this.chartOfAccounts.InitaliseAccountClass(this.chartOfAccounts.OwnersEquity, "Proprietorship", "Capital invested by the owner");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.OwnersEquity.SubAccounts[0], "Capital", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.OwnersEquity.SubAccounts[0], "Drawings", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.OwnersEquity.SubAccounts[0], "Trading", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.OwnersEquity.SubAccounts[0], "Profit and Loss", "");

                // Income uses a credit sign, with Operating Income at position 0 and Other
                // Operating Income at position 1.
                this.chartOfAccounts.Income = this.chartOfAccounts.InitaliseAccountType(this, "Income", AccountSignEnum.Credit, AccountClasificationEnum.Income);
                this.chartOfAccounts.InitaliseAccountClass(this.chartOfAccounts.Income, "Operating Income", "Earnings from core business activities.");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Income.SubAccounts[0], "Sales", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Income.SubAccounts[0], "Sales Return", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Income.SubAccounts[0], "Fees Received", "");
                this.chartOfAccounts.InitaliseAccountClass(this.chartOfAccounts.Income, "Other Operating Income", "Earnings that are not the core activities of the business.");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Income.SubAccounts[1], "Discount Received", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Income.SubAccounts[1], "Rent Received", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Income.SubAccounts[1], "Interest Received", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Income.SubAccounts[1], "Commission Received", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Income.SubAccounts[1], "Bad Debts Recovered", "");
                this.chartOfAccounts.InitaliseAccount((AccountGroup)this.chartOfAccounts.Income.SubAccounts[1], "Gain on Disposal of Non-Current Assets", "");
            }
            catch (Exception ex)
            {
                // Unlike CreateCashLedger, this also shows the error to the user. Account types
                // created before the exception remain in the ledger.
                Logger.Error("ProjectLedger", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }

        }

        /// <summary>
        /// clean up the serialisation root parent issues
        /// </summary>
        public void ReInitaliseAccountsAfterDeserialization()
        {

            // Passes this ledger to ReInitaliseRootParent on each account type that exists. A type
            // that is null, for example because a Create method failed before assigning it, is
            // skipped.
            if (this.cashLedger.Income != null)
                this.cashLedger.Income.ReInitaliseRootParent(this);
            if (this.cashLedger.Expenses != null)
                this.cashLedger.Expenses.ReInitaliseRootParent(this);

            if (this.chartOfAccounts.Assets != null)
                this.chartOfAccounts.Assets.ReInitaliseRootParent(this);
            if (this.chartOfAccounts.Liability != null)
                this.chartOfAccounts.Liability.ReInitaliseRootParent(this);
            if (this.chartOfAccounts.OwnersEquity != null)
                this.chartOfAccounts.OwnersEquity.ReInitaliseRootParent(this);
            if (this.chartOfAccounts.Expenses != null)
                this.chartOfAccounts.Expenses.ReInitaliseRootParent(this);
            if (this.chartOfAccounts.Income != null)
                this.chartOfAccounts.Income.ReInitaliseRootParent(this);
        }

        #region Serialization Code

        /// <summary>
        /// Name
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // This fixed text is the display name, whatever the ledgers contain.
            return "Cash, Accrual, Relationships Accounts";
        }

        /// <summary>
        /// Rebuilds the object from the stream only. The Create methods are not run, and comFunc
        /// and mapping are not set, so every account comes from the stored data.
        /// </summary>
        protected ProjectLedger(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                // The key must match the one written in GetObjectData. A missing key writes a
                // console message and leaves this field null.
                cashLedger = (LedgerCash)info.GetValue("ProjectLedgerCashLedger", new LedgerCash().GetType());
            }
            catch (SerializationException ex)
            {
                Console.WriteLine("Missing parameter : 'ProjectLedger - CashLedger' : " + ex.Message);
            }

            try
            {
                // Same pattern as the cash ledger: a missing key leaves chartOfAccounts null.
                chartOfAccounts = (LedgerAccural)info.GetValue("ProjectLedgerChartOfAccounts", new LedgerAccural().GetType());
            }
            catch (SerializationException ex)
            {
                Console.WriteLine("Missing parameter : 'ProjectLedger - ChartOfAccounts' : " + ex.Message);
            }

            try
            {
                // A missing key leaves cashRelationships null. Its Parent is only set later, in
                // OnDeserialization.
                cashRelationships = (CashAccountingRelationship)info.GetValue("ProjectLedgerCashRelationships", new CashAccountingRelationship().GetType());
            }
            catch (SerializationException ex)
            {
                Console.WriteLine("Missing parameter : 'ProjectLedger - CashRelationships' : " + ex.Message);
            }

        }

        /// <summary>
        /// Each part is written inside its own try block, so a failure on one part is printed and
        /// the remaining parts are still written.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            try
            {
                info.AddValue("ProjectLedgerCashLedger", cashLedger, cashLedger.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : 'ProjectLedger - CashLedger' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : 'ProjectLedger - CashLedger' : " + ex.Message);
            }

            try
            {
                info.AddValue("ProjectLedgerChartOfAccounts", chartOfAccounts, chartOfAccounts.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : 'ProjectLedger - ChartOfAccounts' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : 'ProjectLedger - ChartOfAccounts' : " + ex.Message);
            }

            try
            {
                info.AddValue("ProjectLedgerCashRelationships", cashRelationships, cashRelationships.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : 'ProjectLedger - CashRelationships' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : 'ProjectLedger - CashRelationships' : " + ex.Message);
            }
        }

        /// <summary>
        /// Restores the links to this ledger: Parent on the relationship object, then RootParent on
        /// both ledgers and on each account type that is not null.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            cashRelationships.Parent = this;
            cashLedger.RootParent = this;
            if (cashLedger.Income != null)
                cashLedger.Income.RootParent = this;
            if (cashLedger.Expenses != null)
                cashLedger.Expenses.RootParent = this;

            chartOfAccounts.RootParent = this;
            if (chartOfAccounts.Assets != null)
                chartOfAccounts.Assets.RootParent = this;
            if (chartOfAccounts.Liability != null)
                chartOfAccounts.Liability.RootParent = this;
            if (chartOfAccounts.OwnersEquity != null)
                chartOfAccounts.OwnersEquity.RootParent = this;
            if (chartOfAccounts.Expenses != null)
                chartOfAccounts.Expenses.RootParent = this;
            if (chartOfAccounts.Income != null)
                chartOfAccounts.Income.RootParent = this;

            // Registers the three parts as the public constructors do, since the serialization
            // constructor registers nothing itself.
            Register(true, cashLedger);
            Register(true, chartOfAccounts);
            Register(true, cashRelationships);
        }

        #endregion

    }

    /// <summary>
    /// CPI (consumer price index), inflation, interest settings profile.  Often referred to as the growth curves. 
    /// </summary>
    [Serializable()]
    [Description("Enter details about current growth rate profiles. ie. Consumer price index (CPI), Inflation rates or others as required.")]
    [Category("Defaults")]
    [TypeConverter(typeof(BriveroDCFConverter))]
    public class Rate : BriveroBaseItemClass
    {
        /// <summary>
        /// Profile collection registered through RegisterCollection in the public constructor and
        /// again in OnDeserialization. The finalizer removes that registration.
        /// </summary>
        internal RateProfileCollection rateProfiles;

        /// <summary>
        /// Items for playing the market
        /// </summary>
        public Rate()
        {

            rateProfiles = new RateProfileCollection();
            RegisterCollection(true, rateProfiles);

        }

        ~Rate()
        {

            RegisterCollection(false, rateProfiles);
        }

        #region Public Properties

        public RateProfileCollection RateProfiles
        {
            get { return rateProfiles; }

        }

        #endregion
        #region Public Functions

        // Override the ToString method.
        /// <summary>
        /// properties grid and node display wind return class description.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the inherited description as the text shown for this rate.
            return description.ToString();
        }

        /// <summary>
        /// properties grid and node display wind return class description.
        /// </summary>
        /// <returns></returns>
        public override string ClassName()
        {
            return "Rate";
        }


        /// <summary>
        /// Get the current rate profile based on date
        /// </summary>
        /// <param name="effectiveDate"></param>
        /// <returns></returns>
        public RateProfile GetCurrentRateProfile(DateTime effectiveDate)
        {

            // The collection's LastestRateProfile decides which profile applies on the date. A
            // null result is handled by PercentageRate.
            return rateProfiles.LastestRateProfile(effectiveDate);
        }

        /// <summary>
        /// rate calculated from the 
        /// </summary>
        /// <param name="effectiveDate"></param>
        /// <param name="interestMargin"></param>
        /// <returns></returns>
        public double PercentageRate(DateTime effectiveDate, double interestMargin)
        {
            // The result is the profile percentage plus the margin. For example, a profile
            // percentage of 2.5 with a margin of 1.5 gives 4.0.
            try
            {
                RateProfile rateProfile = GetCurrentRateProfile(effectiveDate);
                // determine inclusive percentage rate
                if (rateProfile != null)
                    return rateProfile.percentage + interestMargin;
                // With no profile for the date, only the margin is returned, so a margin of 1.5
                // stays 1.5.
                return interestMargin;
            }
            catch (Exception ex)
            {
                // On an exception the error is logged and shown, and execution falls through to
                // return 0 instead of rethrowing.
                Logger.Error("RecurrencePatternDropDownConverter", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }


        #endregion
        #region// Serialization Code …


        protected Rate(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

            try
            {
                // If the key is missing, an empty profile collection is used, as for a new rate.
                rateProfiles = (RateProfileCollection)info.GetValue("RateRateProfiles", new RateProfileCollection().GetType());
            }
            catch (SerializationException ex)
            {
                Console.WriteLine("Missing parameter : 'Rate - RateProfiles' : " + ex.Message.ToString());
                rateProfiles = new RateProfileCollection();
            }

        }

        /// <summary>
        /// Writes the profile collection under "RateRateProfiles", the key the serialization
        /// constructor reads.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            try
            {
                info.AddValue("RateRateProfiles", rateProfiles, rateProfiles.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : 'Rate - RateProfiles' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : 'Rate - RateProfiles' : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Register the serialisation /des
        /// </summary>
        /// <param name="sender"></param>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // The serialization constructor does not register the collection, so registration is
            // restored here once deserialization completes.
            RegisterCollection(true, rateProfiles);
        }

        #endregion
    }


}
