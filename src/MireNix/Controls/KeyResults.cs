/*
 * Shows a project's key results as a two-column tree grid of report items, with descriptions and
 * totals, and builds three pie series from the same rows. RefreshData rebuilds the rows from the
 * selected report, then calls RefreshText. RefreshText clears the running totals and pie points
 * and passes each row through RefreshTextItem in row order. RefreshTextItem writes a row's text
 * and total, colours the row against the current project's benchmark when one is set, and feeds
 * the pie fields. The fields totalRevenue, totalExpense and maintenance carry values from earlier
 * rows to later ones during that pass. InitiateLayout sets the grid's shape, and two resize
 * handlers keep the second column filling the remaining width.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;

using C1.Win.C1FlexGrid;

using MireNix;
using MireNix.Reporting;


using Brivero.DCF;
using MireNix.Base;
using MireNix.Helper;
using Brivero;

namespace MireNix.Controls
{
    /// <summary>
    /// A read-only grid where column 0 holds the tree of item descriptions and column 1 holds their
    /// totals. Row order matters, because some rows read totals that earlier rows stored in fields.
    /// </summary>
    public class KeyResults : BaseGridLayouts
    {
        /// <summary>
        /// Pie series placed in chart area Pie02. It is filled with one point per ExpensePieSlice
        /// row, each taken as a share of totalExpense.
        /// </summary>
        internal Dundas.Charting.WinControl.Series percentageExpense;
        /// <summary>
        /// Pie series placed in chart area Pie03. After each text refresh it gets exactly two
        /// points, the revenue share and the expense share of their combined total, or no points
        /// when that sum is zero.
        /// </summary>
        internal Dundas.Charting.WinControl.Series percentageProject;
        /// <summary>
        /// Pie series placed in chart area Pie01. It is filled with one labelled point per
        /// RevenuePieSlice row, each taken as a share of totalRevenue.
        /// </summary>
        internal Dundas.Charting.WinControl.Series percentageRevenue;
        /// <summary>
        /// Total of the last RevenuePieTotal row seen in the current pass. Each later row assigns
        /// over it rather than adding to it. It is reset to zero at the start of RefreshText.
        /// </summary>
        internal decimal totalRevenue;
        /// <summary>
        /// Total of the last ExpensePieTotal row seen in the current pass. It is assigned, not
        /// summed, and is reset to zero at the start of RefreshText.
        /// </summary>
        internal decimal totalExpense;
        /// <summary>
        /// Total of the row described as "Maintenance", kept so that a later "Net Development
        /// Costs" row can add it. RefreshText does not reset it, so a pass with no Maintenance row
        /// reuses the value from an earlier pass, or zero if there has never been one.
        /// </summary>
        private decimal maintenance;

        /// <summary>
        /// Only builds and formats the pie series here. They are not attached to any chart in this
        /// class, and the grid layout itself is built in InitiateLayout.
        /// </summary>
        public KeyResults() : base()
        {
            this.Name = "KeyResults";
            // The series name strings are just identifiers. What decides which pie a series draws
            // in is the ChartArea value.
            percentageExpense = new Dundas.Charting.WinControl.Series("PercRevenue")
            {
                ChartArea = "Pie02",
                Type = Dundas.Charting.WinControl.SeriesChartType.Pie
            };
            // The quoted '%' is a literal, so a point value of 25 shows as "25.0%". Points are
            // added as percentages already, and this format does not multiply them by 100 again.
            percentageExpense.LabelFormat = "0.0'%'";
            // Shows each point's numeric value, formatted by LabelFormat, as its label. The same
            // setting is repeated for the other two series below.
            percentageExpense.ShowLabelAsValue = true;

            // Built the same way as the series above, for the revenue-versus-expense pie.
            percentageProject = new Dundas.Charting.WinControl.Series("PercProject")
            {
                ChartArea = "Pie03",
                Type = Dundas.Charting.WinControl.SeriesChartType.Pie
            };
            percentageProject.LabelFormat = "0.0'%'";
            percentageProject.ShowLabelAsValue = true;

            // Built the same way as well. Its points are added with an X value, so each slice
            // carries its item description.
            percentageRevenue = new Dundas.Charting.WinControl.Series("PercExpense")
            {
                ChartArea = "Pie01",
                Type = Dundas.Charting.WinControl.SeriesChartType.Pie
            };
            percentageRevenue.LabelFormat = "0.0'%'";
            percentageRevenue.ShowLabelAsValue = true;

            // Refits column 1 after the user drags a column edge. Column resizing is the only kind
            // InitiateLayout allows.
            this.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.KeyResults_AfterResizeColumn);
            // Resizing the control reuses the same width calculation, so column 1 keeps filling
            // the space left of column 0.
            this.Resize += new EventHandler(KeyResults_Resize);
        }

        /// <summary>
        /// Resets the grid to a single fixed header row and a fixed tree column, then adds the
        /// results column. Any rows already present are lost until RefreshData runs again.
        /// </summary>
        public override void InitiateLayout()
        {
            // The base layout runs before Clear and the settings below, so anything it sets here
            // can be overridden by the values that follow.
            base.InitiateLayout();
            base.Clear();
            // Only column widths can be dragged, editing is off and no cell is highlighted, so the
            // grid is display-only.
            this.AllowResizing = AllowResizingEnum.Columns;
            this.AllowEditing = false;
            this.HighLight = HighLightEnum.Never;

            // Setting the count to 1 removes every column except the fixed tree column. The
            // results column is added back by InitaliseColumnDetails below.
            this.Cols.Fixed = 1;
            this.Rows.Fixed = 1;
            this.Cols.Count = 1;
            this.Rows.Count = 1;

            // The tree column has a fixed starting width of 190 pixels. The resize handlers read
            // this width when sizing column 1.
            this.Cols[0].Width = 190;
            // A 3-pixel header row keeps the fixed row in place while leaving it almost invisible.
            this.Rows[0].Height = 3;

            // The tree hierarchy is drawn in column 0, next to the descriptions that
            // RefreshTextItem writes there.
            this.Tree.Column = 0;
            this.Tree.Style = TreeStyleFlags.SimpleLeaf;

            // Cols[1] is used right after this call, so this call has to leave the grid with at
            // least two columns. Otherwise the next line throws.
            InitaliseColumnDetails("results", "");
            // Sorting is turned off so rows stay in the order they were added. The pie totals
            // depend on that order.
            this.Cols[1].AllowSorting = false;
            this.Cols[1].Width = 100;
            // Lets the last column stretch to the grid's edge, in addition to the explicit width
            // set by the resize handlers.
            this.ExtendLastCol = true;
        }

        /// <summary>
        /// Rebuilds every data row from the currently selected report, then recomputes texts,
        /// colours and pie points. Drawing is suspended and the updating flag is set for the whole
        /// rebuild.
        /// </summary>
        public override void RefreshData()
        {
            // Turning off Redraw and setting updating stops the grid from repainting, and lets
            // code that checks the flag ignore changes while rows are being removed and added.
            this.Redraw = false;
            updating = true;

            // Row 0 is the fixed header, so only rows from index 1 onward are removed. A grid that
            // has only the header is left as it is.
            if (Rows.Count > 1)
            {
                Rows.RemoveRange(1, Rows.Count - 1);
            }

            // A new PerformanceIndicatersReport is passed to the lookup. When the lookup returns
            // null, no rows are added and RefreshText still runs on an empty grid.
            Report report = GetSelectedReport(new PerformanceIndicatersReport());
            if (report != null)
            {
                // Adds the report's items as rows under the header. RefreshTextItem reads each
                // item back later through row.UserData.
                AddReportItems(report.ReportItems, 0, 1);
            }

            // RefreshText clears and restores the updating and Redraw flags itself. This lets it
            // run on its own as well as here, and the two lines after it set the same values
            // again.
            RefreshText();
            updating = false;
            this.Redraw = true;
        }

        /// <summary>
        /// Recomputes every row's text, colour and pie contribution in row order, then fills the
        /// revenue-versus-expense pie from the two totals collected during that pass.
        /// </summary>
        public override void RefreshText()
        {
            this.Redraw = false;
            updating = true;

            // Zeroing the totals and clearing all three series stops points from piling up over
            // repeated refreshes. The maintenance field is not reset here.
            this.totalExpense = 0;
            this.totalRevenue = 0;
            this.percentageExpense.Points.Clear();
            this.percentageProject.Points.Clear();
            this.percentageRevenue.Points.Clear();

            // The header row is visited too. Because it has no UserData, RefreshTextItem returns
            // early for it. Rows are visited top to bottom, which is the order the slice and Net
            // Development Costs logic relies on.
            foreach (Row row in this.Rows)
            {
                RefreshTextItem(row);
            }

            // The sum of the last revenue total and the last expense total seen. If it is zero, no
            // points are added, which also avoids dividing by zero.
            decimal total = totalRevenue + totalExpense;
            if (total != 0)
            {
                // Each share is that total's percentage of the combined sum. For example,
                // totalRevenue 300 and totalExpense 100 give a sum of 400, so revenue is 75 and
                // expense is 25.
                decimal revenue = (totalRevenue / total) * 100;
                decimal expense = (totalExpense / total) * 100;
                // The revenue share is added first, then the expense share. Both are unlabelled
                // Y-only points converted from decimal to double.
                this.percentageProject.Points.AddY((double)revenue);
                this.percentageProject.Points.AddY((double)expense);
            }

            updating = false;
            this.Redraw = true;
        }

        /// <summary>
        /// Fills one row from its ReportItem, colours it against the benchmark when that applies,
        /// and updates the pie state. Any exception is logged and reported inside this method, so
        /// one failing row does not stop RefreshText from handling the rows after it.
        /// </summary>
        private void RefreshTextItem(Row row)
        {
            try
            {
                // Stays zero for items that do not display totals. Such items still reach the pie
                // classification below with a total of zero.
                decimal total = 0;
                // Rows with no attached item, such as the header row, are left unchanged.
                if (row.UserData == null)
                    return;

                // This cast assumes UserData holds a ReportItem. Any other type throws, and the
                // catch block below handles it.
                ReportItem item = (ReportItem)row.UserData;

                // Column 0 always gets the description, even for items whose totals are not shown.
                row[0] = item.Description;

                // Items with totals hidden, and items formatted as short dates, get no value in
                // column 1 and no benchmark colouring.
                if (item.DisplayTotals && item.formatType != FormatTypeEnum.DateShort)
                {
                    // The unadjusted total is written first. The description checks below may
                    // overwrite the displayed value, but they do not change the local total used
                    // for rounding, benchmarks and pies.
                    total = item.Total();
                    row[1] = total;
                    // The Maintenance total is stored so that a Net Development Costs row can add
                    // it later. This only works for the current pass if the Maintenance row comes
                    // earlier in row order.
                    if (item.Description == "Maintenance")
                        this.maintenance = item.Total();

                    // For Finance and Expense rows, the displayed value includes the project's
                    // total funding costs. The pie figures still use the total without those
                    // costs.
                    if (item.Description == "Finance")
                        row[1] = total + project.timePeriod.TotalFundingCosts();

                    if(item.Description == "Expense")
                        row[1] = total + project.timePeriod.TotalFundingCosts();

                    // Adds the stored maintenance total to the displayed value. For example, a
                    // total of 5000 with a stored maintenance of 800 shows 5800.
                    if (item.Description == "Net Development Costs")
                        row[1] = total + this.maintenance;

                    // Benchmark colouring applies only to group items. The calculation kind is
                    // read from the row's tree node key, not from UserData.
                    if (item is ReportGroup)
                    {
                        // Rounds to two places, with halves rounded away from zero. For example,
                        // 12.345 becomes 12.35 and -12.345 becomes -12.35. The rounded value is
                        // used for the comparisons and pies, but column 1 keeps the unrounded
                        // number written above.
                        total = decimal.Round(total, 2, MidpointRounding.AwayFromZero);
                        // Each block below compares the same way, and only the block whose
                        // calculation kind matches runs. If the project has no benchmark, no block
                        // runs, and the row keeps whatever colour it already had.
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.AccountingRateOfReturn && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            // The comparison is done in double, using the benchmark's percentage
                            // amount and the rounded total cast to double.
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.AccountingRateOfReturn.PercentageAmount;
                            double totalItem = (double)total;
                            // When a rise is marked bad, a value above the benchmark is shown in
                            // red. A value equal to or below it is shown in green. For example,
                            // with a benchmark of 10, a value of 12 is red and a value of 10 is
                            // green.
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.AccountingRateOfReturn.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                // With a strict less-than here, a value equal to the benchmark
                                // falls to the else branch and is shown in green.
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                // In every other direction, a value at or above the benchmark is
                                // shown in green and a value below it in red. For example, with a
                                // benchmark of 10, 12 is green and 8 is red.
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        // Equity IRR uses the same colouring rule, with its own benchmark
                        // percentage.
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.EquityInternalRateOfReturn && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.EquityInternalRateOfReturn.PercentageAmount;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.EquityInternalRateOfReturn.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.IncomeReturnOnCosts && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.IncomeReturnOnCost.PercentageAmount;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.IncomeReturnOnCost.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.InternalRateOfReturnAfterFinance && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.InternalRateOfReturn.PercentageAmount;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.InternalRateOfReturn.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        // The before-finance and after-finance IRR rows are compared against the
                        // same InternalRateOfReturn benchmark value.
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.InternalRateOfReturnBeforeFinance && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.InternalRateOfReturn.PercentageAmount;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.InternalRateOfReturn.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.ReturnOnCosts && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.ReturnOnCosts.PercentageAmount;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.ReturnOnCosts.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.ReturnOnInvestment && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.ReturnOnInvestment.PercentageAmount;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.ReturnOnInvestment.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }

                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.ReturnOnSales && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.ReturnOnSales.PercentageAmount;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.ReturnOnSales.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        // NPV rows use the benchmark's decimal Amount converted to double. This is
                        // not a percentage, so the comparison is between money values.
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.NetPresentValueBeforeFinance && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = (double)BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.NetPresentValue.Amount;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.NetPresentValue.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        // The after-finance NPV row is checked against the same NetPresentValue
                        // benchmark as the before-finance row.
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.NetPresentValueAfterFinance && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = (double)BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.NetPresentValue.Amount;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.NetPresentValue.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        // Both present value rows, before and after finance, share the single
                        // PresentValue benchmark amount.
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.PresentValueBeforeFinance && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = (double)BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.PresentValue.Amount;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.PresentValue.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.PresentValueAfterFinance && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = (double)BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.PresentValue.Amount;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyIndicators.PresentValue.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        // Ratio rows from here on read the Ratio value from the benchmark's
                        // KeyRatios rather than from KeyIndicators. The colouring rule is the
                        // same.
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.BenefitCostRatio && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyRatios.BenefitCostRatio.Ratio;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyRatios.BenefitCostRatio.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.BreakEvenCashThrowOff && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyRatios.BreakEvenCashThrowOff.Ratio;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyRatios.BreakEvenCashThrowOff.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.DebtToValueRatio && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyRatios.DebtToValueRatio.Ratio;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyRatios.DebtToValueRatio.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.OperatingRatio && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyRatios.OperatingRatio.Ratio;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyRatios.OperatingRatio.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.PaybackPeriodRatio && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyRatios.PaybackPeriodRatio.Ratio;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyRatios.PaybackPeriodRatio.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        // Gross realisation is the one calculation whose benchmark comes from the
                        // ProfitAndLoss section, as an amount cast to double.
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.GrossRealisationValue && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = (double)BriveroState.Instance.CurrentProject.BenchMark.ProfitAndLoss.GrossRealisation.Amount;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.ProfitAndLoss.GrossRealisation.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }

                        // Debt service coverage uses its own KeyRatios benchmark with the same red
                        // and green rule.
                        if (((ReportGroup)row.Node.Key).DisplayCalculation == ReportGroupCalculationEnum.DebtServiceCoverageRatio && BriveroState.Instance.CurrentProject.BenchMark != null)
                        {
                            double benchmark = BriveroState.Instance.CurrentProject.BenchMark.KeyRatios.DebtServiceCoverageRatio.Ratio;
                            double totalItem = (double)total;
                            if (BriveroState.Instance.CurrentProject.BenchMark.KeyRatios.DebtServiceCoverageRatio.ChangeIndicator == GoalIndicatorEnum.IncreaseBad)
                            {
                                if (benchmark < totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                            }
                            else
                            {
                                if (benchmark <= totalItem)
                                    row.Style.ForeColor = System.Drawing.Color.Green;
                                else
                                    row.Style.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                    }
                }
                // The classification is checked for every item with UserData, whether or not its
                // totals are displayed. In those cases, the total used here is zero or the rounded
                // group value.
                if (item.PieCalculation == ReportGroupClassificationEnum.RevenuePieTotal)
                {
                    // Later rows with the same classification replace this value rather than add
                    // to it. This value is what the revenue slices and the project pie divide by.
                    totalRevenue = total;
                }
                else if (item.PieCalculation == ReportGroupClassificationEnum.ExpensePieTotal)
                {
                    // This is assigned in the same way as the revenue total. Expense slices after
                    // this row divide by the value set here.
                    totalExpense = total;
                }
                else if (item.PieCalculation == ReportGroupClassificationEnum.RevenuePieSlice)
                {
                    // Each revenue slice is divided by the running totalRevenue, so the
                    // RevenuePieTotal row must come before its slices in row order. Otherwise the
                    // slice is skipped (or divided by a stale total). A zero totalRevenue skips
                    // the slice.
                    // Example: a total of 400 against totalRevenue 1600 gives 25.
                    if (totalRevenue != 0)
                    {
                        decimal perc = (total / totalRevenue) * 100;
                        this.percentageRevenue.Points.AddXY(item.Description, (double)perc);
                    }
                }
                else if (item.PieCalculation == ReportGroupClassificationEnum.ExpensePieSlice)
                {
                    // Same ordering rule for expenses: the ExpensePieTotal row must be visited
                    // before its slices. A zero totalExpense skips the slice. Unlike revenue
                    // slices, these points are added without an X label.
                    if (totalExpense != 0)
                    {
                        decimal perc = (total / totalExpense) * 100;
                        this.percentageExpense.Points.AddY((double)perc);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged under this control's name and also shown to the user. The
                // row may be left with its description filled in but its later steps not done.
                Logger.Error("KeyResults", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Makes column 1 take whatever width column 0 leaves. The event arguments are not read,
        /// which is why the Resize handler can pass nulls.
        /// </summary>
        private void KeyResults_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            // For example, a control 500 pixels wide with column 0 at 190 gives column 1 a width
            // of 310. If the width is zero or less, column 1 falls back to 100 pixels.
            int width = this.Width - this.Cols[0].Width;
            if (width > 0)
                this.Cols[1].Width = width;
            else
                this.Cols[1].Width = 100;
        }

        /// <summary>
        /// Applies the same width rule whenever the control itself changes size.
        /// </summary>
        private void KeyResults_Resize(object sender, EventArgs e)
        {
            // Passing null is safe here because the handler uses neither the sender nor the event
            // arguments.
            KeyResults_AfterResizeColumn(null, null);
        }

    }
}
