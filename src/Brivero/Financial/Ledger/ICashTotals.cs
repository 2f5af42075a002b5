using MireNix.Ledger;

namespace Brivero.Financial.Ledger
{
    /// <summary>
    /// Totals taken across the cash accounts; Cululative values are running totals.
    /// </summary>
    public interface ICashTotals : IKnownAccounts, IAccount
    {
        /// <summary>
        /// Adds the other cash accounts and the cash account to these totals.
        /// </summary>
        void AddCashAccounts(IOtherCashAccounts otherCashAccounts, ICash cash);


        decimal TotalIncome();

        decimal TotalSales();

        decimal TotalGSTOnSale();

        decimal TotalSalesCosts();


        decimal TotalLeasing();

        decimal TotalLeasingCosts();


        /// <summary>
        /// calculate the total expenses
        /// </summary>
        /// <param name="exclude">sum of total expenses expect the excludable ones 0-->include the exclude setting,1-->expect sum</param>
        /// <returns></returns>  
        decimal TotalExpenses(int exclude);
        
        decimal TotalOperatingExpenses();

        decimal TotalEquity();

        decimal OperatingProfit();

        decimal NetProfitBeforeFinance();

        decimal CululativeBeforeFinance();

        decimal NetProfitAfterFinance();

        decimal CululativeAfterFinance();

        decimal TotalTaxation();

        decimal NetProfit();

        decimal Cululative();

        decimal TotalGSTPaid();

        decimal TotalGSTCollected();

        decimal TotalGSTRefund();

        /// <summary>
        /// calType selects which finance costs are included.
        /// </summary>
        decimal TotalFinanceCosts(int calType);

        /// <summary>
        ///   total sales - total sales costs + total leasing - total leasing costs
        /// </summary>
        decimal TotalNetIncome();
    }
}
