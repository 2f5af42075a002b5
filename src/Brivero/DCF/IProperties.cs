namespace Brivero.DCF
{
    /// <summary>
    /// this interface is uses to provide form to the property grid
    /// </summary>
    public interface IProperties
    {
        /// <summary>
        /// Returns the object that is shown in the property grid.
        /// </summary>
        object Properties();
    }
}
