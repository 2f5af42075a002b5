namespace MireNix.Views
{
    /// <summary>
    /// Indexes of the columns of a project's Gantt grid, in the order Project.InitializeGridColumns
    /// adds them.
    /// </summary>
    public enum ScheduleCol
    {
        Category = 0,
        Duration = 1,
        Start = 2,
        Stop = 3
    }
}
