/*
 * Tells whether a rise in a goal's measure counts as good or bad.
 */
namespace Brivero.DCF
{
    public enum GoalIndicatorEnum
    {
        IncreaseGood,
        IncreaseBad
    }
}
