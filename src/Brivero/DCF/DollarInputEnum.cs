/*
 * Input frequencies valued as periods per year, e.g. Quarterly 4, Monthly 12, Daily 365.
 */
namespace Brivero.DCF
{
    public enum DollarInputEnum
    {
        Yearly = 1,
        HalfYearly = 2,
        Quarterly = 4,
        Monthly = 12,
        Weekly = 52,
        Daily = 365
    }
}
