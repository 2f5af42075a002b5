/*
 * Contract for accounting ratios returned as doubles: liquidity and turnover measures first, then
 * proprietary, debt, operating, payback and profit-to-equity ratios, on top of ICalculate and
 * IAccount.
 */
using Brivero.Financial.Ledger;

namespace Brivero.Financial.Calculations
{
    public interface IAccountingRatios: ICalculate,IAccount
    {
        double CurrentRatio();
        double LiquidRatio();
        double InventoryTurnoverRate();
        double DebtorsTurnoverRate();

        double ProprietaryRatio();
        double DebtToValueRatio();
        double DebtServiceCoverageRatio();
        double OperatingRatio();
        double PaybackPeriodRatio();
        double ProfitToEquityRatio();                
    }
}
