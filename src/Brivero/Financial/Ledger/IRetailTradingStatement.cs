/*
 * Retail trading statement contract holding the cost of goods sold group.
 */
using MireNix.Ledger;

namespace Brivero.Financial.Ledger
{
    public interface IRetailTradingStatement : IKnownAccounts, IAccount
    {
        AccountGroup CostOfGoodsSold { get; set; }
    }
}
