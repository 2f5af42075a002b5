// Stand-in for three Infragistics namespaces (the real library can't be had here) that the program
// only imports: the grid, tool tip and scheduling controls. They hold no public type.
namespace Infragistics.Win.UltraWinGrid
{
    internal static class GridNamespaceHolder
    {
    }
}

namespace Infragistics.Win.UltraWinToolTip
{
    internal static class ToolTipNamespaceHolder
    {
    }
}

namespace Infragistics.Win.SchedulingControls
{
    internal static class SchedulingNamespaceHolder
    {
    }
}
