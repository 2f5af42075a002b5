/*
 * Contract to set a time period from one TimePeriod and a TimePeriods collection.
 */
using MireNix.Model;

namespace MireNix.Reporting
{
    public interface IReportTime
    {
        void SetTimePeriod(TimePeriod tp, TimePeriods tps);
        
    }
}
