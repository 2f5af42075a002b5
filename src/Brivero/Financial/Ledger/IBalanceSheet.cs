/*
 * Balance sheet contracts. IAccural holds assets, liabilities and owners' equity as AccountType
 * values, while IBalanceSheet holds them as AccountGroup values split into current and non-current
 * parts.
 */
using MireNix.Ledger;

namespace Brivero.Financial.Ledger
{
    public interface IAccural : IAccount
    {
        AccountType Assets { get; set; }
        AccountType Liability { get; set; }
        AccountType OwnersEquity { get; set; }
    }

    public interface IBalanceSheet : IKnownAccounts, IAccount
    {

        AccountGroup Assets { set; get; }
        AccountGroup CurrentAssets { set; get; }
        AccountGroup NonCurrentAssets { set; get; }
        AccountGroup Liability { set; get; }
        AccountGroup CurrentLiability { set; get; }
        AccountGroup NonCurrentLiability { set; get; }
        AccountGroup OwnersEquity { set; get; }
    }
}
