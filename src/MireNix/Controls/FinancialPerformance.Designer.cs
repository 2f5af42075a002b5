using System;
using System.Linq;
using System.Data;
using DCF = Brivero.DCF;

using MireNix.Base;
using MireNix.Model;
using MireNix.Reporting;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
using Brivero;

namespace MireNix.Controls
{
    public class FinancialPerformance : BaseGridLayouts
    {
        public FinancialPerformance()
        {
            InitiateLayout();
            if (project != null)
            {
                RefreshData();
            }
        }

        public override void InitiateLayout()
        {
            Clear();

            base.InitiateLayout();

            AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.Columns;
            AllowEditing = false;
            Cols.Fixed = 0;
            Rows.Fixed = 2;
            Cols.Count = 0;
            Rows.Count = 2;

            InitaliseColumnDetails("Description", "", typeof(string), DCF.FormatTypeEnum.String);
            InitaliseColumnDetails("Amount2", "", typeof(decimal), DCF.FormatTypeEnum.Dollar);
            InitaliseColumnDetails("Amount1", "", typeof(decimal), DCF.FormatTypeEnum.Dollar);

            Cols[0].Width = 250;

            this.Styles.Fixed.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
            this.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.RestrictCols;
            this.Rows[0].AllowMerging = true;


            C1.Win.C1FlexGrid.CellRange cellRange = GetCellRange(0, 0, 0, 2);
            cellRange.Data = "Cash flow report as at the "+DateTime.Now.ToShortDateString();

            this[1, 0] = "Description";
            this[1, 1] = CommonSettings.strDOLLAR;
            this[1, 2] = "Total" + CommonSettings.strDOLLAR;



            Cols.Frozen = 3;
            Tree.Column = 0;
            Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;  
        }

        public override void RefreshData()
        {
            Redraw = false;
            updating = true;
            int r = Row;
            int s = RowSel;
            int c = ColSel;
            int d = Col;

            if (Rows.Count > 2)
            {
                Rows.RemoveRange(2, Rows.Count - 2);
            }

            Report report = GetSelectedReport(new DCFReport());
            if (report != null)
            {
                AddReportItems(report.ReportItems, 0, -1);
            }

            RefreshText();

            if (r >= 0 && r < Rows.Count && d >= 0 && d < Cols.Count)
            {
                Select(r, d, s, c, true);
            }

            Redraw = true;
            updating = false;
        }

        public override void RefreshText()
        {
            updating = true;
            foreach (Row row in Rows)
            {
                RefreshTextItem(row);
            }
            updating = false;
        }

        private void RefreshTextItem(Row row)
        {
            if(row.UserData==null)
                return;

            if(row.UserData.ToString() =="FundingCosts")
	        {
               row[0] = "Funding Costs";
               row[2] = project.timePeriod.TotalFundingCosts();
	        }
            else if(row.UserData.ToString() =="LoadRepayment")
	        {
               row[0] = "Loan Repayments";
               row[2] = project.timePeriod.TotalLoanRepayment(0,DateTime.Now);
	        }

            ReportItem reportItem = row.UserData as ReportItem;
            if (reportItem != null)
            {
                row[0] = reportItem.Description;
                decimal currentValue = 0;
                if (reportItem.Description =="Financing" && BriveroState.Instance.CurrentProject.timePeriods.Count>0)
                {
                        TimePeriod t = BriveroState.Instance.CurrentProject.timePeriods[0];
                        currentValue += (t.TotalFundingCosts() + t.TotalLoanRepayment(0, DateTime.Now));
                }


                if (reportItem is ReportLine)
                {
                    if (reportItem.DisplayTotals)
                    {
                        row[1] = reportItem.Total()+currentValue;
                    }
                }
                else
                {
                    if (reportItem.Description == "Revenue")
                        row[2] = reportItem.Total() + currentValue + project.ledger.CashAccounts.Income.TotalConsumptionTax();
                    else if (reportItem.Description == "Expense")
                        row[2] = reportItem.Total() + currentValue + project.ledger.CashAccounts.Expenses.TotalConsumptionTax();
                    else
                        if (reportItem.DisplayTotals)
                        {
                            row[2] = reportItem.Total() + currentValue;
                        }
                }
            
                //Provide real values instead of the total
                if (reportItem.Description == "Maintenance")
                {

                    decimal allvalues = reportItem.Total();
                }
                else if (reportItem.Description == "Net Cash Flow (Excl. Finance)")
                {
                    decimal components = 0;
                    #region Only one timeperiod
                    try
                    {
                        var v = BriveroState.Instance.CurrentProject.timePeriods.Cast<TimePeriod>().ToList().OrderByDescending(c => c.startPeriod).FirstOrDefault();

                        if (v != null && v.cumulativeBeforeFinanceDataPoint.YValues.Length > 0)
                        {
                            components += (decimal)v.cumulativeBeforeFinanceDataPoint.YValues[0];
                        }
                    }
                    catch
                    {
                    }
                    #endregion

                    row[2] = components;
                }
                else if (reportItem.Description == "Net Cash Flow (Incl. Finance)")
                {
                    decimal components = 0;
                    #region Only one timeperiod
                    try
                    {
                        var v = BriveroState.Instance.CurrentProject.timePeriods.Cast<TimePeriod>().ToList().OrderByDescending(c => c.startPeriod).FirstOrDefault();

                        if (v != null && v.cumulativeAfterFinanceDataPoint.YValues.Length > 0)
                        {
                            components += (decimal)v.cumulativeAfterFinanceDataPoint.YValues[0];
                        }
                    }
                    catch
                    {
                    }
                    #endregion

                    row[2] = components;
                }
                else if (reportItem.Description == "Cumulative Cash Flow")
                {
                    decimal components = 0;
                    var v = BriveroState.Instance.CurrentProject.timePeriods.Cast<TimePeriod>().ToList().OrderByDescending(c => c.startPeriod).FirstOrDefault();

                    if (((ReportGroupTotal)reportItem).reportGroupTotals == ReportGroupTotalsEnum.CululativeBeforeFinance)
                    {
                        if (v != null && v.cumulativeBeforeFinanceDataPoint.YValues.Length > 0)
                        {
                            components += (decimal)v.cumulativeBeforeFinanceDataPoint.YValues[0];
                        }
                    }
                    else if (((ReportGroupTotal)reportItem).reportGroupTotals == ReportGroupTotalsEnum.CululativeAfterFinance)
                    {
                        if (v != null && v.cumulativeAfterFinanceDataPoint.YValues.Length > 0)
                        {
                            components += (decimal)v.cumulativeAfterFinanceDataPoint.YValues[0];
                        }
                    }

                    row[2] = components;
                }
            }
            else
            {
                Transaction transaction = row.UserData as Transaction;
                if( transaction != null )
                {
                    if (transaction.Description.Contains("~"))
                    {
                        row[0] = transaction.Description.Substring(transaction.Description.IndexOf('~') + 1);
                    }
                    else
                    {
                        row[0] = "";
                    }

                    if (transaction.cost is CostDollar)
                        row[1] = ((CostDollar)transaction.cost).Dollar;
                    else
                        row[1] = ((CostPercentageOf)transaction.cost).Total();
                    
                    row[2] = transaction.transactionPeriods.Total();
                }
            }
        }
    }
}
