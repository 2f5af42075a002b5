/*
 * Which occurrence within a month is meant: first through fourth, or last.
 */
namespace Brivero.DCF
{
    public enum MonthlyCycleEnum
    {
        First, Second, Third, Fourth, Last
    };
}
