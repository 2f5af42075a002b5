/*
 * Two choices for common assumptions: MasterProject, the default zero value, or Project.
 */
namespace Brivero.DCF
{
    public enum CommonAssumptionEnum
    {
        MasterProject,
        Project
    }
}
