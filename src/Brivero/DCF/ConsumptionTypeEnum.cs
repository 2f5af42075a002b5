/*
 * Consumption type choice: None, the default zero value, or Exclusive.
 */
namespace Brivero.DCF
{
    public enum ConsumptionTypeEnum
    {
        None, Exclusive
    }
}
