/*
 * Pie chart roles for a report group: none, or a revenue or expense total or slice.
 */
namespace Brivero
{
    public enum ReportGroupClassificationEnum
    {
        None,
        RevenuePieTotal,
        RevenuePieSlice,
        ExpensePieTotal,
        ExpensePieSlice
    }
}
