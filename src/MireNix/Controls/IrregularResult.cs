/*
 * Lists the payments of a transaction's irregular recurrence in a read-only grid with description,
 * date and amount columns, and exposes their sum and the part of the cost they leave over.
 * InitaliseClass must run first to store the recurrence, the transaction, the tax settings and the
 * project; until then InitaliseData returns without touching the grid. InitiateLayout rebuilds the
 * header and calls InitaliseData, which asks each irregular item for its TransactionPeriod and
 * adds a row for each nonzero payment. RefreshData also pushes the transaction's task dates and
 * duration into any open ViewProject window.
 */
using System;
using System.Linq;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;
using Brivero.DCF;

namespace MireNix.Controls
{
    public class IrregularResult : BaseGridLayouts
    {
        private DateTime projectStop;
        private TaxGST taxGST;
        private ConsumptionTypeEnum conType;
        private Week week;

        RecurrenceStyleIrregular rsi;
        Model.Transaction transation;
        /// <summary>
        /// totalDollars first holds the amount handed to rate items, and InitaliseData then
        /// replaces it with the sum of the listed payments. balanceFigure is the cost total minus
        /// that sum.
        /// </summary>
        decimal totalDollars, balanceFigure;
        public IrregularResult() : base()
        {
        }

        #region Overrides

        /// <summary>
        /// Used to setup valid feasibility layout
        /// </summary>
        public override void InitiateLayout()
        {
            Redraw = false;
            updating = true;
            Clear();
            base.InitiateLayout();

            AllowResizing = AllowResizingEnum.None;
            AllowEditing = false;
            AllowSorting = AllowSortingEnum.None;
            SelectionMode = SelectionModeEnum.Row;
            HighLight = HighLightEnum.Always;

            //default size
            Cols.Fixed = 0;
            Rows.Fixed = 1;
            Cols.Count = 0;
            Rows.Count = 2;

            InitaliseColumnDetails("desc", "", typeof(string), FormatTypeEnum.String);
            InitaliseColumnDetails("date", "", typeof(DateTime), FormatTypeEnum.DateShort);
            InitaliseColumnDetails("Amounts", "", typeof(decimal), FormatTypeEnum.Dollar);

            this[0, 0] = "Description";
            this[0, 1] = "Date";
            this[0, 2] = CommonSettings.strDOLLAR + "'s";

            Cols[0].Width = 200;
            Cols[1].Width = 80;
            Cols[2].Width = 100;
            updating = false;
            Redraw = true;

            InitaliseData();
        }

        public void InitaliseClass(RecurrenceStyleIrregular recurrenctStyleIrregular, Model.Transaction tran)
        {
            rsi = recurrenctStyleIrregular;
            transation = tran;
            totalDollars = tran.cost.Total();

            // The transaction's parent is cast to Base.Project, so a parent of any other type
            // throws InvalidCastException here.
            project = (Base.Project)tran.parent;
            
            projectStop = project.projectStop;
            
            taxGST = project.ConsumptionTax;

            // conType changes only for dollar costs; for other cost types it keeps its previous
            // value.
            if (tran.cost is CostDollar)
            {
                conType = ((CostDollar)tran.cost).ConsumptionTax;
            }
            
            week = project.WorkingWeek;
        }

        public void InitaliseData()
        {
            if (rsi == null)
            {
                return;
            }

            Redraw = false;
            updating = true;

            // Row 0 is the fixed header, and every data row, including the blank one left by the
            // layout, is removed before the rebuild.
            if (Rows.Count > 1)
            {
                Rows.RemoveRange(1, Rows.Count - 1); //remove current data!
            }
            
            decimal subamount;
            subamount = 0;
            Brivero.DCF.Model.IrregularCollection d = rsi.IrregularItems;

            // For $/Unit costs with a positive unit count, at least one item and some
            // IrregularRate item, rate items work from the per-unit amount. A total of 10,000 over
            // 50 units gives 200.
            if (transation.cost.ToString() == "$/Unit")
            {
                if (transation.cost.TotalUnitNumber() > 0 & d.Count > 0)
                {
                    if (d.Cast<IrregularBase>().Count(c => c.GetType().Name == "IrregularRate") > 0)
                    {
                        totalDollars = transation.cost.Total() / transation.cost.TotalUnitNumber();
                    }
                    else
                    {
                        totalDollars = transation.cost.Total();
                    }
                }
                else
                {
                    totalDollars = transation.cost.Total();
                }
            }
            else
            {
                totalDollars = transation.cost.Total();
            }

            foreach (IrregularBase m in rsi.irregulars)
            {
                // IrregularRate items receive totalDollars and every other item receives the full
                // cost total. A zero payment produces no row and adds nothing to the sum.
                MireNix.Model.TransactionPeriod iT = m.Total((m is MireNix.Model.IrregularRate) ? totalDollars : transation.cost.Total(), taxGST, conType);
                if (iT.PaymentAmount != 0)
                {
                    Row row = Rows.Add();
                    row.UserData = iT;
                    RefreshRow(row, m.Description);
                    subamount += iT.paymentAmount;
                }
            }

            // A cost total of 10,000 with listed payments of 4,000 and 3,500 gives GrandTotal
            // 7,500 and BalanceFigure 2,500.
            totalDollars = subamount; //total a
            balanceFigure = transation.cost.Total() - subamount; // balance b
          
            updating = false;

            Redraw = true;
        }

        public override void RefreshData()
        {
            try
            {
                base.RefreshData();
                InitaliseData();
                
                // test to see if these are filled to keep data integrity.
                transation.TaskStart = transation.TaskStart.AddMonths(0);
                // AddMonths(0) returns the same date, so these lines only run the TaskStart and
                // TaskStop setters again with their current values.
                transation.TaskStop = transation.TaskStop.AddMonths(0);

                // Each open ViewProject window gets the start, stop and duration copied into its
                // entry controls; only the stop control is refreshed explicitly.
                if (BriveroState.Shell.MdiChildren.Length > 0)
                {
                    foreach (Form _view in BriveroState.Shell.MdiChildren)
                    {
                        if (_view is MireNix.Views.ViewProject)
                        {
                            ((MireNix.Views.ViewProject)_view).viewTransactionEntry1.startDetails.Value = transation.TaskStart;
                            ((MireNix.Views.ViewProject)_view).viewTransactionEntry1.stopDetails.Value = transation.TaskStop;
                            ((MireNix.Views.ViewProject)_view).viewTransactionEntry1.stopDetails.Refresh();                   
                            ((MireNix.Views.ViewProject)_view).viewTransactionEntry1.durationDetails.Value = transation.TaskDuration;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Logger.Error("IrregularResult", exp);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exp);
            }
        }

        public override void RefreshText()
        {
            base.RefreshText();
            InitaliseData();
        }

        private void RefreshRow(Row row, string description)
        {
            try
            {
                // Rows whose UserData is not a TransactionPeriod are left blank.
                if (row.UserData is TransactionPeriod)
                {
                    TransactionPeriod iperiod = (TransactionPeriod)row.UserData;
                    row[0] = description;
                    row[1] = iperiod.paymentDate;
                    row[2] = iperiod.paymentAmount;
                }
            }  
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        #endregion

        /// <summary>
        /// Before InitaliseData has run, this is the cost total stored by InitaliseClass.
        /// </summary>
        public decimal GrandTotal
        {
            get
            {
                return totalDollars;
            }
        }

        public decimal BalanceFigure
        {
            get
            {
                return balanceFigure;
            }
        }

      
    }
}
