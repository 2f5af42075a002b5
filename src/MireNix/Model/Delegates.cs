/*
 * Delegate taking a rate of change and returning a double result.
 */
namespace MireNix.Model
{
    public delegate double BisecMethodDelegate(double rateOfChange);
}
