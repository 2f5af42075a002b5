/*
 * Computes a cost as a percentage of a chosen set of related items held in one untyped list:
 * costs, report items, transactions, accounts, work breakdowns or account groups.
 * RelationshipTotal sums those items and makes expenses negative when incomes are also present;
 * Total, CalculatedAmount and the report text then scale or show that sum with the inherited
 * fraction. PeriodTotal gives a sum limited to a date range. The two date helpers scan related
 * transactions for the earliest start and the latest stop, skipping the transaction that owns this
 * cost. Errors inside the totals are logged and shown, and the sum reached so far is returned.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using MireNix.Base;
using MireNix.Ledger;
using MireNix.Helper;
using Brivero.DCF;
using Brivero;

namespace MireNix.Model
{
    [Serializable]
    public class CostPercentageOf: CostPercentage
	{
        #region Member Variables

        /// <summary>
        /// Mixed list of related objects edited through the relationship editor. Each method checks
        /// item types itself and skips types it does not handle. The list is non-null after
        /// construction or deserialization.
        /// </summary>
        protected ArrayList relationships;

        /// <summary>
        /// Tax type edited through ConsumptionTax. RelationshipTotal does not read it; it uses each
        /// related transaction's own cost tax type instead.
        /// </summary>
        internal Brivero.DCF.ConsumptionTypeEnum _consumptionType;

        #endregion

        #region Constructors

        public CostPercentageOf(): base()
        {
            // Created here so every loop over the relationships can run on an empty list.
            relationships = new ArrayList();
        }

        #endregion

        #region Properties

        [DescriptionAttribute("Select which relationships determine selected cost.")]
        [System.ComponentModel.Category("Details")]
        [EditorAttribute(typeof(MireNix.Base.RelationShipEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ArrayList Relationships
        {
            get
            {
                // Returns the live list, so callers edit the relationships in place, and no
                // Calculate runs on such edits.
                return relationships;
           }
        }

        public string CalculatedAmount
        {
            get
            {
                decimal cost = this.RelationshipTotal();
                // Same figure as Total, formatted as currency.
                return (cost * percentage).ToString("C");

            }
        }

        #endregion

        #region Functions

        public override decimal Total()
        {
            // Example: related items summing to 2000 and a stored fraction of 0.05 (entered as 5)
            // give 100.
            return this.RelationshipTotal() * percentage;
        }


        public decimal RelationshipTotal()
        {
            // Sums the related items in two passes. The first counts expense and income items, and
            // the second adds each item's total, negating expenses when both kinds are present.
            // Example: an income item of 1000 and an expense of 300 give 700, while two expenses
            // of 300 and 200 with no income give 500.
            decimal totalRelationshipCost = new decimal();
            totalRelationshipCost = 0;

            try
            {
                int iExpenseAccountCount = 0;
                int iRevenueAccountCount = 0;

                foreach (object oItem in relationships)
                {
                    // Any item whose type exposes an AccountClassification property is classified
                    // by reflection. The cast assumes the property holds this enum.
                    PropertyInfo pi = ((object)oItem).GetType().GetProperty("AccountClassification");
                    if (pi != null && (AccountClasificationEnum)pi.GetValue(oItem, null) == AccountClasificationEnum.Expense)
                    {
                        iExpenseAccountCount++;
                    }
                    else if (pi != null && (AccountClasificationEnum)pi.GetValue(oItem, null) == AccountClasificationEnum.Income)
                    {
                        iRevenueAccountCount++;
                    }
                    // Transactions are also classified through their account. Only whether each
                    // count is zero matters later, so counting an item twice does not change the
                    // result.
                    if (oItem is MireNix.Model.Transaction)
                    {
                        if (((MireNix.Model.Transaction)oItem).account.AccountClassification == AccountClasificationEnum.Expense)
                        {
                            iExpenseAccountCount++;
                        }
                        else if (((MireNix.Model.Transaction)oItem).account.AccountClassification == AccountClasificationEnum.Income)
                        {
                            iRevenueAccountCount++;
                        }
                    }
                }
                foreach (object oItem in relationships)
                {
                    int iMultiplier = 1;

                    PropertyInfo pi = ((object)oItem).GetType().GetProperty("AccountClassification");

                    // The sign flips only when the list mixes expense and income items, giving
                    // income minus expenses. A list of one kind sums as positive.
                    if ((iExpenseAccountCount != 0) && (iRevenueAccountCount != 0) &&
                        (pi != null) && (AccountClasificationEnum)pi.GetValue(oItem, null) == AccountClasificationEnum.Expense)
                    {
                        iMultiplier = -1;
                    }

                    // Types are checked in this order, so a CostDollar is priced by its own
                    // overridden Total and never reaches the report item or transaction branches.
                    // Items of no handled type, such as plain accounts, add nothing.
                    if (oItem is CostDollar)
                    {
                        totalRelationshipCost = totalRelationshipCost + iMultiplier * ((Cost)oItem).Total();
                    }
                    else if (oItem is MireNix.Reporting.ReportItem)
                    {
                        totalRelationshipCost = totalRelationshipCost + iMultiplier * ((MireNix.Reporting.ReportItem)oItem).Total();
                    }
                    else
                    {
                        Transaction transaction = oItem as Transaction;

                        if (transaction != null)
                        {
                            // Transactions get the same sign rule from their account
                            // classification.
                            if ((iExpenseAccountCount != 0) && (iRevenueAccountCount != 0) &&
                                transaction.account.AccountClassification == AccountClasificationEnum.Expense)
                            {
                                iMultiplier = -1;
                            } 

                            // Irregular recurrences are priced from their scheduled payments
                            // rather than from stored transaction periods.
                            if (transaction.Recurrence is RecurrenceStyleIrregular)
                            {
                                ConsumptionTypeEnum consumptionType = Brivero.DCF.ConsumptionTypeEnum.None;
                                decimal baseCost = transaction.cost.Total();

                                decimal transactionAmount = new decimal();
                                transactionAmount = 0;

                                // The transaction's parent must be a Project, which supplies the
                                // consumption tax passed to each payment.
                                TaxGST taxGST = ((Project)transaction.parent).ConsumptionTax;
                                // Only dollar-based costs carry a tax type; any other cost is
                                // priced with None.
                                if (transaction.cost is CostDollar)
                                {
                                    consumptionType = ((CostDollar)transaction.cost).ConsumptionTax;
                                }
                                RecurrenceStyleIrregular recurrence = (RecurrenceStyleIrregular)transaction.Recurrence;
                                // With a balance payment, the whole cost total is taken once and
                                // the individual irregulars are not read.
                                if (recurrence.BalancePayment)
                                {
                                    transactionAmount = transaction.Cost.Total();
                                }
                                else
                                {

                                    //For rate irregulars, the unit number is backed out of the base cost
                                    //so the total and tax function can be used.
                                    foreach (IrregularBase irregular in recurrence.irregulars)
                                    {
                                        // For rate irregulars, dividing by TotalUnitNumber gives
                                        // the per-unit amount. If that number is zero, the
                                        // division throws; the outer catch handles it, and the sum
                                        // reached before this item is returned.
                                        TransactionPeriod tp = irregular.Total(
                                            (irregular is IrregularRate ? baseCost / transaction.cost.TotalUnitNumber() : baseCost),
                                            taxGST, consumptionType);
                                        transactionAmount = transactionAmount + tp.paymentAmount;
                                    }
                                }
                                totalRelationshipCost = totalRelationshipCost + iMultiplier * transactionAmount;
                            }
                            else
                            {
                                // Regular transactions use the totals of their generated periods.
                                totalRelationshipCost = totalRelationshipCost + iMultiplier * transaction.transactionPeriods.Total();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown rather than rethrown, so callers always get a
                // number, which may be a partial sum.
                Logger.Error("CostPercentageOf", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return totalRelationshipCost;
        }

        public decimal PeriodTotal(DateTime start, DateTime stop)
        {
            // Adds only report items and transactions within the given range. Unlike
            // RelationshipTotal, it applies no expense sign rule, and cost items contribute
            // nothing here.
            decimal totalRelationshipCost = new decimal();
            totalRelationshipCost = 0;

            try
            {
                foreach (object oItem in relationships)
                {
                    MireNix.Reporting.ReportItem reportItem = oItem as MireNix.Reporting.ReportItem;
                    if (reportItem != null)
                    {
                        totalRelationshipCost = totalRelationshipCost + reportItem.Total(start, stop);
                    }

                    Transaction transaction = oItem as Transaction;
                    if (transaction != null)
                    {
                        totalRelationshipCost = totalRelationshipCost + transaction.transactionPeriods.Total(start, stop);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("CostPercentageOf", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return totalRelationshipCost;
        }

        public override string TotalDisplay()
        {
            return (Total()).ToString("C");
        }

        #endregion

        #region ToString
        public override string ToString()
        {
            return "% of";
        }

        public override string ReportProjectDisplay()
        {
            // A null list gives empty text. An empty list gives the amount and percent without the
            // parenthesised part.
            if (relationships == null)
            {
                return "";
            }
            int iCount = relationships.Count;

            // Shows the computed amount, then the percentage phrase supplied by the base class.
            string strDisplay = "% of, " + TotalDisplay() + " or " + ProjectReportDisplay;

            if (iCount == 0)
            {
                return strDisplay;
            }

            strDisplay = strDisplay + "(";

            try
            {
                // Each entry is cast to BriveroBaseItemClass. An entry of any other type throws,
                // and the finally block still closes the text.
                foreach (BriveroBaseItemClass obj in relationships)
                {
                    strDisplay = strDisplay + obj.Description;
                    // When there is more than one entry, a separator follows each description.
                    if (iCount > 1)
                    {
                        strDisplay = strDisplay + ", ";
                    }
                }

            }
            finally
            {
                // RelationshipTotal runs here as well as inside TotalDisplay, so building this
                // text sums the relationships twice.
                strDisplay = strDisplay + ") totaling " + RelationshipTotal().ToString("C");
            }

            return strDisplay;
        }
    #endregion

    #region Helper Functions
        public void RecalculateTransactions(object parent)
        {
            //The reference to the parent is set and lost in the serialization process constantly,
            //which causes the transaction to lose it when it is recalculating because it cannot
            //find out whether it is CPI or not.  This is a brute force fix to reload the transactions
            //into the parent.
            foreach (object item in relationships)
            {
                AccountBase account = item as AccountBase;
                if (account != null)
                {
                    foreach (Transaction transaction in account.transactions)
                    {
                        transaction.parent = parent;
                        transaction.OnCalculate();
                    }
                }
            }
        }

        public DateTime GetInitialDateRelationShip() 
        {
            // Far-future sentinel. If no qualifying transaction is found, it is returned
            // unchanged, and callers must read it as "no start found".
            DateTime _initialPeriod = new DateTime(2100, 1, 1, 0, 0, 0, 0);

            if (this.Relationships.Count > 0)
            {
                // Direct transactions count by their TaskStart. Work breakdowns and account groups
                // count their transactions except the one that owns this cost. All other entries
                // are ignored.
                foreach (Object oDataObject in this.Relationships)
                {
                    Transaction transaction = oDataObject as Transaction;

                    if (transaction != null)
                    {
                        if (transaction.TaskStart < _initialPeriod)
                        {
                            _initialPeriod = transaction.TaskStart;
                        }
                    }
                    else
                    {
                        WorkBreakDown workBreakDown = oDataObject as WorkBreakDown;
                        if (workBreakDown != null)
                        {
                            foreach (Transaction oTransaction in workBreakDown.Transactions)
                            {
                                // This cost's Parent is cast to Transaction here, so reaching this
                                // branch with a parent of another type throws.
                                if (oTransaction != (Transaction)this.Parent)
                                {
                                    // Because of this inner loop, only transactions with at least
                                    // one period count, and every pass makes the same comparison.
                                    foreach (TransactionPeriod transactionPeriod in oTransaction.transactionPeriods)
                                    {
                                        if (oTransaction.TaskStart < _initialPeriod)
                                        {
                                            _initialPeriod = oTransaction.TaskStart;
                                        }
                                    }
                                }
                            }
                        }
                        else 
                        {
                            AccountGroup accountGroup = oDataObject as AccountGroup;
                            if (accountGroup != null)
                            {
                                // Only the group's direct sub accounts are scanned.
                                foreach (Account oAccount in ((AccountGroup) oDataObject).SubAccounts)
                                {
                                    foreach (Transaction oTransaction in oAccount.Transactions)
                                    {
                                        if (oTransaction != (Transaction) this.Parent)
                                        {
                                            foreach (TransactionPeriod transactionPeriod in oTransaction.transactionPeriods)
                                            {
                                                if (oTransaction.TaskStart < _initialPeriod)
                                                {
                                                    _initialPeriod = oTransaction.TaskStart;
                                                }
                                            }
                                        }
       
                                    }

                                }

                            }
                        }
                    }
                }
            }
            return _initialPeriod;
        }

        public DateTime GetLastDateRelationShip()
        {
            // Mirrors GetInitialDateRelationShip with a far-past sentinel and TaskStop, and
            // returns the sentinel when nothing qualifies.
            DateTime _lastPeriod = new DateTime(1980, 1, 1, 0, 0, 0, 0);

            if (this.Relationships.Count > 0)
            {
                foreach (Object oDataObject in this.Relationships)
                {
                    Transaction transaction = oDataObject as Transaction;

                    if (transaction != null)
                    {
                        if (transaction.TaskStop > _lastPeriod)
                        {
                            _lastPeriod = transaction.TaskStop;
                        }
                    }
                    else
                    {
                        WorkBreakDown workBreakDown = oDataObject as WorkBreakDown;
                        if (workBreakDown != null)
                        {
                            foreach (Transaction oTransaction in workBreakDown.Transactions)
                            {
                                if (oTransaction != (Transaction)this.Parent)
                                {
                                    foreach (TransactionPeriod transactionPeriod in oTransaction.transactionPeriods)
                                    {
                                        if (oTransaction.TaskStop > _lastPeriod)
                                        {
                                            _lastPeriod = oTransaction.TaskStop;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            AccountGroup accountGroup = oDataObject as AccountGroup;
                            if (accountGroup != null)
                            {
                                foreach (Account oAccount in ((AccountGroup) oDataObject).SubAccounts)
                                {
                                    foreach (Transaction oTransaction in oAccount.Transactions)
                                    {
                                        if (oTransaction != (Transaction) this.Parent)
                                        {
                                            foreach (TransactionPeriod transactionPeriod in oTransaction.transactionPeriods)
                                            {
                                                if (oTransaction.TaskStop > _lastPeriod)
                                                {
                                                    _lastPeriod = oTransaction.TaskStop;
                                                }
                                            }
                                        }
       
                                    }

                                }

                            }
                        }
                    }
                }
            }
            return _lastPeriod;
        }

        #endregion

        #region Taxation
        [DescriptionAttribute("Defines the type of consumption tax applicable to this cost.")]
        [System.ComponentModel.Category("Taxation")]
        [System.ComponentModel.DefaultValue(Brivero.DCF.ConsumptionTypeEnum.None)]
        public Brivero.DCF.ConsumptionTypeEnum ConsumptionTax
        {
            get
            {
                return _consumptionType;
            }
            set
            {
                // Setting the tax type recalculates, like the other cost settings.
                _consumptionType = value;
                Calculate();
            }
        }
        #endregion

        #region Serialization
        protected CostPercentageOf(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

            string strThis = this.GetType().Name.ToString();
            try
            {
                // A missing list is replaced by an empty one, so later loops never meet null.
                this.relationships = (ArrayList)info.GetValue("CostPercentageOfRelationships", new ArrayList().GetType());
            }
            catch (SerializationException e)
            {
                this.relationships = new ArrayList();
                System.Console.WriteLine("Missing parameter : '" + strThis + " - Relationships' : " + e.Message.ToString());
            }

            try
            {
                // The enum is written as its own type and read back as Int32; a missing key gives
                // None.
                this._consumptionType = (Brivero.DCF.ConsumptionTypeEnum)info.GetInt32("CostPercentOfConsumptionType");
            }
            catch (SerializationException e)
            {
                this._consumptionType = Brivero.DCF.ConsumptionTypeEnum.None;
                System.Console.WriteLine("Missing parameter : '" + strThis + " - ConsumptionType' : " + e.Message.ToString());
            }

        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base fields are written first, matching the base constructor on the reading side.
            base.GetObjectData(info, context);

            string strThis = this.GetType().Name.ToString();
            try
            {
                info.AddValue("CostPercentageOfRelationships", this.relationships);
            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + strThis + " - Relationships' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + strThis + " - Relationships' : " + e.Message.ToString());
            }

            try
            {
                info.AddValue("CostPercentOfConsumptionType", this._consumptionType);
            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + strThis + " - ConsumptionType' : " + e.Message.ToString());
            }

        }

        public override void OnDeserialization(Object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion
    }
}
