/*
 * Contract grouping read-write cash account collections: sales and sales costs, leasing and
 * leasing costs, operating expenses and finance costs. ICashTotals.AddCashAccounts takes one of
 * these together with an ICash.
 */
namespace Brivero.Financial.Ledger
{
    /// <summary>
    /// Added to ease aggregation of data
    /// </summary>
    public interface IOtherCashAccounts : IKnownAccounts, IAccount
    {
        AccountCollection Sales { get; set; }
        AccountCollection SalesCosts { get; set; }
        AccountCollection Leasing { get; set; }
        AccountCollection LeasingCosts { get; set; }
        AccountCollection OperatingExpenses { get; set; }
        AccountCollection FinanceCosts { get; set; }
     
    }
}
