// Stand-in for Infragistics' UltraProgressBar (Infragistics.Win.UltraWinProgressBar; the real
// control can't be had here): a ProgressBar. TextVisible (the percentage text drawn on the bar) is
// accepted and ignored.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinProgressBar
{
    public class UltraProgressBar : ProgressBar
    {
        public bool TextVisible { get; set; }
    }
}
