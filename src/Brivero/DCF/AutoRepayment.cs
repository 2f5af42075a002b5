/*
 * Switch for automatic repayment; Enabled is the default zero value.
 */
namespace Brivero.DCF
{
    public enum AutoRepayment
    {
        Enabled,
        Disabled
    }
}
