namespace Brivero.Financial
{
    /// <summary>
    /// Consumption tax totals of an account
    /// </summary>
    public interface IGSTTotal
    {
        /// <summary>
        /// The total GST
        /// </summary>
        /// <returns></returns>
        decimal TotalConsumptionTax();
        /// <summary>
        /// total GST within the time period
        /// </summary>
        /// <param name="start">DateTime</param>
        /// <param name="end">DateTime</param>
        /// <returns></returns>
        decimal TotalConsumptionTax(System.DateTime start, System.DateTime end);
    }

    /// <summary>
    /// Account total, overall or between start and end.
    /// </summary>
    public interface ITotal
    {
        decimal Total();

        decimal Total(System.DateTime start,System.DateTime end);
    }

}
