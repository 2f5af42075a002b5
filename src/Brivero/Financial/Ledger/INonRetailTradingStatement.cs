/*
 * Non-retail trading statement contract holding a single income account group.
 */
using MireNix.Ledger;

namespace Brivero.Financial.Ledger
{
    public interface INonRetailTradingStatement : IKnownAccounts, IAccount
    {
        AccountGroup Income { get; set; }
    }
}
