// Stand-in for Dundas' chart control (the real control can't be had here): the chart areas,
// axes, legends and titles with their collections, and the enums the program sets. Members that
// only dress the chart (shadows, palette names, border skin) are kept but not drawn.
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    #region Enums

    public enum ChartColorPalette { None, Dundas, EarthTones }

    public enum ChartDashStyle { NotSet, Dash, Solid }

    public enum ChartValueTypes { Auto, Double, Date, DateTime }

    public enum GradientType { None, VerticalCenter }

    public enum LegendDocking { Left, Right }

    public enum LegendStyle { Column, Row }

    public enum MarkerStyle { None, Square, Circle, Diamond, Triangle, Cross, Star4 }

    public enum SeriesChartType { Column, Point, Line, Spline, Pie }

    #endregion

    #region Collections

    /// <summary>
    /// An element of the chart that is looked up by its name.
    /// </summary>
    public class ChartNamedElement
    {
        private string name = "";

        public string Name
        {
            get { return name; }
            set { name = value ?? ""; }
        }
    }

    /// <summary>
    /// A list of chart elements. Every change repaints the chart that owns the list.
    /// </summary>
    public class ChartElementCollection<T> : Collection<T>
    {
        internal Chart owner;

        internal ChartElementCollection(Chart owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Changed();
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed();
        }

        internal void Changed()
        {
            if (owner != null)
                owner.RequestRepaint();
        }
    }

    /// <summary>
    /// A list of named chart elements. Names are unique: an element added without a name gets
    /// the next free one, and a second element of the same name is refused.
    /// </summary>
    public class ChartNamedElementCollection<T> : ChartElementCollection<T> where T : ChartNamedElement
    {
        private readonly string prefix;

        internal ChartNamedElementCollection(Chart owner, string prefix)
            : base(owner)
        {
            this.prefix = prefix;
        }

        public T this[string name]
        {
            get
            {
                int i = GetIndex(name);
                if (i < 0)
                    throw new ArgumentException("No " + prefix + " named '" + name + "' in the chart.");
                return this[i];
            }
        }

        public int GetIndex(string name)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Name == name)
                    return i;
            return -1;
        }

        protected override void InsertItem(int index, T item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (item.Name.Length == 0)
            {
                int n = Count + 1;
                while (GetIndex(prefix + n) >= 0) n++;
                item.Name = prefix + n;
            }
            else if (GetIndex(item.Name) >= 0)
                throw new ArgumentException("A " + prefix + " named '" + item.Name + "' is already in the chart.");
            base.InsertItem(index, item);
        }
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea>
    {
        internal ChartAreaCollection(Chart owner) : base(owner, "ChartArea") { }
    }

    public class LegendCollection : ChartNamedElementCollection<Legend>
    {
        internal LegendCollection(Chart owner) : base(owner, "Legend") { }
    }

    public class TitleCollection : ChartElementCollection<Title>
    {
        internal TitleCollection(Chart owner) : base(owner) { }
    }

    #endregion

    #region Chart area and axes

    /// <summary>
    /// A plotting area with its two axes. Series name it through Series.ChartArea.
    /// </summary>
    public class ChartArea : ChartNamedElement
    {
        private readonly Axis axisX = new Axis();
        private readonly Axis axisY = new Axis();

        public ChartArea()
        {
            BackColor = Color.Empty;
            BorderColor = Color.Black;
        }

        public Axis AxisX { get { return axisX; } }

        public Axis AxisY { get { return axisY; } }

        public Color BackColor { get; set; }

        /// <summary>Empty draws no border round the plotting area.</summary>
        public Color BorderColor { get; set; }

        /// <summary>Accepted; no shadow is drawn.</summary>
        public int ShadowOffset { get; set; }
    }

    public class Axis
    {
        private readonly LabelStyle labelStyle = new LabelStyle();
        private readonly Grid majorGrid = new Grid();
        private readonly TickMark minorTickMark = new TickMark();

        public Axis()
        {
            Minimum = double.NaN;
            Maximum = double.NaN;
            StartFromZero = true;
            Margin = true;
            LabelsAutoFit = true;
            Title = "";
        }

        public LabelStyle LabelStyle { get { return labelStyle; } }

        public Grid MajorGrid { get { return majorGrid; } }

        public TickMark MinorTickMark { get { return minorTickMark; } }

        /// <summary>NaN lets the chart take the limit from the data.</summary>
        public double Minimum { get; set; }

        /// <summary>NaN lets the chart take the limit from the data.</summary>
        public double Maximum { get; set; }

        /// <summary>The value axis always shows zero when true.</summary>
        public bool StartFromZero { get; set; }

        /// <summary>Leaves half a step of room at both ends of the X axis when true.</summary>
        public bool Margin { get; set; }

        /// <summary>Accepted; labels are never wrapped.</summary>
        public bool LabelsAutoFit { get; set; }

        public string Title { get; set; }
    }

    public class LabelStyle
    {
        public LabelStyle()
        {
            Font = new Font("Microsoft Sans Serif", 8F);
            Format = "";
        }

        public Font Font { get; set; }

        /// <summary>A .NET format string; for date axes a DateTime format.</summary>
        public string Format { get; set; }
    }

    public class Grid
    {
        public Grid()
        {
            LineColor = Color.Black;
            LineStyle = ChartDashStyle.Solid;
        }

        public Color LineColor { get; set; }

        public ChartDashStyle LineStyle { get; set; }
    }

    /// <summary>Accepted; minor tick marks are never drawn.</summary>
    public class TickMark
    {
        public bool Enabled { get; set; }
    }

    #endregion

    #region Legend and title

    /// <summary>
    /// The legend lists the chart's series (for a pie, its points) with their colours.
    /// </summary>
    public class Legend : ChartNamedElement
    {
        public Legend(string name)
        {
            Name = name;
            Alignment = StringAlignment.Near;
            BackColor = Color.White;
            BorderColor = Color.Empty;
            Docking = LegendDocking.Right;
        }

        public StringAlignment Alignment { get; set; }

        /// <summary>Accepted; legend text is never wrapped.</summary>
        public bool AutoFitText { get; set; }

        public Color BackColor { get; set; }

        public Color BorderColor { get; set; }

        public LegendDocking Docking { get; set; }

        /// <summary>Accepted; the entries are always listed one under the other.</summary>
        public LegendStyle LegendStyle { get; set; }

        /// <summary>Accepted; no shadow is drawn.</summary>
        public int ShadowOffset { get; set; }
    }

    public class Title
    {
        public Title()
        {
            Font = new Font("Microsoft Sans Serif", 8F);
            Text = "";
        }

        public Font Font { get; set; }

        public string Text { get; set; }
    }

    /// <summary>Accepted; the chart draws no border skin.</summary>
    public class BorderSkinAttributes
    {
        public Color PageColor { get; set; }

        public Color FrameBackGradientEndColor { get; set; }
    }

    #endregion
}
