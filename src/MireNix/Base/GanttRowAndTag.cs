using PlexityHide.GTP;

namespace MireNix.Base
{
    /// <summary>
    /// Ties a Gantt row of a project to the item it shows.
    /// </summary>
    public class GanttRowAndTag
    {
        public GanttRow GanttRowKey { get; set; }

        public object Tag { get; set; }
    }
}
