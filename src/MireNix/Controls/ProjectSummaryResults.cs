/*
 * Declares a class whose only member is an empty parameterless constructor, holding no state.
 */
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;
using Brivero.DCF;

namespace MireNix.Controls
{
    public class ProjectSummaryResults
    {
        public ProjectSummaryResults()
        {

        }
    }
}
