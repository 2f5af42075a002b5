/*
 * Builds a read-only tree grid that reports, for each loan in use in the project's financier
 * syndicate, a block of fourteen rows of finance figures spread across one column per reporting
 * period. AfterProjectSet or RefreshData picks the syndicate and InitiateLayout rebuilds the three
 * fixed columns and two header rows. RefreshFinanceColumns then appends the period columns, and
 * DisplayLoanDetails adds each loan's rows before handing off to DisplayRowDetails, which labels
 * them and fills the period cells. The Every property sets how many periods one column spans: 1
 * gives a column per time period, and larger values group periods and sum the flows across each
 * group. Period columns must exist before loan rows are added, because row styling and cell
 * filling both walk Cols.
 */
using System;
using System.Drawing;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;
using Brivero.DCF;


namespace MireNix.Controls
{
    public class FinanceReport : BaseGridLayouts
    {
        /// <summary>
        /// Syndicate whose loans are listed. AfterProjectSet and RefreshData set it from the
        /// project's financier, and AfterProjectSet clears it only when the project itself is null,
        /// so a project without a financier keeps any earlier syndicate.
        /// </summary>
        internal Model.Syndicate syndicate;

        /// <summary>
        /// Number of time periods grouped into one period column. 1 means one column per period,
        /// and RefreshFinanceColumns labels groups of 3, 6 and 12 as quarters, halves and years.
        /// </summary>
        private int every;
        public int Every
        {
            get { return every; }
            // Any change rebuilds the whole grid at once, since the set of period columns depends
            // on this value.
            set { every = value; RefreshData(); }
        }

        public FinanceReport()
            : base()
        {
            // Sets the field instead of the property, so construction does not trigger
            // RefreshData, which reads project.
            every = 1;
        }

        #region Overrides

        /// <summary>
        /// This method call after the project setting for the current object.
        /// </summary>
        public override void AfterProjectSet()
        {
            base.AfterProjectSet();

            // A null project clears the syndicate; a project with no financier leaves the current
            // one untouched.
            if (project != null)
            {
                if (project.financier != null)
                {
                    syndicate = project.Financier;
                }
            }
            else
            {
                syndicate = null;
            }
          
            // The layout reads syndicate for its title, so it must run after the assignment above.
            // The period columns are appended after the layout has reset Cols.
            InitiateLayout();
            RefreshFinanceColumns();
        }

        /// <summary>
        /// Used to setup valid feasibility layout
        /// </summary>
        public override void InitiateLayout()
        {
            base.Clear();
            base.InitiateLayout();
            ScrollPosition = new Point(0, 0);

            AllowResizing = AllowResizingEnum.Columns;
            AllowEditing = false;

            //default size
            Cols.Fixed = 0;
            // Row 0 holds the merged report title and row 1 the column captions. Period columns
            // later put a year in row 0 and a month or group label in row 1.
            Rows.Fixed = 2;
            Cols.Count = 0;
            Rows.Count = 2;

            // Columns are created in order. Column 1 holds per-loan amounts (fees, interest,
            // drawdowns, repayments, IRR) and column 2 holds the facility or maximum-exposure
            // total.
            InitaliseColumnDetails("Description", "", typeof(string), FormatTypeEnum.String);
            InitaliseColumnDetails("Amount2", "", typeof(decimal), FormatTypeEnum.Dollar);
            InitaliseColumnDetails("Amount1", "", typeof(decimal), FormatTypeEnum.Dollar);
            Cols[0].Width = 250;

            //settings to display data correctly 
            Styles.Fixed.TextAlign = TextAlignEnum.CenterCenter;
            AllowMerging = AllowMergingEnum.Spill;
            // Merging is switched on for row 0 so the title set on columns 0 to 2 reads as one
            // caption.
            Rows[0].AllowMerging = true;

            CellRange cr = GetCellRange(0, 0, 0, 2);

            if (syndicate != null)
            {
                cr.Data = "Finance Report - using " + syndicate.Description.ToString();
            }
            else
            {
                cr.Data = "Finance Report - waiting for financier.";
                // With no syndicate, a hint row is added below the headers at index 2.
                Rows.Add()[0] = "Add Syndicate to financier in setting to see finance results.";
            }
            this[1, 0] = "Description";
            this[1, 1] = CommonSettings.strDOLLAR;
            this[1, 2] = "Total " + Base.CommonSettings.strDOLLAR;
            // Freezing the first three columns keeps the description and totals in view while the
            // period columns scroll.
            Cols.Frozen = 3;
            
          

            //Total or Grand total in the Grid
            Tree.Column = 0;
            // Column 0 carries the tree. DisplayLoanDetails makes each loan title row a level-0
            // node and its detail rows level-1 nodes.
            Tree.Style = TreeStyleFlags.SimpleLeaf;
        }

        /// <summary>
        /// Drops every column after the first three and appends one decimal column per reporting
        /// period. Each column's UserData holds the TimePeriod that closes its span, and the
        /// Display methods read that tag back to choose drawdowns.
        /// </summary>
        public void RefreshFinanceColumns()
        {
            try
            {
              
                if (Cols.Count > 3)
                {
                    Cols.RemoveRange(3, Cols.Count - 3);
                }

                if (every == 1)
                {
                    // Ungrouped: every project period gets its own column, headed by the year and
                    // month of its start.
                    foreach (Model.TimePeriod timePeriod in project.timePeriods)
                    {
                        Column cinflow = Cols.Add();
                        cinflow.DataType = typeof(decimal);
                        cinflow.Format = FORMAT_DOLLAR;
                        cinflow.UserData = timePeriod;
                        cinflow[0] = timePeriod.StartPeriod.Year;
                        cinflow[1] = timePeriod.StartPeriod.Month;
                    }
                }
                else
                {
                    
                    int countMonth = 0;
                    int periodsPerYear;
                    int addMonthCount;
                    Model.TimePeriod startTimePeriod = null;
                    foreach (Model.TimePeriod timePeriod in project.timePeriods)
                    {

                        // A column closes a group at each period whose number is a multiple of
                        // Every, and also at the period in the project's stop month, so a final
                        // partial group still gets a column. With Every = 3, periods 3, 6 and 9
                        // each close a column.
                        if ((timePeriod.Period % every) == 0 || (timePeriod.StartPeriod.Month == project.ProjectStops.Month && timePeriod.StartPeriod.Year == project.ProjectStops.Year))
                        {
                            Column cinflow = Cols.Add();
                            cinflow.DataType = typeof(decimal);
                            cinflow.Format = FORMAT_DOLLAR;
                            cinflow.UserData = timePeriod;
                            countMonth++;

                            if (startTimePeriod == null)
                            {
                                // If no group start has been seen yet, the first project period
                                // supplies the year for the header.
                                startTimePeriod = project.timePeriods[0];
                            }

                            // countMonth is the number of columns so far, and the label cycles
                            // from 1 to periodsPerYear. With Every = 3 (periodsPerYear 4), columns
                            // 1 to 4 give 1 to 4 and column 5 gives 5 % 4 = 1. Column 8 gives 0,
                            // which the check below turns into 4. Numbering counts from the first
                            // column, not from the calendar month.
                            periodsPerYear = 12 / every;
                            addMonthCount = periodsPerYear;
                            if (countMonth > addMonthCount)
                            {
                                addMonthCount = countMonth % addMonthCount;
                            }
                            else
                            {
                                addMonthCount = countMonth;

                            }

                            if (addMonthCount == 0)
                            {
                                addMonthCount = periodsPerYear;
                            }

                            // The year shown is that of the group's first period held in
                            // startTimePeriod, not that of the closing period stored in UserData.
                            cinflow[0] = startTimePeriod.StartPeriod.Year;
                            
                            // Only 3, 6 and 12 write header row 1; with 12 it is blank, and any
                            // other value leaves it unset.
                            if (Every == 3)
                                cinflow[1] = "Quarter " + addMonthCount.ToString();
                            else if (Every == 6)
                                cinflow[1] = addMonthCount.ToString();
                            else if (Every == 12)
                                cinflow[1] = "";
                                
                        }
                        else
                        {
                            // A period with remainder 1 opens the next group; its start supplies
                            // the year for the column that closes that group.
                            if (timePeriod.Period % every == 1)
                            {
                                startTimePeriod = timePeriod;
                            }
                        }
                    }
                    
                }           
            }
            catch (Exception exp)
            {
                // Errors are logged and shown instead of rethrown, so callers carry on with
                // whatever columns were already added.
                Logger.Error("FinanceReport", exp);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exp);
            }
        }
        public override void RefreshData()
        {
            try
            {
                // Drawing is suspended for the rebuild, and the catch block restores both flags so
                // a failure does not leave the grid frozen.
                Redraw = false;
                updating = true;
                // The layout and rows are reset whenever a syndicate is shown. Otherwise the rows
                // already shown stay.
                if (project.financier != null || syndicate != null)
                {
                    // The project's financier takes precedence over a previously held syndicate.
                    if (project.financier != null)
                        syndicate = project.financier;

                    InitiateLayout();
                    // Clears any loan rows left after the layout rebuild, keeping the two header
                    // rows.
                    if (Rows.Count > 2)
                    {
                        Rows.RemoveRange(2, Rows.Count - 2);
                    }
                }

                // Columns are rebuilt on every call, even with no syndicate, because the loan rows
                // below size their styles and fill their cells from the current Cols.
                RefreshFinanceColumns();
                if (syndicate != null)
                {

                    // Equity entries contribute their child loans that have useLoan set, and an
                    // entry that is itself a Loan with useLoan set is shown too, in syndicate
                    // order.
                    foreach (LoanBase loan in syndicate.loans)
                    {                        
                        Model.Equity equity = loan as Model.Equity;

                        if (equity != null)
                        {
                            foreach (Loan childloan in equity.loans)
                            {
                                if (childloan.useLoan)
                                {                                  
                                    DisplayLoanDetails(childloan);
                                }
                            }
                        }

                        Loan loan1 = loan as Loan;
                        if (loan1 != null && loan1.useLoan)
                        {
                            DisplayLoanDetails(loan1);
                        }
                    }
                }

                updating = false;
                Redraw = true;
                // With only the two header rows there is nothing to scroll, so the scroll bars are
                // hidden.
                if (Rows.Count == 2)
                {
                    ScrollBars = ScrollBars.None;
                }
                else
                {
                    ScrollBars = ScrollBars.Both;
                }
            }
            catch (Exception exp)
            {
                updating = false;
                Redraw = true;
                Logger.Error("FinanceReport", exp);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exp);
            }
        }

        /// <summary>
        /// Appends a block of 14 rows for one loan and sets its summary values in columns 1 and 2.
        /// Step i fills the row that DisplayRowDetails labels at offset 2 + i, so i = 3 lands on
        /// Fee and other charges and i = 13 on Equity IRR.
        /// </summary>
        private void DisplayLoanDetails(Loan loan)
        {
            try
            {
                int rowSpace = 1;
                // Fourteen rows means the title row plus the 13 labels written by
                // DisplayRowDetails. The counts must stay in step, or the labels of every later
                // loan block shift.
                for (int i = 0; i < 14; i++)
                {

                    Row rowLoan = Rows.Add();
                    // Node level 0 for the loan title row and 1 for its detail rows, so the tree
                    // groups the details under their title.
                    rowSpace = 1;

                    if (i == 0)
                    {
                        rowLoan[0] = loan.Description.ToString() + " : " + loan.ClassName();
                        // Drawn-as-required loans report their maximum debt exposure in the total
                        // column. Other loan types report the facility amount, or 0 when
                        // facilityAmount is null.
                        if (loan.loanType == LoanTypeEnum.DrawnAsRequired)
                        {
                            rowLoan[2] = loan.MaximumDebtExposure;
                        }
                        else
                        {
                            if (loan.facilityAmount != null)
                                rowLoan[2] = loan.loanFacilityAmount;
                            else
                                rowLoan[2] = 0;
                        }

                        rowSpace = 0;
                        CellRange cr = GetCellRange(rowLoan.Index, 0, rowLoan.Index, Cols.Count - 1);
                        cr.Style = Styles["Subtotal3"];
                    }
                    else if (i == 1)
                    {
                        // On the interest-rate row, the rate style covers only the period columns
                        // from index 3 onward.
                        CellRange cr1 = GetCellRange(rowLoan.Index, 3, rowLoan.Index, Cols.Count - 1);
                        cr1.Style = Styles["InterestRates"];
                    }
                    else if (i == 2 || i == 5 || i == 8 || i == 10)
                    {
                        // Steps 2, 5, 8 and 10 are Opening balance, Amount available for drawdown,
                        // Balance and Balance available, which get subtotal styling across all
                        // columns.
                        CellRange cr = GetCellRange(rowLoan.Index, 0, rowLoan.Index, Cols.Count - 1);
                        cr.Style = Styles["Subtotal4"];
                    }
                    else if (i == 3)
                    {
                        rowLoan[1] = loan.TotalFees;
                    }
                    else if (i == 4)
                    {
                        rowLoan[1] = loan.TotalInterest;
                    }
                    else if (i == 6)
                    {
                        rowLoan[1] = loan.TotalDrawDowns;
                    }
                    else if (i == 7)
                    {
                        rowLoan[1] = loan.TotalRepayments;
                    }
                    else if (i == 13)
                    {
                        // Equity IRR is filled only for equity loans; for other loans that row
                        // stays blank.
                        Model.EquityLoan childLoan = loan as Model.EquityLoan;
                        if (childLoan != null)
                        {
                            CellRange cr1 = GetCellRange(rowLoan.Index, 1, rowLoan.Index, 1);
                            cr1.Style = Styles["InterestRates"];
                            rowLoan[1] = childLoan.EquityInternalRateOfReturn();
                        }
                    }
                    else
                    {
                        rowSpace = 1;
                    }
                    rowLoan.IsNode = true;
                    rowLoan.Node.Level = rowSpace;

                }

                // Labels and period values are written after the block exists, because
                // DisplayRowDetails finds the block from the current row count.
                DisplayRowDetails(loan);
            }           
            catch (Exception exp)
            {
                Logger.Error("FinanceReport", exp);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exp);
            }
        }

        public override void RefreshText()
        {
            RefreshData();
        }
      
        private void DisplayRowDetails(Loan loan)
        {
            try
            {
                // The new block ends at the last row, so Rows.Count - 16 is its offset from the
                // first block. For the first loan, Rows.Count is 16, giving offset 0 and labels on
                // rows 3 to 15. For the second loan, Rows.Count is 30, giving offset 14 and labels
                // on rows 17 to 29. The title row sits at 2 + offset.
                int rowSpace = Rows.Count;
                Column cdesc = Cols[0];
                if (rowSpace == 16)
                {
                    rowSpace = 0;
                }
                else
                {
                    rowSpace = rowSpace - 16;
                }

                //adding rows for Finance Report.
                cdesc[3 + rowSpace] = "Interest Rate";
                cdesc[4 + rowSpace] = "Opening balance";
                cdesc[5 + rowSpace] = "Fee and other charges";
                cdesc[6 + rowSpace] = "Interest charges";
                cdesc[7 + rowSpace] = "Amount available for drawdown";
                cdesc[8 + rowSpace] = "Financed amount (expenses)";
                cdesc[9 + rowSpace] = "Repayment amount";
                cdesc[10 + rowSpace] = "Balance";
                cdesc[11 + rowSpace] = "Cummulative balance";
                cdesc[12 + rowSpace] = "Balance available";
                cdesc[13 + rowSpace] = "Transfer payments";
                cdesc[14 + rowSpace] = "Other transfer payments";
                cdesc[15 + rowSpace] = "Equity IRR";

                // Ungrouped columns copy each period's drawdown figures directly, while grouped
                // columns aggregate them over the column's span.
                if (every == 1)
                {
                    DisplayLoanPeriodDetails(loan, rowSpace);
                }
                else
                {
                    DisplayLoanPeriodDetailsAcum(loan, rowSpace);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// For each grouped column, gathers the loan's drawdowns inside the column's span and
        /// writes 12 figures. Flows (fees, interest, financed amount, repayments, transfers) are
        /// summed. The rate and the balances take the value of the last matching drawdown in
        /// loan.drawdowns order. A span with no match writes zeros.
        /// </summary>
        private void DisplayLoanPeriodDetailsAcum(Loan loan, int rowSpace)
        {
            try
            {
                decimal otherTransfercost;
                double interestAmount = 0;
                decimal openingBalance;
                decimal feeOtherAmount;
                decimal interestCharges;
                decimal availableFinance;
                decimal financeAmount;
                decimal positiveValue;
                decimal repayment;
                decimal balanceAfter;
                decimal cumAfter;
                decimal balanceavailability;
                decimal transPayments;
                decimal otherTransPayments;
                otherTransfercost = 0;
                interestAmount = 0;
                openingBalance = 0;
                feeOtherAmount = 0;
                interestCharges = 0;
                availableFinance = 0;
                financeAmount = 0;
                positiveValue = 0;
                repayment = 0;
                balanceAfter = 0;
                cumAfter = 0;
                balanceavailability = 0;
                transPayments = 0;
                otherTransPayments = 0;
                Model.TimePeriod startTimePeriod = null;
                // startTimePeriod carries the previous column's period between iterations, which
                // decides where the next span begins.
                Model.TimePeriod endtimePeriod = null;
                foreach (Column cinflow in Cols)
                {
                    if (cinflow.Index > 2)
                    {
                        interestAmount = 0;
                        openingBalance = 0;
                        feeOtherAmount = 0;
                        interestCharges = 0;
                        availableFinance = 0;
                        financeAmount = 0;
                        positiveValue = 0;
                        repayment = 0;
                        balanceAfter = 0;
                        cumAfter = 0;
                        balanceavailability = 0;
                        transPayments = 0;
                        otherTransPayments = 0;
                        Model.TimePeriod timePeriod = (Model.TimePeriod)cinflow.UserData;
                        endtimePeriod = timePeriod;
                        if(startTimePeriod == null)
                        {
                            startTimePeriod = project.timePeriods[0];                          
                        }

                        foreach (LoanPeriod loanPeriod in loan.drawdowns)
                        {
                            
                            // The first column's span starts at the first project period's start.
                            // Later spans start one month after the start of the previous column's
                            // period. If the previous column is tagged with a period starting 1
                            // March, the next span takes drawdowns starting on or after 1 April
                            // and stopping by the end of this column's period.
                            if (((object)startTimePeriod == (object)project.timePeriods[0]) ? (loanPeriod.start >= startTimePeriod.startPeriod && loanPeriod.stop <= endtimePeriod.endPeriod) : (loanPeriod.start >= startTimePeriod.startPeriod.AddMonths(1) && loanPeriod.stop <= endtimePeriod.endPeriod))
                            {
                                // The rate comes only from drawdowns with a non-negative interest
                                // amount; otherwise the rate of an earlier match stays.
                                if(loanPeriod.interestAmount >= 0)
                                {
                                    interestAmount = loanPeriod.interestRate;
                                }
                                
                                openingBalance = loanPeriod.OpeningBalance();
                                feeOtherAmount = feeOtherAmount + loanPeriod.feesOtherAmount;
                                interestCharges = interestCharges + loanPeriod.interestAmount; 
                                availableFinance = loanPeriod.FinanceAvailable();
                                cinflow[8 + rowSpace] = loanPeriod.financedAmount;
                                financeAmount = financeAmount + loanPeriod.financedAmount;
                                positiveValue = positiveValue + loanPeriod.repaymentAmount;
                                balanceAfter = loanPeriod.Balance();
                                cumAfter = loanPeriod.CummulativeBalance();
                                balanceavailability = loanPeriod.BalanceAvailable();
                                if (loanPeriod.transferedCost != null)
                                {
                                    transPayments = transPayments + loanPeriod.transferedCost.amount;
                                }
                                // Reset per drawdown, so each drawdown's other transfers are added
                                // exactly once to the column total.
                                otherTransfercost = 0;
                                if (loanPeriod.transferedOthers.Count > 0)
                                {
                                    foreach (FinanceItem loanOther in loanPeriod.transferedOthers)
                                    {
                                        otherTransfercost += loanOther.amount;
                                    }
                                }
                                otherTransPayments = otherTransPayments + otherTransfercost;
                            }
                        }

                        cinflow[3 + rowSpace] = interestAmount;
                        cinflow[4 + rowSpace] = openingBalance;
                        cinflow[5 + rowSpace] = feeOtherAmount;
                        cinflow[6 + rowSpace] = interestCharges;
                        cinflow[7 + rowSpace] = availableFinance;
                        cinflow[8 + rowSpace] = financeAmount;
                        cinflow[9 + rowSpace] = positiveValue;
                        cinflow[10 + rowSpace] = balanceAfter;
                        cinflow[11 + rowSpace] = cumAfter;
                        cinflow[12 + rowSpace] = balanceavailability;
                        cinflow[13 + rowSpace] = transPayments;
                        cinflow[14 + rowSpace] = otherTransPayments;
                        // This column's period sets the lower bound of the next column's span.
                        startTimePeriod = timePeriod;
                    }
                }
            }
            catch (Exception exp)
            {
                Logger.Error("FinanceReport", exp);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exp);
            }
        }

        /// <summary>
        /// Ungrouped version: for each period column, copies figures from drawdowns lying wholly
        /// within that period. With several matches, the last in loan.drawdowns order wins; with
        /// none, the cells stay empty.
        /// </summary>
        private void DisplayLoanPeriodDetails(Loan loan, int rowSpace)
        {
            try
            {

                decimal total;
                total = 0;

                foreach (Column cinflow in Cols)
                {
                    if (cinflow.Index > 2)
                    {
                        Model.TimePeriod timePeriod = (Model.TimePeriod)cinflow.UserData;
                        foreach (LoanPeriod period in loan.drawdowns)
                        {
                            if (period.start >= timePeriod.startPeriod && period.stop <= timePeriod.endPeriod)
                            {
                                // The rate and the transferred cost are written only when their
                                // condition holds; otherwise the cell keeps its earlier content.
                                if (period.interestAmount >= 0)
                                {
                                    cinflow[3 + rowSpace] = period.interestRate;
                                }
                                cinflow[4 + rowSpace] = period.OpeningBalance();
                                cinflow[5 + rowSpace] = period.feesOtherAmount;
                                cinflow[6 + rowSpace] = period.interestAmount;
                                cinflow[7 + rowSpace] = period.FinanceAvailable();
                                cinflow[8 + rowSpace] = period.financedAmount;
                                cinflow[9 + rowSpace] = period.repaymentAmount;
                                cinflow[10 + rowSpace] = period.Balance();
                                cinflow[11 + rowSpace] = period.CummulativeBalance();
                                cinflow[12 + rowSpace] = period.BalanceAvailable();
                                if (period.transferedCost != null)
                                {
                                    cinflow[13 + rowSpace] = period.transferedCost.amount;
                                }
                                // Reset per drawdown, so the cell holds only the matching
                                // drawdown's other transfers.
                                total = 0;
                                if (period.transferedOthers.Count > 0)
                                {
                                    foreach (FinanceItem loanother in period.transferedOthers)
                                    {
                                        total += loanother.amount;
                                    }
                                }
                                cinflow[14 + rowSpace] = total;

                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Logger.Error("FinanceReport", exp);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exp);
            }
        }



        #endregion
    }
}
