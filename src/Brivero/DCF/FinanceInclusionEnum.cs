/*
 * Which finance items are included: all of them, interest, fees or repayments alone, or a pair.
 */
namespace Brivero.DCF
{
    public enum FinanceInclusionEnum
    {
  All,
  Interest,
  Fees,
  Repayments,
  InterestPlusFees,
  InterestPlusRepayments,
  RepaymentsPlusFees,
      
    }
}
