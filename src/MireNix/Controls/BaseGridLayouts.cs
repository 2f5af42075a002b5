/*
 * Abstract base for the project grids, built on C1FlexGrid. It sets up the shared cell styles and
 * helpers that add formatted columns and rows. It turns a tree of report items into outline rows,
 * with extra handling that depends on the concrete grid type. It also keeps node rows collapsed
 * across rebuilds. When a node row is collapsed, its row index goes into a private list.
 * AddReportItems then re-collapses any row it rebuilds at a listed index. The `updating` flag
 * stops the collapse and scroll handlers from recording while it is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.C1FlexGrid;
using System.Collections;
using Brivero.DCF;
using MireNix.Base;
using MireNix.Model;
using MireNix.Reporting;
using MireNix.Helper;
using Brivero;

namespace MireNix.Controls
{
    public abstract class BaseGridLayouts : C1FlexGrid
    {
        /// <summary>
        /// Built once, when the type is first used, from the currency symbol at that moment, so a
        /// later change to strDOLLAR does not reach it. The styles made in InitiateLayout build
        /// their strings on each call and do pick up such a change. Negative values are shown in
        /// parentheses.
        /// </summary>
        public static string FORMAT_DOLLAR = MireNix.Base.CommonSettings.strDOLLAR + "#,##0;(" + MireNix.Base.CommonSettings.strDOLLAR + "#,##0);";
        public static string CAPITALISATION_FORMAT_DOLLAR = FORMAT_DOLLAR;
        public static Color FLEXGRID_BACKCOLOR = Color.LightSteelBlue;
        public static Color REVENUE_BACKCOLOR = Color.PaleGoldenrod;

        /// <summary>
        /// Read by the helpers below. AddRow(Transaction) does nothing while it is null.
        /// </summary>
        protected Project project;
        /// <summary>
        /// While true, the collapse and scroll handlers return at once, so code that rebuilds the
        /// grid can collapse or scroll rows without changing the saved node or scroll state.
        /// </summary>
        protected bool updating = false;
        protected Point verticalScrollPosition = new Point();
        /// <summary>
        /// Holds RowSetting entries, each recording the row index of a node the user collapsed.
        /// ResetNodeOnSavedSetting reads it when rows are rebuilt.
        /// </summary>
        private readonly ArrayList nodeSettings = new ArrayList();

        /// <summary>
        /// Hooks collapse and scroll events here, so every derived grid records node state and
        /// scroll position without wiring its own handlers.
        /// </summary>
        public BaseGridLayouts()
        {
            this.AfterCollapse += new RowColEventHandler(this.WorkSheetEntry_AfterCollapse);
            this.AfterScroll += new RangeEventHandler(this.BaseGridLayouts_AfterScroll);
        }

        /// <summary>
        /// Write-only. OnProjectSet runs while the field still holds the previous project, and
        /// AfterProjectSet runs once the new one is stored, so overrides can tear down old state
        /// and then build new state.
        /// </summary>
        public Project Project
        {
            set
            {
                this.OnProjectSet();
                this.project = value;
                this.AfterProjectSet();
            }
        }

        #region virtual functions

        /// <summary>
        /// Overrides call this first and then add their own columns. The named styles added here
        /// ("Negative", "GrossProfit", "Profit", "RowHeader", "InterestRates") are what other code
        /// looks up by name.
        /// </summary>
        public virtual void InitiateLayout()
        {
            this.AllowDragging = AllowDraggingEnum.None;
            this.AllowDrop = false;

            this.Styles.EmptyArea.BackColor = Color.LightSteelBlue;
            // The built-in total styles are recoloured here, and AddReportItems and
            // SetGridRowColors apply them by name ("GrandTotal", "Subtotal0" to "Subtotal5").
            CellStyle sStyle0 = this.Styles[CellStyleEnum.GrandTotal];
            sStyle0.BackColor = Color.Black;
            sStyle0.ForeColor = Color.White;
            CellStyle sStyle1 = this.Styles[CellStyleEnum.Subtotal0];
            sStyle1.BackColor = Color.PaleGoldenrod;
            sStyle1.ForeColor = Color.Black;
            CellStyle sStyle2 = this.Styles[CellStyleEnum.Subtotal1];
            sStyle2.BackColor = Color.Khaki;
            sStyle2.ForeColor = Color.Black;
            CellStyle sStyle3 = this.Styles[CellStyleEnum.Subtotal2];
            sStyle3.BackColor = Color.Goldenrod;
            sStyle3.ForeColor = Color.Black;
            CellStyle sStyle4 = this.Styles[CellStyleEnum.Subtotal3];
            sStyle4.BackColor = Color.DarkKhaki;
            sStyle4.ForeColor = Color.Black;
            CellStyle sStyle5 = this.Styles[CellStyleEnum.Subtotal4];
            sStyle5.BackColor = Color.PaleGoldenrod;
            sStyle5.ForeColor = Color.Black;
            CellStyle sStyle6 = this.Styles[CellStyleEnum.Subtotal5];
            sStyle6.BackColor = Color.Gainsboro;
            sStyle6.ForeColor = Color.Black;

            CellStyle negStyle = this.Styles.Add("Negative");
            negStyle.ForeColor = Color.Red;
            // The third section makes a zero show as "-" rather than "$0".
            negStyle.Format = MireNix.Base.CommonSettings.strDOLLAR + "#,##0;(" + MireNix.Base.CommonSettings.strDOLLAR + "#,##0);-";
            
            CellStyle gpStyle = this.Styles.Add("GrossProfit");
            gpStyle.BackColor = Color.LightCyan;
            gpStyle.Format = MireNix.Base.CommonSettings.strDOLLAR + "#,##0;(" + MireNix.Base.CommonSettings.strDOLLAR + "#,##0);-";

            CellStyle pStyle = this.Styles.Add("Profit");
            pStyle.BackColor = Color.LightYellow;
            pStyle.Format = MireNix.Base.CommonSettings.strDOLLAR + "#,##0;(" + MireNix.Base.CommonSettings.strDOLLAR + "#,##0);-";

            CellStyle headerStyle = this.Styles.Add("RowHeader");
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;

            CellStyle irrStyle = this.Styles.Add("InterestRates");
            // "P" multiplies the value by 100, so a rate of 0.125 shows as 12.50 %.
            irrStyle.Format = "P";
            irrStyle.DataType = typeof(double);

            this.HighLight = HighLightEnum.Never;
        }

        public virtual void RefreshData()
        {
        }
        public virtual void RefreshText()
        { }
        public virtual void OnProjectSet()
        {

        }

        public virtual void AfterProjectSet()
        {

        }

        #endregion

        #region virtual fuctions for child class

        /// <summary>
        /// Adds a column through the two-argument overload, then sets its type and a display
        /// format. A FormatTypeEnum with no case below, such as String, leaves Format unset, so the
        /// grid's default formatting applies.
        /// </summary>
        protected C1.Win.C1FlexGrid.Column InitaliseColumnDetails(string key, string name, Type objectType, FormatTypeEnum formatType)
        {
            C1.Win.C1FlexGrid.Column col = InitaliseColumnDetails(key, name);
            col.DataType = objectType;

            switch (formatType)
            {
                case FormatTypeEnum.Decimal:
                    col.Format = "n";
                    break;
                case FormatTypeEnum.Dollar:
                    col.Format = FORMAT_DOLLAR;
                    break;
                case FormatTypeEnum.Percentage:
                    col.Format = "p";
                    break;
                case FormatTypeEnum.DateShort:
                    col.Format = "dd/MM/yyyy";
                    break;
            }

            return col;
        }

        protected C1.Win.C1FlexGrid.Column InitaliseColumnDetails(string key, string name, Type objectType)
        {
            C1.Win.C1FlexGrid.Column col = InitaliseColumnDetails(key, name);
            col.DataType = objectType;
            return col;
        }

        /// <summary>
        /// Always appends a new column at the right. The key becomes the column's Name, so it can
        /// be looked up by key; an empty caption leaves the caption unset.
        /// </summary>
        protected C1.Win.C1FlexGrid.Column InitaliseColumnDetails(string key, string name)
        {
            C1.Win.C1FlexGrid.Column col = this.Cols.Add();
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
            if (name != "")
            {
                col.Caption = name;
            }
            col.Name = key;
            return col;
        }

        /// <summary>
        /// Appends a row and writes its label into the column given by index.
        /// </summary>
        protected C1.Win.C1FlexGrid.Row InialiseRowDetails(int index, string name)
        {
            C1.Win.C1FlexGrid.Row row = this.Rows.Add();
            row[index] = name;

            return row;
        }

        /// <summary>
        /// Makes the new row an outline node at the given level, so it can collapse and expand with
        /// the rows below it.
        /// </summary>
        protected C1.Win.C1FlexGrid.Row InialiseRowDetails(int index, string name, int level)
        {
            C1.Win.C1FlexGrid.Row row = this.InialiseRowDetails(index, name);
            row.IsNode = true;
            row.Node.Level = level;
            return row;
        }

        protected C1.Win.C1FlexGrid.Row InialiseRowDetails(int index, string name, int level, Type objectType, FormatTypeEnum formatType)
        {
            C1.Win.C1FlexGrid.Row row = this.InialiseRowDetails(index, name, objectType, formatType);
            row.IsNode = true;
            row.Node.Level = level;

            return row;
        }

        /// <summary>
        /// Same formatting choice as the column version, but with no DateShort case, so a row asked
        /// for a short date gets no format.
        /// </summary>
        protected C1.Win.C1FlexGrid.Row InialiseRowDetails(int index, string name, Type objectType, FormatTypeEnum formatType)
        {
            C1.Win.C1FlexGrid.Row row = this.InialiseRowDetails(index, name);
            row.DataType = objectType;

            switch (formatType)
            {
                case FormatTypeEnum.Decimal:
                    row.Format = "n";
                    break;
                case FormatTypeEnum.Dollar:
                    row.Format = FORMAT_DOLLAR;
                    break;
                case FormatTypeEnum.Percentage:
                    row.Format = "p";
                    break;
            }

            return row;
        }

        /// <summary>
        /// Splits the description at the first '~'. For example, "Land~Purchase" puts "Land" in
        /// column 0 and "Purchase" in column 1. The total goes into column 3 as currency text
        /// formatted in the current culture, and column 2 is left as it is. Errors are shown in a
        /// message box rather than thrown.
        /// </summary>
        protected void AddRow(Transaction tran)
        {
            try
            {
                if (this.project != null)
                {

                    C1.Win.C1FlexGrid.Row row = this.Rows.Add();
                    if (tran.Description.Contains("~"))
                    {
                        row[0] = tran.Description.Substring(0, tran.Description.IndexOf('~'));
                        row[1] = tran.Description.Substring(tran.Description.IndexOf('~') + 1);
                    }
                    else
                    {
                        row[0] = tran.Description;
                        row[1] = "";
                    }
                    row[3] = tran.Cost.Total().ToString("c");
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Finds the report sets whose ReportBy matches the project's current report style. It
        /// returns the first report in them whose runtime type exactly equals that of value; a
        /// derived type does not match. If nothing matches, or an exception is shown in a message
        /// box, it returns null.
        /// </summary>
        protected Report GetSelectedReport(object value)
        {
            try
            {
                foreach (ReportStyle rptStyle in this.project.ReportStyles)
                {
                    if (rptStyle.ReportBy == this.project.ReportStyle)
                    {
                        foreach (Report rpt in rptStyle.Reports)
                        {
                            if (rpt.GetType() == value.GetType())
                            {
                                return rpt;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message);
            }
            return null;
        }

        /// <summary>
        /// Adds one outline row per item at the given level and recurses into child items. A
        /// negative levelsToDisplay removes the depth limit. Otherwise recursion continues while
        /// level &lt;= levelsToDisplay. For example, starting at level 0 with levelsToDisplay 1
        /// adds rows at levels 0, 1 and 2. Any exception is logged and reported, and the items not
        /// yet reached are not added.
        /// </summary>
        protected void AddReportItems(ReportItemCollection rptItems, int level, int levelsToDisplay)
        {
            try
            {
                foreach (ReportItem ri in rptItems)
                {
                    if (levelsToDisplay <= -1)
                        levelsToDisplay = int.MaxValue;

                    C1.Win.C1FlexGrid.Row row = this.Rows.Add();
                    row.IsNode = true;
                    row.Node.Level = level;
                    // Storing the item on the row lets SetGridRowColors and the edit handlers map
                    // the row back to its model object.
                    row.UserData = ri;
                    row.DataType = ri.dataType;

                    // Styling and extra rows depend on which concrete grid is running this code.
                    if (this is WorkSheetEntry)
                    {
                        CellRange rowStyleRange0 = this.GetCellRange(row.Index, 0, row.Index, this.Cols.Count - 1);
                        if (ri is ReportGroupTotal)
                        {
                            rowStyleRange0.Style = this.Styles["GrandTotal"];
                        }
                        if (ri is ReportGroup)
                        {
                            rowStyleRange0.Style = this.Styles["Subtotal0"];
                        }
                    }
                    else if (this is KeyResults)
                    {
                       // Only column 1 is styled here, and only for the net-profit-after-finance
                       // total.
                       CellRange rowStyleRangeKey = this.GetCellRange(row.Index, 1, row.Index, 1);
                       ReportGroupTotal rgt = ri as ReportGroupTotal;
                       if (rgt != null && rgt.reportGroupTotals == ReportGroupTotalsEnum.NetProfitAfterFinance)
                       {
                           rowStyleRangeKey.Style = this.Styles["Subtotal0"];
                       }
                    }
                    else if (this is DiscountedCashFlowReport)
                    {
                        //creates transaction rows on the ReportView for each ReportLine
                        ReportLine rl = ri as ReportLine;
                        // A ReportLine with an account gets one child row per transaction. These
                        // rows are inserted straight after the line row and before any child
                        // report items. The line row itself shows their summed amount and summed
                        // periods.
                        if (rl != null && rl.Account != null)  //if its a ReportLine
                        {
                            double dblAmount = 0;
                            double dblTotalPeriods = 0;

                            if (rl.Account.Transactions.Count > 0)
                            {
                                foreach (Transaction tr in rl.Account.Transactions)
                                {
                                    // The cost is recalculated before it is read, except when
                                    // escalation is not required.
                                    if (!(tr.Recurrence.costEscalation is CostEscalationNotRequired)) tr.CalculateCost();

                                    // transaction systems are left out
                                    if (tr.GetType().Name != "TransactionSystem")
                                    {
                                        // Transaction rows sit one level below their report line
                                        // and are read-only. They keep the transaction in UserData
                                        // so SetGridRowColors can recognise them.
                                        C1.Win.C1FlexGrid.Row tranRow = this.Rows.Add();
                                        tranRow.IsNode = true;
                                        tranRow.AllowEditing = false;
                                        tranRow.Format = FORMAT_DOLLAR;
                                        tranRow.UserData = tr;
                                        tranRow.Node.Level = level + 1;

                                        // A transaction row shows only the text after '~'. With no
                                        // '~' its label is blank, because the line row above
                                        // already names the account.
                                        if (tr.Description.Contains("~"))
                                            tranRow[0] = tr.Description.Substring(tr.Description.IndexOf('~') + 1);
                                        else
                                            tranRow[0] = "";


                                        //must check for type as multyplying capital by $ is different otherwise
                                        CostDollar costdll = tr.cost as CostDollar;
                                        // Dollar costs add their Dollar amount, and
                                        // capitalisation-rate costs add their computed Total().
                                        // Any other cost is treated as CostPercentageOf, and a
                                        // cost of another type lands in the outer catch.
                                        if (costdll != null)
                                        {
                                            tranRow[1] = costdll.Dollar;
                                            dblAmount += (double)costdll.Dollar;
                                        }
                                        else
                                        {
                                            CostCapitalisationRate costcap = tr.cost as CostCapitalisationRate;
                                            if (costcap != null)
                                            {
                                                tranRow[1] = costcap.Total();
                                                dblAmount += (double)costcap.Total();
                                            }
                                            else
                                            {
                                                tranRow[1] = ((CostPercentageOf)tr.cost).Total();
                                                dblAmount += (double)((CostPercentageOf)tr.cost).Total();
                                            }
                                        }

                                        // Column 2 holds each transaction's period total, and the
                                        // line row gets the sum.
                                        tranRow[2] = tr.transactionPeriods.Total();
                                        dblTotalPeriods += (double)tr.transactionPeriods.Total();
                                    }
                                }
                                // Only written when the account has transactions; otherwise the
                                // line row's amount cells stay as they are.
                                row[1] = dblAmount;
                                row[2] = dblTotalPeriods;
                            }
                        }
                    }

                    // Same format choice as the column helper, including short dates, applied to
                    // the item's own row.
                    switch (ri.FormatType)
                    {
                        case FormatTypeEnum.Decimal:
                            row.Format = "n";
                            break;
                        case FormatTypeEnum.Dollar:
                            row.Format = FORMAT_DOLLAR;
                            break;
                        case FormatTypeEnum.Percentage:
                            row.Format = "p";
                            break;
                        case FormatTypeEnum.DateShort:
                            row.Format = "dd/MM/yyyy";
                            break;
                    }

                    if (level <= levelsToDisplay && ri.ReportItems.Count > 0)
                    {
                        AddReportItems(ri.ReportItems, level + 1, levelsToDisplay);

                        // After a financing group's children, a level-2 "FundingCosts" row is
                        // added. The discounted cash flow grid also adds a "LoadRepayment" row.
                        // Their level is fixed at 2, whatever the depth of the group.
                        if (ri.Description == "Financing" || ri.Description == "Finance")
                        {
                            C1.Win.C1FlexGrid.Row finExtra = this.Rows.Add();
                            finExtra.IsNode = true;
                            finExtra.Node.Level = 2;
                            finExtra.UserData = "FundingCosts";
                            if (this is DiscountedCashFlowReport)
                            {
                                C1.Win.C1FlexGrid.Row finLoadRepay = this.Rows.Add();
                                finLoadRepay.IsNode = true;
                                finLoadRepay.Node.Level = 2;
                                finLoadRepay.UserData = "LoadRepayment";
                            }
                        }
                    }

                    // Runs after the children have been added, so collapsing a node at a saved
                    // index hides rows that already exist.
                    ResetNodeOnSavedSetting(row);
                }
            }
            catch (Exception ee)
            {
                MireNix.Helper.Logger.Error("BaseGridLayouts", ee);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ee);
            }
        }

        /// <summary>
        /// Converts an edited cell value to the column's data type. Any other type falls through to
        /// a string. Convert maps a null value to 0 or false for the numeric and bool cases.
        /// </summary>
        internal object GetCorrectDataType(Type convertTo, object value)
        {
            if (convertTo == typeof(double))
                return Convert.ToDouble(value);
            else if (convertTo == typeof(decimal))
                return Convert.ToDecimal(value);
            else if (convertTo == typeof(Int32))
                return Convert.ToInt32(value);
            else if (convertTo == typeof(bool))
                return Convert.ToBoolean(value);

            return value.ToString();
        }

        /// <summary>
        /// Picks a style for the whole row from the item in UserData. Totals are styled by their
        /// kind. Groups are styled by outline depth: level 0 uses Subtotal3, deeper nodes use
        /// Subtotal4, and non-node groups use Subtotal0. Rows matching none of these cases keep
        /// their current style.
        /// </summary>
        internal void SetGridRowColors(C1.Win.C1FlexGrid.Row row)
        {
            try
            {
                ReportItem ri = row.UserData as ReportItem;

                if (ri != null)
                {
                    CellRange rowStyleRange0 = this.GetCellRange(row.Index, 0, row.Index, this.Cols.Count - 1);

                    ReportGroupTotal rt = ri as ReportGroupTotal;
                    if (rt != null)
                    {
                        rt = (ReportGroupTotal)ri;
                        if (rt.reportGroupTotals == ReportGroupTotalsEnum.NetProfitAfterFinance)
                        {
                            rowStyleRange0.Style = this.Styles["Subtotal1"];
                        }
                        else if (rt.reportGroupTotals == ReportGroupTotalsEnum.NetProfitBeforeFinance)
                        {
                            rowStyleRange0.Style = this.Styles["Subtotal2"];
                        }
                        else if (rt.reportGroupTotals == ReportGroupTotalsEnum.TotalGSTCollected || rt.reportGroupTotals == ReportGroupTotalsEnum.TotalGSTPaid)
                        {
                            rowStyleRange0.Style = this.Styles["Subtotal5"];
                        }
                    }
                    else if (ri is ReportGroup)
                    {
                        if (row.IsNode)
                        {
                            if (row.Node.Level == 0)
                            {
                                rowStyleRange0.Style = this.Styles["Subtotal3"];
                            }
                            else
                            {
                                rowStyleRange0.Style = this.Styles["Subtotal4"];
                            }
                        }
                        else
                        {
                            rowStyleRange0.Style = this.Styles["Subtotal0"];
                        }
                    }
                }
                else
                {
                    Transaction tn = row.UserData as Transaction;
                    // Capitalisation-rate transactions are restyled only if a style named
                    // "CostCapitalisationRate" exists. InitiateLayout here does not create one.
                    if (tn != null && tn.Cost is CostCapitalisationRate && this.Styles.Contains("CostCapitalisationRate"))
                    {
                        CellRange rowStyleRange0 = this.GetCellRange(row.Index, 0, row.Index, this.Cols.Count - 1);
                        rowStyleRange0.Style = this.Styles["CostCapitalisationRate"];
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("BaseGridLayouts", e);
                BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
            
        }

        /// <summary>
        /// Non-node rows are ignored. Adding appends without checking for duplicates. Removing
        /// deletes only the first entry with the same row position.
        /// </summary>
        internal void SaveNodeSettings(bool addItem, C1.Win.C1FlexGrid.Row row, RowSetting rowSetting)
        {
            if (row.IsNode)
            {
                if (addItem)
                    nodeSettings.Add(rowSetting);
                else
                {
                    foreach (RowSetting rs in this.nodeSettings)
                    {
                        if (rs.RowPosition == rowSetting.RowPosition)
                        {
                            nodeSettings.Remove(rs);
                            // Breaking right after Remove is required, because the ArrayList's
                            // enumerator throws if the loop goes on after the list has changed.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches saved entries by row index only, so the right rows collapse only when a rebuild
        /// puts the same items at the same indexes. It only ever collapses rows; it never expands
        /// them.
        /// </summary>
        internal void ResetNodeOnSavedSetting(C1.Win.C1FlexGrid.Row row)
        {
            if (nodeSettings.Count == 0) return;

            foreach (RowSetting rs in nodeSettings)
            {
                if (rs.RowPosition == row.Index)
                    row.Node.Collapsed = true;
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Handles both collapsing and expanding. A collapse records the node's index and an expand
        /// removes it. The discounted cash flow grid then recalculates its columns, using the
        /// master-project variant when the grid is named "consolidateCashFlow".
        /// </summary>
        private void WorkSheetEntry_AfterCollapse(object sender, RowColEventArgs e)
        {
            try
            {
                if (updating) return;

                C1.Win.C1FlexGrid.Row row = this.Rows[e.Row];

                if (row.IsNode)
                {
                    RowSetting rowSetting = new RowSetting(row.Node.Collapsed, row.Index);

                    if (row.Node.Collapsed)
                        SaveNodeSettings(true, row, rowSetting);

                    if (row.Node.Expanded)
                        SaveNodeSettings(false, row, rowSetting);
                        
                }

                if (this is DiscountedCashFlowReport)
                {
                    if (this.Name == "consolidateCashFlow")
                        ((DiscountedCashFlowReport)this).RefreshDCFColumnsInMasterProject();
                    else
                       ((DiscountedCashFlowReport)this).RefreshDCFColumns();
                }
            }
            catch (Exception ee)
            {
                System.Windows.Forms.MessageBox.Show(ee.Message);
            }
        }

        private void BaseGridLayouts_AfterScroll(object sender, RangeEventArgs e)
        {
            if (updating) return;
            // Keeps the last position the user scrolled to, so code that rebuilds the grid can
            // restore it.
            this.verticalScrollPosition = new System.Drawing.Point(this.ScrollPosition.X, this.ScrollPosition.Y);            
        }
        #endregion
    }

    /// <summary>
    /// Saved node state. Only RowPosition is compared when state is restored; IsCollapsed is stored
    /// but not read here.
    /// </summary>
    internal class RowSetting
    {
        internal bool IsCollapsed = false;
        internal int RowPosition = 0;

        internal RowSetting(bool isCollapsed, int rowPosition)
        {
            this.IsCollapsed = isCollapsed;
            this.RowPosition = rowPosition;
        }
    }
}
