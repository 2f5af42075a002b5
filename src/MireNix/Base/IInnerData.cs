namespace MireNix.Base
{
    /// <summary>
    /// Marks an item of a project's work entry (a transaction or a work-breakdown account) that
    /// the user can select and delete.
    /// </summary>
    public interface IInnerData
    {
    }
}
