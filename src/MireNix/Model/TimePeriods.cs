/*
 * Keeps a project's time periods in order, chaining each newly added period to the previous one,
 * and turns them into discounted cash-flow figures, report values and chart series. PresentValue,
 * ExpensePresentValue and IncomePresentValue each count the first period undiscounted and divide
 * each later period by the annualised hurdle factor raised to its position. LoadTimeResults caches
 * each period's three net profit figures; until it finishes, NetPresentValue and PresentValue read
 * the periods live, while the IRR search reads only the cache. InternalRateOfReturn leaves its
 * reporting basis in a field that the rate function given to the bisection solver reads, and both
 * report arrays are filled by fixed slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MireNix;
using MireNix.Helper;
using MireNix.Model;
using MireNix.Base;
using Brivero.Financial;
using Brivero.Financial.Calculations;
using System.Drawing;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using Brivero;
using Brivero.Financial.Ledger;


namespace MireNix.Model
{
    /// <summary>
    /// Time periods collection
    /// </summary>
    [Serializable]
    public class TimePeriods : CollectionBase, ICashTimeBasedResults, Brivero.Financial.Calculations.ICalculate, IAccount
    {
        /// <summary>
        /// Owning project, which supplies the hurdle and annualised rates and the optional
        /// financier; it must be set before any valuation or graph refresh, otherwise the null
        /// reference fails inside each method's try block and is logged and reported.
        /// </summary>
        private Project parent;
        /// <summary>
        /// Basis read by NetPresentValueByRate. The bisection delegate takes only a rate, so
        /// InternalRateOfReturn writes its argument here first; the field keeps the last basis
        /// used, and is AfterFinance until then.
        /// </summary>
        private ReportingCalculationEnum rcIRR = ReportingCalculationEnum.AfterFinance;

        /// <summary>
        /// These three series are created and styled once in the constructor and refilled by
        /// RefreshGraphData; the third one receives comparison points but is not attached to the
        /// chart there.
        /// </summary>
        internal Dundas.Charting.WinControl.Series seriesNetCashFlowAfterFinance;
        internal Dundas.Charting.WinControl.Series seriesCumulativeNetCashFlowAfterFinance;
        internal Dundas.Charting.WinControl.Series seriesCCNCFAF;

        /// <summary>
        /// True only after LoadTimeResults has finished building timeResults, and NetPresentValue
        /// and PresentValue choose their data source from it. Add and Remove leave it unchanged, so
        /// after either call the cache still reflects the old periods until LoadTimeResults runs
        /// again.
        /// </summary>
        internal bool timeResultsUpdated;
        /// <summary>
        /// One TimeResult per period, built in list order, so entry 0 holds the root period's
        /// figures.
        /// </summary>
        internal ArrayList timeResults;
        /// <summary>
        /// Root finder used by InternalRateOfReturn; if it is null the IRR is reported as 0.
        /// </summary>
        internal GuessBisect guessBisect;
        
        /// <summary>
        /// Each series is given its identifying name and then styled by one of the helpers below;
        /// the comparison series gets an empty legend text.
        /// </summary>
        public TimePeriods()
        {
            timeResults = new ArrayList();
            guessBisect = new GuessBisect();

            seriesNetCashFlowAfterFinance = new Dundas.Charting.WinControl.Series("NetCashFlowAfterFinance");
            SeriesAfterFinance(seriesNetCashFlowAfterFinance, "Net cash flow");

            seriesCumulativeNetCashFlowAfterFinance = new Dundas.Charting.WinControl.Series("CumulativeCashFlowAfter");
            CumulativeCashFlowAfter(seriesCumulativeNetCashFlowAfterFinance, "Cumulative Cash Flow");

            seriesCCNCFAF = new Dundas.Charting.WinControl.Series("CCNCFAF");
            CumulativeSeries(seriesCCNCFAF, "");
        }

        /// <summary>
        /// Read-only typed access to the stored periods; an index outside 0..Count-1 throws from
        /// the underlying list.
        /// </summary>
        public TimePeriod this[int index]
        {
            get
            {
                return (TimePeriod)InnerList[index];
            }
        }

        /// <summary>
        /// Setting this property is essential - it initiates the asset's
        /// toplevel reference and reference relationships that are essential
        /// for the correct application operation.
        /// </summary>
        public Project Parent
        {
            get { return parent; }
            // The setter only stores the reference; it is not passed on to the periods here.
            set
            {
                parent = value;
            }
        }

        #region "Properties"

        /// <summary>
        /// Each of these three properties returns the current date whatever the periods contain.
        /// </summary>
        public DateTime BreakevenDateProjectOverdraft
        {
            get
            {
                return DateTime.Today;
            }
        }

        public DateTime BreakevenDateCumulativeCashFlow
        {
            get
            {
                return DateTime.Today;
            }
        }

        public DateTime MaximumProjectOverDraft
        {
            get
            {
                return DateTime.Today;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The first period added becomes the root, and every later one is linked to the period
        /// that was last before it. Errors are logged and shown but not rethrown, so a failed add
        /// does not reach the caller.
        /// </summary>
        public void Add(TimePeriod tp)
        {
            try
            {
                if (List.Count == 0)
                {
                    tp.rootPeriod = true;        //1st one 
                }

                if (List.Count > 0)
                {
                    //look back (not forward or you get recursion)
                    tp.Neighbour = (TimePeriod)List[List.Count - 1];
                }

                // Appended only after linking, so the count checks above still see just the
                // earlier periods.
                List.Add(tp);
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }

        /// <summary>
        /// Removes the period without touching root flags or neighbour links, so a period that
        /// followed the removed one still refers to it as its neighbour.
        /// </summary>
        public void Remove(TimePeriod tp)
        {
            List.Remove(tp);
        }


        /// <summary>
        /// Rebuilds the chart from scratch: old points are cleared and the two main series
        /// reattached, then each period in list order adds one point to each of the three series,
        /// and finally a financier, if present, adds its loan series.
        /// </summary>
        public void RefreshGraphData(Dundas.Charting.WinControl.Chart chart)
        {
            try
            {
                seriesNetCashFlowAfterFinance.Points.Clear();
                seriesCumulativeNetCashFlowAfterFinance.Points.Clear();
                seriesCCNCFAF.Points.Clear();
                
                // Clearing the chart's series before adding keeps repeated refreshes from stacking
                // duplicate series.
                chart.Series.Clear();
                chart.Series.Add(seriesNetCashFlowAfterFinance);
                chart.Series.Add(seriesCumulativeNetCashFlowAfterFinance);

                foreach (TimePeriod tp in InnerList)
                {
                    // The cumulative points are only filled when the cumulative is worked out.
                    tp.CululativeAfterFinance();
                    seriesNetCashFlowAfterFinance.Points.Add(tp.netProfitAfterFinanceDataPoint);
                    seriesCumulativeNetCashFlowAfterFinance.Points.Add(tp.cumulativeAfterFinanceDataPoint);
                    seriesCCNCFAF.Points.Add(tp.comparisonCumulativeAfterFinanceDataPoint);
                }

                // A null parent throws here and is caught below, after the period points have
                // already been added.
                if (parent.financier != null)
                    parent.financier.AddLoanFinanceSeries(chart);
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }

        /// <summary>
        /// Styles a point series with date X values and a vertical steel-blue gradient; the helpers
        /// below differ only in chart type, line, marker and shadow settings.
        /// </summary>
        public void SeriesBeforeFinance(Dundas.Charting.WinControl.Series value, string labelText)
        {
            try
            {
                value.LegendText = labelText;
                value.Type = Dundas.Charting.WinControl.SeriesChartType.Point;
                value.XValueType = Dundas.Charting.WinControl.ChartValueTypes.Date;
                value.BackGradientEndColor = Color.LightSteelBlue;
                value.BackGradientType = Dundas.Charting.WinControl.GradientType.VerticalCenter;
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }

        /// <summary>
        /// Used by the constructor for the net cash flow series: a thin spline with large white
        /// diamond markers outlined in black.
        /// </summary>
        public void SeriesAfterFinance(Dundas.Charting.WinControl.Series value, string labelText)
        {
            try
            {
                value.LegendText = labelText;
                value.Type = Dundas.Charting.WinControl.SeriesChartType.Spline;
                value.XValueType = Dundas.Charting.WinControl.ChartValueTypes.Date;
                value.BorderWidth = 1;
                value.MarkerStyle = Dundas.Charting.WinControl.MarkerStyle.Diamond;
                value.MarkerSize = 10;
                value.MarkerBorderColor = Color.Black;
                value.MarkerColor = Color.White;
                value.ShadowOffset = 0;
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }

        /// <summary>
        /// Used for the comparison series: a thicker dashed spline with square markers and a
        /// transparent shadow.
        /// </summary>
        public void CumulativeSeries(Dundas.Charting.WinControl.Series value, string labelText)
        {
            try
            {
                value.LegendText = labelText;
                value.Type = Dundas.Charting.WinControl.SeriesChartType.Spline;
                value.XValueType = Dundas.Charting.WinControl.ChartValueTypes.Date;
                value.BorderWidth = 2;
                value.BorderStyle = Dundas.Charting.WinControl.ChartDashStyle.Dash;
                value.ShadowColor = Color.Transparent;
                value.MarkerStyle = Dundas.Charting.WinControl.MarkerStyle.Square;
                value.MarkerSize = 10;
                value.MarkerBorderColor = Color.White;
                value.ShadowOffset = 0;
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }

        /// <summary>
        /// Thin spline with four-pointed star markers and no shadow offset.
        /// </summary>
        public void CumulativeCashFlowBefore(Dundas.Charting.WinControl.Series value, string labelText)
        {
            try
            {
                value.LegendText = labelText;
                value.Type = Dundas.Charting.WinControl.SeriesChartType.Spline;
                value.XValueType = Dundas.Charting.WinControl.ChartValueTypes.Date;
                value.BorderWidth = 1;
                value.MarkerBorderColor = Color.White;
                value.MarkerStyle = Dundas.Charting.WinControl.MarkerStyle.Star4;
                value.MarkerSize = 10;
                value.ShadowOffset = 0;
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }

        /// <summary>
        /// Used for the cumulative series: a thin spline with smaller square markers.
        /// </summary>
        public void CumulativeCashFlowAfter(Dundas.Charting.WinControl.Series value, string labelText)
        {
            try
            {
                value.LegendText = labelText;
                value.Type = Dundas.Charting.WinControl.SeriesChartType.Spline;
                value.XValueType = Dundas.Charting.WinControl.ChartValueTypes.Date;
                value.BorderWidth = 1;
                value.MarkerBorderColor = Color.White;
                value.MarkerStyle = Dundas.Charting.WinControl.MarkerStyle.Square;
                value.MarkerSize = 8;
                value.ShadowOffset = 0;
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }

        /// <summary>
        /// Calculate the results on first load and second if flagged.
        /// </summary>
        public void LoadTimeResults()
        {
            try
            {
                // The flag is lowered first so that, if any period's calculation throws partway
                // through the loop, the half-built cache is ignored and NetPresentValue and
                // PresentValue fall back to the live periods.
                timeResultsUpdated = false;

                if (timeResults.Count > 0) timeResults.Clear();

                foreach (TimePeriod tp in List)
                {
                    // Snapshots the three net profit figures for each period, so the IRR search
                    // can try many rates without recomputing them.
                    timeResults.Add(new TimeResult(tp.NetProfitBeforeFinance(), tp.NetProfitAfterFinance(), tp.NetProfit()));
                }

                timeResultsUpdated = true;
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }

        /// <summary>
        /// Update results for the reprt
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public string[] UpdateResults(string[] values)
        {
            // Writes into fixed slots of the caller's array and returns that same array; slots not
            // named here keep their contents. The array needs at least 33 entries, otherwise the
            // write to a missing slot throws, is caught and reported, and the later slots stay as
            // they were.
            try
            {
                NumberFormatInfo numberFormatInfo = BriveroState.Instance.ZeroCurrencyDecimalDigits;

                // The "N" format gives a grouped number in the current culture, so a ratio of 1.2
                // is shown with the culture's default decimal digits.
                values[1] = BenefitCostRatio().ToString("N");

                //Results Stats
                values[10] = EquityInternalRateOfReturn().ToString("p");
                values[11] = ExpensePresentValue().ToString("C", numberFormatInfo);
                values[12] = IncomePresentValue().ToString("C", numberFormatInfo);

                // Each call overwrites rcIRR and runs its own bisection. The "p" format multiplies
                // by 100, so a rate of 0.125 is shown as a percentage of about 12.5. These values
                // come from timeResults, so LoadTimeResults must have run first; otherwise the
                // rate function returns 0 for every guess.
                values[14] = InternalRateOfReturn(ReportingCalculationEnum.AfterFinance).ToString("p");
                values[15] = InternalRateOfReturn(ReportingCalculationEnum.AfterTax).ToString("p");
                values[16] = InternalRateOfReturn(ReportingCalculationEnum.BeforeFinance).ToString("p");

                // Slot 19 falls back to a text placeholder when the project has no financier.
                if (parent.financier != null)
                    values[19] = parent.financier.FindMaximumDebtExposure().ToString("c", BriveroState.Instance.ZeroCurrencyDecimalDigits);
                else
                    values[19] = "N.A";

                values[20] = NetPresentValue(ReportingCalculationEnum.AfterFinance).ToString("c", numberFormatInfo);
                values[21] = NetPresentValue(ReportingCalculationEnum.AfterTax).ToString("c", numberFormatInfo);
                values[22] = NetPresentValue(ReportingCalculationEnum.BeforeFinance).ToString("c", numberFormatInfo);

                // Slot 26 always holds a placeholder in this report.
                values[26] = "N.A.";

                values[30] = PresentValue(ReportingCalculationEnum.AfterFinance).ToString("c", numberFormatInfo);
                values[31] = PresentValue(ReportingCalculationEnum.AfterTax).ToString("c", numberFormatInfo);
                values[32] = PresentValue(ReportingCalculationEnum.BeforeFinance).ToString("c", numberFormatInfo);
            }
            catch(Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
            return values;
        }

        public double[] UpdateGraphResults(double[] values)
        {
            try
            {
                values[1] = BenefitCostRatio();

                //Results Stats
                values[10] = EquityInternalRateOfReturn();
                values[11] = System.Convert.ToDouble(ExpensePresentValue());
                values[12] = System.Convert.ToDouble(IncomePresentValue());

                values[14] = InternalRateOfReturn(ReportingCalculationEnum.AfterFinance);
                values[15] = InternalRateOfReturn(ReportingCalculationEnum.AfterTax);
                values[16] = InternalRateOfReturn(ReportingCalculationEnum.BeforeFinance);

                if (parent.financier != null)
                    values[19] = System.Convert.ToDouble(parent.financier.FindMaximumDebtExposure());
                else
                    values[19] = 0;

                values[20] = System.Convert.ToDouble(NetPresentValue(ReportingCalculationEnum.AfterFinance));
                values[21] = System.Convert.ToDouble(NetPresentValue(ReportingCalculationEnum.AfterTax));
                values[22] = System.Convert.ToDouble(NetPresentValue(ReportingCalculationEnum.BeforeFinance));

                values[26] = 0;

                values[30] = System.Convert.ToDouble(PresentValue(ReportingCalculationEnum.AfterFinance));
                values[31] = System.Convert.ToDouble(PresentValue(ReportingCalculationEnum.AfterTax));
                values[32] = System.Convert.ToDouble(PresentValue(ReportingCalculationEnum.BeforeFinance));
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
            return values;
        }

        /// <summary>
        /// The amount that project returns are expected to exceed project costs, 
        /// given the cost of securing funding.
        /// </summary>
        /// <returns></returns>
        public double BenefitCostRatio()
        {
            decimal benefitCostRatio = 0;
            try
            {
                decimal expenseValue = this.ExpensePresentValue();
                decimal incomeValue = this.IncomePresentValue();
                // Income present value divided by expense present value, left at 0 when expenses
                // are zero or negative so that no division by zero occurs; for example, income of
                // 1,200,000 against expenses of 1,000,000 gives 1.2.
                if (expenseValue > 0)
                    benefitCostRatio = incomeValue / expenseValue;
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
            // The division is done in decimal, and the result becomes a double only at this final
            // cast.
            return (double)benefitCostRatio;
        }

        /// <summary>
        /// Always 0; it fills slot 10 in both result arrays.
        /// </summary>
        public double EquityInternalRateOfReturn() { return 0; }

        /// <summary>
        /// Finds the rate at which NetPresentValueByRate reaches zero for the chosen basis, by
        /// passing that method to GuessBisect.Bisect along with the three numeric arguments shown.
        /// </summary>
        public double InternalRateOfReturn(ReportingCalculationEnum rc)
        {
            // This must be set before Bisect runs, because the rate function reads the basis from
            // this field rather than from a parameter.
            rcIRR = rc;
            double rateAsPercentage = 0;
            decimal irr;
            irr = 0;
            if (guessBisect == null) return 0;

            rateAsPercentage = guessBisect.Bisect(new BisecMethodDelegate(this.NetPresentValueByRate), 0, .0001, .1);

            try
            {
                // Convert.ToDecimal throws OverflowException for NaN, infinities or values beyond
                // decimal's range; in that case irr stays 0 and a message box shows the raw rate.
                irr = System.Convert.ToDecimal(rateAsPercentage);
            }
            catch (OverflowException err)
            {
                Logger.Error(this.GetType().Name, err);

                System.Windows.Forms.MessageBox.Show("Overflow in decimal-to-double conversion: " + rateAsPercentage.ToString() + "\r\n" + err.Message.ToString());
            }

            // Returns the solver's rate after its round trip through decimal, or 0 after an
            // overflow.
            return System.Convert.ToDouble(irr);
        }

        /// <summary>
        /// This method is passed to the GuessBisect.Bisect call which iterates a runs solutions
        /// against all time period cashflows until the result is as close to 0 as possible.  The 
        /// solution is returned as a percentage discount rate.
        /// </summary>
        /// <param name="rateAsPercentage"></param>
        /// <returns></returns>
        public double NetPresentValueByRate(double rateAsPercentage)
        {
            // Reads only the cache, so LoadTimeResults must have run first; with no cached entries
            // every rate gives 0.
            if (timeResults == null) return 0;
            if (timeResults.Count == 0) return 0;

            double ret = 0;
            double i = 0;
            double diff = 0;
            try
            {
                // The project converts the trial rate before it becomes the per-period discount
                // factor.
                double factor = 1 + parent.AnulaisedRate(rateAsPercentage);

                foreach (TimeResult tr in timeResults)
                {
                    // Entry 0 is skipped here and added undiscounted below, while entry n is
                    // divided by factor^n. Example: cash flows of -100 then 110 with a factor of
                    // 1.1 give -100 + 110/1.1 = 0, so that factor is the root.
                    if (i > 0)
                    {
                        // BeforeFinance and AfterFinance each pick their own cached figure; any
                        // other basis, AfterTax included, uses plain net profit.
                        if (rcIRR == ReportingCalculationEnum.BeforeFinance)
                            ret = ret + (Convert.ToDouble(tr.npbf) / Math.Pow(factor, i));
                        else if (rcIRR == ReportingCalculationEnum.AfterFinance)
                            ret = ret + (Convert.ToDouble(tr.npaf) / Math.Pow(factor, i));
                        else
                            ret = ret + (Convert.ToDouble(tr.np) / Math.Pow(factor, i));
                    }

                    i++;
                }

                // The cache is known to be non-empty here because of the count check at the top.
                TimeResult first = (TimeResult)timeResults[0];

                if (rcIRR == ReportingCalculationEnum.BeforeFinance)
                    diff = Convert.ToDouble(first.npbf) + ret;
                else if (rcIRR == ReportingCalculationEnum.AfterFinance)
                    diff = Convert.ToDouble(first.npaf) + ret;
                else
                    diff = Convert.ToDouble(first.np) + ret;
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }

            // If anything above throws, diff is still 0 when it is returned.
            return diff;
        }


        /// <summary>
        /// Net present value of the time period cash flows.
        /// </summary>
        /// <param name="rc"></param>
        /// <returns></returns>
        public decimal NetPresentValue(ReportingCalculationEnum rc)
        {
            decimal result = 0;
            try
            {
                // The root period's value is taken undiscounted and PresentValue of the later
                // periods is added to it; an empty list gives 0. Example with 1 +
                // HurdleAnualised() equal to 1.1: periods of -500, 220 and 242 give -500 + 200 +
                // 200 = -100.
                if (List.Count > 0)
                {
                    // PresentValue checks the same flag, so both parts of the sum come from the
                    // same source, either the live periods or the cache.
                    if (!this.timeResultsUpdated)
                    {
                        //only evaluate the 1st item
                        TimePeriod tp = (TimePeriod)List[0];
                        if (rc == ReportingCalculationEnum.BeforeFinance)
                            result = tp.NetProfitBeforeFinance() + PresentValue(ReportingCalculationEnum.BeforeFinance);
                        else if (rc == ReportingCalculationEnum.AfterFinance)
                            result = tp.NetProfitAfterFinance() + PresentValue(ReportingCalculationEnum.AfterFinance);
                        else
                            result = tp.NetProfit() + PresentValue(rc);
                    }
                    else
                    {
                        TimeResult tr = (TimeResult)timeResults[0];
                        if (rc == ReportingCalculationEnum.BeforeFinance)
                            result = tr.npbf + PresentValue(ReportingCalculationEnum.BeforeFinance);
                        else if (rc == ReportingCalculationEnum.AfterFinance)
                            result = tr.npaf + PresentValue(ReportingCalculationEnum.AfterFinance);
                        else
                            result = tr.np + PresentValue(rc);
                    }
                }
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }

            return result;
        }

        /// <summary>
        /// The effect of the passage of time on money.
        /// </summary>
        /// <returns></returns>
        public decimal PresentValue(ReportingCalculationEnum rc)
        {
            // Sums each period after the first, divided by (1 + HurdleAnualised()) raised to its
            // position, and leaves the first period for NetPresentValue to add. Example with a
            // factor of 1.1: 220 at position 1 and 242 at position 2 give 200 + 200 = 400.
            decimal result = 0;
            try
            {
                double i = 0;
                // Math.Pow works in double and its result is cast to decimal; a divisor too large
                // for decimal throws there, and the method returns the sum accumulated so far.
                double powInt = 1 + parent.HurdleAnualised();

                // The counter i counts every period, including the skipped first one, so position
                // n is the nth period after the root.
                if (!timeResultsUpdated)
                {
                    foreach (TimePeriod tp in List)
                    {
                        if (i > 0)
                        {
                            if (rc == ReportingCalculationEnum.BeforeFinance)
                                result = result + (tp.NetProfitBeforeFinance() / (decimal)Math.Pow(powInt, i));
                            else if (rc == ReportingCalculationEnum.AfterFinance)
                                result = result + (tp.NetProfitAfterFinance() / (decimal)Math.Pow(powInt, i));
                            else
                                result = result + (tp.NetProfit() / (decimal)Math.Pow(powInt, i));
                        }

                        i++;
                    }
                }
                else
                {
                    foreach (TimeResult tr in timeResults)
                    {
                        if (i > 0)
                        {
                            if (rc == ReportingCalculationEnum.BeforeFinance)
                                result = result + (tr.npbf / (decimal)Math.Pow(powInt, i));
                            else if (rc == ReportingCalculationEnum.AfterFinance)
                                result = result + (tr.npaf / (decimal)Math.Pow(powInt, i));
                            else
                                result = result + (tr.np / (decimal)Math.Pow(powInt, i));
                        }

                        i++;
                    }
                }
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }

            return result;
        }

        /// <summary>
        /// Each period's cost is its expenses (with exclude passed through), with the regular
        /// funding costs swapped for the DCF funding costs for its start period. Later periods are
        /// discounted by the hurdle factor and the root period counts undiscounted.
        /// </summary>
        public decimal ExpensePresentValue(int exclude = 0)
        {
            try
            {
            decimal result = 0;

            double i = 0;
            double powInt = 1 + parent.HurdleAnualised();

            foreach (TimePeriod tp in List)
            {
                if (i > 0)
                    result = result + ((tp.TotalExpenses(exclude) - tp.TotalFundingCosts() + tp.TotalFundingCostsForDCF(tp.startPeriod)) / (decimal)Math.Pow(powInt, i));
                
                i++;
            }

            // With an empty list this read throws; the catch logs and reports it and returns 0,
            // which makes BenefitCostRatio yield 0.
            TimePeriod root = (TimePeriod)List[0];
            return result + (root.TotalExpenses(exclude) - root.TotalFundingCosts() + root.TotalFundingCostsForDCF(root.startPeriod));
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
                return 0;
            }
        }

        /// <summary>
        /// Applies the same discounting as ExpensePresentValue to total income, including a return
        /// of 0 after an error report when the list is empty.
        /// </summary>
        public decimal IncomePresentValue()
        {
            try
            {
            decimal result = 0;

            double i = 0;
            double powInt = 1 + parent.HurdleAnualised();

            foreach (TimePeriod tp in List)
            {
                if (i > 0)
                    result = result + (tp.TotalIncome() / (decimal)Math.Pow(powInt, i));

                i++;
            }

            TimePeriod root = (TimePeriod)List[0];
            return result + root.TotalIncome();
            }
            catch (Exception err)
            {
                Logger.Error(this.GetType().Name, err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
            // Reached only after a caught error.
            return 0;
        }

        public decimal ResidualLandValueBasedOnNPV()
        {
            // Always 0, whatever the periods contain.
            return 0;
        }

        /// <summary>
        /// Yields the stored periods lazily in list order as a typed sequence, so callers need not
        /// cast each item.
        /// </summary>
        public IEnumerable<TimePeriod> GetEnumerable()
        {
            foreach (TimePeriod tp in List)
            {
                yield return tp;
            }
        }
        #endregion
    }

    /// <summary>
    /// Value snapshot of one period's net profit before finance, after finance and overall, as
    /// cached by LoadTimeResults; the valuation methods read these fields directly.
    /// </summary>
    public struct TimeResult
    {
        internal decimal npbf;
        internal decimal npaf;
        internal decimal np;

        public TimeResult(decimal netProfitBeforeFinance, decimal netProfitAfterFinance, decimal netProfit)
        {
            npbf = netProfitBeforeFinance;
            npaf = netProfitAfterFinance;
            np = netProfit;
        }
    }
}
