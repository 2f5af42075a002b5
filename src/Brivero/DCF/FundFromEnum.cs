/*
 * Sources funding can draw from; SelectedExpenses is the value LoanExpensesEditor requires before
 * it opens.
 */
namespace Brivero.DCF
{
    public enum FundFromEnum
    {
        NegativeCashFlow,
        Expenses,
        SelectedExpenses
    }
}
