/*
 * Contract for static results as doubles: returns on costs, sales and investment, break-even cash
 * throw-off, equity share of project cost, and a ValueAsNumber helper.
 */
using Brivero.Financial.Ledger;

namespace Brivero.Financial.Calculations
{
    public interface IStaticResults: ICalculate,IAccount
    {
        double AccountingRateOfReturn();
        double BreakEvenCashThrowOff();
        double IncomeReturnOnCosts();
        double ReturnOnCosts();
        double ReturnOnInvestment();
        double ReturnOnSales();
        double EquityToTotalProjectCost();
        double ValueAsNumber(double value);
    }
}
