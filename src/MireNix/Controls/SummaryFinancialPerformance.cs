/*
 * Shows a summary report as a read-only tree grid of descriptions and dollar amounts, under a
 * two-row header titled with the current date. RefreshData clears the data rows and adds rows for
 * the selected summary report's items. It then calls RefreshText, which fills each row's text and
 * amounts from the object held in that row's UserData. The Maintenance row's total is kept in a
 * field so that the later Net Development Costs row can add it, so row order matters.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using Brivero.DCF;
using MireNix.Base;

using MireNix.Reporting;

#endregion
  
namespace MireNix.Controls
{
	public class SummaryFinancialPerformance : BaseGridLayouts
	{
		  /// <summary>
		  /// Last Maintenance total seen by RefreshTextItem. It is not reset between refreshes, so
		  /// if no Maintenance row comes before Net Development Costs, an earlier value or zero is
		  /// used.
		  /// </summary>
		  decimal maintenance; 
    decimal ncfWithFinance;

		  public SummaryFinancialPerformance()
    {
      InitiateLayout();
      // project comes from the base class; without one, only the empty layout is built.
      if (project != null)
      {
        RefreshData();
      }
    }

    public override void InitiateLayout()
    {
      base.InitiateLayout();
      base.Clear();

      base.AllowResizing = AllowResizingEnum.Columns;
      base.AllowEditing = false;
      base.Cols.Fixed = 0;
      base.Rows.Fixed = 2;
      base.Cols.Count = 0;
      base.Rows.Count = 2;

      // setup the column details
      InitaliseColumnDetails("Description", "", typeof(string), FormatTypeEnum.String);
      InitaliseColumnDetails("Amount2", "", typeof(decimal), FormatTypeEnum.Dollar);
      InitaliseColumnDetails("Amount1", "", typeof(decimal), FormatTypeEnum.Dollar);

      base.Cols[0].Width = 300;

      // set up the header details
      base.Styles.Fixed.TextAlign = TextAlignEnum.CenterCenter;

      base.AllowMerging = AllowMergingEnum.FixedOnly;
      base.Rows[0].AllowMerging = true;
      // Row 0 is merged across all three columns to carry the title.
      CellRange cr = base.GetCellRange(0, 0, 0, 2);
      cr.Data = "Statement of Financial Performance as at the " + System.DateTime.Now.ToShortDateString();
      base[1, 0] = "Description";
      base[1, 1] = CommonSettings.strDOLLAR;
      base[1, 2] = "Total " + CommonSettings.strDOLLAR;

      base.Tree.Column = 0;
      base.Tree.Style = TreeStyleFlags.Symbols | TreeStyleFlags.Lines | TreeStyleFlags.Leaf;

    }

    public override void RefreshData()
    {
      base.Redraw = false;
      updating = true;

      // Keeps the two fixed header rows and drops every data row left from the previous refresh.
      if (base.Rows.Count > 2) base.Rows.RemoveRange(2, base.Rows.Count - 2);

      // get the relevant report
      Report report = GetSelectedReport(new SummaryReport());

      if (report != null)
      {
        AddReportItems(report.ReportItems, 0, -1);
      }
      RefreshText();
      base.Redraw = true;
      updating = false;
    }

    public override void RefreshText()
    {
      base.Redraw = false;
      foreach (Row row in base.Rows)
      {
        RefreshTextItem(row);
      }
      base.Redraw = true;
    }

    /// <summary>
    /// this populates the grid row with the details from the summary report
    /// </summary>
    private void RefreshTextItem(Row row)
    {
      // Rows without UserData are skipped entirely, including their colouring.
      if (row.UserData == null) return;

      if (row.UserData.ToString() == "FundingCosts")
      {
        row[0] = "Funding Costs";
        row[1] = project.timePeriod.TotalFundingCosts();
      }
      else if (row.UserData.ToString() == "LoadRepayment")
      {
      }
      else
      {
        MireNix.Reporting.ReportItem item = (MireNix.Reporting.ReportItem)row.UserData;
        row[0] = item.Description;

        // Report lines put their total in column 1, and other report items put theirs in column 2.
        if (item is ReportLine)
        {
          if (item.DisplayTotals)
          {
            row[1] = item.Total();
          }
        }
        else
        {
          if (item.DisplayTotals)
          {
            // The Expense total also includes TotalFinanceCosts(0).
            if (item.Description == "Expense") row[2] = item.Total() + project.timePeriod.TotalFinanceCosts(0);
            else row[2] = item.Total();
          }
        }

        if (item.Description == "Maintenance")
        {
          maintenance = item.Total();
        }
        else if (item.Description == "Net Development Costs")
        {
          // For example, a Maintenance total of 500 and a Net Development Costs total of 10000
          // show 10500, replacing the value written above.
          ncfWithFinance = item.Total() + maintenance;
          row[2] = ncfWithFinance;
        }
        else if (item.Description == "Finance")
        {
          decimal accountTotals;
          accountTotals = 0;
          if (project.timePeriod.otherCashAccs != null && project.timePeriod.otherCashAccs.FinanceCosts != null)
          {
            // A period of -1 sums each finance-cost account in full; any other period sums only
            // from startPeriod to endPeriod.
            if (project.timePeriod.period == -1)
              foreach (MireNix.Ledger.Account _acc in project.timePeriod.otherCashAccs.FinanceCosts)
              {
                accountTotals += _acc.Total();
              }
            else
              foreach (MireNix.Ledger.Account _acc in project.timePeriod.otherCashAccs.FinanceCosts)
              {
                accountTotals += _acc.Total(project.timePeriod.startPeriod, project.timePeriod.endPeriod);
              }
          }
          // For example, an item total of 1000 plus finance costs of 200, less account totals of
          // 150, gives 1050 in column 2.
          row[2] = item.Total() + project.timePeriod.TotalFinanceCosts(0) - accountTotals;
        }
      }
      SetGridRowColors(row);
    }
	}
}
