// Stand-in for PlexityHide's GTP.NET Gantt (the real control can't be had here): the date scale
// above the timeline, which holds the shown time span, its bounds and the zoom.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PlexityHide.GTP
{
    public enum FishEyeMagnification { Max }
    public enum ResizingType { Conservative }

    /// <summary>The time span shown, and a two-tier scale of it (coarse above, fine below).</summary>
    public class DateScaler : Control
    {
        private readonly Gantt gantt;
        private DateTime lowerBound = new DateTime(1900, 1, 1);
        private DateTime upperBound = new DateTime(2100, 1, 1);
        private DateTime startTime = DateTime.Today.AddDays(-7);
        private DateTime stopTime = DateTime.Today.AddMonths(2);
        private int panX = -1;
        private DateTime panStart;

        internal DateScaler(Gantt gantt)
        {
            this.gantt = gantt;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Control;
        }

        public DateTime LowerBound { get { return lowerBound; } set { lowerBound = value; Clamp(); } }
        public DateTime UpperBound { get { return upperBound; } set { upperBound = value; Clamp(); } }
        public DateTime StartTime { get { return startTime; } set { TimeSpanSet(value, stopTime > value ? stopTime : value.AddDays(1)); } }
        public DateTime StopTime { get { return stopTime; } set { TimeSpanSet(startTime < value ? startTime : value.AddDays(-1), value); } }

        /// <summary>Shows start to stop (kept within the bounds).</summary>
        public void TimeSpanSet(DateTime start, DateTime stop)
        {
            if (stop <= start) stop = start.AddDays(1);
            startTime = start;
            stopTime = stop;
            Clamp();
        }

        /// <summary>Each positive step doubles the span shown (zoom out), each negative step halves it.</summary>
        public void Zoom(int steps)
        {
            double days = (stopTime - startTime).TotalDays * Math.Pow(2, steps);
            days = Math.Max(1, Math.Min(days, (upperBound - lowerBound).TotalDays));
            DateTime center = startTime.AddDays((stopTime - startTime).TotalDays / 2);
            startTime = center.AddDays(-days / 2);
            stopTime = center.AddDays(days / 2);
            Clamp();
        }

        private void Clamp()
        {
            if (upperBound <= lowerBound) upperBound = lowerBound.AddDays(1);
            TimeSpan span = stopTime - startTime;
            if (span > upperBound - lowerBound) span = upperBound - lowerBound;
            if (startTime < lowerBound) startTime = lowerBound;
            if (startTime > upperBound - span) startTime = upperBound - span;
            stopTime = startTime + span;
            if (gantt != null) gantt.Repaint();
        }

        #region Mapping between time and pixels
        internal int X(DateTime t, int left, int width)
        {
            double f = (t - startTime).TotalSeconds / (stopTime - startTime).TotalSeconds;
            return left + (int)Math.Round(Math.Max(-1e6, Math.Min(1e6, f * width)));
        }

        internal TimeSpan Span(int pixels, int width)
        {
            return TimeSpan.FromSeconds((stopTime - startTime).TotalSeconds * pixels / Math.Max(1, width));
        }

        internal DateTime T(int x, int left, int width)
        {
            return startTime + Span(x - left, width);
        }
        #endregion

        #region Painting
        private enum Unit { Day, Week, Month, Quarter, Year, Decade }

        private DateTime Floor(DateTime t, Unit u)
        {
            switch (u)
            {
                case Unit.Day: return t.Date;
                case Unit.Week: return t.Date.AddDays(-(((int)t.DayOfWeek - (int)gantt.DateScalerProperties.StartOfWeek + 7) % 7));
                case Unit.Month: return new DateTime(t.Year, t.Month, 1);
                case Unit.Quarter: return new DateTime(t.Year, (t.Month - 1) / 3 * 3 + 1, 1);
                case Unit.Year: return new DateTime(t.Year, 1, 1);
                default: return new DateTime(Math.Max(1, t.Year / 10 * 10), 1, 1);
            }
        }

        private static DateTime Next(DateTime t, Unit u)
        {
            switch (u)
            {
                case Unit.Day: return t.AddDays(1);
                case Unit.Week: return t.AddDays(7);
                case Unit.Month: return t.AddMonths(1);
                case Unit.Quarter: return t.AddMonths(3);
                case Unit.Year: return t.AddYears(1);
                default: return t.AddYears(10);
            }
        }

        private static string Label(DateTime t, Unit u, bool upper)
        {
            switch (u)
            {
                case Unit.Day: return t.Day.ToString();
                case Unit.Week: return t.ToString("d MMM");
                case Unit.Month: return upper ? t.ToString("MMMM yyyy") : t.ToString("MMM");
                case Unit.Quarter: return "Q" + ((t.Month - 1) / 3 + 1);
                default: return t.Year.ToString();
            }
        }

        /// <summary>The unit of the lower tier: the finest whose steps are at least 30 pixels wide.</summary>
        internal int FineUnit(int width)
        {
            double pxPerDay = width / Math.Max(1e-6, (stopTime - startTime).TotalDays);
            double[] days = { 1, 7, 30, 91, 365, 3652 };
            for (int i = 0; i < days.Length; i++)
            {
                if (days[i] * pxPerDay >= 30) return i;
            }
            return days.Length - 1;
        }

        /// <summary>Draws the scale into r: the coarse steps above, the fine steps below.</summary>
        internal void PaintScale(Graphics g, Rectangle r)
        {
            Unit fine = (Unit)FineUnit(r.Width);
            Unit coarse = fine == Unit.Day || fine == Unit.Week ? Unit.Month : fine == Unit.Decade ? Unit.Decade : fine + 1;
            int mid = r.Top + r.Height / 2;
            g.FillRectangle(SystemBrushes.Control, r);
            g.DrawLine(SystemPens.ControlDark, r.Left, mid, r.Right, mid);
            g.DrawLine(SystemPens.ControlDark, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
            Region old = g.Clip;
            g.SetClip(r);
            PaintTier(g, r, coarse, r.Top, mid, true);
            PaintTier(g, r, fine, mid, r.Bottom, coarse == fine);
            g.Clip = old;
        }

        private void PaintTier(Graphics g, Rectangle r, Unit u, int top, int bottom, bool upper)
        {
            foreach (KeyValuePair<DateTime, DateTime> step in Steps(u))
            {
                int x1 = X(step.Key, r.Left, r.Width);
                int x2 = X(step.Value, r.Left, r.Width);
                g.DrawLine(SystemPens.ControlDark, x1, top, x1, bottom);
                string text = Label(step.Key, u, upper);
                SizeF size = g.MeasureString(text, Font);
                if (size.Width < x2 - x1)
                {
                    float tx = Math.Max(x1 + 2, r.Left + 2);
                    if (tx + size.Width > x2) tx = x1 + 2;
                    g.DrawString(text, Font, Brushes.Black, tx, top + (bottom - top - size.Height) / 2);
                }
            }
        }

        /// <summary>Draws a vertical line at each fine step of the scale into r.</summary>
        internal void PaintLines(Graphics g, Rectangle r, Color color)
        {
            using (Pen pen = new Pen(color))
            {
                foreach (KeyValuePair<DateTime, DateTime> step in Steps((Unit)FineUnit(r.Width)))
                {
                    int x = X(step.Key, r.Left, r.Width);
                    g.DrawLine(pen, x, r.Top, x, r.Bottom);
                }
            }
        }

        private IEnumerable<KeyValuePair<DateTime, DateTime>> Steps(Unit u)
        {
            DateTime t = Floor(startTime, u);
            for (int guard = 0; t < stopTime && guard < 2000; guard++)
            {
                DateTime n = Next(t, u);
                yield return new KeyValuePair<DateTime, DateTime>(t, n);
                t = n;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            PaintScale(e.Graphics, ClientRectangle);
        }
        #endregion

        #region Panning by dragging the scale
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                panX = e.X;
                panStart = startTime;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (panX >= 0 && e.Button == MouseButtons.Left)
            {
                TimeSpan span = stopTime - startTime;
                DateTime s = panStart - Span(e.X - panX, Width);
                TimeSpanSet(s, s + span);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            panX = -1;
        }
        #endregion
    }

    /// <summary>The scale's settings as the designer sets them; the time values go to the DateScaler.</summary>
    public class DateScalerProperties
    {
        private readonly DateScaler scaler;
        internal DateScalerProperties(DateScaler scaler) { this.scaler = scaler; StartOfWeek = DayOfWeek.Sunday; }
        public DateTime LowerBound { get { return scaler.LowerBound; } set { scaler.LowerBound = value; } }
        public DateTime UpperBound { get { return scaler.UpperBound; } set { scaler.UpperBound = value; } }
        public DateTime StartTime { get { return scaler.StartTime; } set { scaler.StartTime = value; } }
        public DateTime StopTime { get { return scaler.StopTime; } set { scaler.StopTime = value; } }
        public DayOfWeek StartOfWeek { get; set; }
        public ContextMenuStrip ContextMenuStrip { get { return scaler.ContextMenuStrip; } set { scaler.ContextMenuStrip = value; } }
        public Color FishEyeColor { get; set; }
        public bool FishEyeenabled { get; set; }
        public FishEyeMagnification FishEyeMagnification { get; set; }
        public Color MarkerTextColor { get; set; }
        public ResizingType ResizeType { get; set; }
        public Color ScaleMarkerColor { get; set; }
        public bool ShowWeekNumbers { get; set; }
        public Color SpanTextColor { get; set; }
        public bool UseDayNumbersNotWeeks { get; set; }
    }
}
