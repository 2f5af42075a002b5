/*
 * Loan types, each carrying a Description attribute with a readable label.
 */
using System.ComponentModel;

namespace Brivero.DCF
{
    public enum LoanTypeEnum
    {
        [Description("Fully Drawn In Advance")]
        FullyDrawnInAdvance,
        [Description("Drawn As Required")]
        DrawnAsRequired
    }
}
