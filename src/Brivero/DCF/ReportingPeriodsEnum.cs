/*
 * Reporting period lengths: monthly, quarterly, yearly, or user defined.
 */
namespace Brivero.DCF
{
    public enum ReportingPeriodsEnum
    {
        Monthly,
        Quarterly,
        Yearly, 
        UserDefined
    }
}
