/*
 * Grid that compares projects, one row per project, showing summary results such as profit, NPV
 * and IRR. A Graph checkbox in column 0 adds or removes that project's cumulative cash-flow series
 * on an attached chart. AddRow and RemoveRow call the edit handler directly so the chart matches
 * the flag. ChartDisplay must be set before any project is graphed. Each row keeps its project in
 * UserData, which is how rows are found and refreshed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.C1FlexGrid;
using MireNix.Base;
using Brivero.DCF;
using Float = System.Single;
using SizeF = System.Drawing.SizeF;
using Color = System.Drawing.Color;
using Dundas.Charting.WinControl;

using MireNix.Model;
using MireNix.Reporting;
using MireNix.Helper;
using Brivero;

namespace MireNix.Controls
{
    public class Comparision: BaseGridLayouts
    {
        public Comparision()
        {
            this.Name = "gridComparision";
            this.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;

            this.AfterEdit += new RowColEventHandler(WorkSheetEntry_AfterEdit);
            // The layout is built here, so the columns exist before any AddRow call.
            this.InitiateLayout();
        }

        #region InitiateLayout

        public override void InitiateLayout()
        {
            base.InitiateLayout();            

            this.Redraw = false;
            this.Clear();

            this.Cols.Fixed = 0;
            this.Rows.Fixed = 1;

            ///         Initiall layout of Grid
            this.Cols.Count = 0;
            // One fixed row holds the captions. Its UserData stays null, so DisplayProjectData
            // skips it and the edit handler cancels for it.
            this.Rows.Count = 1;

            // The column order must match the indexes DisplayProjectData writes to: Graph 0,
            // Projects 1, Life 2, Profit 3, ROC 4, NPV 5, IRR 6, BCR 7, PV 8.
            this.InitaliseColumnDetails("Graph", "Graph", typeof(bool));
            this.InitaliseColumnDetails("Projects", "Projects", typeof(string), FormatTypeEnum.String);
            this.InitaliseColumnDetails("Life", "Life (Months)", typeof(double), FormatTypeEnum.Decimal);
            this.InitaliseColumnDetails("Profit", "Profit", typeof(decimal), FormatTypeEnum.Dollar);
            this.InitaliseColumnDetails("ROC", "ROC", typeof(double), FormatTypeEnum.Percentage);
            this.InitaliseColumnDetails("NPV", "NPV", typeof(decimal), FormatTypeEnum.Dollar);
            this.InitaliseColumnDetails("IRR", "IRR", typeof(double), FormatTypeEnum.Percentage);
            this.InitaliseColumnDetails("BCR", "BCR", typeof(double), FormatTypeEnum.Decimal);
            this.InitaliseColumnDetails("PV", "PV", typeof(decimal), FormatTypeEnum.Dollar);

            this.Cols[0].Width = 40;
            this.Redraw = true;
        }

        #endregion

        #region

        /// <summary>
        /// Redraw is switched off so the new row is drawn once, after it is filled.
        /// </summary>
        public void AddRow(Base.Project prj)
        {
            this.Redraw = false;
            C1.Win.C1FlexGrid.Row row = this.Rows.Add();
            row.UserData = prj;
            this.DisplayProjectData(row);
            if (prj.GraphInComparison)
            {
                // A project already flagged for graphing gets its series added now, using the same
                // path as ticking the checkbox.
                this.WorkSheetEntry_AfterEdit(this, new RowColEventArgs(row.Index, 0));
            }
            this.Redraw = true;
        }

        public void RemoveRow(Base.Project prj)
        {
            this.Redraw = false;
            foreach (C1.Win.C1FlexGrid.Row row in this.Rows)
            {
                if (row.UserData != null && row.UserData == prj)
                {
                    prj.GraphInComparison = false;
                    row[0] = false;
                    // This runs before removal, so row.Index still points at the project's row.
                    // Column 0 is a bool column, and with the cell and GraphInComparison set to false,
                    // the handler is expected to take the series off the chart.
                    this.WorkSheetEntry_AfterEdit(this, new RowColEventArgs(row.Index, 0));
                    this.Rows.Remove(row);
                    // The break ends the loop straight after Remove, so the row collection is not
                    // enumerated again after it has changed.
                    break;
                }
            }
            this.Redraw = true;
        }

        /// <summary>
        /// Rows are found by reference to the project object. Only the first matching row is
        /// refreshed.
        /// </summary>
        public void RefreshItem(Base.Project prj)
        {
            this.Redraw = false;
            foreach (C1.Win.C1FlexGrid.Row row in this.Rows)
            {
                if (row.UserData == prj)
                {
                    this.DisplayProjectData(row);
                    break;
                }
            }
            this.Redraw = true;
        }

        public override void RefreshData()
        {
            this.Redraw = false;
            foreach (C1.Win.C1FlexGrid.Row row in this.Rows)
            {
                DisplayProjectData(row);
            }
            this.Redraw = true;
        }

        /// <summary>
        /// Recomputes every displayed figure from the project on each call. Rows whose UserData is
        /// not a project are left unchanged.
        /// </summary>
        private void DisplayProjectData(C1.Win.C1FlexGrid.Row row)
        {
            if (row.UserData == null) return;
            Base.Project prj = row.UserData as Base.Project;
            if (prj != null)
            {
                row[0] = prj.GraphInComparison;
                row[1] = prj.Description;
                row[2] = prj.ProjectMonths;
                row[3] = prj.timePeriod.NetProfitAfterFinance();
                row[4] = prj.timePeriod.ReturnOnCosts();
                row[5] = prj.timePeriods.NetPresentValue(ReportingCalculationEnum.AfterFinance);
                row[6] = prj.timePeriods.InternalRateOfReturn(ReportingCalculationEnum.AfterFinance);
                row[7] = prj.timePeriods.BenefitCostRatio();
                row[8] = prj.timePeriods.PresentValue(ReportingCalculationEnum.AfterFinance);
            }
        }
        #endregion

        #region Chart Display

        /// <summary>
        /// Set through ChartDisplay. While it is null, ticking Graph fails and the error goes to
        /// the outer catch in the edit handler.
        /// </summary>
        private Dundas.Charting.WinControl.Chart chart = null;

        public Dundas.Charting.WinControl.Chart ChartDisplay
        {
            get { return chart; }
            set
            {
                chart = value;
            }
        }

        #endregion

        #region events
        /// <summary>
        /// Leaving out except stops the series from clashing with its own current name.
        /// </summary>
        private bool SeriesNameInUse(string name, Series except)
        {
            foreach (Series s in chart.Series)
            {
                if (s != except && s.Name == name) return true;
            }
            return false;
        }

        /// <summary>
        /// Edits to the header row are cancelled. The cell value is converted to the column type,
        /// and only column 0 of a project row acts on the chart. The project's GraphInComparison
        /// flag is then set to match the checkbox.
        /// </summary>
        private void WorkSheetEntry_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                C1.Win.C1FlexGrid.Row row = this.Rows[e.Row];
                C1.Win.C1FlexGrid.Column col = this.Cols[e.Col];

                object userData = row.UserData;
                if (userData == null)
                {
                    e.Cancel = true;
                    return;
                }

                object value = GetCorrectDataType(col.DataType, this[e.Row, e.Col]);

                if (userData is MireNix.Base.Project)
                {
                    if (e.Col == 0)
                    {
                        MireNix.Base.Project prj = (MireNix.Base.Project)userData;
                        bool addChartRef = (bool)value;

                        Series seriesCCNCFAF = prj.timePeriods.seriesCCNCFAF;
                        if (addChartRef)
                        {
                            // Series names must be unique within a chart, so the shared default
                            // name gets the row number appended, for example "CCNCFAF3" for row 3.
                            // A renamed series keeps that name unless another charted series uses it.
                            if (seriesCCNCFAF.Name == "CCNCFAF" || SeriesNameInUse(seriesCCNCFAF.Name, seriesCCNCFAF))
                            {
                                // The search starts at the row number and counts up until a name
                                // is free. For example, at row 3 with "CCNCFAF3" already used by
                                // another series, the name becomes "CCNCFAF4".
                                int n = e.Row;
                                while (SeriesNameInUse("CCNCFAF" + n, seriesCCNCFAF)) n++;
                                seriesCCNCFAF.Name = "CCNCFAF" + n;
                            }
                            seriesCCNCFAF.LegendText = "Cumulate for " + prj.Description;
                            chart.Series.Add(seriesCCNCFAF);
                        }
                        else
                        {
                            try
                            {
                                // Removing a series that is not in the chart is caught here and
                                // only written to the console, so the flag below is still updated.
                                if (chart.Series.Count > 0) chart.Series.Remove(seriesCCNCFAF);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex.Message.ToString() + "\r\nSeries not present in chart: {0}", seriesCCNCFAF.Name); 
                            }                            
                        }
                        prj.GraphInComparison = addChartRef;
                    }
                }
              }
            catch (Exception ee)
            {
                Logger.Error("Comparison", ee);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ee);
            }
        }

        #endregion
    }
}
