/*
 * Marks whether an account's amounts are treated as positive or negative.
 */
namespace Brivero
{
    public enum AccountTreatmentEnum
    {
        Positive,
        Negative
    }
}
