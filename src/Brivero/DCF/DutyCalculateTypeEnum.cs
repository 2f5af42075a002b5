/*
 * Three tiered ways to calculate duty: accumulation rate, top rate or flat rate.
 */
namespace Brivero.DCF
{
    public enum DutyCalculateTypeEnum
    {
        TieredAccumulationRate,
        TieredTopRate,
        TieredFlatRate
    }
}
