using System;
using System.ComponentModel;
using Dundas.Charting.WinControl;
using MireNix.Base;
using MireNix.Helper;
using System.Security.Permissions;
using System.Windows.Forms;
using Brivero.DCF;
using Brivero.DCF.Model;

namespace MireNix.Model
{
    /// <summary>
    /// Summary description for LoanPeriod.
    /// </summary>
    [TypeConverter(typeof(BriveroDCFConverter))]
    public class LoanPeriod : BriveroBaseClass
    {
        #region LoanPeriod members

        /// <summary>
        /// How interest is calculated.
        /// </summary>
        internal InterestCalculationEnum interestCalculation;

        /// <summary>
        /// How interest rate is anualized.
        /// </summary>
        internal RateAnualisationEnum interestRateCal;

        /// <summary>
        /// How repayment is calculated.
        /// </summary>
        internal RepaymentTypeEnum repaymentType;

        /// <summary>
        /// What is the loan financing source for periodic repayment?
        /// </summary>
        internal LoanWillFinanceEnum loanWillFinance;

        /// <summary>
        /// Sale of asset transfer item.
        /// </summary>
        internal FinanceItem transferedCost;

        /// <summary>
        /// Other costs transfered from outside of project - exit fees, etc.
        /// </summary>
        internal FinanceItemCollection transferedOthers;

        /// <summary>
        /// Interest rate in percentage format e.g. 18% - 0.18
        /// </summary>
        internal double interestRate;

        /// <summary>
        /// Parent relationship for loan facility amount from drawdown costs.
        /// </summary>
        internal decimal facilityAmount;

        /// <summary>
        /// Amount drawndown from loan facility - reduces facility amount.
        /// </summary>
        internal decimal financedAmount;

        /// <summary>
        /// Other fees that need to be factored in from drawdown costs.
        /// </summary>
        internal decimal feesOtherAmount;

        /// <summary>
        /// Amount repaid on loan facility - reduces facility amount.
        /// </summary>
        internal decimal repaymentAmount;

        /// <summary>
        /// Accumulated interest calculated for this period.
        /// </summary>
        internal decimal interestAmount;

        /// <summary>
        /// Backward link to the previous parent LoanPeriod.
        /// </summary>
        internal LoanPeriod neighbour;

        /// <summary>
        /// Parent relationship for start date.
        /// </summary>
        internal DateTime start;

        /// <summary>
        /// Parent relationship for stop date.
        /// </summary>
        internal DateTime stop;

        /// <summary>
        /// Graph point J located at the top left of the graph.
        /// </summary>
        internal DataPoint financePointJ;

        #endregion LoanPeriod members

        #region Constructors

        /// <summary>
        /// Creates an instance of the LoanPeriod class.
        /// </summary>
        public LoanPeriod()
        {
            // Transferred items are kept out of event registration, so changes to them do not
            // trigger recalculation through this period.
            transferedOthers = new FinanceItemCollection();
            transferedOthers.CanEventsBeRegistered = false;

            // Chart point for this period; the chart values are built in PointJ.
            financePointJ = new DataPoint();
        }
        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Parent relationship for loan portfolio facility amount from drawdown costs.
        /// </summary>
        public string AFacilityAmount
        {
            // These lettered string properties are ordered views for display, formatted as
            // currency or percent.
            get { return facilityAmount.ToString("C"); }
        }

        /// <summary>
        /// Amount of finance available at the start of this period.
        /// </summary>
        public string BOpeningBalance
        {
            get { return OpeningBalance().ToString("C"); }
        }

        /// <summary>
        /// Other fees that need to be factored in from drawdown costs.
        /// </summary>
        public string CFeeAmount
        {
            get { return feesOtherAmount.ToString("C"); }
        }

        /// <summary>
        /// Accumulated interest calculated for this period.
        /// </summary>
        public string DInterestAmount
        {
            get { return Interest().ToString("C"); }
        }

        /// <summary>
        /// What is the net amount of finance that can be loaned in this period.
        /// </summary>
        public string EFinanceAvailable
        {
            get { return FinanceAvailable().ToString("C"); }
        }

        /// <summary>
        /// Parent relationship for amount drawndown from loan facility - reduces facility amount.
        /// </summary>
        public string FDrawDown
        {
            get { return financedAmount.ToString("C"); }
        }

        /// <summary>
        /// Amount repaid on loan facility - reduces facility amount.
        /// </summary>
        public string GRepaymentAmount
        {
            get { return repaymentAmount.ToString("C"); }
        }

        /// <summary>
        /// In the period, how much of the finance remains unpaid.
        /// </summary>
        public string HBalance
        {
            get { return Balance().ToString("C"); }
        }

        /// <summary>
        /// Cumulative amount of finance unpaid at this point in time for this facility.
        /// </summary>
        public string ICummulative
        {
            get { return CummulativeBalance().ToString("C"); }
        }

        /// <summary>
        /// Balance for the facility yet to be drawn.
        /// </summary>
        public string JBalanceAvailableAmount
        {
            get { return BalanceAvailable().ToString("C"); }
        }

        /// <summary>
        /// Interest rate in percentage format e.g. 18% - 0.18
        /// </summary>
        public string KInterestRate
        {
            get { return interestRate.ToString("P"); }
        }

        /// <summary>
        /// Sale of asset transfer item.
        /// </summary>
        public FinanceItem LTransferItem
        {
            get { return transferedCost; }
        }

        /// <summary>
        /// Other costs transfered from outside of project - exit fees, etc.
        /// </summary>
        public FinanceItemCollection MOtherTransfers
        {
            get { return transferedOthers; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Graph point J located at top left of the graph.
        /// </summary>
        /// <returns></returns>
        public DataPoint PointJ(LoanTypeEnum loanType)
        {
            DataPoint p = new DataPoint();

            // The first period of a fully drawn loan plots two Y values, the facility and the balance
            // available. Every other period plots one.
            if (neighbour == null && loanType == LoanTypeEnum.FullyDrawnInAdvance)
            {
                // Actually the cummalative balance < but essentially same concept.
                p.YValues = new double[2] { (double)facilityAmount, (double)(BalanceAvailable()) };
            }
            else
            {
                p.YValues = new double[1] { (double)(BalanceAvailable()) };
            }

            // The X value is the period start as an OLE Automation date, which the chart uses as
            // its axis value.
            p.XValue = start.ToOADate();

            return p;
        }

        /// <summary>
        /// Friendly string ClassName of the collection element
        /// </summary>
        /// <returns></returns>
        public override string ClassName()
        {
            return "Loan Period";
        }

        /// <summary>
        /// Calculates the effective rate overtime.
        /// </summary>
        /// <returns></returns>
        public decimal EffectiveRateMonthlyTwelfth()
        {
            // Simple monthly rate, for example 0.12 / 12 = 0.01.
            double ret = 12;
            return (decimal)(interestRate / ret);
        }

        /// <summary>
        /// Calculates the effective rate overtime.
        /// </summary>
        /// <returns></returns>
        public decimal EffectiveRateMonthlyTwelfthRoot()
        {
            double ret = (double)1 / 12;
            // Compounded monthly rate, for example 1.12^(1/12) - 1 ≈ 0.009489, a little below the
            // simple twelfth.
            decimal ert = (decimal)Math.Pow((1 + interestRate), ret) - (decimal)1;
            return ert;
        }

        /// <summary>
        /// Calculates the effective rate overtime.
        /// </summary>
        /// <returns></returns>
        public decimal EffectiveRateDaily()
        {
            // Daily compounded rate on a 365.25-day year.
            double ret = (double)1 / 365.25;
            decimal ert = (decimal)Math.Pow((1 + interestRate), ret) - (decimal)1;
            return ert;
        }


        /// <summary>
        /// What is the net amount of finance that can be loaned in this period?
        /// This is the total amount drawn available to reduce the facility amount.
        /// This includes finance amount, accumulated interest and costs.
        /// </summary>
        /// <returns></returns>
        public decimal OpeningBalance()
        {
            // Last neighbours balance available
            if (neighbour != null)
            {
                // The opening balance carries forward the previous period's balance available.
                // Only the first period in the chain starts from the full facility.
                return neighbour.BalanceAvailable();
            }

            // Facility amount in current one
            return facilityAmount;
        }

        /// <summary>
        /// What is the net amount of finance that can be loaned in this period?
        /// This is the total amount drawn available to reduce the facility amount.
        /// This included finance amount, accumulated interest and costs.
        /// </summary>
        /// <returns></returns>
        public decimal FinanceAvailable()
        {
            // This uses the stored interestAmount, not Interest(), so the result depends on when
            // that field was last set.
            return OpeningBalance() - (interestAmount + feesOtherAmount);
        }

        /// <summary>
        /// Calculate the interest for this given period.
        /// </summary>
        /// <returns></returns>
        public decimal Interest()
        {
            // Computation not required for Interest Only, so don't do anything
            if (repaymentType == RepaymentTypeEnum.None)
            {
                // Loans without repayments accrue no periodic interest in this calculation.
                return (decimal)0;
            }

            decimal retInterest;

            // If nothing to interest to calc then do nothing
            if (neighbour == null)
            {
                // The first period in the chain has no earlier balance, so it bears no interest.
                retInterest = 0;
            }
            else
            {
                try
                {
                    decimal effectiveRate;

                    if (repaymentType == RepaymentTypeEnum.InterestOnly)
                    {
                        if (interestRateCal == RateAnualisationEnum.Nominal)
                        {
                            effectiveRate = EffectiveRateMonthlyTwelfth();
                        }
                        else
                        {
                            effectiveRate = EffectiveRateMonthlyTwelfthRoot();
                        }

                        // Calculate interest based on balance available
                        if (interestCalculation == InterestCalculationEnum.FacilityAmount)
                        {
                            // Facility-amount interest is charged on the whole facility. Any other method
                            // charges it on the previous period's cumulative unpaid balance.
                            retInterest = facilityAmount * effectiveRate;
                        }
                        else
                        {
                            retInterest = neighbour.CummulativeBalance() * effectiveRate;
                        }
                    }
                    else if (repaymentType == RepaymentTypeEnum.PrincipleAndInterest)
                    {
                        if (interestRateCal == RateAnualisationEnum.Nominal)
                        {
                            effectiveRate = EffectiveRateMonthlyTwelfth();
                        }
                        else
                        {
                            effectiveRate = EffectiveRateMonthlyTwelfthRoot();
                        }

                        // Calculate interest based on balance available
                        if (interestCalculation == InterestCalculationEnum.FacilityAmount)
                        {
                            retInterest = facilityAmount * effectiveRate;
                        }
                        else
                        {
                            retInterest = neighbour.CummulativeBalance() * effectiveRate;
                        }
                    }
                    else
                    {
                        // Repayment types other than the two above give no interest.
                        retInterest = (decimal)0;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("LoanPeriod", ex);
                    BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
                    retInterest = (decimal)0;
                }
            }

            return retInterest;
        }

        /// <summary>
        /// What is this period calculated principle balance?
        /// (financed amount) + (interest) + (fee) - (repayment)
        /// </summary>
        /// <returns></returns>
        public decimal Balance()
        {
            decimal balance;

            try
            {
                // The finance option chooses which of interest and fees are added onto the loan
                // balance instead of being paid by the project.
                if (loanWillFinance == LoanWillFinanceEnum.InterestAndFees)
                {
                    // Project has large cash reserve
                    balance = financedAmount + interestAmount + feesOtherAmount - repaymentAmount;
                }
                else if (loanWillFinance == LoanWillFinanceEnum.Interest)
                {
                    // Project has large cash reserve
                    balance = financedAmount + interestAmount - repaymentAmount;
                }
                else if (loanWillFinance == LoanWillFinanceEnum.Fees)
                {
                    // Project has large cash reserve
                    balance = financedAmount + feesOtherAmount - repaymentAmount;
                }
                else
                {                   
                    // Default - project has reached start
                    balance = financedAmount - repaymentAmount;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LoanPeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
                balance = (decimal)0;
            }

            return balance;
        }

        /// <summary>
        /// Total unpaid balance for this facility.
        /// </summary>
        /// <returns></returns>
        public decimal CummulativeBalance()
        {
            // This walks back through every earlier period. Because BalanceAvailable and
            // OpeningBalance call it again down the chain, the cost grows with the square of the
            // number of periods.
            LoanPeriod period = this;
            decimal retCummulative = 0;

            // Add all consectutive balances
            while (period != null)
            {
                retCummulative += period.Balance();

                period = period.neighbour;
            }

            return retCummulative;
        }

        /// <summary>
        /// Balance available amount is the amount of available amount left on the facility.
        /// </summary>
        /// <returns></returns>
        public decimal BalanceAvailable()
        {
            // A negative result means the cumulative balance is above the facility.
            return facilityAmount - CummulativeBalance();
        }

        /// <summary>
        /// How much is fixed payment for this period?
        /// This includes interest, costs and debt repayment.
        /// </summary>
        /// <returns></returns>
        public decimal MortgagePayment()
        {
            return repaymentAmount + interestAmount + feesOtherAmount;
        }

        /// <summary>
        /// Terminate facility will repay all outstanding cumulative balance.
        /// </summary>
        public void Terminate()
        {
            if (neighbour != null)
            {
                // The repayment clears all earlier periods plus everything added in this one. The
                // first period (no neighbour) is never terminated.
                repaymentAmount = neighbour.CummulativeBalance() + Balance() + repaymentAmount;
            }
        }

        /// <summary>
        /// Repay a portion of the loan facility.
        /// All effected values will be updated.
        /// </summary>
        /// <returns></returns>
        public decimal LoanRepayment(decimal payment)
        {
            decimal value = 0;

            try
            {
                // The repayment is capped at the cumulative balance of the whole facility, not at
                // this period's balance.
                decimal balance = CummulativeBalance();

                // No repayment
                if (balance == 0)
                {
                    // Nothing is owed, so nothing is repaid and repaymentAmount is left as it was.
                    return 0;
                }

                // Total repayment
                if (payment > balance)
                {
                    repaymentAmount = balance;
                    // The value returned is the amount actually applied, so callers can record
                    // what was taken.
                    value = repaymentAmount;
                }
                else
                {
                    // Anyother repayment
                    repaymentAmount = payment;
                    value = payment;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LoanPeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }

            // Return value
            return value;
        }

        /// <summary>
        /// Inital batch of periods cost transfered ie Loan payout, Sale of assets, etc.
        /// </summary>
        /// <returns></returns>
        public decimal TransferPayment()
        {
            if (loanWillFinance == LoanWillFinanceEnum.InterestAndFees)
            {
                // Unlike FinanceAvailable, this uses Interest() computed now rather than the
                // stored interest field.
                return OpeningBalance() - (Interest() + feesOtherAmount);
            }
            else if (loanWillFinance == LoanWillFinanceEnum.Interest)
            {
                return OpeningBalance() - (Interest());
            }
            else if (loanWillFinance == LoanWillFinanceEnum.Fees)
            {
                return OpeningBalance() - (feesOtherAmount);
            }
            else
            {
                return OpeningBalance();
            }
        }

        /// <summary>
        /// Loan Auto Replayment: Even Principle, Constant Payment, Constant Amount (Annuity)
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="total"></param>
        /// <param name="interestRate"></param>
        public void LoanAutoReplayment(DateTime startDate, DateTime endDate, decimal total, double interestRate)
        {
            if (startDate > endDate)
            {
                throw new ArgumentException("The Start Date is less than or equals to the End Date.");
            }

            // Months counted inclusively, for example from January to March of the same year gives
            // n = 3.
            double n = ((endDate.Year - startDate.Year) * 12) + ((endDate.Month - startDate.Month) + 1);
            double e = interestRate / 12; // monthly rate
            // Annuity factor h = ((1+e)^n - 1) / (e(1+e)^n). With e = 0.01 and n = 3, h ≈ 2.941,
            // so a total of 1000 repays about 340.02 a month.
            double f = Math.Pow(1 + e, n) - 1;
            double g = e * Math.Pow(1 + e, n);

            // A zero rate makes g zero; the repayment is then the total spread evenly over the
            // months.
            if (g == 0)
            {
                repaymentAmount = total / Convert.ToDecimal(n);
                return;
            }

            double h = f / g;
            repaymentAmount = total / Convert.ToDecimal(h);
        }
        #endregion Public Methods

    }
}
