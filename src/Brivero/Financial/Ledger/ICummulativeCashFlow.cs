/*
 * Contract exposing a cumulative cash figure as a decimal.
 */
namespace Brivero.Financial.Ledger
{
    public interface ICummulativeCashFlow : IKnowAccountTotals, IAccount
    {
        decimal CummulativeCash();
    }
}
