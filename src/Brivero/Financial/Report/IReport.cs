/*
 * Report contract adding Initiate and Refresh to IAccount.
 */
namespace Brivero.Financial.Report
{
   public interface IReport:Ledger.IAccount
    {
        void Refresh();

        void Initiate();
    }
}
