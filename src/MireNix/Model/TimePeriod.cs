/*
 * Computes a project's financial figures for one dated period, or for the whole project when
 * period is -1, by summing ledger accounts, loan drawdowns and GST between startPeriod and
 * endPeriod. AddCashAccounts must supply the account groups before any total is requested; most
 * totals catch their own exceptions, log them, show a general error message and return 0. The
 * profit methods build on these totals and write their results into chart data points keyed by the
 * period's start date, and the cumulative methods walk the neighbour chain recursively. GST
 * refunds are recorded in lists held on the Project, so periods share that state and the order in
 * which they compute refunds decides which entries are kept. The ratio methods and the Results and
 * GraphResults arrays expose every figure for display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Brivero.DCF;
using MireNix.Base;
using Brivero.Financial;
using Brivero.Financial.Ledger;
using Brivero.Financial.Calculations;
using MireNix.Ledger;
using Dundas.Charting.WinControl;

namespace MireNix.Model
{
    /// <summary>
    /// Apart from the GST refund entries kept on the Project and the chart points, no figure is
    /// cached. Each call recomputes from the accounts, so repeated calls repeat the full summation.
    /// </summary>
    [Serializable]
    public class TimePeriod : ICashTotals, IKnownAccounts, IAccount, IStaticResults, ICalculate, IAccountingRatios
    {
        /// <summary>
        /// Groups of sales, leasing, operating and finance cost accounts, set by AddCashAccounts
        /// and dereferenced without a null check. If a total that reads them runs before
        /// AddCashAccounts, the call fails and is reported as a logged error with a result of 0.
        /// </summary>
        internal IOtherCashAccounts otherCashAccs; 
        /// <summary>
        /// Expense and income account trees whose consumption-tax totals give GST paid and GST
        /// collected; also supplied by AddCashAccounts.
        /// </summary>
        internal ICash cashAccs;
        /// <summary>
        /// GST settings read by TotalGSTRefund and its helpers. The reporting period chooses the
        /// refund scheme, and TaxPeriods supplies start and stop dates together with payment and
        /// refund payment dates.
        /// </summary>
        internal TaxGST gstCals;
        /// <summary>
        /// Link followed by the cumulative methods and by GSTRefundTotal. A null neighbour ends the
        /// recursion, so the chain must not loop back on itself.
        /// </summary>
        internal TimePeriod neighbour;
        /// <summary>
        /// The range passed to every dated Total and TotalConsumptionTax call when period is not
        /// -1. StartPeriod also serves as the chart X value and as the month key for GST refund
        /// entries.
        /// </summary>
        internal DateTime startPeriod;
        internal DateTime endPeriod;
        /// <summary>
        /// Source of loans and equity for the funding cost, equity and mortgage figures; when it is
        /// null, those parts contribute 0.
        /// </summary>
        internal Syndicate syndicate;
        internal bool rootPeriod;
        internal decimal gstRefunedAmount;
        internal decimal totalCashFlowDrawn;
        internal decimal totalSalesDrawn;
        /// <summary>
        /// Owner of the GST refund lists (monthly, quarterly and yearly) that every period appends
        /// to and reads from.
        /// </summary>
        internal Project project;
        /// <summary>
        /// Chart point overwritten by NetProfitBeforeFinance each time it runs for a dated period.
        /// X is the start date as an OLE Automation date and Y holds the single value.
        /// </summary>
        internal DataPoint netProfitBeforeFinanceDataPoint;
        internal DataPoint cumulativeBeforeFinanceDataPoint;

        /// <summary>
        /// Chart points for the after-finance figures, written by NetProfitAfterFinance and
        /// CululativeAfterFinance in the same way.
        /// </summary>
        internal DataPoint netProfitAfterFinanceDataPoint;
        internal DataPoint cumulativeAfterFinanceDataPoint;

        /// <summary>
        /// Receives the same value as cumulativeAfterFinanceDataPoint, so that a second series can
        /// show it.
        /// </summary>
        internal DataPoint comparisonCumulativeAfterFinanceDataPoint;

        /// <summary>
        /// The value -1 marks the whole-project view: totals then use undated account totals and no
        /// chart points are written. Any other value selects the startPeriod to endPeriod range.
        /// </summary>
        internal int period = -1;

        /// <summary>
        /// Creates the five chart points up front so that the profit methods can assign YValues and
        /// XValue without null checks.
        /// </summary>
        public TimePeriod()
        {
            this.netProfitBeforeFinanceDataPoint = new DataPoint();
            this.cumulativeBeforeFinanceDataPoint = new DataPoint();

            this.netProfitAfterFinanceDataPoint = new DataPoint();
            this.cumulativeAfterFinanceDataPoint = new DataPoint();
            
            this.comparisonCumulativeAfterFinanceDataPoint = new DataPoint();
        }

        public TimePeriod Neighbour
        {
            get { return neighbour; }
            set { neighbour = value; }
        }

        /// <summary>
        /// Must be set before TotalGSTRefund runs for a dated period, because the refund helpers
        /// read and add to lists on it.
        /// </summary>
        public Project Project
        {
            get { return project; }
            set { project = value; }
        }

        /// <summary>
        /// Browsable(false) hides these properties from a property grid. Period follows the -1
        /// convention described on the field.
        /// </summary>
        [Browsable(false)]
        public int Period
        {
            get { return period; }
            set { period = value; }
        }

        [Browsable(false)]
        public DateTime StartPeriod
        {
            get { return startPeriod; }
            set { startPeriod = value; }
        }

        [Browsable(false)]
        public DateTime EndPeriod
        {
            get { return endPeriod; }
            set { endPeriod = value; }
        }

        public Syndicate Syndicate
        {
            get { return syndicate; }
            set { syndicate = value; }
        }

        /// <summary>
        /// Must be called before the account totals, which dereference both groups without a null
        /// check.
        /// </summary>
        public void AddCashAccounts(IOtherCashAccounts oca, ICash cash)
        {
            otherCashAccs = oca;
            this.cashAccs = cash;
        }

        /// <summary>
        /// Gross income is sales, leasing and GST collected, less sales costs and leasing costs.
        /// For example, sales 500, leasing 100, GST collected 50, sales costs 200 and leasing costs
        /// 20 give 650 - 220 = 430. Each part catches its own errors, so a failure in one part
        /// appears as 0 inside the sum.
        /// </summary>
        public decimal TotalIncome()
        {
            try
            {
                return (TotalSales() + TotalLeasing() + TotalGSTCollected()) - (TotalSalesCosts() + TotalLeasingCosts());
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);

            }
            return 0;
        }

        /// <summary>
        /// Sales less sales costs only, with no leasing or GST; both parts handle their own errors.
        /// </summary>
        public decimal TotalNetIncome()
        {
            return TotalSales() - TotalSalesCosts();
        }

        /// <summary>
        /// Sums every sales account: whole-life totals when period is -1, otherwise totals within
        /// startPeriod to endPeriod. A null Sales group falls through to the final return of 0, and
        /// an empty group also gives 0.
        /// </summary>
        public decimal TotalSales()
        {
            try
            {
                decimal val = 0;

                if (otherCashAccs.Sales != null)
                {
                    if (period == -1)
                    {
                        foreach (Account acc in otherCashAccs.Sales)
                        {
                            val += acc.Total();
                        }
                    }
                    else
                    {
                        foreach (Account acc in otherCashAccs.Sales)
                        {
                            val += acc.Total(startPeriod, endPeriod);
                        }
                    }

                    return val;
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        /// <summary>
        /// Makes the same dated or undated choice as TotalSales, but adds each sales account's GST
        /// on sale. Results adds this to TotalSales to give the GST-inclusive sales figure.
        /// </summary>
        public decimal TotalGSTOnSale()
        {
            try
            {
                decimal val = 0;
                if (otherCashAccs.Sales != null)
                {
                    if (period == -1)
                    {
                        foreach (Account acc in otherCashAccs.Sales)
                        {
                            val += acc.TotalGSTOnSale();
                        }
                    }
                    else
                    {
                        foreach (Account acc in otherCashAccs.Sales)
                        {
                            val += acc.TotalGSTOnSale(startPeriod, endPeriod);
                        }
                    }

                    return val;
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        /// <summary>
        /// Follows the same pattern over the SalesCosts accounts. This total is subtracted both in
        /// TotalIncome and in TotalExpenses.
        /// </summary>
        public decimal TotalSalesCosts()
        {
            try
            {
                decimal val = 0;

                if (otherCashAccs.SalesCosts != null)
                {
                    if (period == -1)
                    {
                        foreach (Account acc in otherCashAccs.SalesCosts)
                        {
                            val += acc.Total(); //It is assumed that the costs does not include the GST on sale
                        }
                    }
                    else
                    {
                        foreach (Account acc in otherCashAccs.SalesCosts)
                        {
                            val += acc.Total(startPeriod, endPeriod); //It is assumed that the costs does not include the GST on sale
                        }
                    }

                    return val;
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        /// <summary>
        /// Follows the same pattern as TotalSales over the Leasing accounts.
        /// </summary>
        public decimal TotalLeasing()
        {
            try
            {
                decimal val = 0;

                if (otherCashAccs.Leasing != null)
                {
                    if (period == -1)
                    {
                        foreach (Account acc in otherCashAccs.Leasing)
                        {
                            val += acc.Total();
                        }
                    }
                    else
                    {
                        foreach (Account acc in otherCashAccs.Leasing)
                        {
                            val += acc.Total(startPeriod, endPeriod);
                        }

                    }

                    return val;
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        /// <summary>
        /// Follows the same pattern over the LeasingCosts accounts; like sales costs, this total is
        /// deducted in both TotalIncome and TotalExpenses.
        /// </summary>
        public decimal TotalLeasingCosts()
        {
            try
            {
                decimal val = 0;

                if (otherCashAccs.LeasingCosts != null)
                {
                    if (period == -1)
                    {
                        foreach (Account acc in otherCashAccs.LeasingCosts)
                        {
                            val += acc.Total();
                        }
                    }
                    else
                    {
                        foreach (Account acc in otherCashAccs.LeasingCosts)
                        {
                            val += acc.Total(startPeriod, endPeriod);
                        }
                    }

                    return val;
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        /// <summary>
        /// Total project cost is the expense tree total plus GST paid and all funding costs, less
        /// sales and leasing costs. With exclude == 1, the total of each sub-account named
        /// "Acquisition Costs" is subtracted, and so is the GST on the transactions of the first
        /// such sub-account. Any other exclude value leaves the expense total whole.
        /// </summary>
        public decimal TotalExpenses(int exclude = 0)
        {
            try
            {
                decimal val = 0;

                if (cashAccs.Expenses != null)
                {
                  
                    if (period == -1)
                    {

                        val = cashAccs.Expenses.Total();  //It is assumed that the costs does not include the GST on sale

                        // Sub-accounts are matched by the exact text their ToString returns, so an
                        // account with a different display name is not excluded.
                        if (exclude == 1)
                        {
                            foreach (ITotal itot in cashAccs.Expenses.SubAccounts)
                            {
                                if (itot.ToString() == "Acquisition Costs")
                                {
                                    val = val - itot.Total();
                                }
                            }
                        }

                    }
                    else
                    {
                        val = cashAccs.Expenses.Total(startPeriod, endPeriod);

                        if (exclude == 1)
                        {
                            foreach (ITotal itot in cashAccs.Expenses.SubAccounts)
                            {
                                if (itot.ToString() == "Acquisition Costs")
                                {
                                    val = val - itot.Total(startPeriod, endPeriod);
                                }
                            }
                        }

                    }

                    // Gathers the GST on the acquisition transactions, dated or undated to match
                    // period, so it can be removed from the result as well.
                    decimal acquisitionGST = 0;

                    if (exclude == 1)
                    {
                        ITotal acquisitionAccount = null;

                        foreach (ITotal itot in cashAccs.Expenses.SubAccounts)
                        {
                            if (itot.ToString() == "Acquisition Costs")
                            {
                                acquisitionAccount = itot;
                                break;
                            }
                        }

                        if (acquisitionAccount != null)
                        {
                            // The matched sub-account is cast to Account to reach its
                            // transactions; a sub-account of another type throws, and the method
                            // returns 0 through the catch.
                            foreach (Transaction trans in ((Account)acquisitionAccount).transactions)
                            {
                                if (period == -1)
                                {
                                    acquisitionGST += trans.transactionPeriods.TotalConsumptionTax();
                                }
                                else
                                {
                                    acquisitionGST += trans.transactionPeriods.TotalConsumptionTax(startPeriod, endPeriod);
                                }
                            }
                        }
                    }
                    // For example, with exclude 1: an expense tree of 1000, acquisition costs of
                    // 200 with GST of 20, GST paid 100, funding costs 50, sales costs 300 and
                    // leasing costs 0 give 800 + 100 + 50 - 300 - 0 - 20 = 630.
                    // TotalFundingCosts() here is the undated form, even for a dated period.
                    return val + TotalGSTPaid() + TotalFundingCosts() - TotalSalesCosts() - TotalLeasingCosts() - acquisitionGST;
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        /// <summary>
        /// Follows the same pattern over the OperatingExpenses accounts. The result is subtracted
        /// by OperatingProfit, and by NetProfitBeforeFinance only in the whole-project view.
        /// </summary>
        public decimal TotalOperatingExpenses()
        {
            try
            {
                decimal val = 0;

                if (otherCashAccs.OperatingExpenses != null)
                {
                    if (period == -1)
                    {
                        foreach (Account acc in otherCashAccs.OperatingExpenses)
                        {
                            val += acc.Total();
                            //It is assumed that the costs does not include the GST on sale
                        }
                    }
                    else
                    {
                        foreach (Account acc in otherCashAccs.OperatingExpenses)
                        {
                            val += acc.Total(startPeriod, endPeriod);//It is assumed that the costs does not include the GST on sale
                        }
                    }

                    return val;
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        /// <summary>
        /// Delegates to the syndicate. With no syndicate, or on error, equity is 0, which
        /// ReturnOnInvestment treats as no external funding.
        /// </summary>
        public decimal TotalEquity()
        {
            try
            {
                if (syndicate != null)
                {
                    return syndicate.TotalEquity();
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        /// <summary>
        /// For example, TotalIncome 430 and operating expenses 80 give 350.
        /// </summary>
        public decimal OperatingProfit()
        {
            try
            {
                return TotalIncome() - TotalOperatingExpenses();
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);

            }
            return 0;
        }

        /// <summary>
        /// Takes TotalIncome less TotalExpenses, then adds back finance costs and the GST refund.
        /// For the whole project, operating expenses are also subtracted; for a dated period they
        /// are not, and the value is written to the chart point instead. For example, a dated
        /// period with income 430, expenses 630, finance costs 60 and a refund of 25 gives -115.
        /// </summary>
        public decimal NetProfitBeforeFinance()
        {
            try
            {
                // TotalGSTRefund may add entries to the Project's refund lists, so calling this
                // method also records refunds.
                decimal val = TotalIncome() - TotalExpenses() + TotalFinanceCosts() + TotalGSTRefund();

                if (period != -1)
                {
                    // The decimal is cast to double for the chart, so digits beyond double
                    // precision are lost there, though not in the returned value.
                    netProfitBeforeFinanceDataPoint.YValues = new double[] { (double)val };
                    netProfitBeforeFinanceDataPoint.XValue = startPeriod.ToOADate();
                }
                else
                {
                    val = val - TotalOperatingExpenses();
                }

                return val;

            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }

            return 0;
        }

        /// <summary>
        /// Keeps a running total through the neighbour chain: this period's NetProfitBeforeFinance
        /// plus the neighbour's cumulative value. For example, a period with no neighbour earning
        /// 10, a period linked to it earning -4 and a third linked to that earning 7 give 10, 6 and
        /// 13. Each call recomputes every period further along the chain and rewrites their chart
        /// points. In the whole-project view it returns 0.
        /// </summary>
        public decimal CululativeBeforeFinance()
        {

            try
            {
                decimal val = 0;
                if (period != -1)
                {
                    if (neighbour != null)
                    {
                        val = NetProfitBeforeFinance() + neighbour.CululativeBeforeFinance();
                    }
                    else
                    {
                        val = NetProfitBeforeFinance();
                    }

                    this.cumulativeBeforeFinanceDataPoint.YValues = new double[] { (double)val };
                    this.cumulativeBeforeFinanceDataPoint.XValue = startPeriod.ToOADate();

                    return val;
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        /// <summary>
        /// Subtracts finance costs from NetProfitBeforeFinance. For a dated period,
        /// TotalFinanceCosts(1) counts the funding costs of loan periods containing StartPeriod;
        /// for the whole project, calType 0 counts every loan's interest and fees. For example,
        /// before-finance 200 and finance costs 60 give 140.
        /// </summary>
        public decimal NetProfitAfterFinance()
        {
            try
            {
                decimal val = NetProfitBeforeFinance() - TotalFinanceCosts(period == -1 ? 0 : 1);

                if (period != -1)
                {
                    netProfitAfterFinanceDataPoint.YValues = new double[] { (double)val };
                    netProfitAfterFinanceDataPoint.XValue = startPeriod.ToOADate();
                }

                return val;
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        /// <summary>
        /// Uses the same recursion as CululativeBeforeFinance, over NetProfitAfterFinance. The
        /// result is written to both the cumulative point and the comparison point.
        /// </summary>
        public decimal CululativeAfterFinance()
        {

            try
            {
                decimal val = 0;

                if (period != -1)
                {
                    if (neighbour != null)
                    {
                        val = NetProfitAfterFinance() + neighbour.CululativeAfterFinance();
                    }
                    else
                    {
                        val = NetProfitAfterFinance();
                    }

                    this.cumulativeAfterFinanceDataPoint.YValues = new double[] { (double)val };
                    this.cumulativeAfterFinanceDataPoint.XValue = startPeriod.ToOADate();

                    this.comparisonCumulativeAfterFinanceDataPoint.YValues = new double[] { (double)val };
                    this.comparisonCumulativeAfterFinanceDataPoint.XValue = startPeriod.ToOADate();

                    return val;
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        public decimal TotalTaxation()
        {
            return 0;
        }

        public decimal NetProfit()
        {
            return 0;
        }

        /// <summary>
        /// Uses the same neighbour recursion over NetProfit, returning 0 in the whole-project view
        /// and writing no chart point.
        /// </summary>
        public decimal Cululative()
        {
            try
            {
                if (period != -1)
                {
                    if (neighbour != null)
                    {
                        return NetProfit() + neighbour.Cululative();
                    }
                    else
                    {
                        return NetProfit();
                    }
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        /// <summary>
        /// GST paid is the consumption tax on the expense tree, dated when period is not -1. A null
        /// Expenses group gives 0.
        /// </summary>
        public decimal TotalGSTPaid()
        {
            try
            {
                if (cashAccs.Expenses != null)
                {
                    if (period == -1)
                    {
                        return cashAccs.Expenses.TotalConsumptionTax();
                    }
                    else
                    {
                        return cashAccs.Expenses.TotalConsumptionTax(startPeriod, endPeriod);
                    }
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        /// <summary>
        /// GST collected is the consumption tax on the income tree, chosen the same way as in
        /// TotalGSTPaid.
        /// </summary>
        public decimal TotalGSTCollected()
        {
            try
            {
                if (cashAccs.Income != null)
                {
                    if (period == -1)
                    {
                        return cashAccs.Income.TotalConsumptionTax();
                    }
                    else
                    {
                        return cashAccs.Income.TotalConsumptionTax(startPeriod, endPeriod);
                    }
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);

            }
            return 0;
        }

        /// <summary>
        /// Net GST position is paid minus collected, so a positive value is money owed back. For
        /// the whole project it is returned directly. For a dated period, the reporting period
        /// decides the scheme: user-defined returns 0, while monthly, quarterly and yearly record
        /// refund entries on the Project and return what is recorded as paid in this period's
        /// month. Any other reporting period falls through to 0.
        /// </summary>
        public decimal TotalGSTRefund()
        {
            try
            {
                decimal totalGstRefund = 0;

                if (period == -1)
                {
                    totalGstRefund = TotalGSTPaid() - TotalGSTCollected();
                    return totalGstRefund;
                }

                if (this.gstCals.ReportingPeriod == ReportingPeriodsEnum.UserDefined)
                {
                    return totalGstRefund;
                }
                else if (gstCals.ReportingPeriod == ReportingPeriodsEnum.Monthly)
                {
                    CalculateGSTRefundMonthly();
                    totalGstRefund = GetGSTRefundMonthly();
                    return totalGstRefund;
                }
                else if (gstCals.ReportingPeriod == ReportingPeriodsEnum.Quarterly)
                {
                    // Records this period's own net GST in the monthly list under its start date
                    // before the quarterly calculation runs.
                    GSTRefundModel gstRefundModel = new GSTRefundModel { PaymentDate = StartPeriod, Value = (TotalGSTPaid() - TotalGSTCollected()) };

                    AddGSTRefundModel(gstRefundModel);

                    CalculateGSTRefundQuarterly();
                    totalGstRefund = GetCurrentGSTRefund();
                    return totalGstRefund;
                }
                else
                {
                    if (gstCals.ReportingPeriod == ReportingPeriodsEnum.Yearly)
                    {
                        CalculateGSTRefundYear();
                        totalGstRefund = GetCurrentGSTRefundYear();
                        return totalGstRefund;
                    }
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return 0;
        }

        /// <summary>
        /// Dedupes on the exact PaymentDate, including the time of day, so the monthly list keeps
        /// at most one entry added here for each distinct date.
        /// </summary>
        private void AddGSTRefundModel(GSTRefundModel input)
        {
            var checkGSTRefundModelExist = Project.ListGSTRefundMonthly.Any(item => item.PaymentDate == input.PaymentDate);

            if (!checkGSTRefundModelExist)
            {
                Project.ListGSTRefundMonthly.Add(input);
            }
        }

        /// <summary>
        /// Dedupes on payment month and year. Once a month has an entry, later entries paid in that
        /// month are dropped, so the first one recorded is the one GetCurrentGSTRefund returns.
        /// </summary>
        private void AddGSTRefundModelQuarterly(GSTRefundModel input)
        {
            var checkGSTRefundModelExist = Project.ListGSTRefundQuarterly.Any(item => item.PaymentDate.Month == input.PaymentDate.Month && item.PaymentDate.Year == input.PaymentDate.Year);

            if (!checkGSTRefundModelExist)
            {
                Project.ListGSTRefundQuarterly.Add(input);
            }
        }

        /// <summary>
        /// Dedupes the yearly list on payment month and year in the same way as the quarterly list.
        /// </summary>
        private void AddGSTRefundModelYear(GSTRefundModel input)
        {
            var checkGSTRefundModelExist = Project.ListGSTRefundYearly.Any(item => item.PaymentDate.Month == input.PaymentDate.Month && item.PaymentDate.Year == input.PaymentDate.Year);
            if (!checkGSTRefundModelExist)
            {
                Project.ListGSTRefundYearly.Add(input);
            }
        }

        /// <summary>
        /// Computes this period's net GST only once: if the monthly list already holds an entry
        /// whose CurrentDate equals StartPeriod, it returns, so repeated calls do not double count.
        /// The payment date comes from the first tax period starting in the same month and year. If
        /// no tax period matches, PaymentDate is not assigned here.
        /// </summary>
        private void CalculateGSTRefundMonthly()
        {
            var getRefundOfCurrentPeriodExist = Project.ListGSTRefundMonthly.Any(item => item.CurrentDate == StartPeriod);
            if (getRefundOfCurrentPeriodExist)
                return;
            GSTRefundModel refund = new GSTRefundModel();

            decimal val = this.TotalGSTPaid() - this.TotalGSTCollected();
            refund.Value = val;
            refund.CurrentDate = StartPeriod;

            // The test is strictly positive, so a zero balance is given the ordinary payment date;
            // the quarterly and yearly paths use >= 0 instead.
            if (val > 0)
            {
                var getValuePaymentDateOfCorrectMonth = gstCals.TaxPeriods.Cast<TaxPeriod>().
                    Where(item => item.Start.Year == StartPeriod.Year && item.Start.Month == StartPeriod.Month);

                foreach (TaxPeriod taxPeriod in getValuePaymentDateOfCorrectMonth)
                {
                    refund.PaymentDate = taxPeriod.RefundPaymentDate;
                    break;
                }
            }
            else
            {
                var getValuePaymentDateOfCorrectMonth = gstCals.TaxPeriods.Cast<TaxPeriod>().
                    Where(item => item.Start.Year == StartPeriod.Year && item.Start.Month == StartPeriod.Month);

                foreach (TaxPeriod taxPeriod in getValuePaymentDateOfCorrectMonth)
                {
                    refund.PaymentDate = taxPeriod.PaymentDate;
                    break;
                }
            }

            Project.ListGSTRefundMonthly.Add(refund);
        }

        /// <summary>
        /// Sums every monthly entry paid in this period's month, so a refund computed in an earlier
        /// period is counted in the month it is paid. For example, March net GST of 40 with a
        /// refund payment date in May is counted by the May period.
        /// </summary>
        private decimal GetGSTRefundMonthly()
        {
            return Project.ListGSTRefundMonthly.Where(item => item.PaymentDate.Year == StartPeriod.Year
                && item.PaymentDate.Month == StartPeriod.Month).Sum(item => item.Value);
        }

        /// <summary>
        /// Runs the sum only when a tax period stops in this month. It adds net GST over the
        /// current project's periods in the same calendar year whose start month is 0 to 2 months
        /// before this one; for a May quarter end, that is March, April and May. In any other month
        /// it records a zero entry dated StartPeriod, which takes that month's place in the
        /// quarterly list.
        /// </summary>
        private void CalculateGSTRefundQuarterly()
        {
            var getRefundOfCurrentQuarterDate = gstCals.TaxPeriods.Cast<TaxPeriod>().
                Any(item => item.Stop.Year == StartPeriod.Year && item.Stop.Month == StartPeriod.Month);
            if (getRefundOfCurrentQuarterDate)
            {
                GSTRefundModel gstRefund = new GSTRefundModel();

                decimal sumGSTRefund = 0;

                // Reads the periods of BriveroState's current project rather than the Project
                // property, and calls their GST totals directly, so those periods need their cash
                // accounts set.
                foreach (TimePeriod timePeriod in BriveroState.Instance.CurrentProject.timePeriods)
                {
                    if (timePeriod.startPeriod.Year == StartPeriod.Year)
                    {
                        if (StartPeriod.Month - timePeriod.startPeriod.Month >= 0 && StartPeriod.Month - timePeriod.startPeriod.Month <= 2)
                        {
                            sumGSTRefund += timePeriod.TotalGSTPaid() - timePeriod.TotalGSTCollected();
                        }
                    }
                }

                gstRefund.Value = sumGSTRefund;

                gstRefund.PaymentDate = GetRefundPaymentDate(sumGSTRefund);

                AddGSTRefundModelQuarterly(gstRefund);
            }
            else
            {
                GSTRefundModel gstRefund = new GSTRefundModel { PaymentDate = StartPeriod, Value = 0 };

                AddGSTRefundModelQuarterly(gstRefund);
            }
        }

        /// <summary>
        /// For the tax period stopping in this month, sums the net GST of every current-project
        /// period whose start month lies from the tax period's start month through its stop month.
        /// It compares first-of-month dates, so days are ignored. SingleOrDefault throws if more
        /// than one tax period stops in this month; TotalGSTRefund logs that and returns 0.
        /// </summary>
        private void CalculateGSTRefundYear()
        {
            var itemTaxPeriod = gstCals.TaxPeriods.Cast<TaxPeriod>().SingleOrDefault(item => item.Stop.Year == StartPeriod.Year && item.Stop.Month == StartPeriod.Month);

            if (itemTaxPeriod != null)
            {
                decimal val = 0;
                // An empty period list leaves the sum at 0, which still records an entry paid on
                // the refund payment date.
                if (BriveroState.Instance.CurrentProject.timePeriods.Count > 0)
                {
                    DateTime objStartDate = new DateTime(itemTaxPeriod.Start.Year, itemTaxPeriod.Start.Month, 1);
                    DateTime objEndDate = new DateTime(itemTaxPeriod.Stop.Year, itemTaxPeriod.Stop.Month, 1);

                    val = BriveroState.Instance.CurrentProject.timePeriods.Cast<TimePeriod>()
                        .Where(c => objStartDate <= new DateTime(c.startPeriod.Year, c.startPeriod.Month, 1) && new DateTime(c.startPeriod.Year, c.startPeriod.Month, 1) <= objEndDate).Sum(c => (c.TotalGSTPaid() - c.TotalGSTCollected()));
                }
                // A zero or positive sum is paid on the refund payment date, and a negative one on
                // the ordinary payment date.
                GSTRefundModel gstRefund = new GSTRefundModel { Value = val, PaymentDate = val >= 0 ? itemTaxPeriod.RefundPaymentDate : itemTaxPeriod.PaymentDate };

                AddGSTRefundModelYear(gstRefund);

            }
        }

        /// <summary>
        /// Returns the value of the first quarterly entry paid in this period's month, or 0 if
        /// there is none.
        /// </summary>
        private decimal GetCurrentGSTRefund()
        {
            foreach (GSTRefundModel gstRefundModel in Project.ListGSTRefundQuarterly)
            {
                if (gstRefundModel.PaymentDate.Year == StartPeriod.Year)
                {
                    if (gstRefundModel.PaymentDate.Month == StartPeriod.Month)
                    {
                        return gstRefundModel.Value;
                    }
                }
            }
            return 0.0M;
        }

        /// <summary>
        /// Unlike the quarterly lookup, this sums every yearly entry paid in the month. The Count
        /// check only short-circuits an empty list.
        /// </summary>
        private decimal GetCurrentGSTRefundYear()
        {
            if (Project.ListGSTRefundYearly.Count > 0)
            {
                return Project.ListGSTRefundYearly.Where(c => c.PaymentDate.Year == StartPeriod.Year && c.PaymentDate.Month == StartPeriod.Month).Sum(c => c.Value);
            }
            return 0.0M;
        }

        /// <summary>
        /// Returns the refund payment date of the tax period ending in this period's month when the value is a refund, otherwise its payment date
        /// </summary>
        private DateTime GetRefundPaymentDate(decimal refundValue)
        {
            // Starts from default(DateTime), which is returned unchanged when no tax period stops
            // in this period's month.
            DateTime getPaymentDate = new DateTime();
            // The test is >= 0, so a zero quarter takes the refund payment date.
            if (refundValue >= 0)
            {
                var getPaymentDateOfCorrectQuarterDate = gstCals.TaxPeriods.Cast<TaxPeriod>().
                    Where(item => item.Stop.Year == StartPeriod.Year && item.Stop.Month == StartPeriod.Month);
                foreach (TaxPeriod taxPeriod in getPaymentDateOfCorrectQuarterDate)
                {
                    getPaymentDate = taxPeriod.RefundPaymentDate;
                    break;
                }
            }
            else
            {
                var getPaymentDateOfCorrectQuarterDate = gstCals.TaxPeriods.Cast<TaxPeriod>().
                    Where(item => item.Stop.Year == StartPeriod.Year && item.Stop.Month == StartPeriod.Month);
                foreach (TaxPeriod taxPeriod in getPaymentDateOfCorrectQuarterDate)
                {
                    getPaymentDate = taxPeriod.PaymentDate;
                    break;
                }

            }

            return getPaymentDate;
        }

        /// <summary>
        /// GST paid for this period, negated; GSTRefundTotal adds these up over the periods inside
        /// a tax period.
        /// </summary>
        public decimal GSTRefundForAPeriod()
        {
            return (-1) * TotalGSTPaid();
        }

        /// <summary>
        /// Finds the first tax period whose refund payment month lies between this period's start
        /// month and end month, comparing months without years. It moves a copy of that tax period
        /// into this period's year and totals GSTRefundForAPeriod over the neighbour chain inside
        /// it.
        /// </summary>
        private decimal GSTRefundAmount()
        {
            decimal taxRefund = 0;

            try
            {
                foreach (TaxPeriod taxPeriod in gstCals.TaxPeriods)
                {
                    if (taxPeriod.RefundPaymentDate.Month >= startPeriod.Month && taxPeriod.RefundPaymentDate.Month <= endPeriod.Month)
                    {
                        taxRefund = GSTRefundTotal(neighbour, NewTaxPeriod(taxPeriod, startPeriod.Year), 0);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return taxRefund;
        }

        /// <summary>
        /// Summary: Add to the total fundingcosts this new type - MOtherTransfer
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public decimal TotalOtherTranferForFundingCosts(DateTime? dateTime = null)
        {
            // Sums the amount of the first MOtherTransfers item of each Loan drawdown that has
            // any; when a date is given, only drawdowns whose start equals it exactly are counted.
            // Any exception, such as a first item that is not a FinanceItem, is swallowed and 0 is
            // returned, because sum is assigned only at the end.
            decimal sum = 0;
            try
            {
                if (syndicate == null)
                {
                    return sum;
                }

                // Only Loan instances are taken, so equity entries in Loans add no transfers here.
                var tempListLoan = syndicate.Loans.Cast<object>().Where(result => result is Loan).ToList();
                List<FinanceItem> otherTransactionItem = new List<FinanceItem>();

                foreach (Loan loan in tempListLoan)
                {
                    if (dateTime.HasValue)
                    {
                        var getOtherTransfer = loan.Drawdowns.Cast<LoanPeriod>().ToList().
                            Where(c => c.start == dateTime.Value && c.MOtherTransfers.InnerItems.Count > 0).Select(c => c.MOtherTransfers.InnerItems[0] as FinanceItem).ToList();

                        otherTransactionItem.AddRange(getOtherTransfer);
                    }
                    else
                    {
                        var getOtherTransfer = loan.Drawdowns.Cast<LoanPeriod>().ToList().
                            Where(c => c.MOtherTransfers.InnerItems.Count > 0).Select(c => c.MOtherTransfers.InnerItems[0] as FinanceItem).ToList();

                        otherTransactionItem.AddRange(getOtherTransfer);

                    }
                }

                sum = otherTransactionItem.Sum(c => Convert.ToDecimal(c.amount));
            }
            catch
            {
                //ignore
            }

            return sum;
        }

        /// <summary>
        /// Adds the interest and fees of loan periods whose start-to-stop range contains startDate,
        /// plus the other transfers starting exactly on startDate. Equity entries contribute
        /// through their inner loans using interestAmount directly; plain loans use Interest(), and
        /// only for periods with a positive interestAmount. There is no catch here, so a failing
        /// cast reaches the caller, where TotalFinanceCosts logs it.
        /// </summary>
        public decimal TotalFundingCosts(DateTime startDate)
        {
            decimal sum = 0;
            if (syndicate != null)
            {
                foreach (object loan in syndicate.Loans)
                {
                    decimal intTemp = 0;
                    decimal feesTemp = 0;
                    if (loan is Equity)
                    {
                        foreach (LoanBase item in ((Equity)loan).loans)
                        {
                            // Each inner loan is cast to Loan, and only the drawdown periods whose
                            // range contains startDate are counted.
                            intTemp += ((Loan)item).Drawdowns.Cast<LoanPeriod>().
                                Where(c => c.start <= startDate && startDate <= c.stop).Select(c => c.interestAmount).Sum();

                            feesTemp += ((Loan)item).Drawdowns.Cast<LoanPeriod>().
                                Where(c => c.start <= startDate && startDate <= c.stop).Select(c => c.feesOtherAmount).Sum();
                        }
                    }
                    else
                    {
                        intTemp = ((Loan)loan).Drawdowns.Cast<LoanPeriod>()
                            .Where(c => c.start <= startDate && startDate <= c.stop).Where(c => c.interestAmount > 0).Select(c => c.Interest()).Sum();

                        feesTemp = ((Loan)loan).Drawdowns.Cast<LoanPeriod>()
                            .Where(c => c.start <= startDate && startDate <= c.stop).Select(c => c.feesOtherAmount).Sum();
                    }
                    sum += intTemp;
                    sum += feesTemp;
                }
            }

            return sum + TotalOtherTranferForFundingCosts(startDate);
        }

        /// <summary>
        /// Computes the same dated sum as TotalFundingCosts, but over Loan items alone, so loans
        /// held inside equity entries add nothing.
        /// </summary>
        public decimal TotalFundingCostsForDCF(DateTime startDate)
        {
            decimal sum = 0;
            if (syndicate != null)
            {
                foreach (object loan in syndicate.Loans)
                {
                    decimal intTemp = 0;
                    decimal feesTemp = 0;
                    if (loan is Loan)
                    {
                        intTemp = ((Loan)loan).Drawdowns.Cast<LoanPeriod>()
                            .Where(c => c.start <= startDate && startDate <= c.stop).Where(c => c.interestAmount > 0).Select(c => c.Interest()).Sum();

                        feesTemp = ((Loan)loan).Drawdowns.Cast<LoanPeriod>()
                  .Where(c => c.start <= startDate && startDate <= c.stop).Select(c => c.feesOtherAmount).Sum();
                    }
                    sum += intTemp;
                    sum += feesTemp;
                }
            }

            return sum + TotalOtherTranferForFundingCosts(startDate);
        }

        /// <summary>
        /// The undated form adds TotalInterest plus TotalFees of every Loan item, plus all other
        /// transfers regardless of date. For example, two loans with 30 interest and 5 fees each,
        /// plus 10 of other transfers, give 80.
        /// </summary>
        public decimal TotalFundingCosts()
        {
            decimal sum = 0;

            if (syndicate != null)
            {
                // Items that are not Loan are filtered out before the cast, so equity entries add
                // nothing in this form.
                sum +=
                syndicate.Loans.Cast<object>().Where(result => result is Loan).Select(result => result as Loan).Sum(loan => loan.TotalInterest + loan.TotalFees);
            }

            return sum + TotalOtherTranferForFundingCosts();
        }

        /// <summary>
        /// A type of 0 totals every loan's TotalRepayments; any other type sums the repaymentAmount
        /// of the drawdown periods containing dt. Only Loan items count.
        /// </summary>
        public decimal TotalLoanRepayment(int type, DateTime dt)
        {
            decimal sum = 0;

            if (syndicate != null)
            {
                foreach (object loan in syndicate.Loans)
                {
                    if (loan is Loan)
                    {
                        if (type == 0)
                        {
                            sum += ((Loan)loan).TotalRepayments;
                        }
                        else
                        {
                            sum += ((Loan)loan).drawdowns.Cast<LoanPeriod>()
                                .Where(c => c.start <= dt && dt <= c.stop).Sum(c => Convert.ToDecimal(c.repaymentAmount));
                        }
                    }
                }
            }

            return sum;
        }

        /// <summary>
        /// Sums the finance cost accounts and adds the funding costs of this period when calType is 1, or of all periods otherwise
        /// </summary>
        /// <param name="calType">Calculate Type with default = 0</param>
        /// <returns></returns>
        public decimal TotalFinanceCosts(int calType = 0)
        {
            decimal sum = 0;

            try
            {
                // A null FinanceCosts group skips the account part but still adds funding costs. A
                // null otherCashAccs throws before anything is added, so the method returns 0.
                if (otherCashAccs.FinanceCosts != null)
                {
                    if (period == -1)
                    {
                        foreach (Account acc in otherCashAccs.FinanceCosts)
                        {
                            sum += acc.Total();
                        }
                    }
                    else
                    {
                        foreach (Account acc in otherCashAccs.FinanceCosts)
                        {
                            sum += acc.Total(startPeriod, endPeriod);
                        }
                    }

                }

                // For example, finance cost accounts of 40 plus dated funding costs of 20 give 60
                // when calType is 1.
                sum += calType == 1 ? TotalFundingCosts(this.StartPeriod) : TotalFundingCosts();
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }

            return sum;
        }

        /// <summary>
        /// Returns a clone moved into the given year through ChangeDates with the GST calendar. If
        /// ChangeDates fails, the failure is logged and the clone is returned with whatever dates
        /// it then holds.
        /// </summary>
        private TaxPeriod NewTaxPeriod(TaxPeriod taxPeriod, int year)
        {
            TaxPeriod temp = (TaxPeriod)taxPeriod.Clone();

            try
            {
                temp.ChangeDates(year, gstCals.CalendarItem);
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);

            }

            return temp;
        }

        /// <summary>
        /// Walks the neighbour chain, adding GSTRefundForAPeriod for each period that lies wholly
        /// inside the tax period; a period outside it only passes the walk on. When the tax period
        /// starts before this period, the neighbour is visited first. A null link ends the walk
        /// with 0.
        /// </summary>
        private decimal GSTRefundTotal(TimePeriod tp, TaxPeriod taxPeriod, decimal total)
        {
            try
            {
                if (tp == null)
                {
                    return 0;
                }

                if (tp.startPeriod >= taxPeriod.Start && tp.endPeriod <= taxPeriod.Stop)
                {
                    if (taxPeriod.Start < tp.startPeriod)
                    {
                        total = GSTRefundTotal(tp.neighbour, taxPeriod, total);
                    }

                    total += tp.GSTRefundForAPeriod();
                }
                else
                {
                    total += GSTRefundTotal(tp.neighbour, taxPeriod, total);
                }
            }
            catch (Exception ex)
            {
                MireNix.Helper.Logger.Error("TimePeriod", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }

            return total;
        }

        #region IAccountingRatios

        /// <summary>
        /// Net profit after finance divided by TotalExpenses, or 0 when the cost is zero. For
        /// example, a profit of 140 over costs of 700 gives 0.2, which Results shows as 20%. For a
        /// dated period, calling this also rewrites that period's chart points.
        /// </summary>
        public double AccountingRateOfReturn()        // Equation (3.4)
        {
            // Average annual net profit / average investment in the project Could also be done as NPV of net profit divided by NPV of project costs

            decimal netProfit = NetProfitAfterFinance();
            decimal totalProjectCost = TotalExpenses();

            decimal val = 0;

            if (totalProjectCost != 0)
            {
                val = netProfit / totalProjectCost;
            }

            return (double)val;
        }

        /// <summary>
        /// Operating expenses plus mortgage payments, divided by sales; 0 with no syndicate or no
        /// sales. For example, 80 + 120 over 500 gives 0.4.
        /// </summary>
        public double BreakEvenCashThrowOff()
        {
            if (null == syndicate)
            {
                return 0;
            }

            // Total Operating Expense + Annual Mortgage
            // Target Rental

            decimal totalExpense = TotalOperatingExpenses();
            decimal totalMortgagePayments = syndicate.TotalMortgagePayments();
            decimal totalSales = TotalSales();

            decimal val = 0;

            if (totalSales != 0)
            {
                val = (totalExpense + totalMortgagePayments) / totalSales;
            }

            return (double)val;
        }

        /// <summary>
        /// Sales divided by sales costs; for example, 500 over 200 gives 2.5.
        /// </summary>
        public double IncomeReturnOnCosts()
        {
            decimal projectCost = TotalSalesCosts();
            decimal income = TotalSales();

            decimal val = 0;

            if (projectCost != 0)
            {
                val = income / projectCost;
            }

            return (double)val;
        }

        /// <summary>
        /// The same quotient as AccountingRateOfReturn: net profit after finance over
        /// TotalExpenses.
        /// </summary>
        public double ReturnOnCosts()                 // Equation (3.6)
        {
            decimal netProfit = NetProfitAfterFinance();
            decimal totalCosts = TotalExpenses();

            decimal val = 0;

            if (0 != totalCosts)
            {
                val = netProfit / totalCosts;
            }

            return Convert.ToDouble(val);
        }

        /// <summary>
        /// Equity over TotalExpenses. When equity is 0, net profit after finance takes its place;
        /// for example, no equity, a profit of 140 and costs of 700 give 0.2.
        /// </summary>
        public double ReturnOnInvestment()
        {
            decimal equity = TotalEquity();
            decimal totalCosts = TotalExpenses();

            //Ignore the funding if no external funding
            if (equity == 0)
            {
                equity = NetProfitAfterFinance();
            }

            decimal val = 0;

            if (0 != totalCosts)
            {
                val = equity / totalCosts;
            }
            return Convert.ToDouble(val);
        }

        /// <summary>
        /// Net profit after finance over sales, or 0 when there are no sales.
        /// </summary>
        public double ReturnOnSales()
        {
            decimal netProfit = NetProfitAfterFinance();
            decimal sales = TotalSales();
            decimal val = 0;

            if (0 != sales)
            {
                val = netProfit / sales;
            }

            return Convert.ToDouble(val);
        }

        /// <summary>
        /// Equity over TotalExpenses; for example, 350 over 700 gives 0.5.
        /// </summary>
        public double EquityToTotalProjectCost()    // Equation (4.1)
        {
            decimal returnValue = 0;
            decimal equity = TotalEquity();
            decimal totalCosts = TotalExpenses();

            if (0 != totalCosts)
            {
                returnValue = (equity / totalCosts);
            }
            return Convert.ToDouble(returnValue);
        }

        /// <summary>
        /// Scales a fraction to a percentage number: 0.2 becomes 20.
        /// </summary>
        public double ValueAsNumber(double value)
        {
            return value * 100;
        }

        public double CurrentRatio()
        {
            return 0;
        }

        public double LiquidRatio()
        {
            return 0;
        }

        public double InventoryTurnoverRate()
        {
            return 0;
        }

        public double DebtorsTurnoverRate()
        {
            return 0;
        }

        public double ProprietaryRatio()
        {
            return 0;
        }

        /// <summary>
        /// Maximum debt exposure divided by net profit after finance; 0 without a syndicate or when
        /// profit is 0. For example, an exposure of 1000 over a profit of 250 gives 4.
        /// </summary>
        public double DebtToValueRatio()
        {
            if (syndicate == null) return 0;

            decimal debtMax = syndicate.FindMaximumDebtExposure();
            decimal netProfit = NetProfitAfterFinance();

            decimal val = 0;

            if (0 != netProfit)
            {
                val = debtMax / netProfit;
            }

            return (double)val;
        }

        /// <summary>
        /// Net profit after finance over mortgage payments. Profit is computed even without a
        /// syndicate, in which case payments stay 0 and the ratio is 0.
        /// </summary>
        public double DebtServiceCoverageRatio()
        {
            decimal ratio = 0;
            decimal totalMortgagePayments = 0;

            decimal netProfit = NetProfitAfterFinance();

            if (null != syndicate)
            {
                totalMortgagePayments = syndicate.TotalMortgagePayments();
            }

            if (0 != totalMortgagePayments)
            {
                ratio = netProfit / totalMortgagePayments;
            }

            return (double)ratio;
        }

        /// <summary>
        /// Operating expenses over TotalIncome; for example, 80 over 430 gives about 0.186.
        /// </summary>
        public double OperatingRatio()           // operating costs/revenue
        {
            decimal income = TotalIncome();
            decimal val = 0;
            decimal totalOperating = TotalOperatingExpenses();

            if (income != 0)
            {
                val = totalOperating / income;
            }

            return Convert.ToDouble(val);
        }

        /// <summary>
        /// Equity divided by net profit after finance; for example, 500,000 over 100,000 gives 5.
        /// </summary>
        public double PaybackPeriodRatio()          // number of months to pay for it self
        {
            decimal equity = TotalEquity();
            decimal netProfit = NetProfitAfterFinance();
            decimal val = 0;

            if (netProfit != 0)
            {
                val = equity / netProfit;
            }
            return Convert.ToDouble(val);
        }

        /// <summary>
        /// Net profit after finance over equity, or 0 when there is no equity.
        /// </summary>
        public double ProfitToEquityRatio()
        {
            decimal netProfit = NetProfitAfterFinance();
            decimal equity = TotalEquity();
            decimal val = 0;

            if (equity != 0)
            {
                val = netProfit / equity;
            }

            return Convert.ToDouble(val);
        }

        #endregion IAccountingRatios

        #region Serialization

        /// <summary>
        /// Reads nothing from info. Field initializers still set period to -1, but every other
        /// field, including the chart points, stays at its default.
        /// </summary>
        protected TimePeriod(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Adds no values to info. The SecurityPermission demand requires callers to hold
        /// serialization-formatter permission.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Replaces all five chart points with new empty ones, so no chart values from before
        /// serialization survive. The profit methods fill them again the next time they run.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            this.netProfitBeforeFinanceDataPoint = new DataPoint();
            this.cumulativeBeforeFinanceDataPoint = new DataPoint();

            this.netProfitAfterFinanceDataPoint = new DataPoint();
            this.cumulativeAfterFinanceDataPoint = new DataPoint();

            this.comparisonCumulativeAfterFinanceDataPoint = new DataPoint();
        }

        #endregion Serialization

        #region properties

        /// <summary>
        /// Searches the transactions of the finance cost accounts for a TransactionSystem and
        /// returns it. It returns null when there are no finance cost accounts, when none is found,
        /// or when an error is logged.
        /// </summary>
        public TransactionSystem FinanceSystemTransaction
        {
            get
            {
                TransactionSystem tran = null;

                try
                {
                    // Count is read before the loop; a null FinanceCosts throws here, is caught,
                    // and the property returns null.
                    if (otherCashAccs.FinanceCosts.Count == 0)
                    {
                        return null;
                    }
                    foreach (var account in otherCashAccs.FinanceCosts)
                    {
                        // Each account is cast to Account; an account of another type throws, and
                        // the property returns whatever was found before that point.
                        foreach (var tran1 in ((Account)account).Transactions)
                        {
                            var t = tran1 as TransactionSystem;
                            if (t != null)
                            {
                                tran = t;
                                break;
                            }

                            if (tran != null)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MireNix.Helper.Logger.Error("TimePeriod", ex);
                    BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
                }

                return tran;
            }
        }

        /// <summary>
        /// Holds fifty-four display strings whose indexes 0 to 51 match GraphResults. Currency
        /// values use the zero-decimal NumberFormatInfo held by BriveroState, ratios use the P or N
        /// format (P multiplies by 100), and several slots hold fixed code strings instead of
        /// computed values. An exception stops the filling and leaves the remaining slots null.
        /// Reading the property recomputes everything, rewrites chart points and may add GST refund
        /// entries.
        /// </summary>
        public string[] Results
        {
            get
            {
                string[] results = new string[54];

                try
                {
                    System.Globalization.NumberFormatInfo format = BriveroState.Instance.ZeroCurrencyDecimalDigits;

                    results[0] = AccountingRateOfReturn().ToString("P");
                    results[1] = "BCR";
                    results[2] = BreakEvenCashThrowOff().ToString("N");
                    results[3] = Cululative().ToString("C", format);
                    results[4] = CululativeAfterFinance().ToString("C", format);
                    results[5] = CululativeBeforeFinance().ToString("C", format);
                    results[6] = CurrentRatio().ToString("N");
                    results[7] = DebtorsTurnoverRate().ToString("N");
                    results[8] = DebtServiceCoverageRatio().ToString("N");
                    results[9] = DebtToValueRatio().ToString("p");
                    results[10] = "EIRR";
                    results[11] = "EPV";
                    results[12] = "IPV";
                    results[13] = IncomeReturnOnCosts().ToString("p");
                    results[14] = "IRRAF";
                    results[15] = "IRRAT";
                    results[16] = "IRRBF";
                    results[17] = InventoryTurnoverRate().ToString("N");
                    results[18] = LiquidRatio().ToString("N");
                    results[19] = "MDE";
                    results[20] = "NPVAF";
                    results[21] = "NPVAT";
                    results[22] = "NPVBF";
                    // NetProfit is formatted with the current culture's currency format rather
                    // than the zero-decimal format used by the other currency slots.
                    results[23] = NetProfit().ToString("C");
                    results[24] = NetProfitAfterFinance().ToString("C", format);
                    results[25] = NetProfitBeforeFinance().ToString("C", format);
                    results[26] = "NPR";
                    results[27] = OperatingProfit().ToString("C", format);
                    results[28] = OperatingRatio().ToString("p");
                    results[29] = PaybackPeriodRatio().ToString("N");
                    results[30] = "PVAF";
                    results[31] = "PVAT";
                    results[32] = "PVBF";
                    results[33] = ProfitToEquityRatio().ToString("p");
                    results[34] = ProprietaryRatio().ToString("p");
                    results[35] = ReturnOnCosts().ToString("p");
                    results[36] = ReturnOnInvestment().ToString("p");
                    results[37] = "ROP";
                    results[38] = ReturnOnSales().ToString("p");
                    results[39] = TotalEquity().ToString("C", format);
                    results[40] = TotalExpenses().ToString("C", format);
                    results[41] = TotalGSTCollected().ToString("C", format);
                    results[42] = TotalGSTPaid().ToString("C", format);
                    results[43] = TotalGSTRefund().ToString("C", format);
                    results[44] = TotalIncome().ToString("C", format);
                    results[45] = TotalLeasing().ToString("C", format);
                    results[46] = TotalLeasingCosts().ToString("C", format);
                    results[47] = TotalNetIncome().ToString("C", format);
                    results[48] = TotalOperatingExpenses().ToString("C", format);
                    results[49] = TotalSales().ToString("C", format);
                    results[50] = TotalSalesCosts().ToString("C", format);
                    results[51] = TotalTaxation().ToString("C", format);
                    // Present value of income less present value of expenses over the current
                    // project's periods, with ExpensePresentValue given 1.
                    results[52] = (BriveroState.Instance.CurrentProject.timePeriods.IncomePresentValue() - BriveroState.Instance.CurrentProject.timePeriods.ExpensePresentValue(1)).ToString("C", format);
                    // Sales including GST on sale.
                    results[53] = (TotalSales() + TotalGSTOnSale()).ToString("C", format);
                }
                catch (Exception ex)
                {
                    MireNix.Helper.Logger.Error("TimePeriod", ex);
                    BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
                }
                return results;
            }
        }

        /// <summary>
        /// The numeric counterpart of Results for indexes 0 to 51, with 0 in every slot that
        /// Results fills with a code string. On an exception, the slots not yet filled stay 0.
        /// </summary>
        public double[] GraphResults
        {
            get
            {
                double[] results = new double[52];

                try
                {
                    results[0] = AccountingRateOfReturn();
                    results[1] = 0;
                    results[2] = BreakEvenCashThrowOff();
                    results[3] = Convert.ToDouble(Cululative());
                    results[4] = Convert.ToDouble(CululativeAfterFinance());
                    results[5] = Convert.ToDouble(CululativeBeforeFinance());
                    results[6] = CurrentRatio();
                    results[7] = DebtorsTurnoverRate();
                    results[8] = DebtServiceCoverageRatio();
                    results[9] = DebtToValueRatio();
                    results[10] = 0;
                    results[11] = 0;
                    results[12] = 0;
                    results[13] = IncomeReturnOnCosts();
                    results[14] = 0;
                    results[15] = 0;
                    results[16] = 0;
                    results[17] = InventoryTurnoverRate();
                    results[18] = LiquidRatio();
                    results[19] = 0;
                    results[20] = 0;
                    results[21] = 0;
                    results[22] = 0;
                    results[23] = Convert.ToDouble(NetProfit());
                    results[24] = Convert.ToDouble(NetProfitAfterFinance());
                    results[25] = Convert.ToDouble(NetProfitBeforeFinance());
                    results[26] = 0;
                    results[27] = Convert.ToDouble(OperatingProfit());
                    results[28] = OperatingRatio();
                    results[29] = PaybackPeriodRatio();
                    results[30] = 0;
                    results[31] = 0;
                    results[32] = 0;
                    results[33] = ProfitToEquityRatio();
                    results[34] = ProprietaryRatio();
                    results[35] = ReturnOnCosts();
                    results[36] = ReturnOnInvestment();
                    results[37] = 0;
                    results[38] = ReturnOnSales();
                    results[39] = Convert.ToDouble(TotalEquity());
                    results[40] = Convert.ToDouble(TotalExpenses());
                    results[41] = Convert.ToDouble(TotalGSTCollected());
                    results[42] = Convert.ToDouble(TotalGSTPaid());
                    results[43] = Convert.ToDouble(TotalGSTRefund());
                    results[44] = Convert.ToDouble(TotalIncome());
                    results[45] = Convert.ToDouble(TotalLeasing());
                    results[46] = Convert.ToDouble(TotalLeasingCosts());
                    results[47] = Convert.ToDouble(TotalNetIncome());
                    results[48] = Convert.ToDouble(TotalOperatingExpenses());
                    results[49] = Convert.ToDouble(TotalSales());
                    results[50] = Convert.ToDouble(TotalSalesCosts());
                    results[51] = Convert.ToDouble(TotalTaxation());
                }
                catch (Exception ex)
                {
                    MireNix.Helper.Logger.Error("TimePeriod", ex);
                    BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
                }
                return results;
            }
        }

        #endregion properties
    }
}
