/*
 * Time unit a rate is quoted per: day, week, month or year.
 */
namespace Brivero.DCF
{
    public enum RatePerEnum
    {
        Day,
        Week,
        Month,
        Year
    };
}
