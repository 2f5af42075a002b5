using System;
using System.Drawing;
using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// Summary description for ChartingClasses.
	/// </summary>
	public class Charting
	{
		public Charting()
		{
		}

		#region Methods

		// Create a Chart Area with X,Y axis that use date format & normal number format, respectively.
		internal static Dundas.Charting.WinControl.ChartArea SetChartArea(string chartAreaName, string yFormat, string xFormat)
		{
			Dundas.Charting.WinControl.ChartArea chartArea = 
				new Dundas.Charting.WinControl.ChartArea();
		
			chartArea.Name = chartAreaName;
			chartArea.BackColor = Color.LemonChiffon;
			chartArea.BorderColor = Color.Empty; // Do not draw border around chart.
			chartArea.ShadowOffset = 0; // Do not draw a line-shadow.
			chartArea.AxisX.LabelsAutoFit = false; // Do not convert spaces to line-feeds.

			chartArea.AxisX.LabelStyle.Font = new Font("Arial", 8, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			chartArea.AxisX.LabelStyle.Format = xFormat;
			chartArea.AxisX.MajorGrid.LineColor = Color.LightSlateGray;
			chartArea.AxisX.MajorGrid.LineStyle = Dundas.Charting.WinControl.ChartDashStyle.Dash;
			chartArea.AxisX.MinorTickMark.Enabled = false;
			chartArea.AxisX.Margin = false;

			chartArea.AxisY.LabelsAutoFit = false;    // Do not convert spaces to line-feeds.
			// NaN on both limits leaves the Y range to the chart, so negative values remain
			// visible.
			chartArea.AxisY.Minimum = Double.NaN;     // Let the chart set the minimum.
			chartArea.AxisY.Maximum = Double.NaN;     // Let the chart set the maximum.
			chartArea.AxisY.LabelStyle.Font = new Font("Arial", 8, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			chartArea.AxisY.LabelStyle.Format = yFormat;  // Set to {S3} to change scale factor.
			chartArea.AxisY.MajorGrid.LineColor = Color.LightSlateGray;
			chartArea.AxisY.MajorGrid.LineStyle = Dundas.Charting.WinControl.ChartDashStyle.Dash;
			chartArea.AxisY.MinorTickMark.Enabled = false;

			return chartArea;
		}
        internal static Dundas.Charting.WinControl.ChartArea SetChartArea(string chartAreaName)
        {
            // The three sections are positive, negative in brackets, and zero shown as a blank
            // space.
            return Charting.SetChartArea(chartAreaName, CommonSettings.strDOLLAR + "#,##0;(" + 
                CommonSettings.strDOLLAR + "#,##0); ", "MMM/yy");
        }

        internal static Dundas.Charting.WinControl.ChartArea SetPieChartArea(string chartAreaName)
        {
            Dundas.Charting.WinControl.ChartArea chartArea =
                new Dundas.Charting.WinControl.ChartArea();

            chartArea.Name = chartAreaName;
            chartArea.BackColor = Color.Beige;

            return chartArea;
        }

		// Create a series to use a pie chart.
		internal static Dundas.Charting.WinControl.Series PieSeries(string seriesName, string chartAreaLink)
		{
			Dundas.Charting.WinControl.Series series = 
				new Dundas.Charting.WinControl.Series(seriesName);

			series.ChartArea = chartAreaLink; // Draw in this chart area.
			series.Type = Dundas.Charting.WinControl.SeriesChartType.Pie; // Draw as a pie chart.
			double[] yValues = {65, 25, 10}; // Values of the 3 slices in the pie chart.
			string[] xValues = {"Pie No.1", "Pie No.2", "Pie No.3" }; 

			// bind the double array to the "Pie" series.
			series.Points.DataBindXY(xValues, yValues);

			return series;
		}

		// Create a legend to be displayed at the left of the chart.
		internal static Dundas.Charting.WinControl.Legend StandardLegend(string legendName)
		{
			Dundas.Charting.WinControl.Legend newLegend = 
				new Dundas.Charting.WinControl.Legend(legendName);

			newLegend.Alignment = StringAlignment.Center;
			newLegend.BackColor = Color.Lavender;
			newLegend.BorderColor = Color.Gray;
			newLegend.Docking = Dundas.Charting.WinControl.LegendDocking.Left;
			newLegend.LegendStyle = Dundas.Charting.WinControl.LegendStyle.Column;
			newLegend.AutoFitText = true; // Convert spaces to line feeds.
			newLegend.ShadowOffset = 2;

			return newLegend;
		}

		/// <summary>
		/// Assumes the chart already has a legend named "Default", such as the one CreateChart
		/// adds; the indexer lookup fails otherwise. It uses a row layout, unlike the column layout
		/// from StandardLegend.
		/// </summary>
		internal static void LegendResetDefault(Dundas.Charting.WinControl.Chart chart)
		{
		
			Dundas.Charting.WinControl.Legend newLegend = chart.Legends["Default"];

			newLegend.Alignment = StringAlignment.Center;
			newLegend.BackColor = Color.Lavender;
			newLegend.BorderColor = Color.Gray;
			newLegend.Docking = Dundas.Charting.WinControl.LegendDocking.Left;
			newLegend.LegendStyle = Dundas.Charting.WinControl.LegendStyle.Row;
			newLegend.ShadowOffset = 2;

		}

		public static Dundas.Charting.WinControl.Chart CreateChart(string chartName)
		{

			// create a Dundas Chart User Control
			Dundas.Charting.WinControl.Chart iconSampleChart = 
				new Dundas.Charting.WinControl.Chart();
			
			iconSampleChart.Name = chartName;
			iconSampleChart.BorderLineStyle = Dundas.Charting.WinControl.ChartDashStyle.NotSet;
			iconSampleChart.BorderSkin.PageColor = System.Drawing.SystemColors.Control;
			iconSampleChart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.White;
			iconSampleChart.Palette = Dundas.Charting.WinControl.ChartColorPalette.None;
			iconSampleChart.Location = new System.Drawing.Point(0, 0);
			iconSampleChart.Size = new System.Drawing.Size(232, 694);
			iconSampleChart.Dock = System.Windows.Forms.DockStyle.Fill;
			// The default legend is replaced so it carries the standard styling under the name
			// "Default" that LegendResetDefault looks up.
			iconSampleChart.Legends.Clear();
			iconSampleChart.Legends.Add(Charting.StandardLegend("Default"));
			iconSampleChart.TabIndex = 0;

			// Create an empty chart title.
			Dundas.Charting.WinControl.Title chartTitle = 
				new Dundas.Charting.WinControl.Title();
			iconSampleChart.Titles.Add(chartTitle);

			return iconSampleChart;
		}

		public static Dundas.Charting.WinControl.Chart CreatePieChart(string chartName)
		{

			// Create a pie chart control and set its size and appearance.
			Dundas.Charting.WinControl.Chart iconSampleChart = 
				new Dundas.Charting.WinControl.Chart();
			iconSampleChart.Name = chartName;

			// Set a palette to make the chart look nice.
			iconSampleChart.Palette = Dundas.Charting.WinControl.ChartColorPalette.EarthTones;

            iconSampleChart.BackColor = Color.LightSteelBlue;
			
			iconSampleChart.Location = new System.Drawing.Point(0, 0);
			iconSampleChart.Size = new System.Drawing.Size(232, 694);
			iconSampleChart.Dock = System.Windows.Forms.DockStyle.Fill;
			// Pie charts start with no legend, so LegendResetDefault cannot be used on them until
			// one named "Default" is added.
			iconSampleChart.Legends.Clear();
			iconSampleChart.TabIndex = 0;

			return iconSampleChart;
		}

		// Chart's title; ex.: Project Cost Analysis; 
		internal static void ChartTitle(Dundas.Charting.WinControl.Chart chart, string name, int size)
		{
			// Set the text of the first chart title, in bold with the given size.
			Dundas.Charting.WinControl.Title chartTitle = 
				chart.Titles[0];

			chartTitle.Text = name;
			chartTitle.Font = new System.Drawing.Font(chartTitle.Font.Name, size, System.Drawing.FontStyle.Bold);

		}

		#endregion
	}
}
