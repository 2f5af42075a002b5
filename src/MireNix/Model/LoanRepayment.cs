using System;
using System.ComponentModel;
using System.Drawing.Design;
using Brivero.DCF;
using MireNix.Base;
using MireNix.Helper;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace MireNix.Model
{
    /// <summary>
    /// Sets up how repayment should occur on a loan.
    /// </summary>
    [Serializable]
    [Description("Defines how the system will repay loan overtime")]
    [Category("Details")]
    [TypeConverter(typeof(BriveroDCFConverter))]
    public class LoanRepayment : LoanBase
    {
        #region RepaymentLoan members

        /// <summary>
        /// Amount to repay.
        /// </summary>
        internal Cost amount;

        /// <summary>
        /// What date to perform repayment on.
        /// </summary>
        internal DateTime date;

        /// <summary>
        /// What period the repayment will occur on.
        /// </summary>
        internal Period period;

        /// <summary>
        /// Determines which year to repay.
        /// </summary>
        internal bool useDate;

        /// <summary>
        /// How much has already been drawndown.
        /// </summary>
        internal decimal currentBalanceAvailable;

        #endregion RepaymentLoan members

        #region Constructors

        /// <summary>
        /// Creates an instance of the Repayment class.
        /// </summary>
        public LoanRepayment()
        {
            // The default period is monthly and is registered for change events. OnDeserialization
            // registers it again.
            period = new Period();
            period.frequencyPeriodType = FrequencyPeriodTypeEnum.Month;

            Register(true, period);
        }
        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Select how should the system should repay outstanding debt.
        /// </summary>
        [Description("Select how should the system should repay outstanding debt?")]
        [Category("Details")]
        [DefaultValue(typeof(CostDollar))]
        [TypeConverter(typeof(RepaymentDropDownConverter))]
        public Cost Amount
        {
            get { return amount; }
            set
            {
                // The old cost is unregistered and detached before it is replaced, so it no longer
                // sends events to this repayment. A null value will throw at the next line.
                if (amount != null)
                {
                    Register(false, amount);
                    amount.UpdateParentRelationships(null, null);
                }

                amount = value;
                amount.UpdateParentRelationships(this, rootParent);

                Register(true, amount);

                Calculate();
            }
        }

        /// <summary>
        /// Specify date when repayment should occur.
        /// </summary>
        [Description("Specify date when repayment should occur (using $ or '% of facility') or from this date (using '% of Sales' or '% of Cashflow'). Note, using this feature, repayment will always occur on this date.")]
        [Category("Details")]
        [DefaultValue(typeof(bool), "true")]
        public DateTime SpecificDate
        {
            get { return date; }
            set
            {
                date = value;
                Calculate();
            }
        }

        /// <summary>
        /// Specify period when repayment should occur.
        /// </summary>
        [Description("Specifies from which period, repayment should occur (using $ or '% of facility') or starting period (using '% of Sales' or '% of Cashflow').  Note, using this feature, repayment is sensititive to loan starting fluctuations.")]
        [Category("Details")]
        [DefaultValue(typeof(bool), "true")]
        public Period SpecificPeriod
        {
            get { return period; }
            set
            {
                // Unlike the other setters, this neither recalculates nor moves the event
                // registration to the new period.
                period = value;
            }
        }

        /// <summary>
        /// Corresponding boolean property to select if it should
        /// start on a specific date.
        /// </summary>
        [Description("Determines starting style, either specific date or specific period.")]
        [Category("Details")]
        [DefaultValue(typeof(bool), "false")]
        public bool UseSpecifiedDate
        {
            get { return useDate; }
            set
            {
                useDate = value;
                Calculate();
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// ToString function for object Repayment.
        /// </summary>
        /// <returns>Overloaded string to represent Repayment</returns>
        public override string ToString()
        {
            return description.ToString();
        }

        /// <summary>
        /// Friendly string ClassName of the collection element.
        /// </summary>
        /// <returns></returns>
        public override string ClassName()
        {
            return "Repayment";
        }

        /// <summary>
        /// Once a relationship has been established, this message is called to give the loan repayment object an
        /// opportunity to resolve any other relationships it's dependant on.
        /// </summary>
        /// <param name="rootParent"></param>
        public override void AfterParentRelationShip(object rootParent)
        {
            // Apply changes
            if (amount != null)
            {
                amount.UpdateParentRelationships(this, rootParent);
            }
            if (period != null)
            {
                period.UpdateParentRelationships(this, rootParent);
            }
        }

        /// <summary>
        /// Call to calculate how much should be loaned out.
        /// </summary>
        public void CalculateLoanRepayment(LoanPeriod lp, TimePeriod tp, DateTime loanStartDate)
        {
            try
            {
                decimal repaymentAmount = 0;
                decimal totalAmount = 0;

                // See if it's time to start repaying
                if (!StartRepayment(tp, loanStartDate))
                {
                    return ;
                }

                // Determine how much is required
                if (amount is CostDollar)
                {
                    totalAmount = amount.Total();
                }
                if (amount is CostPercentageFacility)
                {
                    totalAmount = amount.Total();
                }
                if (amount is CostPercentageCashFlow)
                {
                    totalAmount = PercentageOfCashFlow(tp);
                }
                if (amount is CostPercentageOf)
                {
                    CostPercentageOf cost = (CostPercentageOf)amount;
                    totalAmount = cost.PeriodTotal(tp.startPeriod, tp.endPeriod);
                }

                // Make sure theres some amount to repay
                if (totalAmount > (decimal)0)
                {
                    repaymentAmount = lp.LoanRepayment(totalAmount);

                    // The amount actually applied is recorded on the time period, so later loans
                    // in the same period take only what remains.
                    if (amount is CostPercentageCashFlow)
                    {
                        tp.totalCashFlowDrawn = Math.Max(tp.totalCashFlowDrawn, 0) + repaymentAmount;
                    }
                    if (amount is CostPercentageOf)
                    {
                        tp.totalSalesDrawn = Math.Max(tp.totalSalesDrawn, 0) + repaymentAmount;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LoanRepayment", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Determines when payout should start based on specific date or period.
        /// </summary>
        /// <param name="tp"></param>
        /// <param name="loanStartDate"></param>
        /// <returns></returns>
        private bool StartRepayment(TimePeriod tp, DateTime loanStartDate)
        {
            if (useDate)
            {
                // With a specific date, repayment happens only in the one time period containing
                // that date, bounds included.
                if (date >= tp.startPeriod && date <= tp.endPeriod)
                {
                    return true;
                }

                return false;
            }

            // With a period, repayment happens in every time period starting on or after the
            // offset from the loan start.
            if (period.NextDate(loanStartDate) <= tp.startPeriod)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Percentage of cash flow to be used to repay debt.
        /// </summary>
        /// <param name="tp"></param>
        /// <returns></returns>
        private decimal PercentageOfCashFlow(TimePeriod tp)
        {
            try
            {
                // Calculate the committed repayment - or how much the cash flow will used for repayment
                decimal cashFlow = tp.NetProfitBeforeFinance();

                // Cash flow is used only when the result before finance is positive.
                if (cashFlow > (decimal)0)
                {
                    // Calculate repayment amount
                    if (tp.totalCashFlowDrawn == -1)
                    {
                        CostPercentageCashFlow c = (CostPercentageCashFlow)amount;
                        c.cashFlowAmount = cashFlow;

                        return c.Total();
                    }
                    else
                    {
                        return cashFlow - tp.totalCashFlowDrawn;
                    }

                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LoanRepayment", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }

            return 0;
        }

        #endregion Public Methods

        #region Serialise code

        /// <summary>
        /// Constructor used when deserialising object
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected LoanRepayment(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            String paramName = this.GetType().Name.ToString();

            // Missing data falls back to a dollar cost, now, a new period, and period-based start.
            try { amount = ((Cost)info.GetValue("LoanRepaymentAmount", new Cost().GetType())); }
            catch (SerializationException ex) { amount = new CostDollar(); System.Console.WriteLine("Missing parameter : '" + paramName + " - Amount' : " + ex.Message.ToString()); }

            try { date = info.GetDateTime("LoanRepaymentDate"); }
            catch (SerializationException ex) { date = DateTime.Now; System.Console.WriteLine("Missing parameter : '" + paramName + " - Date' : " + ex.Message.ToString()); }

            try { period = ((Period)info.GetValue("LoanRepaymentPeriod", new Period().GetType())); }
            catch (SerializationException ex) { period = new Period(); System.Console.WriteLine("Missing parameter : '" + paramName + " - PeriodFrom' : " + ex.Message.ToString()); }

            // The key name says "UsePeriodFrom" but it holds useDate; renaming it would break
            // loading of existing files.
            try { useDate = info.GetBoolean("LoanRepaymentUsePeriodFrom"); }
            catch (SerializationException ex) { useDate = false; System.Console.WriteLine("Missing parameter : '" + paramName + " - UsePeriodFrom' : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Override GetObjectData for serialising base class values
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Serialize base class item
            base.GetObjectData(info, context);

            String paramName = this.GetType().Name.ToString();

            // Serialize current object
            try { info.AddValue("LoanRepaymentAmount", amount, amount.GetType()); }
            catch (ArgumentNullException ex) { System.Console.WriteLine("Argument null exception : '" + paramName + " - Amount' : " + ex.Message.ToString()); }
            catch (Exception ex) { System.Console.WriteLine("Exception : '" + paramName + " - Amount' : " + ex.Message.ToString()); }

            try { info.AddValue("LoanRepaymentDate", date); }
            catch (ArgumentNullException ex) { System.Console.WriteLine("Argument null exception : '" + paramName + " - Date' : " + ex.Message.ToString()); }
            catch (Exception ex) { System.Console.WriteLine("Exception : '" + paramName + " - Date' : " + ex.Message.ToString()); }

            try { info.AddValue("LoanRepaymentPeriod", period, period.GetType()); }
            catch (ArgumentNullException ex) { System.Console.WriteLine("Argument null exception : '" + paramName + " - Period' : " + ex.Message.ToString()); }
            catch (Exception ex) { System.Console.WriteLine("Exception : '" + paramName + " - Period' : " + ex.Message.ToString()); }

            try { info.AddValue("LoanRepaymentUsePeriodFrom", useDate); }
            catch (ArgumentNullException ex) { System.Console.WriteLine("Argument null exception : '" + paramName + " - UsePeriodFrom' : " + ex.Message.ToString()); }
            catch (Exception ex) { System.Console.WriteLine("Exception : '" + paramName + " - UsePeriodFrom' : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Serialise constructor
        /// </summary>
        /// <param name="sender"></param>
        public override void OnDeserialization(Object sender)
        {
            // Initialize base class
            base.OnDeserialization(sender);

            // Register events
            Register(true, period);
            Register(true, amount);
        }

        #endregion Serialise code
    }
}
