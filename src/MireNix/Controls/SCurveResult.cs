/*
 * Sets up a read-only S-curve results grid with one header row and three columns: percentage of
 * time, percentage complete and a dollar amount. Only the layout is defined here; nothing in this
 * class fills the data rows.
 */
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Helper;
using Brivero.DCF;

namespace MireNix.Controls
{
    public class SCurveResult : BaseGridLayouts
    {
        public SCurveResult()
            : base()
        {
        }

        #region Overrides

        /// <summary>
        /// Used to setup valid feasibility layout
        /// </summary>
        public override void InitiateLayout()
        {
            base.Clear();
            base.InitiateLayout();

            AllowResizing = AllowResizingEnum.Columns;
            AllowEditing = false;

            //default size
            Cols.Fixed = 0;
            Rows.Fixed = 1;
            Cols.Count = 0;
            // Two rows leave one blank data row below the single fixed header.
            Rows.Count = 2;

            InitaliseColumnDetails("PercTime", "", typeof(double), FormatTypeEnum.Percentage);
            InitaliseColumnDetails("PercComplete", "", typeof(double), FormatTypeEnum.Percentage);
            InitaliseColumnDetails("Amounts", "", typeof(decimal), FormatTypeEnum.Dollar);
          
            this[0, 0] = "% Time";
            this[0, 1] = "% Comp.";
            this[0, 2] = Base.CommonSettings.strDOLLAR +"'s";

            Cols[0].Width = 60;
            Cols[1].Width = 60;
            Cols[2].Width = 70;
        }
       
        #endregion
    }
}
