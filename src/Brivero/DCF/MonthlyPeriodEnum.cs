/*
 * Day kinds for a monthly pattern: any day, a weekday, or a named weekday.
 */
namespace Brivero.DCF
{
    public enum MonthlyPeriodEnum
    {
        Day, WeekDay, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Sunday
    };
}
