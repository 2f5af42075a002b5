using Brivero.Financial.Ledger;

namespace Brivero.Financial.Calculations
{
    /// <summary>
    /// Interface defining the standard time based results.  NPV, IRR, PV
    /// </summary>
    public interface IStandardTimeBasedResults: ICalculate,IAccount
    {
        double BenefitCostRatio();
        double EquityInternalRateOfReturn();
        double InternalRateOfReturn();
        decimal NetPresentValue();
        decimal PresentValue();
    }
}
