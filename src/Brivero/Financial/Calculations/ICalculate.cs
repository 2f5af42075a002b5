namespace Brivero.Financial.Calculations
{
    /// <summary>
    /// Marks a class that calculates results from its accounts.
    /// </summary>
    public interface ICalculate
    {
    }
}
