using System;
using System.ComponentModel;
using MireNix.Base;
using Brivero;

namespace MireNix.Model
{
    /// <summary>
    /// Performs the calculations to determine the spread of data based on sensitivity variations.
    /// </summary>
    [Serializable()]
    [Description("Defines a 3 way modification table to compare sensitivity changes against.")]
    [Category("Settings")]
    public class SensitivityTable : Sensitivity
    {
        /// <summary>
        /// Selects which variable to report back for each value in the matrix, i.e. taxation.
        /// </summary>
        protected SensitivityDisplay displayLine2;
        /// <summary>
        /// Together with displayLine1 these choose the three columns copied into each entry of
        /// displayResults.
        /// </summary>
        protected SensitivityDisplay displayLine3;

        /// <summary>
        /// The 7x7 results matrix holding results achieved from analysying transaction variables
        /// against three major areas; displayLine1,2,3 as required.
        /// </summary>
        protected String[][] results = new String[49][];

        /// <summary>
        /// Similar to the results above but has 7x7 x displayLine DisplayLineIndex values.
        /// </summary>
        protected String[][] displayResults = new String[49][];

        public SensitivityTable()
        {
            displayLine2 = new SensitivityDisplay();
            displayLine2.DisplayLine = SensitivitySelectionEnum.Internal_Rate_Of_Return_After_Finance;
            displayLine3 = new SensitivityDisplay();
            displayLine3.DisplayLine = SensitivitySelectionEnum.Benefit_Cost_Ratio;

            // 55 ticks, counted as 1 for the axis matrix, 4 for setup and 49 for the grid cells,
            // plus one spare.
            maxProgress = 55;
            // Sized to match the 7 positions ChangeFactorResult handles.
            matrixHorizontal = new double[7];
            matrixVertical = new double[7];
        }

        [Browsable(false)]
        public String[][] Results
        {
            get
            {
                return results;
            }
        }

        [Browsable(false)]
        public String[][] DisplayResults
        {
            get
            {
                return displayResults;
            }
        }

        public SensitivityDisplay DisplayLine2
        {
            get { return displayLine2; }
        }
        public SensitivityDisplay DisplayLine3
        {
            get { return displayLine3; }
        }

        /// <summary>
        /// Returns a display balanced string suited for grid displays.
        /// </summary>
        [Browsable(false)]
        public String DisplayLineTextGrid
        {
            get
            {
                return "Output #1:\t" + displayLine1.ToString() + "\r\nOutput #2:\t" + displayLine2.ToString() +
                "\r\nOutput #3:\t" + displayLine3.ToString();
            }
        }

        [Browsable(false)]
        public String DisplayLineText
        {
            get
            {
                return "Output #1: " + displayLine1.ToString() + ", Output #2: " + displayLine2.ToString() +
                    ", Output #3: " + displayLine3.ToString();
            }
        }

        /// <summary>
        /// Creates both the Horizontal and Vertical axis items; which is then used within the consoleidation
        /// Matrix.
        /// </summary>
        private void CreateAxisMatrix()
        {
            try
            {
                /// Calculate the changes required matrix along all axis items.
                double changesHorizontal = this.axisHorizontal.Changed;
                // Changed holds a fraction, since ChangeDisplay formats it with "p"; 0.04
                // therefore gives axis steps of -0.12 through 0.12.
                double changesVertical = this.axisVertical.Changed;

                for (int i = 0; i < 7; i++)
                {
                    /// Now factor through which ever axis changes have been required
                    /// into two 7 value arrays.
                    matrixHorizontal[i] = ChangeFactorResult(changesHorizontal, i);
                    matrixVertical[i] = ChangeFactorResult(changesVertical, i);
                }
            }
            finally
            {
                // Counts as a progress tick even if building the matrix throws.
                RaiseUpdateProgress();
            }
        }

        /// <summary>
        /// Performs the table calcualation between each variable specified within the 2nd and 3rd
        /// axis item; which can be attributed as either horizontal or vertical. 
        /// </summary>
        public void CalculateSensitivityTable()
        {
            int counter = 0;
            this.progressIndicator = 0;

            // Returns before raising CalculationFinished, so listeners receive no finish event
            // when validation fails.
            if (!CheckSelectedItem())
                return;

            CreateAxisMatrix();

            try
            {
                if (this.project == null)
                {
                    // Jumps the counter so this single tick reports completion.
                    progressIndicator = this.maxProgress - 1;
                    RaiseUpdateProgress();
                    RaiseCalculationFinished();
                    return;
                }

                // Events stay off until the finally block, which turns them on again only if the
                // project is still not null.
                project.DisableEvents = true;
                // A first recalculation before any change is applied, so the grid starts from
                // freshly calculated figures.
                project.OnCalculate();                      // Remove modifications occuring as part of load file process.
                RaiseUpdateProgress();

                ProcessSelectedItem(this.itemsHor, this.axisHorizontal.Item);
                RaiseUpdateProgress();
                ProcessSelectedItem(this.itemsVer, this.axisVertical.Item);
                RaiseUpdateProgress();
                // The timing shift is applied once and holds for all 49 cells, so every cell
                // includes the same time shift.
                ProcessTimeItem(this.timingVariations.Item);
                RaiseUpdateProgress();

                /// Create the result line data.
                /// This generates the given movements required for the selected
                /// item being analysised; so we are finding results for a possible number of 
                /// changes.
                ///
                /// +4.00%	|	-12.00%	-8.00%	-4.00%   0.00%	  4.00%	  8.00%	 12.00%
                /// +2.00%	|	-12.00%	-8.00%	-4.00%   0.00%	  4.00%	  8.00%	 12.00%
                ///  0.00%  |	-12.00%	-8.00%	-4.00%   0.00%	  4.00%	  8.00%	 12.00%
                /// -2.00% 	|	-12.00%	-8.00%	-4.00%   0.00%	  4.00%	  8.00%	 12.00%
                /// -4.00%	|	-12.00%	-8.00%	-4.00%   0.00%	  4.00%	  8.00%	 12.00%
                ///
                for (int v = 0; v < this.matrixVertical.Length; v++)
                {
                    // The vertical change is set once per row and stays in place while all seven
                    // horizontal values are tried.
                    ModifyDetails(this.matrixVertical[v], this.itemsVer);

                    for (int h = 0; h < this.matrixHorizontal.Length; h++)
                    {
                        ModifyDetails(this.matrixHorizontal[h], this.itemsHor);

                        project.OnCalculate();
                        // Row-major order: cell index = v * 7 + h, so counter runs 0 to 48 in step
                        // with the 49-entry arrays.
                        results[counter] = project.timePeriods.UpdateResults(project.timePeriod.Results);
                        this.SetDisplayResults(counter++);

                        RaiseUpdateProgress();
                    }
                }
            }
            finally
            {
                /// Reset all values back to the original state.
                this.ModifyTimingDetails(this.timingVariations.DurationMeaning, timingVariations.ResetTickValue, timingVariations.Item);
                // The finally block always puts both axes back to a zero change, even after an
                // exception partway through the grid.
                this.ModifyDetails(0, this.itemsVer);
                this.ModifyDetails(0, this.itemsHor);
                if (this.project != null)
                {
                    // A final recalculation so the project's results again reflect the unchanged
                    // inputs.
                    this.project.OnCalculate();
                    project.DisableEvents = false;
                    RaiseCalculationFinished();
                }
            }
        }

        /// <summary>
        /// Creates the actual display results on the fly.
        /// </summary>
        /// <param name="i"></param>
        private void SetDisplayResults(int i)
        {
            // Holds only the three chosen outputs, in the order of display lines 1, 2 and 3.
            String[] display = new String[3];
            int index1 = this.displayLine1.DisplayLineIndex;
            int index2 = this.displayLine2.DisplayLineIndex;
            int index3 = this.displayLine3.DisplayLineIndex;

            // Each index comes from the enum value, so results rows must be at least as long as
            // the largest selected index.
            display[0] = results[i][index1];
            display[1] = results[i][index2];
            display[2] = results[i][index3];

            displayResults[i] = display;
        }

        /// <summary>
        /// Reinitialises the display variable.
        /// </summary>
        public void ResetDisplayResults()
        {
            // Needs every results row filled; calling this before any full calculation meets null
            // rows and throws.
            for (int i = 0; i < results.Length; i++)
                SetDisplayResults(i);
        }
    }
}
