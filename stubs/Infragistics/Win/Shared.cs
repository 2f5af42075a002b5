// Stand-in for Infragistics' shared library namespace (Infragistics.Shared; the real library can't
// be had here). The code only imports the namespace, so it holds no public type.
namespace Infragistics.Shared
{
    internal static class NamespaceHolder
    {
    }
}
