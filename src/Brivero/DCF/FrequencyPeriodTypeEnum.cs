/*
 * Period units for a frequency, from OneOff, the zero value, up to Year.
 */
namespace Brivero.DCF
{
    public enum FrequencyPeriodTypeEnum
    {
        OneOff, Day, Week, Month, Year
    };
}
