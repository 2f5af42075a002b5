/*
 * Totals a report group can show; each of the nineteen members has a same-named method on
 * ICashTotals, such as TotalSales or NetProfit, and of these only TotalExpenses takes an argument.
 */
namespace Brivero
{
    public enum ReportGroupTotalsEnum
    {
        TotalIncome,
        TotalSales,
        TotalSalesCosts,
        TotalLeasing,
        TotalLeasingCosts,
        TotalExpenses,
        TotalOperatingExpenses,
        TotalEquity,
        OperatingProfit,
        NetProfitBeforeFinance,
        CululativeBeforeFinance,
        NetProfitAfterFinance,
        CululativeAfterFinance,
        TotalTaxation,
        NetProfit,
        Cululative,
        TotalGSTPaid,
        TotalGSTCollected,
        TotalGSTRefund
    }
}
