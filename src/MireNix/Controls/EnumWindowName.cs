/*
 * Window names, with NotSpecified as the default zero value, then logon and customer views.
 */
namespace MireNix.Controls
{
    public enum EnumWindowName
    {
        NotSpecified,
        LogonView,
        CustomerFind,
        CustomerCreate,
        CustomerPortal,
        ProductFinder,
        CustomerConfirmPassword
    }
}
