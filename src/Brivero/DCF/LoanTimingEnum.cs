/*
 * Loan timing choice: Floating, the default zero value, or Fixed.
 */
namespace Brivero.DCF
{
    public enum LoanTimingEnum
    {
        Floating, 
        Fixed
    }
}
