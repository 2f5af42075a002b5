/*
 * Runs a two-variable sensitivity sweep on the project and plots it as three lines on a chart.
 * CalculateSensitivityResult checks the selection, labels the series and builds the axis matrices.
 * It then applies each of 3 vertical and 7 horizontal change values to the selected items,
 * recalculates, stores the 21 result rows and plots one point per row, and afterwards sets both
 * variations back to zero and recalculates. ResetDisplayResults replots the stored rows for
 * another display line without recalculating. ChartItem must be set first, because labelling, axis
 * formatting and refreshing all use the chart.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using MireNix.Base;
using MireNix.Helper;

namespace MireNix.Model
{	
	[Serializable]
	[System.ComponentModel.Category ( "Settings" )]
	[System.ComponentModel.Description ( "Defines a 2 way graph to compare sensitivity changes against." )]
	public class SensitivityGraph : Sensitivity
	{
        #region Private Members

        /// <summary>
        /// One line per vertical step: SetGraphResults sends vertical step 0 to seriesDownBy, step
        /// 1 to seriesNoChange and step 2 to seriesUpBy.
        /// </summary>
        protected Series         seriesUpBy;
        protected Series         seriesNoChange;
        protected Series         seriesDownBy;
        protected Chart          chart;
        /// <summary>
        /// One row per vertical and horizontal pair, filled vertical-major: row = vertical step × 7
        /// + horizontal step, so row 9 is vertical step 1 with horizontal step 2.
        /// </summary>
        protected double[][]     results = new double[21][]; 
 
        #endregion

        #region Constructor
        
        // Constructor
        public SensitivityGraph() : base()
        {
	        // Matches the progress raises in a full run: one in CreateAxisMatrix, one after the
	        // first calculation, three after item and timing setup, and one per grid point, 1 + 1
	        // + 3 + 21 = 26.
	        maxProgress = 26;
			
            matrixHorizontal = new double[7];
            matrixVertical   = new double[3];

            seriesUpBy	     = new Series();
            seriesNoChange   = new Series();
            seriesDownBy     = new Series();

            SetStandardGraphSeries ( seriesUpBy,   "Up by??",    Color.Cyan, MarkerStyle.Square        );
            SetStandardGraphSeries ( seriesNoChange, "No Change", Color.Red,  MarkerStyle.Triangle      );
            SetStandardGraphSeries ( seriesDownBy, "Down by??",  Color.Navy, MarkerStyle.Diamond       );
        }

        #endregion

        #region Properties

        [System.ComponentModel.Browsable ( false )]
        public double[][] Results
        { 
            // Hands out the live array, so callers see rows being overwritten by the next
            // calculation.
            get {return results;} 
        }

        [System.ComponentModel.Browsable ( false )]
        public Chart ChartItem
        {
            get { return chart; }
            set 
            { 
                // Clears whatever series the chart held and adds the three lines in this order, so
                // assigning the chart again does not duplicate them.
                chart = value;
                
                chart.Series.Clear ();
                chart.Series.Add ( seriesUpBy );
                chart.Series.Add ( seriesNoChange );
                chart.Series.Add ( seriesDownBy );
            }
        }
        #endregion

        #region Private/Protected Function Members
        private void CreateAxisMatrix()
        {
            try
            {
                double horValue = axisHorizontal.Changed;
                double verValue  = axisVertical.Changed;

                // The horizontal sweep uses all seven steps 0 to 6 of ChangeFactorResult on the
                // horizontal change, while the vertical axis takes only steps 2, 3 and 4 of its
                // own change, giving the three plotted lines.
                for ( int i = 0; i < 7; i++ )
                    matrixHorizontal[i] = this.ChangeFactorResult ( horValue , i );

                matrixVertical[0] = this.ChangeFactorResult ( verValue, 2);
                matrixVertical[1] = this.ChangeFactorResult ( verValue, 3);
                matrixVertical[2] = this.ChangeFactorResult ( verValue, 4);
            }
            catch ( Exception exception )
            {
                // New mesage handler
                Messages messageHandler = new Messages ();
                // The error is shown, not rethrown, so the calculation goes on with whatever
                // matrix values were already set.
                messageHandler.ErrorMessageGeneral(exception);
            }
            finally
            {
                // Raised in finally so the progress count stays in step with maxProgress even when
                // building the matrix fails.
                RaiseUpdateProgress ();
            }
        }

        private void InitaliseSeries()
        {
            try
            {          
                this.seriesUpBy.Points.Clear ();

                this.seriesNoChange .Points.Clear ();

                this.seriesDownBy .Points.Clear ();

                string VariableNormality = this.axisVertical.Item.Description;
                string VariablePercChange;

                // The standard percent specifier turns a change of 0.1 into a ten-percent string
                // for the legend.
                VariablePercChange= this.axisVertical.Changed.ToString("p");

                seriesUpBy.LegendText	= VariableNormality + " up " + VariablePercChange;

                seriesNoChange.LegendText  = VariableNormality + " no change";

                seriesDownBy.LegendText    = VariableNormality + " down " + VariablePercChange;

                // The axis format depends on the selected display line, so it is reset whenever
                // the series are relabelled.
                ResetChartAreaYFormat();
            }
            catch ( Exception exception )
            {
                // New mesage handler
             
                Messages messageHandler = new Messages ();
                messageHandler.ErrorMessageGeneral(exception);
            }

        }
        #endregion

        #region Public Function Members

        public void CalculateSensitivityResult ()
        {
            int indexing = 0;
            progressIndicator = 0;

            // Returns before touching the chart or project, so nothing is refreshed and no finish
            // event is raised when the selection check fails.
            if ( !CheckSelectedItem () )
                return;

            // Initalise the graph lines
            this.InitaliseSeries();

            // Create the axis martix
            this.CreateAxisMatrix ();

            try
            {
                // Without a project, progress jumps to its last step and the finish is reported at
                // once; the finally block still refreshes the chart but skips the restore work.
                if (this.project == null)
                {
                    this.progressIndicator = this.maxProgress - 1;
                    this.RaiseUpdateProgress();
                    this.RaiseCalculationFinished();
                    return;
                }
                
                // Events stay off for the whole sweep and come back on only in the finally block,
                // after the project is restored.
                project.DisableEvents = true;

                (project).OnCalculate();

                RaiseUpdateProgress ();

                // Project Items
                ProcessSelectedItem(itemsHor, this.axisHorizontal.Item);
                RaiseUpdateProgress ();

                ProcessSelectedItem(itemsVer, this.axisVertical.Item);
                RaiseUpdateProgress ();

                // Timing items
                ProcessTimeItem(this.timingVariations.Item);
                RaiseUpdateProgress ();

                   // Vertical
                for ( int inyTmp = 0 ;  inyTmp < matrixVertical.Length; inyTmp ++ )
                {
                    // The vertical variation is applied once per row of the grid, then each
                    // horizontal variation is applied on top of it before recalculating.
                    this.ModifyDetails(matrixVertical[inyTmp], itemsVer);
                    // Horizontal
                    for ( int inxTmp = 0 ; inxTmp < matrixHorizontal.Length; inxTmp ++ )
                    {
                        this.ModifyDetails(matrixHorizontal[inxTmp], itemsHor);
                        project.OnCalculate();
               
                        // The project recalculates for each of the 21 combinations, and the
                        // current row is passed to SetGraphResults before the index advances.
                        results[indexing] = project.timePeriods.UpdateGraphResults ( project.timePeriod.GraphResults );

                        this.SetGraphResults (  indexing++ , inxTmp, inyTmp );

                        RaiseUpdateProgress ();
                    }
                }
            }
            finally 
            { 
                chart.Refresh (); 

                if (this.project != null)
                {
                    // Puts timing back and sets both variations to zero change, then recalculates
                    // so the project ends on its unmodified results, whether or not the sweep
                    // threw.
                    this.ModifyTimingDetails(
                    this.timingVariations.DurationMeaning,
                    this.timingVariations.ResetTickValue,this.timingVariations.Item );

                    this.ModifyDetails(0.0D, this.itemsVer);
                    this.ModifyDetails(0.0D, this.itemsHor);

                    project.OnCalculate();

                    project.DisableEvents = false;
                    RaiseCalculationFinished(); 
                }
            }

        }
        private void SetGraphResults(int i, int xPosition , int yPosition)
        {
            // The listed display indexes hold fractions and are scaled by 100 here.
            // ResetChartAreaYFormat gives the same indexes the format 0.00'%', whose quoted
            // percent sign is literal and does not scale again, so 0.125 plots as 12.5 and is
            // labelled 12.50%.
            int displayItem  = displayLine1.DisplayLineIndex;

            DataPoint point = new DataPoint ();
             // X is the horizontal change as a percentage, so 0.05 plots at 5.
             point.XValue		= matrixHorizontal[xPosition] * 100.00;

            // Percent multiply
            if ( displayItem == 0  || displayItem == 9 || displayItem== 10 || displayItem == 13 ||
                displayItem == 14 || displayItem == 15 || displayItem == 16 || displayItem== 28 ||
                displayItem == 33 || displayItem == 35 || displayItem == 36 || displayItem == 37  ||
                displayItem == 38 )       
                point.YValues		= new double[]{ results[i][ displayItem ] * 100.00 };
            else
                point.YValues		= new double[]{ results[i][ displayItem ] };

 
            // yPosition is the vertical step: 0 is the first (down) value, 1 is no change, and
            // anything else goes to the up line.
            if ( yPosition == 0 )
                this.seriesDownBy.Points.Add ( point );
            else if (yPosition == 1 )
                this.seriesNoChange.Points.Add ( point );
            else
                this.seriesUpBy.Points.Add ( point );
        }

        private void SetStandardGraphSeries ( Series value, string labelText, Color color, MarkerStyle marker)
        {
            value.LegendText = labelText;
            value.Type = SeriesChartType.Line;
            value.XValueType = ChartValueTypes.Double;
            value.BorderWidth = 1;
            value.MarkerStyle = marker;
            value.MarkerSize = 8;
            value.Color = color;

        }

        public void ResetDisplayResults ()
        {
            int indexing = 0;

            try
            {
                // Replots from results in the same vertical-major order without recalculating, so
                // it relies on all 21 rows having been filled by an earlier
                // CalculateSensitivityResult.
                this.InitaliseSeries ();

                for ( int inyTmp = 0 ;  inyTmp < matrixVertical.Length; inyTmp ++ )
                {
                    for ( int inxTmp = 0 ; inxTmp < matrixHorizontal.Length; inxTmp ++ )
                    {
                        this.SetGraphResults (  indexing++ , inxTmp, inyTmp );
                    }
                }
            }
            finally { chart.Refresh (); }
        }

        

        private void ResetChartAreaYFormat ()
        {
            int displayItem  = displayLine1.DisplayLineIndex;

            // Requires the chart to contain an area named Graph1.
            ChartArea   chartArea = chart.ChartAreas[ "Graph1" ];

            // Reset to false on each call so that only the count-style branch below turns on a
            // zero-based axis.
            chartArea.AxisY.StartFromZero = false;

            // Percent format items
            if ( displayItem == 0  || displayItem == 9 || displayItem== 10 || displayItem == 13 ||
                    displayItem == 14 || displayItem == 15 || displayItem == 16 || displayItem== 28 || 
                    displayItem == 33 || displayItem == 35 || displayItem == 36 || displayItem == 37  ||
                    displayItem == 38 )       
                chartArea.AxisY.LabelStyle.Format = "0.00'%'";
            else if (displayItem == 1 || displayItem == 2 || displayItem == 8 || displayItem == 18 ||
                    displayItem == 28 || displayItem == 34 )       
            {
                chartArea.AxisY.LabelStyle.Format = "#.##";
                chartArea.AxisY.StartFromZero = true;
            }
            else if ( displayItem == 6 || displayItem == 7 || displayItem == 26 )
                chartArea.AxisY.LabelStyle.Format = "#.##";
            else if ( displayItem == 29 )
                chartArea.AxisY.LabelStyle.Format = "##.# yrs";

            else
                chartArea.AxisY.LabelStyle.Format = CommonSettings.strDOLLAR + "#,##0;(" + CommonSettings.strDOLLAR +"#,##0)";
        }

        #endregion

    }
}
