/*
 * Shows projects side by side in a grid, one column of financial totals and key ratios per
 * project, followed by a consolidated column built from the master project's projects whose graph
 * flag is set. InitiateLayout fixes the metric rows. AddRow and RemoveRow manage project columns,
 * and DisplayProjectData fills one column at a time, colouring ratio cells against the project's
 * benchmark. Ticking a Graph box adds or removes a cumulative after-finance cash flow series on a
 * shared chart, which must be assigned through ChartDisplay first. Graph changes from the user,
 * AddRow and RemoveRow all pass through WorkSheetEntry_AfterEdit, which ends by redisplaying every
 * column; that handler and DisplayProjectData rely on the consolidated column being last and on
 * row numbers following InitiateLayout's order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using Brivero.DCF;
using MireNix.Helper;
using MireNix.Base;
using MireNix.Model;
using Brivero;


namespace MireNix.Controls
{
	/// <summary>
	/// Grid whose columns are projects and whose rows are metrics. Column 0 holds the captions,
	/// each project column keeps its Project in UserData, and the last column keeps the master
	/// project for the consolidated figures.
	/// </summary>
	public class ComparisionColumn : BaseGridLayouts
	{
		#region Private Members

		#endregion

        /// <summary>
        /// Chart that receives the cumulative cash flow series, also reachable through
        /// ChartDisplay. The edit handler uses it directly, so it has to be set before any Graph
        /// box is ticked; otherwise the handler's catch logs and reports the failure.
        /// </summary>
        public Dundas.Charting.WinControl.Chart chart;
		#region Constructors
		/// <summary>
		/// The edit handlers are hooked before the layout is built, so edits are screened from the
		/// start. InitiateLayout then supplies the header row and the fixed metric rows.
		/// </summary>
		public ComparisionColumn()
		{

            this.Name = "gridComparisionColumn";
            

            this.BorderStyle = BorderStyleEnum.Light3D;
            // Cancels edits on every row but the Graph row.
            this.BeforeEdit += new RowColEventHandler(WorkSheetEntry_BeforeEdit);
            // Applies a Graph tick to the chart and refreshes the grid.
            this.AfterEdit += new RowColEventHandler(WorkSheetEntry_AfterEdit);

			this.InitiateLayout();
		}
		#endregion

		#region Public Methods


		/// <summary>
		/// Rebuilds the grid from nothing. After Clear and the counts below, only the corner cell
		/// exists, and the metric rows are then set up beneath it in a fixed order.
		/// </summary>
		public override void InitiateLayout()
		{
			base.InitiateLayout();

			// Painting is held off until the end of the method, so the many changes below draw
			// once when Redraw goes back to true.
			this.Redraw = false;
			this.Clear();

			// there is always a fixed row at the top and left
			this.Cols.Fixed = 1;
			this.Rows.Fixed = 1;

			// one col and one row, both being the headers
			this.Cols.Count = 1;
			this.Rows.Count = 1;

			// Put the Tree on Column 0 (set to zero by default)
			this.Tree.Column = 0;
			this.Tree.Style = TreeStyleFlags.SimpleLeaf;

			this.ScrollBars = ScrollBars.Both;

			// Corner caption. Each project column receives its description in row 0 from
			// DisplayProjectData, so this cell heads the caption column.
			this[0, 0] = "Projects";

            // Row numbers count from the header at 0 in the order set up here: Graph is 1, Life 2,
            // Profit 3 through Maximum Debt Exposure 11, Key Indicators 12, and Benefit Cost Ratio
            // 13 through Return on sales 27. DisplayProjectData, BeforeEdit and AfterEdit address
            // rows by these numbers, so adding or moving a row here means renumbering there. Graph
            // is the only Boolean row, which is how AfterEdit recognises it.
            this.InialiseRowDetails(0, "Graph", typeof(bool), FormatTypeEnum.None);
            this.InialiseRowDetails(0, "Life (Months)", typeof(Double), FormatTypeEnum.Decimal);
            this.InialiseRowDetails(0, "Profit", 0, typeof(Decimal), FormatTypeEnum.Dollar);
			this.InialiseRowDetails(0, "Total Income", 1, typeof(Decimal), FormatTypeEnum.Dollar);
            this.InialiseRowDetails(0, "Total Sales", 2, typeof(Decimal), FormatTypeEnum.Dollar);
            this.InialiseRowDetails(0, "Total Lease", 2, typeof(Decimal), FormatTypeEnum.Dollar);
			this.InialiseRowDetails(0, "Total Expense", 1, typeof(Decimal), FormatTypeEnum.Dollar);
            // Finance results here and Key Indicators below serve as group captions.
            // DisplayProjectData writes nothing into rows 8 and 12.
            this.InialiseRowDetails(0, "Finance results", 0, typeof(Decimal), FormatTypeEnum.Dollar);
            this.InialiseRowDetails(0, "Total Finance costs", 1, typeof(Decimal), FormatTypeEnum.Dollar);
            this.InialiseRowDetails(0, "Total Equity", 1, typeof(Decimal), FormatTypeEnum.Dollar);
            this.InialiseRowDetails(0, "Maximum Debt Exposure", 1, typeof(Decimal), FormatTypeEnum.Dollar);

            this.InialiseRowDetails(0, "Key Indicators", 0, typeof(string), FormatTypeEnum.String);

            this.InialiseRowDetails(0, "Benefit Cost Ratio", 1, typeof(Double), FormatTypeEnum.Decimal);
            this.InialiseRowDetails(0, "Income (PV)", 2, typeof(Decimal), FormatTypeEnum.Dollar);
            this.InialiseRowDetails(0, "Expense (PV)", 2, typeof(Decimal), FormatTypeEnum.Dollar);

            this.InialiseRowDetails(0, "Break-even cash throw off", 1, typeof(Double), FormatTypeEnum.Decimal);
            this.InialiseRowDetails(0, "Debt to value ratio", 1, typeof(Double), FormatTypeEnum.Decimal);
            this.InialiseRowDetails(0, "Income return on costs", 1, typeof(Double), FormatTypeEnum.Percentage);
            this.InialiseRowDetails(0, "Internal Rate of Return", 1, typeof(Double), FormatTypeEnum.Percentage);
            this.InialiseRowDetails(0, "Net Present Value", 1, typeof(Decimal), FormatTypeEnum.Dollar);
			this.InialiseRowDetails(0, "Operating Ratio", 1, typeof(Double), FormatTypeEnum.Decimal);
            this.InialiseRowDetails(0, "Payback-period Ratio", 1, typeof(Double), FormatTypeEnum.Decimal);
            this.InialiseRowDetails(0, "Present Value", 1, typeof(Decimal), FormatTypeEnum.Dollar);
            this.InialiseRowDetails(0, "Profit to Equity Ratio", 1, typeof(Double), FormatTypeEnum.Percentage);
            this.InialiseRowDetails(0, "Return on costs", 1, typeof(Double), FormatTypeEnum.Percentage);
            this.InialiseRowDetails(0, "Return on investment", 1, typeof(Double), FormatTypeEnum.Percentage);
            this.InialiseRowDetails(0, "Return on sales", 1, typeof(Double), FormatTypeEnum.Percentage);

			this.Cols[0].Width = 220;

			// Users can widen columns but cannot resize rows.
			this.AllowResizing = AllowResizingEnum.Columns;

			this.HighLight = HighLightEnum.WithFocus;

            // Whole rows highlight, so a selected metric reads across every project.
            this.SelectionMode = SelectionModeEnum.Row;

			this.Redraw = true;
		}

        /// <summary>
        /// Adds prj as a new column and fills it. If its graph flag is already set, puts its series
        /// on the chart. Finally rebuilds the consolidated column, so that column is last again.
        /// </summary>
        public void AddRow(Project prj)
        {
            this.Redraw = false;
            Column newcol = this.Cols.Add();
            // UserData is how RemoveRow, CreateConsolidation, DisplayProjectData and the edit
            // handler identify this column's project.
            newcol.UserData = prj;
            this.DisplayProjectData(newcol);
            if (prj.GraphInComparison)
            {
                // DisplayProjectData has already put the flag's true value into row 1, so the
                // handler reads Show as true and adds the series. The new column is last at this
                // point, so the handler's consolidated re-chart check sees this project's
                // description, not "Consolidated", and is skipped.
                WorkSheetEntry_AfterEdit(this, new RowColEventArgs(1, newcol.Index));
            }
            // Moves the master column back to the end, behind the column just added, and refills
            // it.
            this.CreateConsolidation();
           
            this.Redraw = true;
        }

        public void RemoveRow(Project prj)
        {
            this.Redraw = false;
            foreach (Column col in this.Cols)
            {
                // UserData is typed object, so this compares references. Only the column holding
                // this very Project instance matches.
                if (col.UserData != null && col.UserData == prj)
                {
                    // A ticked project is unticked first, as if by the user, so its series leaves
                    // the chart and the consolidation is worked out again without it.
                    if (prj.GraphInComparison)
                    {
                        this[1, col.Index] = false;
                        WorkSheetEntry_AfterEdit(this, new RowColEventArgs(1, col.Index));
                    }
                    // The break straight after removal ends the enumeration before it can step
                    // over the changed collection.
                    this.Cols.Remove(col);
                    // Leaves the flag false whatever the handler did, so the consolidated sums,
                    // which count only flagged projects, drop this project.
                    prj.GraphInComparison = false;
                    break;
                }
            }
            this.Redraw = true;
        }

        /// <summary>
        /// Refills every column from its stored object. DisplayProjectData's null check passes over
        /// column 0 and any other column without UserData.
        /// </summary>
        public override void RefreshData()
        {
            this.Redraw = false;
            foreach (Column col in this.Cols)
            {
                this.DisplayProjectData(col);
            }
            this.Redraw = true;
        }

        /// <summary>
        /// Replaces the master project's column with a fresh one at the end. Removing first keeps a
        /// single such column, found by reference to BriveroState.Instance.MasterProject. The loop
        /// breaks after the removal for the same enumeration reason as in RemoveRow.
        /// </summary>
        public void CreateConsolidation()
        {
            foreach (Column col in this.Cols)
            {
                if (col.UserData != null && col.UserData == BriveroState.Instance.MasterProject)
                {
                    this.Cols.Remove(col);
                    break;
                }
            }
            // The fresh column's Graph and Life cells start empty, because DisplayProjectData
            // writes neither for the master project.
            Column newcol = this.Cols.Add();
            newcol.UserData = BriveroState.Instance.MasterProject;
            // Lets the Graph box in this column be ticked. BeforeEdit still rejects every other
            // row.
            newcol.AllowEditing = true;
            this.DisplayProjectData(newcol);
        }

        /// <summary>
        /// Fills one column from its UserData. A Project gets its own figures, a MasterProject gets
        /// totals and averages over its flagged projects, and any other object leaves the column
        /// untouched. Any exception is logged and shown, leaving the rows after the failing step as
        /// they were.
        /// </summary>
        private void DisplayProjectData(Column col)
        {
            try
            {
                if (col.UserData == null)
                {
                    return;
                }
                // Named styles used to colour ratio cells against the benchmark.
                CellStyle ree = this.Styles.Add("Red");
                CellStyle gree = this.Styles.Add("Green");
                ree.ForeColor = Color.Red;
                gree.ForeColor = Color.Green;

                Project prj = (col.UserData as Project);
                if (prj != null)
                {
                    // The income and expense present values feed both the Benefit Cost Ratio and
                    // rows 14 and 15.
                    Decimal pv = prj.timePeriods.IncomePresentValue();
                    Decimal ev = prj.timePeriods.ExpensePresentValue();
                    // Row 0 is the column header, so the description becomes the column's title.
                    col[0] = prj.Description;
                    col[1] = prj.GraphInComparison;
                    col[2] = prj.ProjectMonths;
                    col[3] = prj.timePeriod.NetProfitAfterFinance();
                    col[4] = prj.timePeriod.TotalIncome();
                    col[5] = prj.timePeriod.TotalSales();
                    col[6] = prj.timePeriod.TotalLeasing();
                    col[7] = prj.timePeriod.TotalExpenses();
                    // Row 8 is skipped because it is the Finance results caption.
                    col[9] = prj.timePeriod.TotalFinanceCosts();
                    col[10] = prj.timePeriod.TotalEquity();
                    // Without a syndicate, row 11 keeps whatever it held before.
                    if (prj.timePeriod.syndicate!=null)
                    {
                        col[11] = prj.timePeriod.syndicate.FindMaximumDebtExposure();
                    }

                    // Benefit Cost Ratio: income PV over expense PV, rounded on the decimal to two
                    // places, away from zero. For example, 150000 over 120000 gives 1.25, 100 over
                    // 30 gives 3.3333… and shows 3.33, and 1.125 becomes 1.13. An expense PV of
                    // zero shows 0 instead of dividing.
                    double bcr = (Double)Decimal.Round(ev == Decimal.Zero?0:pv / ev, 2, MidpointRounding.AwayFromZero);
                    col[13] = bcr;
                    // Every benchmarked ratio below is coloured the same way. When a rise is bad,
                    // a value above the benchmark is red and anything else green. Otherwise a
                    // value at or above the benchmark is green and one below is red, so ties are
                    // green both ways. For example, a benchmark of 1.2 against 1.25 is red under
                    // IncreaseBad and green otherwise. Without a benchmark no style is set.
                    if (prj.BenchMark != null)
                    {
                        double bcrBMark = prj.BenchMark.KeyRatios.BenefitCostRatio.Ratio;

                        if (prj.BenchMark.KeyRatios.BenefitCostRatio.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                        {
                            if (bcrBMark < bcr)
                            {
                                this.SetCellStyle(13, col.Index, ree); //red
                            }
                            else
                            {
                                this.SetCellStyle(13, col.Index, gree); //green
                            }
                        }
                        else
                        {
                            if (bcrBMark <= bcr)
                            {
                                this.SetCellStyle(13, col.Index, gree); //green
                            }
                            else
                            {
                                this.SetCellStyle(13, col.Index, ree); //red
                            }

                        }
                    }



                    // Rows 14 and 15 show the present values unrounded.
                    col[14] = pv;
                    col[15] = ev;
                    // Each ratio from here on is rounded to two places through decimal, away from
                    // zero, then stored as double. A NaN or infinite double makes the decimal cast
                    // throw OverflowException, which jumps to the catch and leaves the later rows
                    // unfilled.
                    double bcto = (Double)Decimal.Round((Decimal)prj.timePeriod.BreakEvenCashThrowOff(), 2, MidpointRounding.AwayFromZero);
                    col[16] = bcto;
                    if (prj.BenchMark != null)
                    {
                        // Break-even and the other KeyRatios entries compare against Ratio. The
                        // KeyIndicators entries further down use PercentageAmount, or Amount for
                        // the money values.
                        double bctoBMark = prj.BenchMark.KeyRatios.BreakEvenCashThrowOff.Ratio;

                        if (prj.BenchMark.KeyRatios.BreakEvenCashThrowOff.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                        {
                            if (bctoBMark < bcto)
                            {
                                this.SetCellStyle(16, col.Index, ree);
                            }
                            else
                            {
                                this.SetCellStyle(16, col.Index, gree);
                            }
                        }
                        else
                        {
                            if (bctoBMark <= bcto)
                            {
                                this.SetCellStyle(16, col.Index, gree);
                            }
                            else
                            {
                                this.SetCellStyle(16, col.Index, ree);
                            }

                        }
                    }
                    // Debt to value ratio goes to row 17 and is coloured against its KeyRatios
                    // benchmark.
                    double dtvr = (Double)Decimal.Round((Decimal)prj.timePeriod.DebtToValueRatio(), 2, MidpointRounding.AwayFromZero);
                    col[17] = dtvr;
                        if (prj.BenchMark != null)
                        {
                            double dtvrBMark = prj.BenchMark.KeyRatios.DebtToValueRatio.Ratio;

                            if (prj.BenchMark.KeyRatios.DebtToValueRatio.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (dtvrBMark < dtvr)
                                {
                                    this.SetCellStyle(17,col.Index, ree);
                                }
                                else
                                {
                                    this.SetCellStyle(17, col.Index, gree);
                                }
                            }
                            else
                            {
                                if (dtvrBMark <= dtvr)
                                {
                                    this.SetCellStyle(17, col.Index, gree);
                                }
                                else
                                {
                                    this.SetCellStyle(17, col.Index, ree);
                                }

                            }
                        }

                    // Income return on costs goes to row 18. Its benchmark is a KeyIndicators
                    // percentage.
                    double iroc = (Double)Decimal.Round((Decimal)prj.timePeriod.IncomeReturnOnCosts(), 2, MidpointRounding.AwayFromZero);
                    col[18] = iroc;
                        if (prj.BenchMark != null)
                        {
                            double irocBMark = prj.BenchMark.KeyIndicators.IncomeReturnOnCost.PercentageAmount;

                            if (prj.BenchMark.KeyIndicators.IncomeReturnOnCost.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (irocBMark < iroc)
                                {
                                    this.SetCellStyle(18, col.Index, ree);
                                }
                                else
                                {
                                    this.SetCellStyle(18, col.Index, gree);
                                }
                            }
                            else
                            {
                                if (irocBMark <= iroc)
                                {
                                    this.SetCellStyle(18, col.Index, gree);
                                }
                                else
                                {
                                    this.SetCellStyle(18, col.Index, ree);
                                }

                            }
                        }

                    // IRR comes from the timePeriods collection after finance, as do NPV and
                    // present value below, while most other ratios come from timePeriod.
                    double irr = (Double)Decimal.Round((Decimal)prj.timePeriods.InternalRateOfReturn(ReportingCalculationEnum.AfterFinance), 2, MidpointRounding.AwayFromZero);
                    col[19] = irr;
                        if (prj.BenchMark != null)
                        {
                            double irrBMark = prj.BenchMark.KeyIndicators.InternalRateOfReturn.PercentageAmount;

                            if (prj.BenchMark.KeyIndicators.InternalRateOfReturn.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (irrBMark < irr)
                                {
                                    this.SetCellStyle(19, col.Index, ree);
                                }
                                else
                                {
                                    this.SetCellStyle(19, col.Index, gree);
                                }
                            }
                            else
                            {
                                if (irrBMark <= irr)
                                {
                                    this.SetCellStyle(19, col.Index, gree);
                                }
                                else
                                {
                                    this.SetCellStyle(19, col.Index, ree);
                                }

                            }
                        }

                    // NetPresentValue is already decimal, so it is rounded without a cast. Its
                    // benchmark Amount is cast to double for the comparison.
                    double npv = (Double)Decimal.Round(prj.timePeriods.NetPresentValue(ReportingCalculationEnum.AfterFinance), 2, MidpointRounding.AwayFromZero);
                    col[20] = npv;
                    if (prj.BenchMark != null)
                    {
                        double npvBMark = (Double)prj.BenchMark.KeyIndicators.NetPresentValue.Amount;

                        if (prj.BenchMark.KeyIndicators.NetPresentValue.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                        {
                            if (npvBMark < npv)
                            {
                                this.SetCellStyle(20, col.Index, ree);
                            }
                            else
                            {
                                this.SetCellStyle(20, col.Index, gree);
                            }
                        }
                        else
                        {
                            if (npvBMark <= npv)
                            {
                                this.SetCellStyle(20, col.Index, gree);
                            }
                            else
                            {
                                this.SetCellStyle(20, col.Index, ree);
                            }

                        }
                    }

                    // Operating ratio goes to row 21, benchmarked through KeyRatios.
                    double or = (Double)Decimal.Round((Decimal)prj.timePeriod.OperatingRatio(), 2, MidpointRounding.AwayFromZero);
                    col[21] = or;
                        if (prj.BenchMark != null)
                        {
                            double orBMark = prj.BenchMark.KeyRatios.OperatingRatio.Ratio;

                            if (prj.BenchMark.KeyRatios.OperatingRatio.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (orBMark < or)
                                {
                                    this.SetCellStyle(21, col.Index, ree);
                                }
                                else
                                {
                                    this.SetCellStyle(21, col.Index, gree);
                                }
                            }
                            else
                            {
                                if (orBMark <= or)
                                {
                                    this.SetCellStyle(21, col.Index, gree);
                                }
                                else
                                {
                                    this.SetCellStyle(21, col.Index, ree);
                                }

                            }
                        }

                    // Payback-period ratio goes to row 22, benchmarked through KeyRatios.
                    double ppr = (Double)Decimal.Round((Decimal)prj.timePeriod.PaybackPeriodRatio(), 2, MidpointRounding.AwayFromZero);
                    col[22] = ppr;
                        if (prj.BenchMark != null)
                        {
                            double pprBMark = prj.BenchMark.KeyRatios.PaybackPeriodRatio.Ratio;

                            if (prj.BenchMark.KeyRatios.PaybackPeriodRatio.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (pprBMark < ppr)
                                {
                                    this.SetCellStyle(22, col.Index, ree);
                                }
                                else
                                {
                                    this.SetCellStyle(22, col.Index, gree);
                                }
                            }
                            else
                            {
                                if (pprBMark <= ppr)
                                {
                                    this.SetCellStyle(22, col.Index, gree);
                                }
                                else
                                {
                                    this.SetCellStyle(22, col.Index, ree);
                                }

                            }
                        }

                    // Present value after finance goes to row 23. Like NPV, it is compared against
                    // a KeyIndicators Amount.
                    double pvp = (Double)Decimal.Round(prj.timePeriods.PresentValue(ReportingCalculationEnum.AfterFinance), 2, MidpointRounding.AwayFromZero);
                    col[23] = pvp;
                        if (prj.BenchMark != null)
                        {
                            double pvpBMark = (Double)prj.BenchMark.KeyIndicators.PresentValue.Amount;

                            if (prj.BenchMark.KeyIndicators.PresentValue.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (pvpBMark < pvp)
                                {
                                    this.SetCellStyle(23, col.Index, ree);
                                }
                                else
                                {
                                    this.SetCellStyle(23, col.Index, gree);
                                }
                            }
                            else
                            {
                                if (pvpBMark <= pvp)
                                {
                                    this.SetCellStyle(23, col.Index, gree);
                                }
                                else
                                {
                                    this.SetCellStyle(23, col.Index, ree);
                                }

                            }
                        }

                    // Profit to Equity Ratio is stored as returned, without rounding or benchmark
                    // colouring.
                    col[24] = prj.timePeriod.ProfitToEquityRatio();

                    // Return on costs goes to row 25, benchmarked by percentage.
                    double roc = (Double)Decimal.Round((Decimal)prj.timePeriod.ReturnOnCosts(), 2, MidpointRounding.AwayFromZero);
                    col[25] = roc;
                        if (prj.BenchMark != null)
                        {
                            double rocBMark = prj.BenchMark.KeyIndicators.ReturnOnCosts.PercentageAmount;

                            if (prj.BenchMark.KeyIndicators.ReturnOnCosts.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (rocBMark < roc)
                                {
                                    this.SetCellStyle(25, col.Index, ree);
                                }
                                else
                                {
                                    this.SetCellStyle(25, col.Index, gree);
                                }
                            }
                            else
                            {
                                if (rocBMark <= roc)
                                {
                                    this.SetCellStyle(25, col.Index, gree);
                                }
                                else
                                {
                                    this.SetCellStyle(25, col.Index, ree);
                                }

                            }
                        }

                    // Return on investment goes to row 26, benchmarked by percentage.
                    double roi = (Double)Decimal.Round((Decimal)prj.timePeriod.ReturnOnInvestment(), 2, MidpointRounding.AwayFromZero);
                    col[26] = roi;
                        if (prj.BenchMark != null)
                        {
                            double roiBMark = prj.BenchMark.KeyIndicators.ReturnOnInvestment.PercentageAmount;

                            if (prj.BenchMark.KeyIndicators.ReturnOnInvestment.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (roiBMark < roi)
                                {
                                    this.SetCellStyle(26, col.Index, ree);
                                }
                                else
                                {
                                    this.SetCellStyle(26, col.Index, gree);
                                }
                            }
                            else
                            {
                                if (roiBMark <= roi)
                                {
                                    this.SetCellStyle(26, col.Index, gree);
                                }
                                else
                                {
                                    this.SetCellStyle(26, col.Index, ree);
                                }

                            }
                        }

                    // Return on sales goes to row 27, benchmarked by percentage.
                    double ros = (Double)Decimal.Round((Decimal)prj.timePeriod.ReturnOnSales(), 2, MidpointRounding.AwayFromZero);
                    col[27] = ros;
                        if (prj.BenchMark != null)
                        {
                            double rosBMark = prj.BenchMark.KeyIndicators.ReturnOnSales.PercentageAmount;

                            if (prj.BenchMark.KeyIndicators.ReturnOnSales.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (rosBMark < ros)
                                {
                                    this.SetCellStyle(27, col.Index, ree);
                                }
                                else
                                {
                                    this.SetCellStyle(27, col.Index, gree);
                                }
                            }
                            else
                            {
                                if (rosBMark <= ros)
                                {
                                    this.SetCellStyle(27, col.Index, gree);
                                }
                                else
                                {
                                    this.SetCellStyle(27, col.Index, ree);
                                }

                            }
                        }
                }
                else
                {
                    // The master column totals or averages over the master project's projects that
                    // have a timePeriod and their graph flag set. Unticking a project therefore
                    // drops it from these figures on the next refresh.
                    MasterProject mprj = (col.UserData as MasterProject);
                    if (mprj != null)
                    {
                        col[0] = "Consolidated";
                        // Money totals are summed as decimal. Ratios are summed as double and
                        // divided by the count afterwards.
                        Decimal profit = 0, income = 0, sales = 0, lease = 0, expense = 0, finRes = 0, equity = 0, maxde = 0,
                            ipv = 0, epv = 0, mNpv = 0, mPvp = 0;
                        Double mBreakEven = 0, mDtvr = 0, mIroc = 0, mIrr = 0, mOr = 0, mPpr = 0, mPte = 0, mRoc = 0, mRoi = 0, mRos = 0, value = 0;
                        // value and vincount rise together, once per included project. value is
                        // the divisor for the averages.
                        int vincount = 0;

                        foreach (Project consolidated in mprj.projects)
                        {
                            // prj is reused to hold the current member of the master project.
                            prj = consolidated;
                            if (prj.timePeriod != null && prj.GraphInComparison)
                            {
                                value++;
                                profit += prj.timePeriod.NetProfitAfterFinance();
                                income += prj.timePeriod.TotalIncome();
                                sales += prj.timePeriod.TotalSales();
                                lease += prj.timePeriod.TotalLeasing();
                                expense += prj.timePeriod.TotalExpenses();
                                finRes += prj.timePeriod.TotalFinanceCosts();
                                equity += prj.timePeriod.TotalEquity();
                                // Maximum Debt Exposure takes the largest single project's figure,
                                // not a sum. It stays 0 when no figure exceeds 0 or no project has
                                // a syndicate.
                                if (prj.timePeriod.syndicate != null && prj.timePeriod.syndicate.FindMaximumDebtExposure() > maxde)
                                {
                                    maxde = prj.timePeriod.syndicate.FindMaximumDebtExposure();
                                }
                                ipv += prj.timePeriods.IncomePresentValue();
                                epv += prj.timePeriods.ExpensePresentValue();
                                mBreakEven += prj.timePeriod.BreakEvenCashThrowOff();
                                mDtvr += prj.timePeriod.DebtToValueRatio();
                                mIroc += prj.timePeriod.IncomeReturnOnCosts();
                                mIrr += prj.timePeriods.InternalRateOfReturn(ReportingCalculationEnum.AfterFinance);
                                mNpv += prj.timePeriods.NetPresentValue(ReportingCalculationEnum.AfterFinance);
                                mOr += prj.timePeriod.OperatingRatio();
                                mPpr += prj.timePeriod.PaybackPeriodRatio();
                                mPvp += prj.timePeriods.PresentValue(ReportingCalculationEnum.AfterFinance);
                                mPte += prj.timePeriod.ProfitToEquityRatio();
                                mRoc += prj.timePeriod.ReturnOnCosts();
                                mRoi += prj.timePeriod.ReturnOnInvestment();
                                mRos += prj.timePeriod.ReturnOnSales();

                                
                                vincount++;
                            }

                        }


                        // Rows 3 to 11 are written even when no project counted, in which case
                        // they hold zeros. Row 8 is skipped as the caption row.
                        col[3] = profit;
                        col[4] = income;
                        col[5] = sales;
                        col[6] = lease;
                        col[7] = expense;
                        col[9] = finRes;
                        col[10] = equity;
                        col[11] = maxde;
                        // Ratios are averaged only when at least one project counted: IRRs of 0.12
                        // and 0.08 show 0.10. Income PV, expense PV, NPV and present value are
                        // summed rather than averaged, and none of these consolidated figures is
                        // rounded.
                        if (value != 0)
                        {
                            // The ratio of the summed present values is already the whole's ratio.
                            col[13] = epv == Decimal.Zero ? Decimal.Zero : ipv / epv;
                            col[14] = ipv;
                            col[15] = epv;
                            col[16] = mBreakEven / value;
                            col[17] = mDtvr / value;
                            col[18] = mIroc / value;
                            col[19] = mIrr / value;
                            col[20] = mNpv;
                            col[21] = mOr / value;
                            col[22] = mPpr / value;
                            col[23] = mPvp;
                            col[24] = mPte / value;
                            col[25] = mRoc / value;
                            col[26] = mRoi / value;
                            col[27] = mRos / value;
                        }
                        else if (vincount == 0)
                        {
                            // value and vincount rise together, so this branch runs exactly when
                            // no project counted, and every ratio row is set to 0.
                            col[13] = 0;
                            col[14] = 0;
                            col[15] = 0;
                            col[16] = 0;
                            col[17] = 0;
                            col[18] = 0;
                            col[19] = 0;
                            col[20] = 0;
                            col[21] = 0;
                            col[22] = 0;
                            col[23] = 0;
                            col[24] = 0;
                            col[25] = 0;
                            col[26] = 0;
                            col[27] = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged under this tag and shown to the user, and the method returns
                // normally, so RefreshData goes on to the next column.
                Logger.Error("ComparisonColumn", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);

            }
        }

        /// <summary>
        /// Exposes the chart field, on which the edit handler adds and removes series.
        /// </summary>
        public Dundas.Charting.WinControl.Chart ChartDisplay
        {
            get
            {
                return chart;
            }
            set
            {
                chart = value;
            }
        }
		#endregion

		#region Private Methods

		#endregion

        /// <summary>
        /// Cancels edits on every row except 1, so the Graph boxes are the only cells a user can
        /// change.
        /// </summary>
        private void WorkSheetEntry_BeforeEdit(object sender, RowColEventArgs e)
        {
            if (e.Row != 1)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Applies a Graph tick for a project or the consolidated column. It runs after user edits
        /// and is also called directly by AddRow, RemoveRow and itself. In every case the finally
        /// block refills all columns, which recomputes the consolidated figures from the updated
        /// graph flags.
        /// </summary>
        private void WorkSheetEntry_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                Row row = this.Rows[e.Row];

                object oc = this.Cols[e.Col].UserData;
                // Columns without an object and rows that are not Boolean are ignored, which in
                // this layout leaves only the Graph row.
                if ((oc == null) || (row.DataType.Name != "Boolean"))
                {
                    e.Cancel = true;
                    return;
                }

                // Reads the cell as the row's type. Direct callers set row 1 first, so Show
                // reflects the value they wrote.
                bool Show = (bool)this.GetCorrectDataType(row.DataType, this[e.Row, e.Col]);

                if (oc is Project)
                {
                    if (e.Row == 1) // Graph
                    {
                        Project prj = (Project)oc;
                        // The project's own cumulative series object is what goes in and out of
                        // the chart, so the same instance is added and removed.
                        Dundas.Charting.WinControl.Series series = prj.timePeriods.seriesCCNCFAF;

                        if (Show)
                        {
                            // A series still carrying the default name is renamed once, to a name
                            // made unique by a GUID. "_1_" is inserted when a series named CCNCFAF
                            // plus this column number already exists; for example, column 3 gives
                            // CCNCFAF3_ followed by the GUID. Later ticks keep that name.
                            if (series.Name == "CCNCFAF")
                            {
                                if (chart.Series.GetIndex("CCNCFAF" + e.Col) >= 0)
                                    series.Name = "CCNCFAF" + e.Col + "_1_" + Guid.NewGuid().ToString();
                                else
                                    series.Name = "CCNCFAF" + e.Col + "_" + Guid.NewGuid().ToString();

                            }
                            series.LegendText = "Cumulate for " + prj.Description;
                            chart.Series.Add(series);
                        }
                        else
                        {
                            try
                            {
                                // Removal is tried only when the chart has series. A failure is
                                // written to the console and the handler carries on.
                                if (chart.Series.Count > 0)
                                    chart.Series.Remove(series);
                            }
                            catch (Exception ej)
                            {
                                Console.WriteLine(ej.Message.ToString() + "\r\nSeries not present in chart: {0}", series.Name);
                            }
                        }
                        // The flag decides whether the consolidated figures include this project
                        // when the finally block refreshes the grid.
                        prj.GraphInComparison = Show;

   
                        
                        // When the consolidated column is last and its Graph box is ticked, two
                        // nested calls untick and tick it again, so its series is removed and
                        // rebuilt from the boxes as they now stand. If no project box remains
                        // ticked, both nested calls clear the whole chart and the consolidated box
                        // ends unticked.
                        if (this[0, this.Cols.Count - 1].ToString() == "Consolidated" && Convert.ToBoolean(this[1, this.Cols.Count - 1]))
                        {
                            this[1, this.Cols.Count - 1] = false;
                            WorkSheetEntry_AfterEdit(this, new RowColEventArgs(1, this.Cols.Count - 1));
                            this[1, this.Cols.Count - 1] = true;
                            WorkSheetEntry_AfterEdit(this, new RowColEventArgs(1, this.Cols.Count - 1));
                        }

                    }
                    
                }
                else if(oc is MasterProject)
                {
                    if(e.Row==1) // Graph
                    {
                        // Project columns are those between column 0 and the last column. Their
                        // Graph cells, not the projects' flags, decide which projects join the
                        // consolidated series.
                        List<Project> projects = new List<Project>();
                        //Create view condition: Only Projects checked
                        for (int i = 1; i < this.Cols.Count - 1; i++)
                        {
                            if (Convert.ToBoolean(this[1, i]))
                                projects.Add((Project)this.Cols[i].UserData);
                        }

                        // With nothing ticked, every series is cleared from the chart and the
                        // consolidated box is forced back to false. The finally block still
                        // refreshes the grid.
                        if (projects.Count == 0)
                        {
                            chart.Series.Clear();
                            this[1, e.Col] = false;
                            return;
                        }

                        //Add Netcash flow to each project
                        Dictionary<int, List<TimePeriod>> indvprjvalues = new Dictionary<int, List<TimePeriod>>();
                        // Each project's periods are kept under keys 1, 2, 3… in column order, and
                        // all periods also go into one list that gives the overall date range.
                        int count = 1;
                        List<TimePeriod> allprjTimes = new List<TimePeriod>();
                        foreach (Project p in projects)
                        {
                            List<TimePeriod> tps = new List<TimePeriod>();
                            foreach (TimePeriod tp in p.timePeriods)
                            {
                                //Net Cash Flow After Finance already available. Lets use it.
                                tps.Add(tp);
                                allprjTimes.Add(tp);
                            }
                            indvprjvalues.Add(count, tps);
                            count++;
                        }
                        //Create Chart Data
                        DateTime minDate = allprjTimes.Min(c => c.startPeriod), maxdate = allprjTimes.Max(c => c.startPeriod);
                        //Fill up a common datetimelist. So sum will work without falling over
                        List<Tuple<DateTime, double, double>> tempvalues = new List<Tuple<DateTime, double, double>>();
                        // Projects that end before the latest month are padded. For each missing
                        // month, a tuple carries the last period's net cash flow after finance and
                        // its cumulative after finance, so the monthly sums keep counting that
                        // project. A project with no periods makes Max throw, which the outer
                        // catch reports.
                        for (int i = 1; i <= indvprjvalues.Count; i++)
                        {
                            var value = indvprjvalues.Where(c => c.Key == i).Select(t => t.Value).SingleOrDefault();
                            DateTime maxMonth = value.Max(c=>c.startPeriod);
                            TimePeriod lastone = value.SingleOrDefault(c => c.startPeriod == maxMonth);
                            if (maxdate > maxMonth )
                            {
                                // Whole-month gap between the two starts, ignoring days. A last
                                // start in month 11 of one year against an overall end in month 1
                                // of the next gives 12 + (1 − 11) = 2 padding months.
                                int MonthDifference = ((maxdate.Year - maxMonth.Year) * 12) + (maxdate.Month - maxMonth.Month);
                                for (int j = 1; j <= MonthDifference; j++)
                                {
                                    // The value is read from the cached chart data point when one
                                    // exists; otherwise it is computed. The cumulative carries the
                                    // last period's cumulative after-finance total.
                                    decimal np = lastone.netProfitBeforeFinanceDataPoint != null ? (decimal)lastone.netProfitBeforeFinanceDataPoint.YValues[0] : lastone.NetProfitBeforeFinance(), 
                                        nap = lastone.cumulativeAfterFinanceDataPoint != null ? (decimal)lastone.cumulativeAfterFinanceDataPoint.YValues[0] : lastone.CululativeAfterFinance();
                                    Tuple<DateTime, double, double> val = Tuple.Create<DateTime, double, double>(
                                    maxMonth.AddMonths(j),
                                    (double)(np - lastone.TotalFinanceCosts()),
                                    (double)nap);
                                    tempvalues.Add(val);
                                }
                            }
                        }

                        //Aggregate the the values line up perfectly.
                        TimePeriods timeperiods = new TimePeriods();
                        // Walks month by month from the earliest start to the latest, capped at
                        // 10001 steps, adding one point per step to three series of a fresh
                        // TimePeriods. Periods are matched by exact DateTime, so a period counts
                        // only if its start equals the earliest start advanced by whole months.
                        for (int i = 0; i <= 10000; i++)
                        {
                            if (minDate > maxdate) 
                                break;
                            List<TimePeriod> timeperiodvalues = allprjTimes.Where(c => c.startPeriod == minDate).ToList();

                            // Padding tuples for this month add the carried values of projects
                            // that have already ended.
                            double previousSum = tempvalues.Where(c => c.Item1 == minDate).Sum(c => c.Item2),
                                previousAfterSum = tempvalues.Where(c => c.Item1 == minDate).Sum(c => c.Item3);
                            // Net cash flow after finance for the month: each period's net profit
                            // before finance, taken from its cached chart point when present,
                            // minus its finance costs, over periods whose period is not -1, plus
                            // the padding.
                            double[] yValues = {(double)timeperiodvalues.Where(c => c.period != -1).Sum(c=>((c.netProfitBeforeFinanceDataPoint != null ? (decimal)c.netProfitBeforeFinanceDataPoint.YValues[0] : c.NetProfitBeforeFinance()) - c.TotalFinanceCosts())) + previousSum };
                            double xValue = minDate.ToOADate();
                            Dundas.Charting.WinControl.DataPoint dp = new Dundas.Charting.WinControl.DataPoint
                            {
                                YValues = yValues,
                                XValue = xValue
                            };

                            timeperiods.seriesNetCashFlowAfterFinance.Points.Add(dp);

                            // Cumulative value: each period's net profit after finance plus its
                            // neighbour's cumulative after finance, again preferring cached
                            // points, plus the carried cumulatives.
                            double[] yValues3 = { (double)timeperiodvalues.Where(c => c.period != -1).Sum(c => ((c.netProfitAfterFinanceDataPoint != null ? (decimal)c.netProfitAfterFinanceDataPoint.YValues[0] : c.NetProfitAfterFinance()) + ( c.neighbour != null ? (c.neighbour.cumulativeAfterFinanceDataPoint != null ? (decimal)c.neighbour.cumulativeAfterFinanceDataPoint.YValues[0] : c.neighbour.CululativeAfterFinance()) : 0))) + previousAfterSum };
                            double xValue3 = minDate.ToOADate();
                            Dundas.Charting.WinControl.DataPoint dp3 = new Dundas.Charting.WinControl.DataPoint
                            {
                                YValues = yValues3,
                                XValue = xValue3
                            };

                            timeperiods.seriesCumulativeNetCashFlowAfterFinance.Points.Add(dp3);
                            // A separate point with the same values goes to the series that is
                            // charted, while dp3 stays in the cumulative series.
                            Dundas.Charting.WinControl.DataPoint dp2 = new Dundas.Charting.WinControl.DataPoint
                            {
                                YValues = yValues3,
                                XValue = xValue3
                            };

                            timeperiods.seriesCCNCFAF.Points.Add(dp2);
                            // Advancing minDate is what moves the loop forward and eventually ends
                            // it once minDate passes maxdate.
                            minDate = minDate.AddMonths(1);
                        }

                        Dundas.Charting.WinControl.Series series = timeperiods.seriesCCNCFAF;
                        // A fixed name lets the consolidated series be found and replaced by name
                        // on each rebuild.
                        series.Name = "CCNCFAF_seriesCCNFAF";

                        if (Show)
                        {
                            series.LegendText = "Cumulate for Consolidated";
                            // Any earlier consolidated series is removed first, so only the newest
                            // build appears on the chart.
                            if (chart.Series.GetIndex("CCNCFAF_seriesCCNFAF") >= 0)
                                chart.Series.RemoveAt(chart.Series.GetIndex("CCNCFAF_seriesCCNFAF"));
                            chart.Series.Add(series);
                        }
                        else
                        {
                            try
                            {
                                // Hiding removes the consolidated series by name if it is present.
                                // A failure only reaches the console.
                                if (chart.Series.Count > 0 && chart.Series.GetIndex("CCNCFAF_seriesCCNFAF") >= 0)
                                    chart.Series.RemoveAt(chart.Series.GetIndex("CCNCFAF_seriesCCNFAF"));
                            }
                            catch (Exception ej) 
                            {
                                Console.WriteLine(ej.Message.ToString() + "\r\nSeries not present in chart: consolidated");
                            }
                        }
                       

                 
                    }
                }
                
                return;
            }
            catch (Exception f)
            {
                // Errors from any step are logged and shown to the user rather than passed to the
                // grid.
                Logger.Error("ComparisonColumn", f);
                BriveroState.MessageDisplay.ErrorMessageGeneral(f);
                return;
            }
            finally
            {
                // Runs on every exit, including the early returns, so the grid always shows the
                // updated flags and consolidated figures.
                this.RefreshData();
            }
        }
	}
}
