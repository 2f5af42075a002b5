// Stand-in for Dundas' gauge control (the real control can't be had here): circular gauges with
// their scales, ranges, pointers and labels, the collections that hold them by name, and the
// enums the program sets. Positions and sizes are percentages, as in the program's calls.
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Dundas.Gauges.WinControl
{
    #region Enums

    public enum BackFrameShape { AutoShape, Circular, Rectangular }

    public enum BackFrameStyle { None }

    public enum CircularPointerType { Needle, Marker }

    public enum MarkerStyle { None, Triangle, Rectangle, Diamond }

    /// <summary>Where a pointer sits: inside the scale, across it or outside it.</summary>
    public enum Placement { Inside, Cross, Outside }

    #endregion

    #region Collections

    public class NamedElement
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A list of gauge elements found by name. Adding an element repaints the container.
    /// </summary>
    public class NamedCollection<T> : Collection<T> where T : NamedElement
    {
        internal Action<T> added;

        /// <summary>The element of that name, or null.</summary>
        public T GetByName(string name)
        {
            foreach (T item in this)
                if (item.Name == name)
                    return item;
            return null;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (added != null)
                added(item);
        }
    }

    public class CircularGaugeCollection : NamedCollection<CircularGauge> { }

    public class CircularScaleCollection : NamedCollection<CircularScale> { }

    public class CircularRangeCollection : NamedCollection<CircularRange> { }

    public class CircularPointerCollection : NamedCollection<CircularPointer> { }

    public class GaugeLabelCollection : NamedCollection<GaugeLabel> { }

    #endregion

    #region Positions

    /// <summary>A position in percent of the parent's width (X) and height (Y).</summary>
    public class GaugeLocation
    {
        public float X { get; set; }

        public float Y { get; set; }
    }

    /// <summary>A size in percent of the parent's width and height.</summary>
    public class GaugeSize
    {
        public float Width { get; set; }

        public float Height { get; set; }
    }

    /// <summary>Accepted; no back frame is drawn.</summary>
    public class BackFrame
    {
        public BackFrameShape Shape { get; set; }

        public BackFrameStyle Style { get; set; }
    }

    #endregion

    #region Gauge

    /// <summary>
    /// A round dial placed in its container at Location with Size (percent); its scales turn
    /// round PivotPoint (percent of the gauge).
    /// </summary>
    public class CircularGauge : NamedElement
    {
        private readonly GaugeLocation location = new GaugeLocation();
        private readonly GaugeSize size = new GaugeSize { Width = 100, Height = 100 };
        private readonly GaugeLocation pivotPoint = new GaugeLocation { X = 50, Y = 50 };
        private readonly BackFrame backFrame = new BackFrame();
        private readonly CircularScaleCollection scales = new CircularScaleCollection();
        private readonly CircularRangeCollection ranges = new CircularRangeCollection();
        private readonly CircularPointerCollection pointers = new CircularPointerCollection();

        internal GaugeContainer container;

        public CircularGauge()
        {
            pointers.added = p => { p.gauge = this; Repaint(); };
            scales.added = s => Repaint();
            ranges.added = r => Repaint();
        }

        public GaugeLocation Location { get { return location; } }

        public GaugeSize Size { get { return size; } }

        public GaugeLocation PivotPoint { get { return pivotPoint; } }

        public BackFrame BackFrame { get { return backFrame; } }

        public CircularScaleCollection Scales { get { return scales; } }

        public CircularRangeCollection Ranges { get { return ranges; } }

        public CircularPointerCollection Pointers { get { return pointers; } }

        /// <summary>Shown when the mouse rests on the gauge.</summary>
        public string ToolTip { get; set; }

        internal void Repaint()
        {
            if (container != null)
                container.Repaint();
        }
    }

    #endregion

    #region Scale, range, pointer

    /// <summary>
    /// A scale from Minimum to Maximum along an arc. Angles are in degrees, clockwise from the
    /// bottom of the dial; Radius and widths are percent of the gauge's smaller side.
    /// </summary>
    public class CircularScale : NamedElement
    {
        private readonly ScaleLabelStyle labelStyle = new ScaleLabelStyle();
        private readonly TickMark majorTickMark = new TickMark { Width = 3, Length = 14 };
        private readonly TickMark minorTickMark = new TickMark { Width = 1, Length = 6 };

        public CircularScale()
        {
            Minimum = 0;
            Maximum = 100;
            StartAngle = 20;
            SweepAngle = 320;
            Radius = 37;
            Width = 5;
            FillColor = Color.LightGray;
        }

        public double Minimum { get; set; }

        public double Maximum { get; set; }

        public float StartAngle { get; set; }

        public float SweepAngle { get; set; }

        public float Radius { get; set; }

        /// <summary>The width of the scale's band; 0 draws no band.</summary>
        public float Width { get; set; }

        public Color FillColor { get; set; }

        public ScaleLabelStyle LabelStyle { get { return labelStyle; } }

        public TickMark MajorTickMark { get { return majorTickMark; } }

        public TickMark MinorTickMark { get { return minorTickMark; } }

        /// <summary>Accepted; no shadow is drawn.</summary>
        public float ShadowOffset { get; set; }
    }

    public class ScaleLabelStyle
    {
        public ScaleLabelStyle()
        {
            TextColor = Color.Black;
            DistanceFromScale = 2;
        }

        public Color TextColor { get; set; }

        /// <summary>The gap between the major tick marks and the labels, inwards.</summary>
        public float DistanceFromScale { get; set; }

        /// <summary>Accepted; labels are always upright.</summary>
        public bool RotateLabels { get; set; }
    }

    public class TickMark
    {
        public TickMark()
        {
            Interval = double.NaN;
            FillColor = Color.Black;
            Shape = MarkerStyle.Rectangle;
        }

        /// <summary>NaN lets the scale choose a round interval (minor marks: a fifth of it).</summary>
        public double Interval { get; set; }

        public Color FillColor { get; set; }

        public Color BorderColor { get; set; }

        public MarkerStyle Shape { get; set; }

        public float Width { get; set; }

        internal float Length { get; set; }
    }

    /// <summary>
    /// A band along the scale from StartValue to EndValue, whose width changes from StartWidth to
    /// EndWidth. A positive DistanceFromScale moves it inwards.
    /// </summary>
    public class CircularRange : NamedElement
    {
        public CircularRange()
        {
            StartWidth = 10;
            EndWidth = 10;
            FillColor = Color.Lime;
        }

        public double StartValue { get; set; }

        public double EndValue { get; set; }

        public float StartWidth { get; set; }

        public float EndWidth { get; set; }

        public float DistanceFromScale { get; set; }

        public Color FillColor { get; set; }

        /// <summary>When set, the band shades from FillColor to this colour.</summary>
        public Color FillGradientEndColor { get; set; }
    }

    /// <summary>
    /// A needle from the pivot, or a marker on the scale, at Value on the gauge's first scale.
    /// Setting Value repaints the gauge.
    /// </summary>
    public class CircularPointer : NamedElement
    {
        private double value;

        internal CircularGauge gauge;

        public CircularPointer()
        {
            Type = CircularPointerType.Needle;
            MarkerStyle = MarkerStyle.Diamond;
            Placement = Placement.Cross;
            FillColor = Color.White;
            Width = 15;
            NeedleCapWidth = 15;
        }

        public double Value
        {
            get { return value; }
            set
            {
                this.value = value;
                if (gauge != null)
                    gauge.Repaint();
            }
        }

        public CircularPointerType Type { get; set; }

        public MarkerStyle MarkerStyle { get; set; }

        public Placement Placement { get; set; }

        public Color FillColor { get; set; }

        public Color BorderColor { get; set; }

        public float Width { get; set; }

        public float NeedleCapWidth { get; set; }

        public float DistanceFromScale { get; set; }
    }

    #endregion

    #region Label

    /// <summary>
    /// A text placed at Location with Size (percent) in the gauge that Parent names
    /// ("CircularGauges.NAME"), or in the container when Parent is empty.
    /// </summary>
    public class GaugeLabel : NamedElement
    {
        private readonly GaugeLocation location = new GaugeLocation();
        private readonly GaugeSize size = new GaugeSize { Width = 20, Height = 10 };

        public GaugeLabel()
        {
            Text = "";
            Parent = "";
            TextColor = Color.Black;
            TextAlignment = ContentAlignment.TopLeft;
        }

        public GaugeLocation Location { get { return location; } }

        public GaugeSize Size { get { return size; } }

        public string Parent { get; set; }

        public string Text { get; set; }

        public Color TextColor { get; set; }

        public ContentAlignment TextAlignment { get; set; }

        public Color BackColor { get; set; }

        /// <summary>When set, the back shades from BackColor to this colour.</summary>
        public Color BackGradientEndColor { get; set; }

        public Color BorderColor { get; set; }
    }

    #endregion
}
