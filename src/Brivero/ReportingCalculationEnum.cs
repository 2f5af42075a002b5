/*
 * Stage a result is measured at, as passed to the IRR, NPV and PV methods of
 * ICashTimeBasedResults.
 */
namespace Brivero
{
    public enum ReportingCalculationEnum
    {
        BeforeFinance,
        AfterFinance,
        AfterTax
    }
}
