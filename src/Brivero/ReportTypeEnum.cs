/*
 * Report style choice for ICommonAssumptions.ReportStyle; Brivero is the default zero value.
 */
namespace Brivero
{
    public enum ReportTypeEnum
    {
        Brivero,
        SyroVio
    }
}
