// Stand-in for Dundas' gauge control (the real control can't be had here): a Windows Forms
// control that paints its circular gauges (scales with tick marks and labels, ranges, needles
// and markers at their values) and its labels with System.Drawing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dundas.Gauges.WinControl
{
    public class GaugeContainer : Control, ISupportInitialize
    {
        private readonly CircularGaugeCollection circularGauges = new CircularGaugeCollection();
        private readonly GaugeLabelCollection labels = new GaugeLabelCollection();
        private readonly BackFrame backFrame = new BackFrame();
        private readonly ToolTip toolTip = new ToolTip();
        private bool initializing;

        public GaugeContainer()
        {
            circularGauges.added = g => { g.container = this; Repaint(); };
            labels.added = l => Repaint();
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public CircularGaugeCollection CircularGauges { get { return circularGauges; } }

        public GaugeLabelCollection Labels { get { return labels; } }

        /// <summary>Accepted; no back frame is drawn.</summary>
        public BackFrame BackFrame { get { return backFrame; } }

        #region ISupportInitialize

        public void BeginInit()
        {
            initializing = true;
        }

        public void EndInit()
        {
            initializing = false;
            Repaint();
        }

        #endregion

        /// <summary>Repaints the gauges once they are on screen and set up.</summary>
        internal void Repaint()
        {
            if (!initializing && IsHandleCreated && !IsDisposed)
                Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            string text = null;
            foreach (CircularGauge g in circularGauges)
                if (GaugeBounds(g).Contains(e.Location))
                    text = g.ToolTip;
            if (toolTip.GetToolTip(this) != (text ?? ""))
                toolTip.SetToolTip(this, text);
        }

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (CircularGauge gauge in circularGauges)
                PaintGauge(g, gauge);
            foreach (GaugeLabel label in labels)
                PaintLabel(g, label);
            base.OnPaint(e);
        }

        private RectangleF GaugeBounds(CircularGauge gauge)
        {
            return new RectangleF(gauge.Location.X * Width / 100f, gauge.Location.Y * Height / 100f,
                gauge.Size.Width * Width / 100f, gauge.Size.Height * Height / 100f);
        }

        private void PaintGauge(Graphics g, CircularGauge gauge)
        {
            RectangleF r = GaugeBounds(gauge);
            PointF pivot = new PointF(r.Left + gauge.PivotPoint.X * r.Width / 100f, r.Top + gauge.PivotPoint.Y * r.Height / 100f);
            float unit = Math.Min(r.Width, r.Height) / 100f;
            if (unit <= 0)
                return;

            foreach (CircularScale scale in gauge.Scales)
            {
                float radius = scale.Radius * unit;
                if (scale.Width > 0)
                    using (SolidBrush b = new SolidBrush(scale.FillColor))
                        FillBand(g, b, scale, pivot, scale.Minimum, scale.Maximum, radius, radius - scale.Width * unit, radius - scale.Width * unit);
            }

            // In this stub, every range and pointer is laid out on the first scale, or on a new
            // scale's default values when the gauge has none. In Dundas, each range and pointer
            // names the scale it belongs to.
            CircularScale first = gauge.Scales.Count > 0 ? gauge.Scales[0] : new CircularScale();
            foreach (CircularRange range in gauge.Ranges)
            {
                float outer = (first.Radius - range.DistanceFromScale) * unit;
                Brush b = range.FillGradientEndColor.IsEmpty ? (Brush)new SolidBrush(range.FillColor)
                    : new LinearGradientBrush(new RectangleF(pivot.X - outer, pivot.Y - outer, 2 * outer + 1, 2 * outer + 1),
                        range.FillColor, range.FillGradientEndColor, LinearGradientMode.Horizontal);
                using (b)
                    FillBand(g, b, first, pivot, range.StartValue, range.EndValue,
                        outer, outer - range.StartWidth * unit, outer - range.EndWidth * unit);
            }

            foreach (CircularScale scale in gauge.Scales)
                PaintTicks(g, scale, pivot, unit);

            foreach (CircularPointer pointer in gauge.Pointers)
                PaintPointer(g, first, pointer, pivot, unit);
        }

        private void PaintTicks(Graphics g, CircularScale scale, PointF pivot, float unit)
        {
            double span = scale.Maximum - scale.Minimum;
            if (span <= 0)
                return;
            double major = double.IsNaN(scale.MajorTickMark.Interval) || scale.MajorTickMark.Interval <= 0
                ? Nice(span / 5) : scale.MajorTickMark.Interval;
            double minor = double.IsNaN(scale.MinorTickMark.Interval) || scale.MinorTickMark.Interval <= 0
                ? major / 5 : scale.MinorTickMark.Interval;
            float radius = scale.Radius * unit;

            if (span / minor <= 500)
                for (double v = scale.Minimum; v <= scale.Maximum + minor * 1e-6; v += minor)
                    PaintMark(g, scale.MinorTickMark, Angle(scale, v), pivot, radius, scale.MinorTickMark.Length * unit, scale.MinorTickMark.Width * unit);

            float labelRadius = radius - (scale.MajorTickMark.Length + scale.LabelStyle.DistanceFromScale + 6) * unit;
            List<RectangleF> drawn = new List<RectangleF>();
            // In this stub, scale labels use a fixed typeface whose size follows the radius.
            // Dundas takes the label font from the scale's label style.
            using (Font font = new Font("Microsoft Sans Serif", Math.Max(5f, Math.Min(8f, radius / 6f))))
            using (SolidBrush text = new SolidBrush(scale.LabelStyle.TextColor))
            using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                for (double v = scale.Minimum; v <= scale.Maximum + major * 1e-6 && span / major <= 100; v += major)
                {
                    double value = Math.Round(v / major) * major;
                    float a = Angle(scale, value);
                    PaintMark(g, scale.MajorTickMark, a, pivot, radius, scale.MajorTickMark.Length * unit, scale.MajorTickMark.Width * unit);
                    // A label that would overlap one already drawn is left out.
                    string label = value.ToString("G6");
                    SizeF size = g.MeasureString(label, font);
                    PointF at = OnCircle(pivot, labelRadius, a);
                    RectangleF box = new RectangleF(at.X - size.Width / 2, at.Y - size.Height / 2, size.Width, size.Height);
                    if (drawn.Exists(d => d.IntersectsWith(box)))
                        continue;
                    drawn.Add(box);
                    g.DrawString(label, font, text, box, sf);
                }
            }
        }

        private void PaintPointer(Graphics g, CircularScale scale, CircularPointer pointer, PointF pivot, float unit)
        {
            double v = Math.Max(Math.Min(scale.Minimum, scale.Maximum), Math.Min(Math.Max(scale.Minimum, scale.Maximum), pointer.Value));
            float a = Angle(scale, v);
            float radius = scale.Radius * unit;
            using (SolidBrush b = new SolidBrush(pointer.FillColor))
            using (Pen p = new Pen(pointer.BorderColor.IsEmpty ? Color.Transparent : pointer.BorderColor))
            {
                if (pointer.Type == CircularPointerType.Marker)
                {
                    float length = pointer.Width * unit * 0.8f, width = pointer.Width * unit * 0.6f;
                    float outer = pointer.Placement == Placement.Cross ? radius + length / 2
                        : pointer.Placement == Placement.Outside ? radius + pointer.DistanceFromScale * unit + length
                        : radius - pointer.DistanceFromScale * unit;
                    PointF[] shape = MarkShape(pointer.MarkerStyle, a, pivot, outer, length, width);
                    g.FillPolygon(b, shape);
                    g.DrawPolygon(p, shape);
                }
                else
                {
                    float half = Math.Max(1.5f, pointer.Width * unit / 4);
                    float length = pointer.Placement == Placement.Inside ? radius * 0.9f : radius;
                    PointF[] needle = { OnCircle(pivot, length, a), OnCircle(pivot, half, a + 90), OnCircle(pivot, half, a - 90) };
                    g.FillPolygon(b, needle);
                    g.DrawPolygon(p, needle);
                    float cap = pointer.NeedleCapWidth * unit / 2;
                    g.FillEllipse(Brushes.DimGray, pivot.X - cap, pivot.Y - cap, 2 * cap, 2 * cap);
                }
            }
        }

        private void PaintLabel(Graphics g, GaugeLabel label)
        {
            RectangleF parent = ClientRectangle;
            const string prefix = "CircularGauges.";
            if (label.Parent != null && label.Parent.StartsWith(prefix))
            {
                CircularGauge gauge = circularGauges.GetByName(label.Parent.Substring(prefix.Length));
                if (gauge != null)
                    parent = GaugeBounds(gauge);
            }
            RectangleF r = new RectangleF(parent.Left + label.Location.X * parent.Width / 100f, parent.Top + label.Location.Y * parent.Height / 100f,
                label.Size.Width * parent.Width / 100f, label.Size.Height * parent.Height / 100f);
            if (r.Width <= 0 || r.Height <= 0)
                return;
            if (!label.BackColor.IsEmpty)
            {
                Brush b = label.BackGradientEndColor.IsEmpty ? (Brush)new SolidBrush(label.BackColor)
                    : new LinearGradientBrush(r, label.BackColor, label.BackGradientEndColor, LinearGradientMode.Vertical);
                using (b)
                    g.FillRectangle(b, r);
            }
            if (!label.BorderColor.IsEmpty)
                using (Pen p = new Pen(label.BorderColor))
                    g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
            using (SolidBrush b = new SolidBrush(label.TextColor))
            using (StringFormat sf = Format(label.TextAlignment))
                g.DrawString(label.Text, Font, b, r, sf);
        }

        #endregion

        #region Geometry

        /// <summary>The screen angle (degrees, clockwise from 3 o'clock) of a value.</summary>
        private static float Angle(CircularScale scale, double value)
        {
            double span = scale.Maximum - scale.Minimum;
            double part = span == 0 ? 0 : (value - scale.Minimum) / span;
            return 90f + scale.StartAngle + (float)(part * scale.SweepAngle);
        }

        private static PointF OnCircle(PointF pivot, float radius, float angle)
        {
            double rad = angle * Math.PI / 180;
            return new PointF(pivot.X + (float)(Math.Cos(rad) * radius), pivot.Y + (float)(Math.Sin(rad) * radius));
        }

        /// <summary>A band along the scale whose width changes evenly from its start to its end.</summary>
        private static void FillBand(Graphics g, Brush brush, CircularScale scale, PointF pivot, double from, double to,
            float outer, float innerFrom, float innerTo)
        {
            const int steps = 40;
            PointF[] shape = new PointF[2 * (steps + 1)];
            for (int i = 0; i <= steps; i++)
            {
                double v = from + (to - from) * i / steps;
                float a = Angle(scale, v);
                shape[i] = OnCircle(pivot, outer, a);
                shape[2 * steps + 1 - i] = OnCircle(pivot, innerFrom + (innerTo - innerFrom) * i / steps, a);
            }
            g.FillPolygon(brush, shape);
        }

        private static void PaintMark(Graphics g, TickMark mark, float angle, PointF pivot, float outer, float length, float width)
        {
            PointF[] shape = MarkShape(mark.Shape, angle, pivot, outer, length, Math.Max(1, width));
            using (SolidBrush b = new SolidBrush(mark.FillColor))
                g.FillPolygon(b, shape);
            if (!mark.BorderColor.IsEmpty && mark.BorderColor.A > 0)
                using (Pen p = new Pen(mark.BorderColor))
                    g.DrawPolygon(p, shape);
        }

        /// <summary>A mark pointing at the pivot, from radius outer inwards over length.</summary>
        private static PointF[] MarkShape(MarkerStyle style, float angle, PointF pivot, float outer, float length, float width)
        {
            float inner = outer - length, mid = outer - length / 2;
            float side = (float)(width / 2 / Math.Max(1, mid) * 180 / Math.PI);
            switch (style)
            {
                case MarkerStyle.Triangle:
                    return new[] { OnCircle(pivot, outer, angle - side), OnCircle(pivot, outer, angle + side), OnCircle(pivot, inner, angle) };
                case MarkerStyle.Diamond:
                    return new[] { OnCircle(pivot, outer, angle), OnCircle(pivot, mid, angle + side), OnCircle(pivot, inner, angle), OnCircle(pivot, mid, angle - side) };
                default:
                    return new[] { OnCircle(pivot, outer, angle - side), OnCircle(pivot, outer, angle + side),
                        OnCircle(pivot, inner, angle + side), OnCircle(pivot, inner, angle - side) };
            }
        }

        private static double Nice(double step)
        {
            if (double.IsNaN(step) || double.IsInfinity(step) || step <= 0)
                return 1;
            double e = Math.Pow(10, Math.Floor(Math.Log10(step)));
            double f = step / e;
            return (f < 1.5 ? 1 : f < 3 ? 2 : f < 7 ? 5 : 10) * e;
        }

        private static StringFormat Format(ContentAlignment a)
        {
            StringFormat sf = new StringFormat();
            int i = 0;
            while ((1 << i) < (int)a) i++;
            sf.LineAlignment = (StringAlignment)(i / 4);
            sf.Alignment = (StringAlignment)(i % 4);
            return sf;
        }

        #endregion
    }
}
