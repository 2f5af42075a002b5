namespace MireNix.Controls
{
    /// <summary>
    /// Provides a way of specifiying the category of a window/snapin
    /// </summary>
    public enum ControlType
    {
        /// <summary>Window/snapin defines a top level browser type window</summary>
        Snapin,
        /// <summary>Window/snapin defines a standalone window</summary>
        StandAlone,
        /// <summary>Window/snapin defines a modal dialog window</summary>
        Dialog
    }
}
