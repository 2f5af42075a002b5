using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace MireNix.UI.ThirdPartyControls
{
    /// <summary>
    /// Declares a currency editor that derives from UltraCurrencyEditor and adds no behaviour of
    /// its own.
    /// </summary>
    public class CalmeviaCurrency : UltraCurrencyEditor
    {
        public CalmeviaCurrency()
            : base()
        {
        }
    }
}
