/*
 * What a loan will finance: nothing, interest, fees, or interest and fees.
 */
namespace Brivero.DCF
{
    public enum LoanWillFinanceEnum
    {
        None, 
        Interest, 
        Fees, 
        InterestAndFees  
    }
}
