/*
 * Profit and loss contract holding expenses, other income and other expenses as account groups.
 */
using MireNix.Ledger;

namespace Brivero.Financial.Ledger
{
    public interface IProfitAndLoss : IKnownAccounts, IAccount
    {
        AccountGroup Expenses { get; set; }
        AccountGroup OtherIncome { get; set; }
        AccountGroup OtherExpenses { get; set; }

   
    }
}
