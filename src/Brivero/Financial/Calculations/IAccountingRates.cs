/*
 * Contract for three accounting rates, net profit, gross profit and ReturnOnPropertorship, each
 * returned as a double.
 */
using Brivero.Financial.Ledger;

namespace Brivero.Financial.Calculations
{
    public interface IAccountingRates: ICalculate,IAccount
    {
        double NetProfitRate();
        double GrossProfitRate();
        double ReturnOnPropertorship();
    }
}
