// Stand-in for Dundas' chart control (the real control can't be had here): series and their
// data points. A data point keeps its values exactly, whether or not it is on a chart, because
// the program also reads them back as data.
using System;
using System.Collections;
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// One value of a series: an X value and its Y values (one by default, 0).
    /// </summary>
    public class DataPoint
    {
        private double[] yValues = new double[] { 0 };

        public DataPoint()
        {
            AxisLabel = "";
        }

        /// <summary>A number, or for date series a date as an OLE Automation date.</summary>
        public double XValue { get; set; }

        public double[] YValues
        {
            get { return yValues; }
            set { yValues = value ?? new double[0]; }
        }

        /// <summary>The text given as X value (AddXY with a string, DataBindXY).</summary>
        internal string AxisLabel { get; set; }
    }

    /// <summary>
    /// The points of a series, in the order they were added.
    /// </summary>
    public class DataPointCollection : System.Collections.ObjectModel.Collection<DataPoint>
    {
        private readonly Series series;

        internal DataPointCollection(Series series)
        {
            this.series = series;
        }

        /// <summary>Adds a point whose X value is a text label, a date or a number.</summary>
        public int AddXY(object xValue, double yValue)
        {
            DataPoint p = new DataPoint();
            if (xValue is string)
                p.AxisLabel = (string)xValue;
            else if (xValue is DateTime)
                p.XValue = ((DateTime)xValue).ToOADate();
            else if (xValue != null)
                p.XValue = Convert.ToDouble(xValue);
            p.YValues = new double[] { yValue };
            Add(p);
            return Count - 1;
        }

        public int AddY(double yValue)
        {
            DataPoint p = new DataPoint();
            p.YValues = new double[] { yValue };
            Add(p);
            return Count - 1;
        }

        /// <summary>Replaces the points by one point for each pair of X and Y values.</summary>
        public void DataBindXY(IEnumerable xValues, IEnumerable yValues)
        {
            Clear();
            IEnumerator x = xValues.GetEnumerator();
            foreach (object y in yValues)
                AddXY(x.MoveNext() ? x.Current : null, Convert.ToDouble(y));
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            base.InsertItem(index, item);
            series.Changed();
        }

        protected override void SetItem(int index, DataPoint item)
        {
            base.SetItem(index, item);
            series.Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            series.Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            series.Changed();
        }
    }

    /// <summary>
    /// A named list of points drawn in one chart area as points, lines, a spline, columns or a
    /// pie, as Type says.
    /// </summary>
    public class Series : ChartNamedElement
    {
        private readonly DataPointCollection points;

        /// <summary>The chart the series was last added to, repainted when the points change.</summary>
        internal Chart chart;

        public Series()
        {
            points = new DataPointCollection(this);
            Type = SeriesChartType.Column;
            XValueType = ChartValueTypes.Auto;
            BorderStyle = ChartDashStyle.Solid;
            BorderWidth = 1;
            MarkerStyle = MarkerStyle.None;
            MarkerSize = 5;
            ChartArea = "";
            LegendText = "";
            LabelFormat = "";
        }

        public Series(string name)
            : this()
        {
            Name = name;
        }

        public DataPointCollection Points { get { return points; } }

        public SeriesChartType Type { get; set; }

        public ChartValueTypes XValueType { get; set; }

        /// <summary>The name of the chart area; empty or unknown means the first one.</summary>
        public string ChartArea { get; set; }

        /// <summary>Empty until set; the chart then takes a colour from its palette.</summary>
        public Color Color { get; set; }

        public ChartDashStyle BorderStyle { get; set; }

        public int BorderWidth { get; set; }

        /// <summary>The legend shows this text, or the name when it is empty.</summary>
        public string LegendText { get; set; }

        /// <summary>The format of the value labels shown when ShowLabelAsValue is set.</summary>
        public string LabelFormat { get; set; }

        public bool ShowLabelAsValue { get; set; }

        public MarkerStyle MarkerStyle { get; set; }

        public int MarkerSize { get; set; }

        /// <summary>Empty uses the colour of the series.</summary>
        public Color MarkerColor { get; set; }

        public Color MarkerBorderColor { get; set; }

        #region Accepted, not drawn

        public Color BackGradientEndColor { get; set; }

        public GradientType BackGradientType { get; set; }

        public Color ShadowColor { get; set; }

        public int ShadowOffset { get; set; }

        #endregion

        internal void Changed()
        {
            if (chart != null)
                chart.RequestRepaint();
        }
    }

    /// <summary>
    /// The series of a chart. A series belongs to the chart it was last added to.
    /// </summary>
    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        internal SeriesCollection(Chart owner) : base(owner, "Series") { }

        protected override void InsertItem(int index, Series item)
        {
            base.InsertItem(index, item);
            item.chart = owner;
        }

        protected override void SetItem(int index, Series item)
        {
            Release(this[index]);
            base.SetItem(index, item);
            item.chart = owner;
        }

        protected override void RemoveItem(int index)
        {
            Release(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (Series s in this)
                Release(s);
            base.ClearItems();
        }

        private void Release(Series s)
        {
            if (s.chart == owner)
                s.chart = null;
        }
    }
}
