/*
 * Whether interest is financed by the loan itself or by others.
 */
namespace Brivero.DCF
{
    public enum InterestFinanceEnum
    {
        ByLoan,
        ByOthers,
    };
}
