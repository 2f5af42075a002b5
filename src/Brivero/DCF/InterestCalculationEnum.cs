/*
 * Base for interest: the whole facility amount or the running balance.
 */
namespace Brivero.DCF
{
    public enum InterestCalculationEnum
    {
        FacilityAmount,
        RunningBalance
    };
}
