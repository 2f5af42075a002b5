/*
 * Calendar months numbered from January = 1, so cast values match DateTime.Month numbering.
 */
namespace Brivero.DCF
{
    public enum MonthEnum
    {
        January=1,
        Febuary,
        March,
        April,
        May,
        June,
        July,
        August, 
        September,
        October,
        November,
        December
    }
}
