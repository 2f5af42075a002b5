/*
 * Wizard styles named for item kinds, from master projects and transactions to loans and rates.
 */
namespace Brivero
{
    public enum WizardStyleEnum
    {
        MasterProject,
        Project,
        Transaction,
        Lease,
        Goal,
        Syndicate,
        Loan,
        StateRegion,
        LoanFees,
        LoanRepayment,
        Rates
    }
}
