/*
 * Names the two sides an account balance can carry, debit or credit.
 */
namespace Brivero
{
    public enum AccountSignEnum
    {
        Debit,
        Credit
    }
}
