/*
 * How a rate is annualised: Nominal, the default zero value, or Effective.
 */
namespace Brivero.DCF
{
    public enum RateAnualisationEnum
    {
        Nominal, 
        Effective 
    };
}
