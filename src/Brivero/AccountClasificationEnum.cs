/*
 * Lists six account classifications, from assets and liabilities through cost of sales.
 */
namespace Brivero
{
    public enum AccountClasificationEnum
    {
        Asset,
        Liability,
        Equity,
        Income,
        Expense,
        CostOfSales
    }
}
