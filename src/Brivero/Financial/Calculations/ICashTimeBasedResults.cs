/*
 * Cash-based time results: ratios and IRR values as double, present values as decimal. IRR, NPV
 * and PV take a ReportingCalculationEnum that picks before finance, after finance or after tax.
 */
using Brivero.Financial.Ledger;

namespace Brivero.Financial.Calculations
{
    public interface ICashTimeBasedResults : ICalculate, IAccount
    {
        double BenefitCostRatio();

        double EquityInternalRateOfReturn();

        double InternalRateOfReturn(ReportingCalculationEnum rc);

        decimal NetPresentValue(ReportingCalculationEnum rc);

        decimal PresentValue(ReportingCalculationEnum rc);

        decimal ExpensePresentValue(int exclude = 0);

        decimal IncomePresentValue();

        decimal ResidualLandValueBasedOnNPV();
    }
}
