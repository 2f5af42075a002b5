using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Security.Permissions;
using System.ComponentModel;

using Brivero.DCF;
using MireNix.Base;
using MireNix.Model;
using MireNix.Helper;
using Brivero;

namespace MireNix.Reporting
{
    /// <summary>
    /// A ReportGroup class, that holds details on a report group, and the items within
    /// the report group
    /// </summary>
    [Serializable()]
    [Description("Defines a sub total item, which contains a list of report line items")]
    [Category("Details")]
    [TypeConverter(typeof(BriveroDCFConverter))]
    public class ReportGroup : ReportItem, IReportTime
    {
        #region " Declaration "

        /// <summary>
        /// reference to the time period - so we can do reporting on time and see how things effected the period
        /// </summary>
        internal TimePeriod timePeriod = null;

        /// <summary>
        /// reference to the time period - so we can do reporting on time and see how things effected the period
        /// </summary>
        internal TimePeriods timePeriods = null;

        /// <summary>
        /// reference to the report group calculation
        /// </summary>
        internal ReportGroupCalculationEnum rptGrpCalculation = ReportGroupCalculationEnum.GroupTotal;

        #endregion

        #region " Constructors "

        /// <summary>
        /// constructor, to invoke a new instance of ReportGroup
        /// </summary>
        public ReportGroup()
            : base()
        {
            // The base constructor leaves the classification at None, so only the calculation
            // needs a value here; GroupTotal makes Total sum the child items.
            rptGrpCalculation = ReportGroupCalculationEnum.GroupTotal;
        }

        /// <summary>
        /// constructor, to invoke a new instance of ReportGroup
        /// </summary>
        /// <param name="rptGrpCalculation">report group calculation</param>
        /// <param name="timePeriod">period reference for calculation</param>
        /// <param name="timePeriods">timePeriods reference for calculation</param>
        public ReportGroup(TimePeriod timePeriod, TimePeriods timePeriods, ReportGroupCalculationEnum rptGrpCalculation)
        {
            // This constructor still runs the ReportItem constructor, so the child collection
            // exists and the format defaults to Dollar before these assignments.
            try
            {
                // Null references are allowed here; GetReportGroupCalculation fills them from the
                // root Project when it first needs them.
                this.timePeriod = timePeriod;
                this.timePeriods = timePeriods;
                this.rptGrpCalculation = rptGrpCalculation;
                this.rptGrpClassification = ReportGroupClassificationEnum.None;
            }
            catch (Exception err)
            {
                Logger.Error("ReportGroup", err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }

        #endregion

        #region " Base class implementation methods "

        /// <summary>
        /// overridden method to calculate the total for the report group, by looping through all subline items 
        /// and adding up the total, or by making use of the selected calculation
        /// </summary>
        /// <returns>decimal representing the total</returns>
        public override decimal Total()
        {
            // evaluate the calculation
            if (this.rptGrpCalculation == ReportGroupCalculationEnum.GroupTotal)
            {
                // determine balance
                if (this.accountTreatment == AccountTreatmentEnum.Positive)
                    return this.reportItems.Total();
                else
                    return -this.reportItems.Total();
            }
            else
            {
                // Failures in the chosen calculation are logged and shown to the user, and the
                // total then reads as 0 instead of passing the exception to the caller.
                try
                {
                    // make use of the selected calculation
                    return this.GetReportGroupCalculation();
                }
                catch (Exception err)
                {
                    Logger.Error("ReportGroup", err);
                    MessageBox.Show("Error while calculating total: \r\r" + err.ToString());
                    return 0;
                }
            }
        }

        /// <summary>
        /// overridden method to calculate the total for the report group between the two 
        /// given periods, by looping through all subline items and adding up the total
        /// </summary>
        /// <returns>decimal representing the total</returns>
        public override decimal Total(DateTime start, DateTime end)
        {
            // Only GroupTotal is supported over a date range; every other calculation, and any
            // caught exception, falls through to return -1.
            try
            {
                // The sign rule matches Total(): a Negative treatment flips the summed child
                // total, so 500 from the children reports as -500.
                if (this.rptGrpCalculation == ReportGroupCalculationEnum.GroupTotal)
                {
                    // determine balance
                    if (this.accountTreatment == AccountTreatmentEnum.Positive)
                        return this.reportItems.Total(start, end);
                    else
                        return -this.reportItems.Total(start, end);
                }
            }
            catch (Exception err)
            {
                Logger.Error("ReportGroup", err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }

            // dummy return statement
            return -1;
        }

        /// <summary>
        /// method to determine the correct calculation to use for the report group
        /// </summary>
        /// <returns>decimal, representing the calcultion value</returns>
        public decimal GetReportGroupCalculation()
        {
            // A value of 0 is returned whenever no time period can be found, so callers cannot
            // tell "no data" apart from a real zero.
            decimal returnValue = 0;

            // check for nulls
            if (this.timePeriod == null)
            {
                // check the root type
                if (this.rootParent is Project)
                    this.timePeriod = (this.rootParent as Project).timePeriod;
                else
                    return returnValue;
            }

            // evaluate the time period calculations first
            switch (this.rptGrpCalculation)
            {
                // The cases from here to EquityInternalRateOfReturn need only the single time
                // period, so they are answered before the time periods collection is resolved.
                case ReportGroupCalculationEnum.AccountingRateOfReturn:
                    return (decimal)this.timePeriod.AccountingRateOfReturn();

                case ReportGroupCalculationEnum.BreakEvenCashThrowOff:
                    return (decimal)this.timePeriod.BreakEvenCashThrowOff();

                case ReportGroupCalculationEnum.CurrentRatio:
                    return (decimal)this.timePeriod.CurrentRatio();

                case ReportGroupCalculationEnum.DebtorsTurnoverRate:
                    return (decimal)this.timePeriod.DebtorsTurnoverRate();

                case ReportGroupCalculationEnum.DebtServiceCoverageRatio:
                    return (decimal)this.timePeriod.DebtServiceCoverageRatio();

                case ReportGroupCalculationEnum.DebtToValueRatio:
                    return (decimal)this.timePeriod.DebtToValueRatio();

                case ReportGroupCalculationEnum.IncomeReturnOnCosts:
                    return (decimal)this.timePeriod.IncomeReturnOnCosts();

                case ReportGroupCalculationEnum.InventoryTurnoverRate:
                    return (decimal)this.timePeriod.InventoryTurnoverRate();

                case ReportGroupCalculationEnum.LiquidRatio:
                    return (decimal)this.timePeriod.LiquidRatio();

                case ReportGroupCalculationEnum.OperatingRatio:
                    return (decimal)this.timePeriod.OperatingRatio();

                case ReportGroupCalculationEnum.PaybackPeriodRatio:
                    return (decimal)this.timePeriod.PaybackPeriodRatio();

                case ReportGroupCalculationEnum.ProprietaryRatio:
                    return (decimal)this.timePeriod.ProprietaryRatio();

                case ReportGroupCalculationEnum.ProfitToEquityRatio:
                    return (decimal)this.timePeriod.ProfitToEquityRatio();

                case ReportGroupCalculationEnum.ReturnOnCosts:
                    return (decimal)this.timePeriod.ReturnOnCosts();

                case ReportGroupCalculationEnum.ReturnOnInvestment:
                    return (decimal)this.timePeriod.ReturnOnInvestment();

                case ReportGroupCalculationEnum.ReturnOnSales:
                    return (decimal)this.timePeriod.ReturnOnSales();

                // Without a syndicate there is no debt to measure, so both syndicate-based results
                // fall back to 0.
                case ReportGroupCalculationEnum.MaximumDebtExposure:
                    if (this.timePeriod.syndicate != null)
                        return this.timePeriod.syndicate.FindMaximumDebtExposure();
                    else
                        return 0;
                    
                case ReportGroupCalculationEnum.EquityToTotalProjectCost:
                    return (decimal)this.timePeriod.EquityToTotalProjectCost();

                // This case matches here first, so the EquityInternalRateOfReturn case in the
                // inner switch below is never reached.
                case ReportGroupCalculationEnum.EquityInternalRateOfReturn:
                    if (this.timePeriod.syndicate != null)
                        return (decimal)this.timePeriod.syndicate.EquityInternalRateOfReturn();
                    else
                        return 0;

                // Calculations needing the whole series of periods are resolved here, filling a
                // null timePeriods from the root Project the same way as timePeriod above.
                default:

                    // check the timeperiods 
                    if (this.timePeriods == null)
                    {
                        // check the root type
                        if (this.rootParent is Project)
                            this.timePeriods = (this.rootParent as Project).timePeriods;
                        else
                            return returnValue;
                    }

                    // If a conversion or calculation throws, the error is shown and the value
                    // stays 0 rather than being rethrown.
                    decimal returnDecimal = returnValue;
                    try
                    {
                        switch (this.rptGrpCalculation)
                        {
                            case ReportGroupCalculationEnum.BenefitCostRatio:
                                returnDecimal = (decimal)this.timePeriods.BenefitCostRatio();
                                break;
                            case ReportGroupCalculationEnum.ExpensePresentValue:
                                // The argument passed to ExpensePresentValue differs between this
                                // case and ResidualLandValue, which passes 1.
                                returnDecimal = this.timePeriods.ExpensePresentValue(0);
                                break;
                            case ReportGroupCalculationEnum.ResidualLandValue:
                                // Residual land value is the income present value less the expense
                                // present value; for example 1,200,000 less 900,000 gives 300,000.
                                returnDecimal = (this.timePeriods.IncomePresentValue() - this.timePeriods.ExpensePresentValue(1));
                                break;
                            case ReportGroupCalculationEnum.GrossRealisationValue:
                                // Gross realisation value adds the GST on sales to the sales
                                // total, so 1,000,000 of sales with 150,000 GST gives 1,150,000.
                                returnDecimal = (this.timePeriod.TotalSales() + this.timePeriod.TotalGSTOnSale());
                                break;
                            case ReportGroupCalculationEnum.InternalRateOfReturnAfterFinance:
                                returnDecimal = (decimal)this.timePeriods.InternalRateOfReturn(ReportingCalculationEnum.AfterFinance);
                                break;
                            case ReportGroupCalculationEnum.InternalRateOfReturnAfterTax:
                                returnDecimal = (decimal)this.timePeriods.InternalRateOfReturn(ReportingCalculationEnum.AfterTax);
                                break;
                            case ReportGroupCalculationEnum.InternalRateOfReturnBeforeFinance:
                                returnDecimal = (decimal)this.timePeriods.InternalRateOfReturn(ReportingCalculationEnum.BeforeFinance);
                                break;
                            case ReportGroupCalculationEnum.NetPresentValueAfterFinance:
                                returnDecimal = (decimal)this.timePeriods.NetPresentValue(ReportingCalculationEnum.AfterFinance);
                                break;
                            case ReportGroupCalculationEnum.NetPresentValueAfterTax:
                                returnDecimal = this.timePeriods.NetPresentValue(ReportingCalculationEnum.AfterTax);
                                break;
                            case ReportGroupCalculationEnum.NetPresentValueBeforeFinance:
                                returnDecimal = this.timePeriods.NetPresentValue(ReportingCalculationEnum.BeforeFinance);
                                break;
                            case ReportGroupCalculationEnum.PresentValueAfterFinance:
                                returnDecimal = this.timePeriods.PresentValue(ReportingCalculationEnum.AfterFinance);
                                break;
                            case ReportGroupCalculationEnum.PresentValueAfterTax:
                                returnDecimal = (decimal)this.timePeriods.PresentValue(ReportingCalculationEnum.AfterTax);
                                break;
                            case ReportGroupCalculationEnum.PresentValueBeforeFinance:
                                returnDecimal = (decimal)this.timePeriods.PresentValue(ReportingCalculationEnum.BeforeFinance);
                                break;
                            case ReportGroupCalculationEnum.EquityInternalRateOfReturn:
                                returnDecimal = (decimal)this.timePeriods.EquityInternalRateOfReturn();
                                break;
                            case ReportGroupCalculationEnum.IncomePresentValue:
                                returnDecimal = (decimal)this.timePeriods.IncomePresentValue();
                                break;
                            case ReportGroupCalculationEnum.ResidualLandValueBasedOnNPV:
                                returnDecimal = (decimal)this.timePeriods.ResidualLandValueBasedOnNPV();
                                break;
                            // Any calculation not handled in either switch, including GroupTotal,
                            // yields 0 here.
                            default:
                                return returnValue;
                        }
                    }
                    catch (Exception err)
                    {
                        Logger.Error("ReportGroup", err);
                        MessageBox.Show("Error convert double to decimal: " + err.Message.ToString());
                    }

                    return returnDecimal;
            }
        }

        #endregion

        #region " Public properties "

        /// <summary>
        /// get/set method to determine the displayed calculation to make use of for the report group
        /// </summary>
        [Description("Defines what to calculate with.")]
        [Category("Settings")]
        [DefaultValue(ReportGroupCalculationEnum.GroupTotal)]
        public ReportGroupCalculationEnum DisplayCalculation
        {
            set
            {
                this.rptGrpCalculation = value;
            }
            get
            {
                return this.rptGrpCalculation;
            }
        }

        #endregion

        #region " Serialization implementation "
        /// <summary>
        /// Serialization Constructor for ReportGroup.  
        /// Since we have inherited from ReportItem we also call base()
        /// </summary>
        /// <param name="info">The data that was serialized earlier</param>
        /// <param name="context">Streaming context.  Options are ignored here</param>
        protected ReportGroup(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                // Older saved files may lack this key; the catch then falls back to GroupTotal so
                // the group still sums its lines.
                rptGrpCalculation = (ReportGroupCalculationEnum)info.GetInt32("ReportGroupRptGrpCalculation");
            }
            catch (SerializationException err)
            {
                rptGrpCalculation = ReportGroupCalculationEnum.GroupTotal;
                Console.WriteLine("Missing parameter : 'ReportGroup - rptGrpCalculation' : " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Serialization Function
        /// </summary>
        /// <param name="info">The data to be serialized</param>
        /// <param name="context">Streaming context.  Options are ignored here</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            try
            {
                // The enum is stored through AddValue and read back with GetInt32, so the stored
                // value must stay convertible to an int.
                info.AddValue("ReportGroupRptGrpCalculation", this.rptGrpCalculation);
            }
            catch (ArgumentNullException err)
            {
                Console.WriteLine("Argument null exception : 'ReportGroup - ReportGroupCalculation' : " + err.Message.ToString());
            }
            catch (Exception err)
            {
                Console.WriteLine("Exception : 'ReportGroup - ReportGroupCalculation' : " + err.Message.ToString());
            }
        }
        #endregion

        #region " OnDeserialization implementation "
        /// <summary>
        /// OnDeserialization Function
        /// We need to do this so that we can initialize non-serialized members
        /// </summary>
        /// <param name="sender">Who called this function - not implemented in this version of the .NET framework</param>
        public override void OnDeserialization(Object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion

        #region " Support / overriden methods "

        /// <summary>
        /// set method, to allow for the set of time periods
        /// </summary>
        /// <param name="tp">reference to the time period</param>
        /// <param name="tps">reference to the time periods</param>
        public void SetTimePeriod(TimePeriod tp, TimePeriods tps)
        {
            // Either reference may be null; GetReportGroupCalculation then looks for the missing
            // one on the root Project.
            this.timePeriod = tp;
            this.timePeriods = tps;
        }

        #endregion
    }
}
