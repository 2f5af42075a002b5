/*
 * Fills a tree-shaped cash flow grid whose first three columns hold a row label and two totals,
 * and whose later columns hold one value per month or per bucket of months. For one project, the
 * Every setter or a direct call to RefreshDCFColumns drops every column after the third and
 * rebuilds them. When every is 1, RefreshDCFRows fills each monthly column; otherwise
 * RefreshDCFRowsPeriod fills each bucket column. For the consolidated view,
 * RefreshDataInMasterProject rebuilds the rows from the selected report and
 * RefreshTextInMasterProject writes labels and totals. RefreshDCFColumnsInMasterProject then adds
 * one column per distinct month start across all projects, each filled by
 * RefreshDCFRowsInMasterProject. Rows are told apart by their UserData: a report item, a
 * transaction, one of two marker strings for funding costs and loan repayments, or nothing, in
 * which case the column-0 label is matched to account names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using C1.Win.C1FlexGrid;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Ledger;
using MireNix.Model;
using MireNix.Reporting;
using Brivero;

namespace MireNix.Controls
{
    /// <summary>
    /// Columns 0 to 2 are never removed by the methods below: they hold the label, a cost or line
    /// total in column 1 and a whole-range total in column 2. Every column from index 3 on is added
    /// here with its TimePeriod in UserData, a decimal data type and a dollar format, and rows 0
    /// and 1 of it hold the column header.
    /// </summary>
    public class DiscountedCashFlowReport : FinancialPerformance
    {
        #region Members
        /// <summary>
        /// Number of months gathered into one report column. A value of 1 gives one column per time
        /// period, and 3, 6 and 12 get quarter, half-year and year headers in RefreshDCFRowsPeriod.
        /// The constructor starts it at 1, and writing it through Every rebuilds the columns.
        /// </summary>
        private int every;
        /// <summary>
        /// Index of the last level-1 row labelled Other Income, Land Costs, Development Costs or
        /// Operating Costs met during a column pass, or 0 once another level-0 or level-1 row is
        /// passed. While it is above 0, the row walk hides level-3 rows and moves level-4 rows up
        /// to level 3. Because it is a field, its value carries over from the end of one column
        /// pass into the first rows of the next.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// Holds the sum that RefreshTextItemInMasterProject works out for the row whose
        /// description is Maintenance; that method is the only place in this class that writes it.
        /// </summary>
        private decimal maintenance;
        #endregion
        /// <summary>
        /// Registers a named cell style, CostCapitalisationRate, with the capitalisation dollar
        /// format, and makes selection work on whole rows with the highlight always shown.
        /// </summary>
        public override void InitiateLayout()
        {
            // Redraw is switched off before the base layout runs, so the grid is not repainted
            // while it is being set up. This method leaves it off, and the refresh methods below
            // switch it back on when they finish.
            Redraw = false;
            base.InitiateLayout();
            HighLight = HighLightEnum.Always;
            SelectionMode = SelectionModeEnum.Row;
            Styles.Add("CostCapitalisationRate").Format = CAPITALISATION_FORMAT_DOLLAR;
        }

        #region Properties
        /// <summary>
        /// Setting a value runs RefreshData and then RefreshDCFColumns, in that order, because the
        /// column refresh walks this.Rows as they stand and writes one value into each row. Setting
        /// the same value again still runs both refreshes, and the value is not range-checked. A
        /// value above 12 makes RefreshDCFRowsPeriod fail on a division by zero, which that method
        /// catches and reports.
        /// </summary>
        public int Every
        {
            get { return every; }
            set 
            {                      
                every = value;
                RefreshData();
                RefreshDCFColumns();                
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// type is 0 by default. Only type 1 rewrites the title in row 0, and only when rows
        /// already exist at this point in construction. every starts at 1, so a new report shows
        /// one column per time period until Every is changed.
        /// </summary>
        public DiscountedCashFlowReport(int type = 0)
        {
            every = 1;
            if (this.Rows.Count > 0 && type == 1)//In case of consolidated project cash flow the freezed row count will be "2". So row(0,0) text should not be changed.
            {
                // The range covers row 0 across columns 0 to 2, the three fixed columns. The title
                // text holds today's date in the current culture's short date format.
                CellRange cr = GetCellRange(0, 0, 0, 2);
                cr.Data = "The consolidated cash flow report as at " + DateTime.Now.ToShortDateString();
            }
        }


    #endregion

        #region Open Methods
        /// <summary>
        /// Rebuilds every column after the third for the single project held in project. With every
        /// at 1 each time period gets its own column, filled by RefreshDCFRows. Otherwise time
        /// periods are gathered into buckets of every months, and each bucket is closed by one
        /// column filled by RefreshDCFRowsPeriod. Redraw and updating are held off until the end,
        /// so the grid repaints once after all columns are filled.
        /// </summary>
        public void RefreshDCFColumns()
        {
            this.Redraw = false;
            updating = true;
            // The first three columns are kept, and all later ones are removed. This stops period
            // columns built for an earlier every value from staying next to the new ones.
            if (Cols.Count > 3)
                Cols.RemoveRange(3, Cols.Count - 3);
            if (every == 1)
            {
                // lT holds the current project's transactions that have an account. RefreshDCFRows
                // uses it for rows with no UserData, whose column-0 label is matched against the
                // account name. It is built once here, not once per column.
                List<Transaction> lT = BriveroState.Instance.CurrentProject.Transactions.Cast<Transaction>().Where(c => c.Account != null).ToList();
                foreach (TimePeriod tp in project.timePeriods)
                {
                    // Each monthly column keeps its TimePeriod in UserData and shows the start
                    // year in row 0 and the start month number in row 1. A period starting in the
                    // third month of a year therefore shows 3 in row 1.
                    C1.Win.C1FlexGrid.Column newcol = Cols.Add();
                    newcol.DataType = typeof(decimal);
                    newcol.Format = BaseGridLayouts.FORMAT_DOLLAR;
                    newcol.UserData = tp;
                    newcol[0] = tp.StartPeriod.Year;
                    newcol[1] = tp.StartPeriod.Month;

                    
                    // Columns are added and filled in time order, one full pass over all rows per
                    // column.
                    RefreshDCFRows(newcol, tp, lT);
                }
            }
            else
            {
                // A column closes the bucket when Period is a multiple of every, or when the
                // period is the project's final month. That way a short last bucket still gets a
                // column. For example, with every=3 the columns close at periods 3, 6, 9 and so
                // on. A bucket opens at the period right after a close, which is usually where
                // Period % every == 1.
                int newcolCount = 0;
                // tppos is the index of tp within project.timePeriods. periodInitPos and
                // periodLastPos are the indexes of the first and last periods of the bucket being
                // built, and RefreshDCFRowsPeriod walks that index range for group totals.
                int tppos = 0, periodInitPos = 0, periodLastPos = 0;
                // tpPeriodInit and tpPeriodLast are the first and last time periods of the current
                // bucket. Their start and end dates bound the sums for report lines and
                // transactions in that bucket.
                TimePeriod tpPeriodInit = null , tpPeriodLast = null;
                foreach (TimePeriod tp in project.timePeriods)
                {
                    // The project-stop test adds a closing column for the last month even when it
                    // is not a multiple of every, and so does the last period, which can run past
                    // the project's end for a late tax payment. Without them, trailing months past
                    // the last full bucket would never appear.
                    if ((tp.Period % every == 0) ||
                       ((tp.StartPeriod.Month == project.ProjectStops.Month) &&
                       (tp.StartPeriod.Year == project.ProjectStops.Year)) ||
                       tp == project.timePeriods[project.timePeriods.Count - 1])
                    {
                        // Trace with every = 3 and six periods numbered 1 to 6, the project
                        // stopping at period 6. Period 1 opens a bucket at index 0, and period 3
                        // closes it with indexes 0 to 2. The next bucket opens at index 3, and
                        // period 6 closes it with indexes 3 to 5, so the result is two columns. If
                        // the project stopped at period 5 instead, period 5 would close a
                        // two-month bucket with indexes 3 to 4.
                        Column cl = this.Cols.Add();
                        cl.DataType = typeof(decimal);
                        cl.Format = BaseGridLayouts.FORMAT_DOLLAR;
                        cl.UserData = tp;

                        tpPeriodLast = tp;
                        periodLastPos = tppos;

                        // newcolCount is the 1-based number of this bucket column. It is passed as
                        // per so that RefreshDCFRowsPeriod can number the header.
                        newcolCount++;


                        // When a close comes before any period with Period % every == 1 has opened
                        // a bucket, the bucket starts at the first time period. periodInitPos is
                        // still 0 in that case, so the index range passed below also starts at 0.
                        if (tpPeriodInit == null)
                            tpPeriodInit = project.timePeriods[0];

                      
                        RefreshDCFRowsPeriod(cl, tpPeriodInit, tpPeriodLast, newcolCount, periodInitPos, periodLastPos);

                        // The next bucket opens right after this close, also when the project's
                        // final month closed it early, so no month is counted in two columns.
                        periodInitPos = tppos + 1;
                        // After the final period there is nothing left to open, so tpPeriodInit
                        // becomes null instead of indexing past the end of the list; the loop ends
                        // there.
                        tpPeriodInit = periodInitPos < project.timePeriods.Count ? project.timePeriods[periodInitPos] : null;
                    }
                    else if (tp.Period % every == 1)
                    {
                        // A period with Period % every == 1 also marks a bucket start. After a
                        // close this normally points at the same period the close already chose,
                        // and it also opens the first bucket.
                        tpPeriodInit = tp;
                        periodInitPos = tppos;
                    }
                    // tppos is advanced for every period, matched or not, so it always equals tp's
                    // position in project.timePeriods.
                    tppos++;

                }

            }
            // Both flags are set back only after every column has been filled, so the grid
            // repaints once with all values in place.
            updating = false; 
            Redraw = true;
        }
        /// <summary>
        /// Fills one single-month column for every row. A report item row gets a group total or a
        /// line total for the month. A transaction row gets the sum of its payments dated in the
        /// month. The FundingCosts and LoadRepayment marker rows get the project's funding cost or
        /// loan repayment for the month. A row with no UserData is matched by its column-0 label to
        /// transactions in lstTrans. Report line rows also get whole-project totals in columns 1
        /// and 2.
        /// </summary>
        public void RefreshDCFRows(Column curCol, TimePeriod tp, List<Transaction> lstTrans)
        {
            foreach (Row row in this.Rows)
            {
                if (row.UserData != null)
                {
                    ReportItem ri = row.UserData as ReportItem;
                    if (ri != null)
                    {
                        // A level-1 row with one of these four labels opens a section, and any
                        // other level-0 or level-1 row closes it. row[0] must hold a value on
                        // these rows, because ToString is called on it.
                        if (row.Node.Level == 1 && (row[0].ToString().Equals("Other Income") || row[0].ToString().Equals("Land Costs") || row[0].ToString().Equals("Development Costs") || row[0].ToString().Equals("Operating Costs")))
                        {
                            currentIndex = row.Index;
                        }
                        else if(row.Node.Level == 0 || row.Node.Level == 1)
                        {
                            currentIndex = 0;
                        }

                        // Inside an open section, detail is flattened: level-3 rows are hidden and
                        // level-4 rows take level 3. The hide test runs before the move, so a row
                        // moved during this pass is still visible in it.
                        if (currentIndex > 0 && row.Node.Level == 3)
                            row.Visible = false;
                        if (currentIndex > 0 && row.Node.Level == 4)
                            row.Node.Level = 3; 

                        // A group total is a method on TimePeriod named by the text of
                        // reportGroupTotals. It is called by reflection with no arguments, and the
                        // object it returns is unboxed straight to decimal, so the method must
                        // return decimal. For the two net-profit totals and the two Cululative
                        // totals, the chart's data point value is used instead when that point
                        // exists and its first Y value is not 0. A stored 0 and a missing point
                        // therefore both fall back to the method.
                        if (ri is ReportGroupTotal)
                        {
                            decimal t = 0.0M;
                            ReportGroupTotal rg = (ReportGroupTotal)ri;
                            Type tt = tp.GetType();
                            switch(rg.reportGroupTotals.ToString())
                            {
                                case "CululativeAfterFinance":
                                    if (tp.cumulativeAfterFinanceDataPoint != null && tp.cumulativeAfterFinanceDataPoint.YValues[0] != 0)
                                        t = (decimal)tp.cumulativeAfterFinanceDataPoint.YValues[0];
                                    else
                                        t = (decimal)tt.InvokeMember(rg.reportGroupTotals.ToString(), BindingFlags.InvokeMethod, null, tp, null);
                                    break;
                                case "CululativeBeforeFinance":
                                    if (tp.cumulativeBeforeFinanceDataPoint != null && tp.cumulativeBeforeFinanceDataPoint.YValues[0] != 0)
                                        t = (decimal)tp.cumulativeBeforeFinanceDataPoint.YValues[0];
                                    else
                                        t = (decimal)tt.InvokeMember(rg.reportGroupTotals.ToString(), BindingFlags.InvokeMethod, null, tp, null);
                                    break;
                                case "NetProfitAfterFinance":
                                    if (tp.netProfitAfterFinanceDataPoint != null && tp.netProfitAfterFinanceDataPoint.YValues[0] != 0)
                                        t = (decimal)tp.netProfitAfterFinanceDataPoint.YValues[0];
                                    else
                                        t = (decimal)tt.InvokeMember(rg.reportGroupTotals.ToString(), BindingFlags.InvokeMethod, null, tp, null);
                                    break;
                                case "NetProfitBeforeFinance":
                                    if (tp.netProfitBeforeFinanceDataPoint != null && tp.netProfitBeforeFinanceDataPoint.YValues[0] != 0)
                                        t = (decimal)tp.netProfitBeforeFinanceDataPoint.YValues[0];
                                    else
                                        t = (decimal)tt.InvokeMember(rg.reportGroupTotals.ToString(), BindingFlags.InvokeMethod, null, tp, null);
                                    break;
                                default :
                                    t = (decimal)tt.InvokeMember(
                                                rg.reportGroupTotals.ToString(),
                                                BindingFlags.InvokeMethod,
                                                null, tp, null);
                                    break;
                            }                            
                            // Group total rows get only this month's cell written here.
                            row[curCol.Index] = t;
                        }
                        else
                        {
                            // Other report items total their own amounts between the period's
                            // start and end dates. The row labelled Financing also adds the
                            // period's funding cost for the report and its loan repayment, both
                            // keyed by the period start date.
                            decimal t = ri.Total(tp.startPeriod, tp.endPeriod);
                            if ((row[0] ?? "").ToString() == "Financing")
                            {
                                t += tp.TotalFundingCostsForDCF(tp.startPeriod) + tp.TotalLoanRepayment(1, tp.startPeriod);
                            }
                            row[curCol.Index] = t;
                        }

                        // Report lines also get column 2 set to the line's overall total. When
                        // tied to an account, they also get column 1 set to the sum of every cost
                        // on that account. These values do not depend on tp, so every column pass
                        // rewrites them with the same result.
                        ReportLine reportLine = row.UserData as ReportLine;
                        if (reportLine != null)
                        {
                            row[2] = reportLine.Total();

                            if (reportLine.Account != null)
                            {
                                Brivero.DCF.Model.TransactionCollection lt = reportLine.Account.Transactions;
                                double i = 0;
                                // Unit costs are cast to CostDollar and counted through
                                // TotalDollar; all other costs use Total. Because of the cast,
                                // every CostUnit must also be a CostDollar, or this line throws
                                // InvalidCastException. Example: a unit cost with TotalDollar
                                // 1,200 and another cost with Total 300 give 1,500 in column 1.
                                i += lt.Cast<Transaction>().Where(c => c.Cost is CostUnit).Sum(c => (double)((CostDollar)c.Cost).TotalDollar());
                                i += lt.Cast<Transaction>().Where(c => !(c.Cost is CostUnit)).Sum(c => (double)c.Cost.Total());
                                row[1] = i;
                            }
                        }
                    }
                    else
                    {
                        
                        // A transaction row sums the payments dated from the period start to the
                        // period end, both ends included. A payment whose paymentDate has zero
                        // ticks, the default DateTime, is left out.
                        Transaction curTr = row.UserData as Transaction;
                        if (curTr != null)
                        {
                            foreach (TransactionPeriod tran in curTr.transactionPeriods.Cast<TransactionPeriod>().Where(c => c.paymentDate.Ticks > 0 && c.PaymentDate >= tp.startPeriod && c.PaymentDate <= tp.endPeriod).ToList())
                            {
                                if (row[curCol.Index] != null)
                                {
                                    // The running value is kept in the cell itself and parsed back
                                    // for each payment. Two payments of 100 and 50 in the month
                                    // therefore leave 150.
                                    row[curCol.Index] = decimal.Parse(row[curCol.Index].ToString()) + tran.PaymentAmount;
                                }
                                else
                                {
                                    row[curCol.Index] = tran.PaymentAmount;
                                }
                            }
                        }//end tran
                        else
                        {
                            //for funding cost                             
                            if (row.UserData != null)
                            {
                                // The marker rows added under the Finance group hold these strings
                                // in UserData. Both amounts come from project.timePeriod, and the
                                // loan repayment is keyed by the first day of the period's month.
                                if (row.UserData.ToString() == "FundingCosts"
                                    || row.UserData.ToString() == "LoadRepayment")
                                {
                                    decimal fundingCost = 0.0M;
                                    if (row.UserData.ToString() == "FundingCosts")
                                    {
                                        fundingCost = project.timePeriod.TotalFundingCostsForDCF(tp.startPeriod);
                                        // The cell is written only below the two header rows and
                                        // only when the amount is above 0, so a zero or negative
                                        // amount leaves it empty.
                                        if (row.Index > 1 && fundingCost > 0)
                                        {
                                            row[curCol.Index] = fundingCost;
                                        }
                                    }
                                    else
                                    {
                                        fundingCost = project.timePeriod.TotalLoanRepayment(1, new DateTime(tp.startPeriod.Year, tp.startPeriod.Month, 1));
                                        if (row.Index > 1 && fundingCost > 0)
                                        {
                                            row[curCol.Index] = fundingCost;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Colours and saved node settings are applied to every row that has UserData,
                    // whatever kind it is.
                    SetGridRowColors(row);
                    ResetNodeOnSavedSetting(row);
                }
                else
                {
                    // Rows with no UserData are account rows found by their label: the column-0
                    // text must equal the account name of a transaction in lstTrans. Only
                    // transactions with a non-zero cost count, and only their payments dated
                    // inside the period.
                    List<Transaction> lt = lstTrans.Where(c => c.Account.ToString() == row[0].ToString()).ToList();
                    if (lt.Count > 0)
                    {
                        decimal totalTransctionAmount = 0;
                        foreach (Transaction tran in lt)
                        {
                            if (tran.cost != null && tran.cost.Total() != 0)
                            {
                                List<TransactionPeriod> tranPeriods = tran.transactionPeriods.Cast<TransactionPeriod>().Where(c => c.PaymentDate.Ticks > 0 && c.PaymentDate >= tp.startPeriod && c.PaymentDate <= tp.endPeriod).ToList();
                                if (tranPeriods.Count > 0)
                                {
                                    totalTransctionAmount += tranPeriods.Sum(c => c.paymentAmount);
                                    // In a freshly added column the cell is still empty here,
                                    // because it is written only after the loop. The total is
                                    // therefore just the sum of matching payments: 200 and 300
                                    // from two transactions give 500.
                                    if (row[curCol.Index] != null)
                                    {
                                        totalTransctionAmount += decimal.Parse(row[curCol.Index].ToString());
                                    }
                                }
                            }
                        }

                        // A zero total leaves the cell empty instead of showing 0.
                        if (totalTransctionAmount != 0)
                            row[curCol.Index] = totalTransctionAmount;
                    }

                } 
            } //end all
        }

        /// <summary>
        /// Fills one bucket column spanning tpStart to tpEnd. per is the 1-based bucket number and
        /// sets the header. ntpInicPos and ntpLastPos are the positions of the bucket's first and
        /// last periods in project.timePeriods, and only group totals use them. Report items and
        /// transactions are summed over the date range from tpStart's start to tpEnd's end. Any
        /// exception stops the walk: rows already filled keep their values, and the error is logged
        /// and shown.
        /// </summary>
        public void RefreshDCFRowsPeriod(Column curCol, TimePeriod tpStart, TimePeriod tpEnd, int per, int ntpInicPos, int ntpLastPos)
        {

            try
            {

                int tp = 0;
                // periodQtd is the number of buckets in a year, by integer division: every 3 gives
                // 4, 6 gives 2 and 12 gives 1. An every above 12 gives 0, so the modulo below
                // throws DivideByZeroException, and the catch at the end handles it.
                int periodQtd = 12 / every;
                int periodAtu;
                // periodAtu cycles from 1 to periodQtd as per counts up. Example with every = 3:
                // per 5 gives 5 % 4 = 1, so Quarter 1, and per 8 gives 0, which is mapped to 4. It
                // numbers bucket columns from the first one, not months of the calendar year.
                if (per > periodQtd)
                    periodAtu = per % periodQtd;
                else
                    periodAtu = per;
                if (periodAtu == 0)
                    periodAtu = periodQtd;

                // Row 0 takes the year of the bucket's first period, so a bucket that crosses a
                // year boundary is headed by its starting year.
                curCol[0] = tpStart.StartPeriod.Year;

                // Only 3, 6 and 12 set row 1; any other every leaves the row-1 header unset.
                if (Every == 3)
                    curCol[1] = "Quarter " + periodAtu.ToString();
                else if (Every == 6)
                    curCol[1] = periodAtu.ToString();
                else if (Every == 12)
                    curCol[1] = "";


                // sum collects one transaction's payments, and sum2 collects one group total. Each
                // is reset for its row before use.
                decimal sum, sum2;
                sum = 0;
                sum2 = 0;
                foreach (Row row in this.Rows)
                {
                    if (row.UserData != null)
                    {
                        if (row.UserData is ReportItem)
                        {
                            ReportItem ri = (ReportItem)row.UserData;
                            if (ri is ReportGroupTotal)
                            {
                                sum2 = 0;
                                // Group totals walk the bucket's periods by position and skip any
                                // position past the end of the list. Names containing Cululative
                                // are running figures, so the last period's value replaces the
                                // sum; other names add up. Example: monthly values 10, 20 and 30
                                // give 60 for a net profit total. Cumulative values 10, 30 and 60
                                // also give 60, because only the last one is kept.
                                for (tp = ntpInicPos; tp <= ntpLastPos; tp++)
                                {
                                    if (tp < project.timePeriods.Count)
                                    {
                                        TimePeriod tpi = project.timePeriods[tp];
                                        ReportGroupTotal rg2 = (ReportGroupTotal)ri;
                                        Type tt = tpi.GetType();

                                        if (rg2.reportGroupTotals.ToString().Contains("Cululative"))
                                        {
                                            sum2 = (decimal)tt.InvokeMember(
                                                rg2.reportGroupTotals.ToString(),
                                                BindingFlags.InvokeMethod,
                                                null, tpi, null);
                                        }
                                        else
                                        {
                                            sum2 += (decimal)tt.InvokeMember(
                                                rg2.reportGroupTotals.ToString(),
                                                BindingFlags.InvokeMethod,
                                                null, tpi, null);
                                        }

                                    }
                                }
                                row[curCol.Index] = sum2;
                            }
                            else
                                row[curCol.Index] = ri.Total(tpStart.startPeriod, tpEnd.endPeriod);
                        }
                        else
                        {
                            Transaction curTr = row.UserData as Transaction;
                            if (curTr != null)
                            {
                                sum = 0;
                                foreach (TransactionPeriod tran in curTr.transactionPeriods)
                                {
                                    // Payments with a default date are skipped, and both ends of
                                    // the range are included.
                                    if (tran.PaymentDate.Ticks > 0 && tran.PaymentDate >= tpStart.startPeriod && tran.PaymentDate <= tpEnd.endPeriod)
                                    {
                                        sum += tran.PaymentAmount;
                                    }
                                }
                                row[curCol.Index] = sum;
                            }
                            else
                            {
                                // Any other UserData, such as the funding and loan marker strings,
                                // gets 0 in bucket columns. Rows without UserData are not written
                                // at all in this method.
                                row[curCol.Index] = 0;
                            }
                        }
                        SetGridRowColors(row);
                        ResetNodeOnSavedSetting(row);
                    }

                }    
                
                

                
            }
            catch (Exception e)
            {
                // The error is logged under this class name and shown through the shared message
                // display, and the method returns with the column partly filled.
                Logger.Error("DiscountedCashFlowReport", e);
                BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }

        }

        #region Master Project Methods

        /// <summary>
        /// Rebuilds the rows of the consolidated report. Every row after the two header rows is
        /// removed, and the selected report is laid out again from level 0 with all levels shown.
        /// RefreshTextInMasterProject then writes labels and the totals in columns 1 and 2. This
        /// method does not touch the columns; RefreshDCFColumnsInMasterProject adds the month
        /// columns.
        /// </summary>
        public void RefreshDataInMasterProject() //DCF report
        {
            Redraw = false;
            updating = true;

            // delete rows
            if (Rows.Count > 2)
                Rows.RemoveRange(2, Rows.Count - 2);
            // A new DCFReport is passed in. When GetSelectedReport returns null, no report rows
            // are added, and the text pass only sees the two header rows.
            Report currentReport = GetSelectedReport(new DCFReport());
            // rebuild, note that it's leaky, but GridData instances shouldn't really be leaving
            // the grid information.
            if (currentReport != null)
            {
                // -1 for levelsToDisplay means no depth limit.
                AddReportItemsInMasterProject(currentReport.ReportItems, 0, -1);
            }
            RefreshTextInMasterProject();
            Redraw = true;
            updating = false;
        }

        /// <summary>
        /// Appends one node row per report item at the given level. For a report line tied to an
        /// account, it also adds that line's account and transaction rows. It then recursively adds
        /// the item's children, so rows follow depth-first order. Any exception is logged and
        /// shown, and the rows added up to that point stay in the grid.
        /// </summary>
        protected void AddReportItemsInMasterProject(ReportItemCollection rptItems, int level, int levelsToDisplay)
        {
            try
            {
                foreach (ReportItem r in rptItems)
                {
                    // A negative levelsToDisplay becomes int.MaxValue before the first row. The
                    // depth test further down then passes at every level.
                    if (levelsToDisplay <= -1)
                        levelsToDisplay = int.MaxValue;
                    Row row = Rows.Add();
                    row.IsNode = true;
                    row.Node.Level = level;
                    row.UserData = r;
                    row.DataType = r.dataType;
                    // The row format follows the item's FormatType; a type not listed here leaves
                    // the row format unchanged.
                    switch (r.FormatType)
                    {
                        case Brivero.DCF.FormatTypeEnum.Decimal:
                            row.Format = "n";
                            break;
                        case Brivero.DCF.FormatTypeEnum.Dollar:
                            row.Format = BaseGridLayouts.FORMAT_DOLLAR;
                            break;
                        case Brivero.DCF.FormatTypeEnum.Percentage:
                            row.Format = "p";
                            break;
                        case Brivero.DCF.FormatTypeEnum.DateShort:
                            row.Format = "dd/MM/yyyy";
                            break;
                    }
                   
                    ReportLine line = r as ReportLine;
                    if (line != null)
                    {
                        if (line.Account != null)
                        {                            
                            #region Row for Master Project                           
                            // The account row gets no UserData and is not a node. Later passes
                            // recognise it by its column-0 label, which is the account name. The
                            // row cannot be edited.
                            Row rowA = Rows.Add();
                            rowA.AllowEditing = false;
                            rowA.Node.Level = level + 1;
                            rowA[0] = line.Account.ToString();
                            double curPeriodVal = 0;
                            double total = 0;

                            // transacList keeps one transaction per account and per text after the
                            // '~', or per whole description when there is no '~'. transacListAll
                            // keeps every matching transaction from every project, and the totals
                            // are taken from it.
                            List<Transaction> transacList = new List<Transaction>();
                            List<Transaction> transacListAll = new List<Transaction>();
                            foreach (var curProject in BriveroState.Instance.MasterProject.projects)
                            {
                                var transacListTemp = ((Project)curProject).Transactions.Cast<Transaction>().Where(c => c.Account != null && line.Account != null && c.Account.ToString() == line.Account.ToString()).ToList();
                                if (transacListTemp.Count > 0)
                                {
                                    foreach (Transaction addTransaction in transacListTemp)
                                    {
                                        //Add unique transaction record in master project.                                     
                                        if(transacList.Count(c=>c.account.ToString()==addTransaction.account.ToString() && (c.Description.Contains("~")? c.Description.Split('~')[1]: c.Description) == (addTransaction.Description.Contains("~") ? addTransaction.Description.Split('~')[1] : addTransaction.Description))==0)
                                        {
                                            transacList.Add(addTransaction);
                                        }
                                    }
                                }

                                transacListAll.AddRange(transacListTemp);
                                
                            }
                            if (transacList.Count > 0)
                            {
                                foreach (Transaction r2 in transacList)
                                {
                                    // Only transactions with a non-zero cost get a row. The row
                                    // has no text yet; RefreshTextItemInMasterProject labels it
                                    // from the transaction's description.
                                    if (r2.cost.Total() != 0)
                                    {
                                        Row rTran = Rows.Add();
                                        rTran.IsNode = true;
                                        rTran.AllowEditing = false;
                                        rTran.Format = BaseGridLayouts.FORMAT_DOLLAR;
                                        rTran.UserData = r2;
                                        rTran.Node.Level = level + 2;                                      
                                    }
                                }
                                // Column 1 adds each cost: a CostDollar through Dollar, and
                                // anything else cast to CostPercentageOf. A cost of any other type
                                // therefore throws, and the catch below ends this call. Column 2
                                // adds each transaction's payment total. Zero-cost transactions
                                // are left out of both.
                                foreach (Transaction r2 in transacListAll)
                                {
                                    if (r2.cost.Total() != 0)
                                    {
                                        CostDollar cd = r2.cost as CostDollar;
                                        if (cd != null)
                                        {
                                            curPeriodVal += cd.Dollar;
                                        }
                                        else
                                        {
                                            curPeriodVal += (double)((CostPercentageOf)r2.cost).Total();
                                        }
                                        total += (double)r2.transactionPeriods.Total();
                                    }
                                }
                                rowA[1] = curPeriodVal;
                                rowA[2] = total;
                            }                         
                            #endregion
                        }
                    }

                    // recursively add subnodes
                    if (level <= levelsToDisplay && r.ReportItems.Count > 0)
                    {

                        AddReportItemsInMasterProject(r.ReportItems, level + 1, levelsToDisplay);
                        // After the children of a Finance or Financing group, two rows are
                        // appended at level 2, whatever the group's own level, holding the marker
                        // strings FundingCosts and LoadRepayment. The text and column passes look
                        // for exactly these strings, and the text pass gives the rows their
                        // labels.
                        if (r.Description == "Finance"  || r.Description == "Financing")
                        {
                            Row rfin = Rows.Add();
                            rfin.IsNode = true;
                            rfin.Node.Level = 2;
                            rfin.UserData = "FundingCosts";
                            if (this != null)
                            {
                                Row rfin2 = Rows.Add();
                                rfin2.IsNode = true;
                                rfin2.Node.Level = 2;
                                rfin2.UserData = "LoadRepayment";
                            }
                        }
                    }
                    
                    //Update contents
                    ResetNodeOnSavedSetting(row);
                }
            }
            catch (Exception exce)
            {
                // The error is logged under the name BaseGridLayouts and shown. The foreach stops
                // here, so later items at this level are not added, but a recursive caller carries
                // on with its own items.
                Logger.Error("BaseGridLayouts", exce);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exce);
            }

        }

        /// <summary>
        /// Runs the label and total pass over every row with updating set. Rows with no UserData,
        /// including the account rows, are left as they are.
        /// </summary>
        public void RefreshTextInMasterProject()
        {
            updating = true;
            foreach (Row row in Rows)
            {                
                RefreshTextItemInMasterProject(row);
            }
            updating = false;
        }

        /// <summary>
        /// Writes the column-0 label and consolidated totals in columns 1 and 2 for one row, adding
        /// up the figures of every project in the master project. Marker rows get funding or loan
        /// totals. Report items get their description and a signed sum of their accounts' payments.
        /// Transaction rows get the text after the '~' plus cost and payment totals of the matching
        /// transactions.
        /// </summary>
        private void RefreshTextItemInMasterProject(Row row)
        {

            // Account rows built by AddReportItemsInMasterProject have no UserData and keep the
            // label and totals they were given there.
            if (row.UserData == null) return;


            if (row.UserData.ToString() == "FundingCosts")
            {
                row[0] = "Funding Costs";
                decimal fundingCost = 0.0M;

                foreach (Project project in BriveroState.Instance.MasterProject.projects)
                {
                    // Projects without a timePeriod add nothing. The loan repayment below is taken
                    // with 0 and the current date as arguments, while the month columns pass 1 and
                    // a period start.
                    if (project.timePeriod != null)
                        fundingCost += project.timePeriod.TotalFundingCosts();
                }

                row[2] = fundingCost;
            }
            else if (row.UserData.ToString() == "LoadRepayment")
            {
                row[0] = "Loan Repayments";
                decimal fundingCost = 0.0M;

                foreach (Project project in BriveroState.Instance.MasterProject.projects)
                {
                    if (project.timePeriod != null)
                        fundingCost += project.timePeriod.TotalLoanRepayment(0, DateTime.Now);
                }

                row[2] = fundingCost;
            }
            else
            {
                ReportItem ri = row.UserData as ReportItem;
                if (ri != null)
                {
                    row[0] = ri.Description;

                    //update finance
                    decimal fundingCost = 0.0M;
                    // The Financing row also adds each project's funding cost and loan repayment
                    // taken from its first time period. Projects with no time periods add nothing.
                    if (ri.Description == "Financing")
                    {
                        foreach (Project project in BriveroState.Instance.MasterProject.projects)
                        {
                            if (project.timePeriods != null && project.timePeriods.Count > 0)
                            {
                                TimePeriod tp = project.timePeriods[0];
                                fundingCost += (tp.TotalFundingCosts() + tp.TotalLoanRepayment(0, DateTime.Now));
                            }
                        }
                    }

                    //update sum of this group
                    decimal amt = 0.0M;                   
                    // amt sums the direct children: a group adds every line inside it, and a line
                    // adds its own account. For each line, transactions in every project whose
                    // account name matches are counted with their payment total. That total is
                    // positive for Positive treatment and negated otherwise, and zero-cost
                    // transactions are skipped. Example: payments of 1,000 on a line with another
                    // treatment add -1,000.
                    foreach (object obj in ri.reportItems)
                    {
                        if (obj is ReportGroup)
                        {
                            // The foreach casts each item of the group to ReportLine, so every
                            // child of such a group must be a ReportLine, or this throws
                            // InvalidCastException.
                            foreach (ReportLine item in ((ReportGroup)obj).reportItems)
                            {
                                foreach (var project in BriveroState.Instance.MasterProject.Projects)
                                {
                                    List<Transaction> transactionList = ((Project)project).Transactions.Cast<Transaction>().Where(c => c.Account != null && item.Account != null && c.Account.ToString() == item.Account.ToString()).ToList();
                                    int modifierForSign = item.accountTreatment == AccountTreatmentEnum.Positive ? 1 : -1;
                                    foreach (Transaction transaction in transactionList)
                                    {
                                        if (transaction.cost.Total() != 0)
                                        {
                                            amt += (modifierForSign * transaction.transactionPeriods.Total());
                                        }
                                    }
                                }
                            }
                        }
                        else if (obj is ReportLine)
                        {
                            foreach (var project in BriveroState.Instance.MasterProject.Projects)
                            {
                                ReportLine line = (ReportLine)obj;
                                List<Transaction> transactionList = ((Project)project).Transactions.Cast<Transaction>().Where(c => c.Account != null && line.Account != null && c.Account.ToString() == line.Account.ToString()).ToList();
                                int modifierForSign = line.accountTreatment == AccountTreatmentEnum.Positive ? 1 : -1;
                                foreach (Transaction transaction in transactionList)
                                {
                                    if (transaction.cost.Total() != 0)
                                    {
                                        amt += (modifierForSign * transaction.transactionPeriods.Total());
                                    }
                                }
                            }
                        }
                    }
                    // An item with no children is totalled from itself. A group adds nothing, a
                    // line adds its own account's payments, and a group total takes a named figure
                    // summed over all projects.
                    if (ri.reportItems.Count == 0)
                    {
                        if (ri is ReportGroup)
                        {
                            amt += 0;
                        }
                        else if (ri is ReportLine)
                        {
                            foreach (var project in BriveroState.Instance.MasterProject.Projects)
                            {
                                ReportLine line = (ReportLine)ri;
                                List<Transaction> transactionList = ((Project)project).Transactions.Cast<Transaction>().Where(c => c.Account != null && line.Account != null && c.Account.ToString() == line.Account.ToString()).ToList();
                                int modifierForSign = line.accountTreatment == AccountTreatmentEnum.Positive ? 1 : -1;
                                foreach (Transaction transaction in transactionList)
                                {
                                    if (transaction.cost.Total() != 0)
                                    {
                                        amt += (modifierForSign * transaction.transactionPeriods.Total());
                                    }
                                }
                            }
                        }
                        else if (ri is ReportGroupTotal)
                        {
                            // Only these seven names are handled; any other group total leaves amt
                            // at 0.
                            string prp = ((ReportGroupTotal)ri).reportGroupTotals.ToString();
                            switch (prp)
                            {
                                case "TotalGSTCollected": //Income
                                case "TotalGSTPaid": //Expenses
                                case "TotalGSTRefund":
                                case "NetProfitBeforeFinance":
                                case "NetProfitAfterFinance":
                                case "CululativeBeforeFinance":
                                case "CululativeAfterFinance":
                                    foreach (Project project in BriveroState.Instance.MasterProject.projects)
                                    {
                                        switch (prp)
                                        {
                                            case "TotalGSTCollected":
                                                if (project.ledger.CashAccounts.Income == null)
                                                    break;
                                                amt += project.ledger.CashAccounts.Income.TotalConsumptionTax();
                                                break;
                                            case "TotalGSTPaid":
                                                if (project.ledger.CashAccounts.Expenses == null)
                                                    break;
                                                amt += project.ledger.CashAccounts.Expenses.TotalConsumptionTax();
                                                break;
                                            // The refund is expense tax minus income tax, so it is
                                            // positive when more tax was paid than collected.
                                            // Example: 500 paid and 300 collected add 200; 300
                                            // paid and 500 collected add -200.
                                            case "TotalGSTRefund":
                                                decimal incomeGST = 0;
                                                decimal expenseGST = 0;
                                                if (project.ledger.CashAccounts.Income != null)
                                                {
                                                    incomeGST += project.ledger.CashAccounts.Income.TotalConsumptionTax();
                                                }
                                                if (project.ledger.CashAccounts.Expenses != null)
                                                {
                                                    expenseGST = project.ledger.CashAccounts.Expenses.TotalConsumptionTax();
                                                }
                                                amt += expenseGST - incomeGST;
                                                break;
                                            case "NetProfitBeforeFinance":
                                                if (project.timePeriod == null)
                                                    break;
                                                amt += project.timePeriod.NetProfitBeforeFinance();
                                                break;
                                            case "NetProfitAfterFinance":
                                                if (project.timePeriod == null)
                                                    break;
                                                amt += project.timePeriod.NetProfitAfterFinance();
                                                break;
                                            case "CululativeBeforeFinance":
                                                if (project.timePeriods == null)
                                                    break;
                                                // The cumulative figures take the first Y value of
                                                // the data point of the project's latest period by
                                                // start date. A project with no periods, or with an
                                                // empty Y value array, adds nothing.
                                                var tpBeforeCumulative = project.timePeriods.Cast<TimePeriod>().ToList().OrderByDescending(c => c.startPeriod).FirstOrDefault();
                                                if (tpBeforeCumulative == null || tpBeforeCumulative.cumulativeBeforeFinanceDataPoint.YValues.Length == 0)
                                                    break;
                                                else
                                                    amt += (decimal)tpBeforeCumulative.cumulativeBeforeFinanceDataPoint.YValues[0];
                                                break;
                                            case "CululativeAfterFinance":
                                                if (project.timePeriods == null)
                                                    break;
                                                var tpAfterCumulative = project.timePeriods.Cast<TimePeriod>().ToList().OrderByDescending(c => c.startPeriod).FirstOrDefault();
                                                if (tpAfterCumulative != null && tpAfterCumulative.cumulativeAfterFinanceDataPoint.YValues.Length != 0)
                                                    amt += (decimal)tpAfterCumulative.cumulativeAfterFinanceDataPoint.YValues[0];
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }                        
                    }

                    // Report lines put their total in column 1, and only when DisplayTotals is
                    // set; other items use column 2. Revenue and Expense also add the projects'
                    // income or expense consumption tax, and they are written whether or not
                    // DisplayTotals is set. The finance amount is added in every case, but it is
                    // non-zero only on the Financing row.
                    if (ri is ReportLine)
                    {
                        if (ri.DisplayTotals)
                            row[1] = amt + fundingCost;
                    }
                    else if (ri.Description == "Revenue")
                    {
                        decimal rGst = 0;
                        foreach (Project project in BriveroState.Instance.MasterProject.projects)
                        {
                            rGst += project.ledger.CashAccounts.Income.TotalConsumptionTax();
                        }
                        row[2] = amt + fundingCost + rGst;
                    }
                    else if (ri.Description == "Expense")
                    {
                        decimal eGST = 0;
                        foreach (Project project in BriveroState.Instance.MasterProject.projects)
                        {
                            eGST += project.ledger.CashAccounts.Expenses.TotalConsumptionTax();
                        }
                        row[2] = amt + fundingCost + eGST;
                    }
                    else if (ri.DisplayTotals)
                        row[2] = amt + fundingCost;

                    // The labelled rows below then set or overwrite values. Maintenance keeps amt
                    // in the maintenance field. The two net cash flow rows replace column 2 with
                    // the sum of each project's latest cumulative data point. Cumulative Cash Flow
                    // replaces column 2 with amt alone, without any finance amount.
                    if (ri.Description == "Maintenance")
                    {
                        maintenance = amt;
                    }
                    else if (ri.Description == "Net Cash Flow (Excl. Finance)")
                    {
                        decimal totalCellValue = 0.0M;
                        foreach (Project project in BriveroState.Instance.MasterProject.projects)
                        {
                            // A project whose periods or data point cannot be read is passed over
                            // by the empty catch and adds nothing to the sum.
                            try
                            {
                                TimePeriod tpCashFlow = project.timePeriods.Cast<TimePeriod>().ToList().OrderByDescending(c => c.startPeriod).FirstOrDefault();
                                if (tpCashFlow != null && tpCashFlow.cumulativeBeforeFinanceDataPoint.YValues.Length != 0)
                                {
                                    totalCellValue += (decimal)tpCashFlow.cumulativeBeforeFinanceDataPoint.YValues[0];
                                }
                            }
                            catch
                            { }                            
                        }
                        row[2] = totalCellValue;
                    }
                    else if (ri.Description == "Net Cash Flow (Incl. Finance)")
                    {
                        decimal totalCellValue = 0.0M;
                        foreach (Project project in BriveroState.Instance.MasterProject.projects)
                        {
                            try
                            {
                                TimePeriod tpCashFlow = project.timePeriods.Cast<TimePeriod>().ToList().OrderByDescending(c => c.startPeriod).FirstOrDefault();
                                if (tpCashFlow != null && tpCashFlow.cumulativeAfterFinanceDataPoint.YValues.Length != 0)
                                {
                                    totalCellValue += (decimal)tpCashFlow.cumulativeAfterFinanceDataPoint.YValues[0];
                                }
                            }
                            catch
                            { }
                        }
                        row[2] = totalCellValue;
                    }
                    else if (ri.Description == "Cumulative Cash Flow")
                    {
                        row[2] = amt;
                    }   
                }
                else
                {
                    object obj = row.UserData;
                    Transaction tran = obj as Transaction;
                    // The label is the text after the first '~', or empty when there is none.
                    // description is the text between the first '~' and any second one. 'Site
                    // A~Rent~North' is therefore labelled 'Rent~North' but matched as 'Rent'.
                    if (tran != null)
                    {
                        string description = "";

                        if (tran.Description.Contains("~"))
                        {
                            row[0] = tran.Description.Substring(tran.Description.IndexOf('~') + 1);
                            description = tran.Description.Split(new char[] { '~' })[1];
                        }
                        else
                        {
                            row[0] = "";
                            description = tran.Description;
                        }

                        // Take out individual transaction amt from Master project.   
                        List<Transaction> tranList = new List<Transaction>();
                        // tranList gathers transactions from all projects on the same account; the
                        // loops below narrow it to those that match this row.
                        foreach (var curProject in BriveroState.Instance.MasterProject.projects)
                        {
                            List<Transaction> curProjectTran = ((Project)curProject).Transactions.Cast<Transaction>().Where(c => c.Account != null && tran.Account != null && c.Account.ToString() == tran.Account.ToString()).ToList();
                            tranList.AddRange(curProjectTran);
                        }

                        double total = 0;
                        // A transaction matches when it has the same non-empty account name, the
                        // same cost centre code and the same description after the '~'. The code
                        // is the class_code of the first dtCostCentre row whose class_name is the
                        // text before the '~' and whose type_name is the account; with no such row
                        // the code is empty. Example: 'Site A~Fees' and 'Site B~Fees' on one
                        // account merge when both prefixes map to the same class_code, or when
                        // neither is in the table.
                        string tranAccount = tran.account == null? "" :  tran.account.ToString();
                        string tranDescrip = tran.Description.Contains("~") ? tran.Description.Substring(0, tran.Description.IndexOf('~')) : tran.Description;                       
                        string descrip = tranDescrip;
                        descrip = tranDescrip;
                        string desCode = "";
                        // Both values are escaped before they go into the filter expression, so a
                        // single quote in a description stays inside the quoted literal.
                        DataRow[] DataArray = BriveroState.Instance.dtCostCentre.Select("class_name='" + EscapeFilterValue(descrip) + "' AND type_name='" + EscapeFilterValue(tranAccount) + "'");
                        if (DataArray.Length != 0)
                        {
                            desCode = DataArray[0]["class_code"].ToString();
                        }
                        foreach (Transaction curTran in tranList)
                        {
                            string tranAccount2 = curTran.account == null ? "" : curTran.account.ToString();
                            string tranDescrip2 = curTran.Description.Contains("~") ? curTran.Description.Substring(0, curTran.Description.IndexOf('~')) : curTran.Description;
                            string descrip2 = tranDescrip2;
                            descrip2 = tranDescrip2;
                            string desCode2 = "";
                            DataRow[] DataArray2 = BriveroState.Instance.dtCostCentre.Select("class_name='" + EscapeFilterValue(descrip2) + "' AND type_name='" + EscapeFilterValue(tranAccount2) + "'");
                            if (DataArray2.Length != 0)
                            {
                                desCode2 = DataArray2[0]["class_code"].ToString();
                            }
                            string description2 = curTran.Description.Contains("~") ? curTran.Description.Split('~')[1] : curTran.Description;
                            // Column 1 adds the cost of each match that has a non-zero cost:
                            // CostDollar through Dollar, CostCapitalisationRate through Total, and
                            // anything else cast to CostPercentageOf. That cast throws for any
                            // other cost type.
                            if ((tranAccount != "" && tranAccount == tranAccount2) && (desCode == desCode2) && description == description2 && curTran.cost.Total() != 0)
                            {
                                CostDollar cd = curTran.cost as CostDollar;
                                if (cd != null)
                                {
                                    total += cd.Dollar;
                                } 
                                else if (curTran.cost is CostCapitalisationRate)
                                {
                                    total += (double)((CostCapitalisationRate)curTran.cost).Total();
                                }
                                else
                                {
                                    total += (double)((CostPercentageOf)curTran.cost).Total();
                                }
                            }
                        }

                        // Only a positive total is written; a zero or negative sum leaves the cell
                        // as it was.
                        if (total > 0)
                        {
                            row[1] = total;
                        }

                        //Sum cumulative cell
                        decimal totalSingle = 0;
                        // Column 2 repeats the match over the same list but adds each
                        // transaction's payment total, and here zero-cost transactions are counted
                        // too.
                        foreach (Transaction curTran in tranList)
                        {                           
                            string tranAccount2 = curTran.account == null ? "" : curTran.account.ToString();
                            string tranDescrip2 = curTran.Description.Contains("~") ? curTran.Description.Substring(0, curTran.Description.IndexOf('~')) : curTran.Description;                            
                            string descrip2 = tranDescrip2;
                            descrip2 = tranDescrip2;
                            string desCode2 = "";
                            DataRow[] DataArray2 = BriveroState.Instance.dtCostCentre.Select("class_name='" + EscapeFilterValue(descrip2) + "' AND type_name='" + EscapeFilterValue(tranAccount2) + "'");
                            if (DataArray2.Length != 0)
                            {
                                desCode2 = DataArray2[0]["class_code"].ToString();
                            }
                            string description2 = curTran.Description.Contains("~") ? curTran.Description.Split('~')[1] : curTran.Description;
                            if ((tranAccount != "" && tranAccount == tranAccount2) && (desCode == desCode2) && description == description2)
                            {
                                totalSingle += curTran.transactionPeriods.Total();
                            }
                        }

                        // Again only a positive sum is written; otherwise column 2 keeps its
                        // previous value.
                        if (totalSingle > 0)
                        {
                            row[2] = totalSingle;
                        }
                    }  
                }                
            }
        }

        /// <summary>
        /// Rebuilds the month columns of the consolidated report. With no projects, every row after
        /// the two header rows is also removed, and the method sets its flags back and returns
        /// early. Otherwise one column is added per distinct period start, and each is filled at
        /// once by RefreshDCFRowsInMasterProject.
        /// </summary>
        public void RefreshDCFColumnsInMasterProject()
        {
            Redraw = false;
            updating = true;
            
            if (Cols.Count > 3)
                Cols.RemoveRange(3, Cols.Count - 3);            
            if (BriveroState.Instance.MasterProject.projects.Count == 0)
            {
                if (Rows.Count > 2)
                    Rows.RemoveRange(2, Rows.Count - 2);
                updating = false;
                Redraw = true;
                return;
            }

            // One project gives its periods as they are, and nothing when its timePeriods is null.
            // Two or more projects give one period per StartPeriod, taken from the first project
            // that has it. The list is not sorted. Example: the first project runs over months 1
            // to 6 and the second over months 4 to 9. The columns are then months 1 to 6 followed
            // by months 7 to 9.
            List<TimePeriod> timePeriodList = new List<TimePeriod>();
            if (BriveroState.Instance.MasterProject.projects.Count == 1)
            {
                if (BriveroState.Instance.MasterProject.projects[0].timePeriods != null)
                {
                    timePeriodList.AddRange(BriveroState.Instance.MasterProject.projects[0].timePeriods.Cast<TimePeriod>().ToList());
                }
            }
            else if (BriveroState.Instance.MasterProject.projects.Count >= 2)
            {
                foreach (var curProject in BriveroState.Instance.MasterProject.projects)
                {
                    if (((Project)curProject).timePeriods != null)
                    {
                        foreach (TimePeriod tpInProject in ((Project)curProject).timePeriods)
                        {
                            if (timePeriodList.Count(c => c.StartPeriod == tpInProject.StartPeriod) == 0)
                            {
                                timePeriodList.Add(tpInProject);
                            }
                        }
                    }
                }
            }

            foreach (TimePeriod tp in timePeriodList)
            {
                Column newcol = Cols.Add();
                newcol.DataType = typeof(decimal);
                newcol.Format = BaseGridLayouts.FORMAT_DOLLAR;
                // The TimePeriod stored in UserData belongs to whichever project supplied it.
                // RefreshDCFRowsInMasterProject uses only its start and end dates to find the
                // matching period in each project.
                newcol.UserData = tp;
                newcol[0] = tp.StartPeriod.Year;
                newcol[1] = tp.StartPeriod.Month;
                RefreshDCFRowsInMasterProject(newcol, tp);
            }
            updating = false; 
            Redraw = true;
        }
        /// <summary>
        /// Fills one month column of the consolidated report by adding up, over every project in
        /// the master project, the figures for the month starting at tp.startPeriod. Report item
        /// rows get group totals or signed line sums; report lines also get fresh values in columns
        /// 1 and 2. Transaction rows sum the payments of matching transactions in all projects.
        /// Marker rows add each project's funding cost or loan repayment, and account rows are
        /// matched by their label.
        /// </summary>
        public void RefreshDCFRowsInMasterProject(Column curCol, TimePeriod tp)
        {
            foreach (Row row in this.Rows)
            {
                ReportItem ri = row.UserData as ReportItem;
                if (ri != null)
                {
                    // Same section handling as RefreshDCFRows: a named level-1 row opens a section
                    // in which level-3 rows are hidden and level-4 rows move to level 3.
                    if (row.Node.Level == 1 && (row[0].ToString().Equals("Other Income") || row[0].ToString().Equals("Land Costs") || row[0].ToString().Equals("Development Costs") || row[0].ToString().Equals("Operating Costs")))
                    {
                        currentIndex = row.Index;
                    }
                    else if (row.Node.Level == 0 || row.Node.Level == 1)
                    {
                        currentIndex = 0;
                    }

                    if (currentIndex > 0 && row.Node.Level == 3)
                        row.Visible = false;
                    if (currentIndex > 0 && row.Node.Level == 4)
                        row.Node.Level = 3;

                    if (ri is ReportGroupTotal)
                    {
                        decimal sum = 0;
                        // Each project's periods are scanned, and only the one with the same
                        // startPeriod counts, so a project that does not cover this month adds
                        // nothing. The net-profit totals read the first Y value of the matching
                        // net profit data point when the project period has a
                        // cumulativeBeforeFinanceDataPoint; otherwise they call the calculation.
                        string st = ((ReportGroupTotal)ri).reportGroupTotals.ToString();

                       foreach (Project projectMaster in BriveroState.Instance.MasterProject.projects)
                        {
                            //Handle only GST in consolidated.
                            if (st == "TotalGSTCollected" || st == "TotalGSTPaid" || st == "NetProfitBeforeFinance" || st == "NetProfitAfterFinance" || st == "CululativeBeforeFinance" || st == "CululativeAfterFinance")
                                foreach (TimePeriod tpInProject in projectMaster.timePeriods)
                                {
                                    if (tp.startPeriod != tpInProject.startPeriod)
                                        continue;

                                    switch (((ReportGroupTotal)ri).reportGroupTotals.ToString())
                                    {
                                        case "TotalGSTCollected":
                                            if (projectMaster.ledger.CashAccounts.Income == null)
                                                break;
                                            sum += projectMaster.ledger.CashAccounts.Income.TotalConsumptionTax(tp.startPeriod, tp.endPeriod);
                                            break;
                                        case "TotalGSTPaid":
                                            if (projectMaster.ledger.CashAccounts.Expenses == null)
                                                break;
                                            sum += projectMaster.ledger.CashAccounts.Expenses.TotalConsumptionTax(tp.startPeriod, tp.endPeriod);
                                            break;
                                        case "NetProfitBeforeFinance":
                                            sum += tpInProject.cumulativeBeforeFinanceDataPoint != null ? (decimal)tpInProject.netProfitBeforeFinanceDataPoint.YValues[0] : tpInProject.NetProfitBeforeFinance();
                                            break;
                                        case "NetProfitAfterFinance":
                                            sum += tpInProject.cumulativeBeforeFinanceDataPoint != null ? (decimal)tpInProject.netProfitAfterFinanceDataPoint.YValues[0] : tpInProject.NetProfitAfterFinance();
                                            break;
                                        case "CululativeBeforeFinance":
                                            // A cumulative total is the previous month's
                                            // cumulative data point in the same project plus this
                                            // month's net profit, summed over projects. Example:
                                            // 1,000 carried from the previous month plus 250 this
                                            // month adds 1,250. A missing previous month counts as
                                            // 0. SingleOrDefault throws if a project has two
                                            // periods starting in that previous month.
                                            TimePeriod tpBeforeFinanceCulumalative = projectMaster.timePeriods.Cast<TimePeriod>().SingleOrDefault(c => c.StartPeriod == tpInProject.StartPeriod.AddMonths(-1));
                                            sum += (tpBeforeFinanceCulumalative == null? 0: (decimal)tpBeforeFinanceCulumalative.cumulativeBeforeFinanceDataPoint.YValues[0]) +
                                                (tpInProject.cumulativeBeforeFinanceDataPoint != null ? (decimal)tpInProject.netProfitBeforeFinanceDataPoint.YValues[0] : tpInProject.NetProfitBeforeFinance());
                                            break;
                                        case "CululativeAfterFinance":
                                            TimePeriod tpAfterFinanceCulumalative = projectMaster.timePeriods.Cast<TimePeriod>().SingleOrDefault(c => c.StartPeriod == tpInProject.StartPeriod.AddMonths(-1));
                                            sum += (tpAfterFinanceCulumalative == null ? 0 : (decimal)tpAfterFinanceCulumalative.cumulativeAfterFinanceDataPoint.YValues[0]) +
                                                (tpInProject.cumulativeBeforeFinanceDataPoint != null ? (decimal)tpInProject.netProfitAfterFinanceDataPoint.YValues[0]: tpInProject.NetProfitAfterFinance());
                                            break;
                                    }                                        
                                }
                            // Consumption tax refunds are placed by tax period. The net of expense
                            // tax minus income tax over the tax period's Start to Stop range is
                            // added in the RefundPaymentDate month when it is 0 or more, and in
                            // the PaymentDate month when it is below 0. Example: 800 paid and 300
                            // collected add 500 in the refund month; 400 paid and 1,000 collected
                            // add -600 in the payment month.
                            if (st == "TotalGSTRefund")
                                foreach (TaxPeriod tpGST in projectMaster.ConsumptionTax.taxPeriods)
                                {
                                    //Refund
                                    int refund = new DateTime(tpGST.RefundPaymentDate.Year, tpGST.RefundPaymentDate.Month, 1) == new DateTime(tp.startPeriod.Year, tp.startPeriod.Month, 1) ? 1 : 0;
                                    //Payment
                                    int payment = new DateTime(tpGST.PaymentDate.Year, tpGST.PaymentDate.Month, 1) == new DateTime(tp.startPeriod.Year, tp.startPeriod.Month, 1) ? 1 : 0;
                                    //Calculate refund, if this is valid time period
                                    if (refund + payment >= 1)
                                    {
                                        decimal incomeGST = 0;
                                        decimal expenseGST = 0;

                                        if (projectMaster.ledger.CashAccounts.Income != null)
                                        {
                                            incomeGST += projectMaster.ledger.CashAccounts.Income.TotalConsumptionTax(tpGST.Start, tpGST.Stop);
                                        }
                                        if (projectMaster.ledger.CashAccounts.Expenses != null)
                                        {
                                            expenseGST += projectMaster.ledger.CashAccounts.Expenses.TotalConsumptionTax(tpGST.Start, tpGST.Stop);
                                        }

                                        //If refund and payment is in same time period.
                                        if (expenseGST - incomeGST >= 0 && refund == 1)
                                        {
                                            sum += expenseGST - incomeGST;
                                        }
                                        else if (expenseGST - incomeGST < 0 && payment == 1)
                                        {
                                            sum += expenseGST - incomeGST;
                                        }
                                    }
                                }                            
                        }

                        // The group total cell holds the sum for every project; it is 0 when no
                        // project contributed.
                        row[curCol.Index] = sum;
                    }
                    else
                    {
                        // t sums the direct children for this month. Lines, whether inside a child
                        // group or directly under the item, add their account's payments between
                        // the period dates, signed by account treatment, and zero-cost
                        // transactions are skipped. Child group totals add only income or expense
                        // consumption tax for the month; other names add nothing.
                        decimal t = 0.0M;                            
                        //Normal line
                        foreach (var item in ri.reportItems)
                        {
                            if (item is ReportGroup)
                            {
                                foreach (ReportLine line in ((ReportGroup)item).reportItems)
                                {
                                    foreach (var curProject in BriveroState.Instance.MasterProject.Projects)
                                    {
                                        var transacList = ((Project)curProject).Transactions.Cast<Transaction>().Where(c => c.Account != null && line.Account != null && c.Account.ToString() == line.Account.ToString()).ToList();
                                        int modifierForSign = line.accountTreatment == AccountTreatmentEnum.Positive ? 1 : -1;
                                        foreach (Transaction curTr in transacList)
                                        {
                                            if (curTr.cost.Total() != 0)
                                            {
                                                t += (modifierForSign * curTr.transactionPeriods.Total(tp.startPeriod, tp.endPeriod));
                                            }
                                        }
                                    }
                                }
                            }
                            else if (item is ReportGroupTotal)
                            {
                                foreach (Project projectMasterGroupTotal in BriveroState.Instance.MasterProject.projects)
                                {
                                    foreach (TimePeriod tpInProject in projectMasterGroupTotal.timePeriods)
                                    {
                                        if (tp.startPeriod != tpInProject.startPeriod)
                                            continue;

                                        switch (((ReportGroupTotal)item).reportGroupTotals.ToString())
                                        {
                                            case "TotalGSTCollected":
                                                if (projectMasterGroupTotal.ledger.CashAccounts.Income == null)
                                                    break;
                                                t += projectMasterGroupTotal.ledger.CashAccounts.Income.TotalConsumptionTax(tp.startPeriod, tp.endPeriod);
                                                break;
                                            case "TotalGSTPaid":
                                                if (projectMasterGroupTotal.ledger.CashAccounts.Expenses == null)
                                                    break;
                                                t += projectMasterGroupTotal.ledger.CashAccounts.Expenses.TotalConsumptionTax(tp.startPeriod, tp.endPeriod);
                                                break;                                                
                                        }
                                    }
                                }
                            }
                            else if (item is ReportLine)
                            {
                                foreach (var curProject in BriveroState.Instance.MasterProject.Projects)
                                {
                                    var transacList = ((Project)curProject).Transactions.Cast<Transaction>().Where(c => c.Account != null && ((ReportLine)item).Account != null && c.Account.ToString() == ((ReportLine)item).Account.ToString()).ToList();
                                    int modifierForSign = ((ReportLine)item).accountTreatment == AccountTreatmentEnum.Positive ? 1 : -1;
                                    foreach (Transaction curTr in transacList)
                                    {
                                        if (curTr.cost.Total() != 0)
                                        {
                                            t += (modifierForSign * curTr.transactionPeriods.Total(tp.startPeriod, tp.endPeriod));
                                        }
                                    }
                                }
                            }
                        }
                        // An item without children is totalled from itself when it is a line, and
                        // a childless group adds 0.
                        if (ri.reportItems.Count == 0)
                        {
                            if (ri is ReportGroup)
                            {
                                t += 0;
                            }
                            else if (ri is ReportLine)
                            {
                                foreach (var curProject in BriveroState.Instance.MasterProject.Projects)
                                {
                                    ReportLine line = (ReportLine)ri;
                                    var transacList = ((Project)curProject).Transactions.Cast<Transaction>().Where(c => c.Account != null && line.Account != null && c.Account.ToString() == line.Account.ToString()).ToList();
                                    int modifierForSign = line.accountTreatment == AccountTreatmentEnum.Positive ? 1 : -1;
                                    foreach (Transaction curTr in transacList)
                                    {
                                        if (curTr.cost.Total() != 0)
                                        {
                                            t += (modifierForSign * curTr.transactionPeriods.Total(tp.startPeriod, tp.endPeriod));
                                        }
                                    }
                                }
                            }                                
                        }

                        decimal d = 0.0M;
                        // The Financing row adds, for each project that has a period starting in
                        // this month, its funding cost for the report and its loan repayment for
                        // that start date.
                        if ((row[0] ?? "").ToString() == "Financing")
                        {
                            foreach (Project project in BriveroState.Instance.MasterProject.projects)
                            {
                                if (project.timePeriods.Count != 0)
                                {
                                    TimePeriod tpfin = project.timePeriods.Cast<TimePeriod>().FirstOrDefault(c => c.startPeriod == tp.startPeriod);

                                    if (tpfin != null)
                                    {
                                        d += tpfin.TotalFundingCostsForDCF(tp.startPeriod) + tpfin.TotalLoanRepayment(1, tp.startPeriod);
                                    }
                                }
                            }
                        }

                        // The cell holds the line or group sum plus any finance amount for the
                        // month.
                        row[curCol.Index] = t + d;
                    }

                    // Report lines also refresh column 2 from the ledger. In each project, the
                    // income sub-account with the same name is used, or the expense sub-account
                    // when none matches, and its total is added, negated unless the line's
                    // treatment is Positive. SingleOrDefault throws if one list holds two
                    // sub-accounts with that name.
                    if (row.UserData is ReportLine)
                    {
                        decimal sum = 0;
                        foreach (var curProject in BriveroState.Instance.MasterProject.Projects)
                        {
                            Account a = ((Project)curProject).Ledger.CashAccounts.Income.SubAccounts.Cast<Account>().SingleOrDefault(c=>c!=null && ((ReportLine)row.UserData).Account != null && c.ToString()== ((ReportLine)row.UserData).Account.ToString());
                            if (a == null)
                            {
                                a = ((Project)curProject).Ledger.CashAccounts.Expenses.SubAccounts.Cast<Account>().SingleOrDefault(c => c != null && ((ReportLine)row.UserData).Account != null && c.ToString() == ((ReportLine)row.UserData).Account.ToString());
                            }
                           
                            if (a != null)
                            {
                                sum += ((ReportLine)row.UserData).AccountTreatment == AccountTreatmentEnum.Positive ? a.Total():-a.Total();                                    
                            }
                        }

                        row[2] = sum;                            
                    }
                    // Column 1 adds one figure per matching transaction across all projects. A
                    // unit cost gives its total divided by the number of units and is skipped when
                    // that number is 0; other costs give their total. Example: a unit cost of
                    // 10,000 over 4 units adds 2,500.
                    if (row.UserData is ReportLine)
                    {
                        if (((ReportLine)row.UserData).Account != null)
                        {
                            List<Transaction> lt = new List<Transaction>();

                            foreach (var curProject in BriveroState.Instance.MasterProject.Projects)
                            {
                                var transList = ((Project)curProject).Transactions.Cast<Transaction>().Where(c => c.Account != null && ((ReportLine)row.UserData).Account != null && c.Account.ToString() == ((ReportLine)row.UserData).Account.ToString()).ToList();
                                
                                lt.AddRange(transList);                                    
                            }

                            double i = 0;
                            foreach (var cost in lt)
                            {
                                if (cost.Cost is CostUnit)
                                {
                                    decimal unit = cost.Cost.TotalUnitNumber();
                                    if (unit != 0)
                                    {
                                        i += (double)(cost.Cost.Total()/unit);
                                    }
                                }
                                else
                                {
                                    i += (double)cost.Cost.Total();
                                }                                    
                            }
                            row[1] = i;
                           
                        }
                    }
                    // Colours and saved node settings are applied to each report item row after
                    // its values are written.
                    SetGridRowColors(row);
                    ResetNodeOnSavedSetting(row);
                }
                else
                {
                    // Rows that are not report items collect transactions project by project. A
                    // transaction row takes the matches found below. Any other row takes the
                    // transactions whose account name equals its column-0 label.
                    List<Transaction> transacList = new List<Transaction>();
                    foreach (Project curProject in BriveroState.Instance.MasterProject.projects)
                    {
                        if (row!= null && row.UserData != null && row.UserData is Transaction)
                        {
                            Transaction curTransaction = (Transaction)row.UserData;
                            // Unlike the text pass, an empty account name is not excluded here, so
                            // two transactions without an account still match when their cost
                            // centre codes and descriptions agree.
                            string tranAccount = curTransaction.account == null? "" : curTransaction.account.ToString();
                            string descrip = "";
                            string description = "";
                            if (curTransaction.Description.Contains("~"))
                            {
                                descrip = curTransaction.Description.Substring(0, curTransaction.Description.IndexOf('~'));
                                description = curTransaction.Description.Split('~')[1];
                            }                            
                            else
                            {
                                descrip = curTransaction.Description;
                                description = curTransaction.Description;
                            }
                            string desCode = "";
                            DataRow[] DataArray = BriveroState.Instance.dtCostCentre.Select("class_name='" + EscapeFilterValue(descrip) + "' AND type_name='" + EscapeFilterValue(tranAccount) + "'");
                            if (DataArray.Length != 0)
                            {
                                desCode = DataArray[0]["class_code"].ToString();
                            }
                            foreach (Transaction tr in curProject.Transactions.Cast<Transaction>())
                            {
                                string tranAccount2 = tr.account == null ? "" : tr.account.ToString();
                                string descrip2 = "";
                                string description2 = "";
                                if (tr.Description.Contains("~"))
                                {
                                    descrip2 = tr.Description.Substring(0, tr.Description.IndexOf('~'));
                                    description2 = tr.Description.Split('~')[1];
                                }
                                else
                                {
                                    descrip2 = tr.Description;
                                    description2 = tr.Description;
                                }
                                string desCode2 = "";
                                DataRow[] DataArray2 = BriveroState.Instance.dtCostCentre.Select("class_name='" + EscapeFilterValue(descrip2) + "' AND type_name='" + EscapeFilterValue(tranAccount2) + "'");
                                if (DataArray2.Length != 0)
                                {
                                    desCode2 = DataArray2[0]["class_code"].ToString();
                                }
                                // Matching here is on account, cost centre code and text, and it
                                // runs over every transaction in each project.
                                if (tranAccount == tranAccount2 && desCode == desCode2 && description == description2)
                                {
                                    transacList.Add(tr);
                                }
                            }
                        }
                        else
                        {

                            var transacListTemp = curProject.Transactions.Cast<Transaction>().Where(c => c.Account != null && c.Account.ToString() == (row[0] ?? "").ToString()).ToList();
                            transacList.AddRange(transacListTemp);
                        }
                    }

                    // Payments dated in this month from transactions with a non-zero cost are
                    // added. The cell is written only at the end, so in a freshly added column it
                    // is still empty here and each payment adds only its own amount: 200 and 300
                    // give 500.
                    decimal totalTransctionAmount = 0;
                    foreach (Transaction tran in transacList)
                    {
                        if (tran.cost.Total() != 0)
                        {
                            foreach (TransactionPeriod transcPeriod in tran.transactionPeriods)
                            {
                                if (transcPeriod.PaymentDate.Ticks > 0 && transcPeriod.PaymentDate >= tp.startPeriod && transcPeriod.PaymentDate <= tp.endPeriod)
                                {
                                    if (row[curCol.Index] != null)
                                    {
                                        totalTransctionAmount += (decimal.Parse(row[curCol.Index].ToString()) + transcPeriod.PaymentAmount);
                                    }
                                    else
                                    {
                                        totalTransctionAmount += transcPeriod.PaymentAmount;
                                    }
                                }
                            }
                        }
                    }

                    //for funding cost                             
                    if (row.UserData != null)
                    {
                        // The marker rows then add each project's funding cost for the report, or
                        // its loan repayment for the first day of this month. Projects with no
                        // timePeriod add nothing.
                        if (row.UserData.ToString() == "FundingCosts"
                            || row.UserData.ToString() == "LoadRepayment")
                        {
                            if (row.UserData.ToString() == "FundingCosts")
                            {
                                foreach (Project project in BriveroState.Instance.MasterProject.projects)
                                {
                                    if (project.timePeriod != null)
                                    {
                                        totalTransctionAmount += project.timePeriod.TotalFundingCostsForDCF(tp.startPeriod);
                                    }
                                }
                            }
                            else
                            {
                                foreach (Project project in BriveroState.Instance.MasterProject.projects)
                                {
                                    if (project.timePeriod != null)
                                    {
                                        totalTransctionAmount += project.timePeriod.TotalLoanRepayment(1, new DateTime(tp.startPeriod.Year, tp.startPeriod.Month, 1));
                                    }
                                }
                            }
                        }
                    }

                    // The two header rows are never written, and a total of 0 or less leaves the
                    // cell empty.
                    if (row.Index > 1 && totalTransctionAmount > 0)
                    {
                        row[curCol.Index] = totalTransctionAmount;
                    }
                }
            }
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted literal of a DataTable.Select filter by
        /// doubling each single quote, so Owner's Costs becomes Owner''s Costs. A null value gives
        /// an empty string, so the filter is still well formed.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        #endregion
        #endregion
    }
}
