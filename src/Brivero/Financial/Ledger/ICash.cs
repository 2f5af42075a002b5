/*
 * Cash account contract holding income and expense account types.
 */
using MireNix.Ledger;

namespace Brivero.Financial.Ledger
{
    public interface ICash : IAccount
    {
        AccountType Income { get; set; }
        AccountType Expenses { get; set; }
    }
}
