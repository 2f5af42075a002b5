namespace Brivero.Financial.Ledger
{
    /// <summary>
    /// Marks a class that keeps accounts; every ledger and calculation interface derives from it.
    /// </summary>
    public interface IAccount
    {
    }

    /// <summary>
    /// Marks a class that knows the standard accounts of a ledger.
    /// </summary>
    public interface IKnownAccounts
    {
    }

    /// <summary>
    /// Marks a class that knows the totals of its accounts.
    /// </summary>
    public interface IKnowAccountTotals
    {
    }
}
