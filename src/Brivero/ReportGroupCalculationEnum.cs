/*
 * Calculations a report group can show: GroupTotal plus measures that appear on the calculation
 * interfaces, such as ratios, internal rates of return, net present values and present values.
 */
namespace Brivero
{
    public enum ReportGroupCalculationEnum
    {
        /// <summary>
        /// GroupTotal is the zero value, so a default instance means a plain group total.
        /// </summary>
        GroupTotal,
        AccountingRateOfReturn,
        BenefitCostRatio,
        BreakEvenCashThrowOff,
        CurrentRatio,
        DebtorsTurnoverRate,
        DebtServiceCoverageRatio,
        DebtToValueRatio,
        EquityInternalRateOfReturn,
        ExpensePresentValue,
        IncomeReturnOnCosts,
        /// <summary>
        /// The IRR, NPV and PV variants are listed alphabetically, so their order differs from
        /// ReportingCalculationEnum's (BeforeFinance is 0 there); map between the two by name, not
        /// by value.
        /// </summary>
        InternalRateOfReturnAfterFinance,
        InternalRateOfReturnAfterTax,
        InternalRateOfReturnBeforeFinance,
        InventoryTurnoverRate,
        LiquidRatio,
        MaximumDebtExposure,
        NetPresentValueAfterFinance,
        NetPresentValueAfterTax,
        NetPresentValueBeforeFinance,
        OperatingRatio,
        PaybackPeriodRatio,
        PresentValueAfterFinance,
        PresentValueAfterTax,
        PresentValueBeforeFinance,
        ProprietaryRatio,
        ReturnOnCosts,
        ReturnOnInvestment,
        ReturnOnSales,
        ProfitToEquityRatio,
        NetProfitRate,
        ReturnOnPropertorship,
        IncomePresentValue,
        EquityToTotalProjectCost,
        ResidualLandValueBasedOnNPV,
        ResidualLandValue,
        GrossRealisationValue
    }
}
