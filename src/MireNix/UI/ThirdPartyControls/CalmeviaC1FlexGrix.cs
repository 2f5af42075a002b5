/*
 * Declares a grid control that derives from C1FlexGrid and adds nothing of its own, so it behaves
 * like its base.
 */
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Infragistics.Shared;
using Infragistics.Win.UltraWinEditors;
using MireNix.Base;
using MireNix.Helper;

namespace MireNix.UI.ThirdPartyControls
{
    public class CalmeviaC1FlexGrix : C1FlexGrid
    {
        public CalmeviaC1FlexGrix()
        {
        }
    }
}
