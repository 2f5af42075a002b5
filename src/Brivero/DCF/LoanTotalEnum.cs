/*
 * Kinds of loan totals: interest, fees, repayments and drawdown.
 */
namespace Brivero.DCF
{
    public enum LoanTotalEnum
    {
        Interest, 
        Fees, 
        Repayments, 
        DrawDown
    }
}
