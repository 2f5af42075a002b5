// Stand-in for Infragistics' application styling namespace (Infragistics.Win.AppStyling; the real
// library can't be had here). The main window only imports the namespace, so it holds no public type.
namespace Infragistics.Win.AppStyling
{
    internal static class NamespaceHolder
    {
    }
}
