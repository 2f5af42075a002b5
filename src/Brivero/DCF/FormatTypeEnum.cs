/*
 * Display formats for values: text, decimal, dollar, percentage, short date or none.
 */
namespace Brivero.DCF
{
    public enum FormatTypeEnum
    {
        String,
        Decimal,
        Dollar,
        Percentage,
        None,
        DateShort
    };
}
