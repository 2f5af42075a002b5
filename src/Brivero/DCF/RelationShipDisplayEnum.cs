/*
 * What a relationship display shows: both, expenses only, or revenue only.
 */
namespace Brivero.DCF
{
    public enum RelationShipDisplayEnum
    {
        Both,
        Expenses,
        Revenue
    }
}
