/*
 * Repayment styles: none, interest only, or principle and interest.
 */
namespace Brivero.DCF
{
    public enum RepaymentTypeEnum
    {
        None,
        InterestOnly,
        PrincipleAndInterest
    }
}
