/*
 * Lists four calculation methods, with DiscountedCashFlow as the default zero value.
 */
namespace Brivero.DCF
{
    public enum CalculationMethodEnum
    {
        DiscountedCashFlow,
        DiscountedCashFlowSimple,
        Feasibility,
        Turner
    }
}
