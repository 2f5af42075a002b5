// Stand-in for Dundas' chart control (the real control can't be had here): draws a chart with
// System.Drawing: titles at the top, the legend at its docked side, then each chart area with
// its axes, grid, axis labels and series (points, lines, splines, columns), or a pie.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Paints a chart onto any Graphics within the given bounds, so the control on screen, saved
    /// images and printed pages share one picture. Paint fills the background, stacks the titles
    /// from the top, fixes one colour per series (its own, or the palette's by the series'
    /// position), and lets DrawLegend take a strip from its docked side. The rest is split into a
    /// near-square grid of cells, one per chart area, and series whose chart area matches no area's
    /// name go to the first cell. Each cell is clipped and passed to DrawArea, which draws the
    /// first pie series it holds as a pie, or else scales both axes from the data and draws the
    /// grid, the labels, and the columns, lines, splines and markers. XTicks, Nice and FormatNumber
    /// supply the tick positions and the label text.
    /// </summary>
    internal static class ChartPainter
    {
        private static readonly Color[] Bright = { Color.SteelBlue, Color.DarkOrange, Color.ForestGreen,
            Color.Firebrick, Color.MediumPurple, Color.SaddleBrown, Color.Orchid, Color.Gray, Color.Olive, Color.Teal };
        private static readonly Color[] Earth = { Color.Sienna, Color.Olive, Color.Peru, Color.DarkKhaki,
            Color.SaddleBrown, Color.Tan, Color.DarkOliveGreen, Color.Chocolate, Color.RosyBrown, Color.Goldenrod };

        private static Color PaletteColor(Chart chart, int i)
        {
            Color[] p = chart.Palette == ChartColorPalette.EarthTones ? Earth : Bright;
            return p[i % p.Length];
        }

        internal static void Paint(Chart chart, Graphics g, Rectangle bounds)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (SolidBrush b = new SolidBrush(chart.BackColor))
                g.FillRectangle(b, bounds);
            Rectangle r = Rectangle.Inflate(bounds, -4, -4);

            foreach (Title t in chart.Titles)
            {
                if (string.IsNullOrEmpty(t.Text) || r.Height <= 0)
                    continue;
                int h = (int)Math.Ceiling(g.MeasureString(t.Text, t.Font, Math.Max(1, r.Width)).Height);
                using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center })
                    g.DrawString(t.Text, t.Font, Brushes.Black, new RectangleF(r.Left, r.Top, r.Width, h), sf);
                r = new Rectangle(r.Left, r.Top + h + 4, r.Width, r.Height - h - 4);
            }

            Dictionary<Series, Color> colors = new Dictionary<Series, Color>();
            for (int i = 0; i < chart.Series.Count; i++)
            {
                Series s = chart.Series[i];
                colors[s] = s.Color.IsEmpty ? PaletteColor(chart, i) : s.Color;
            }

            // This stub draws only the first legend, while the Dundas chart draws each enabled
            // legend in its Legends collection.
            if (chart.Legends.Count > 0)
                r = DrawLegend(chart, chart.Legends[0], g, r, colors);

            List<ChartArea> areas = new List<ChartArea>(chart.ChartAreas);
            if (areas.Count == 0 && chart.Series.Count > 0)
                areas.Add(new ChartArea());
            if (areas.Count == 0 || r.Width < 10 || r.Height < 10)
                return;

            int cols = (int)Math.Ceiling(Math.Sqrt(areas.Count));
            int rows = (areas.Count + cols - 1) / cols;
            for (int k = 0; k < areas.Count; k++)
            {
                Rectangle cell = new Rectangle(r.Left + (k % cols) * r.Width / cols, r.Top + (k / cols) * r.Height / rows,
                    r.Width / cols, r.Height / rows);
                List<Series> list = new List<Series>();
                foreach (Series s in chart.Series)
                {
                    bool known = areas.Exists(a => a.Name == s.ChartArea);
                    if (s.ChartArea == areas[k].Name || (!known && k == 0))
                        list.Add(s);
                }
                GraphicsState state = g.Save();
                g.SetClip(cell);
                DrawArea(chart, areas[k], list, g, cell, colors);
                g.Restore(state);
            }
        }

        #region Legend

        private static Rectangle DrawLegend(Chart chart, Legend legend, Graphics g, Rectangle r, Dictionary<Series, Color> colors)
        {
            List<string> texts = new List<string>();
            List<Color> swatches = new List<Color>();
            List<Series> owners = new List<Series>();
            foreach (Series s in chart.Series)
            {
                if (s.Type == SeriesChartType.Pie)
                {
                    for (int j = 0; j < s.Points.Count; j++)
                    {
                        DataPoint p = s.Points[j];
                        texts.Add(p.AxisLabel.Length > 0 ? p.AxisLabel : FormatNumber(Y(p), s.LabelFormat));
                        swatches.Add(PaletteColor(chart, j));
                        owners.Add(null);
                    }
                }
                else
                {
                    texts.Add(s.LegendText.Length > 0 ? s.LegendText : s.Name);
                    swatches.Add(colors[s]);
                    owners.Add(s);
                }
            }
            if (texts.Count == 0)
                return r;

            using (Font font = new Font("Microsoft Sans Serif", 8F))
            {
                float textW = 0;
                foreach (string t in texts)
                    textW = Math.Max(textW, g.MeasureString(t, font).Width);
                int lineH = font.Height + 4;
                int w = Math.Min((int)textW + 40, r.Width / 3);
                int h = Math.Min(texts.Count * lineH + 8, r.Height);
                int y = legend.Alignment == StringAlignment.Center ? r.Top + (r.Height - h) / 2 :
                    legend.Alignment == StringAlignment.Far ? r.Bottom - h : r.Top;
                int x = legend.Docking == LegendDocking.Left ? r.Left : r.Right - w;
                Rectangle box = new Rectangle(x, y, w, h);
                if (!legend.BackColor.IsEmpty)
                    using (SolidBrush b = new SolidBrush(legend.BackColor))
                        g.FillRectangle(b, box);
                if (!legend.BorderColor.IsEmpty)
                    using (Pen p = new Pen(legend.BorderColor))
                        g.DrawRectangle(p, box);

                using (StringFormat sf = new StringFormat { Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
                {
                    for (int i = 0; i < texts.Count && 4 + (i + 1) * lineH <= h; i++)
                    {
                        int ly = y + 4 + i * lineH;
                        Series s = owners[i];
                        if (s != null && s.Type != SeriesChartType.Column)
                        {
                            if (s.Type != SeriesChartType.Point)
                                using (Pen p = SeriesPen(s, swatches[i]))
                                    g.DrawLine(p, x + 4, ly + lineH / 2, x + 24, ly + lineH / 2);
                            DrawMarker(g, s, swatches[i], new PointF(x + 14, ly + lineH / 2f));
                        }
                        else
                            using (SolidBrush b = new SolidBrush(swatches[i]))
                                g.FillRectangle(b, x + 6, ly + 2, 16, lineH - 6);
                        g.DrawString(texts[i], font, Brushes.Black, new RectangleF(x + 28, ly + 1, w - 30, lineH), sf);
                    }
                }
                return legend.Docking == LegendDocking.Left
                    ? new Rectangle(r.Left + w + 6, r.Top, r.Width - w - 6, r.Height)
                    : new Rectangle(r.Left, r.Top, r.Width - w - 6, r.Height);
            }
        }

        #endregion

        #region Chart areas

        private static void DrawArea(Chart chart, ChartArea area, List<Series> list, Graphics g, Rectangle cell, Dictionary<Series, Color> colors)
        {
            Series pie = list.Find(s => s.Type == SeriesChartType.Pie);
            if (pie != null)
            {
                if (!area.BackColor.IsEmpty)
                    using (SolidBrush b = new SolidBrush(area.BackColor))
                        g.FillRectangle(b, cell);
                DrawPie(chart, pie, g, cell);
                return;
            }

            // Series whose points all have X value 0 are plotted by their position 1, 2, 3...
            bool allIndexed = true, isDate = false, anyColumn = false;
            double xmin = double.MaxValue, xmax = double.MinValue, ymin = double.MaxValue, ymax = double.MinValue;
            double spacing = double.MaxValue;
            foreach (Series s in list)
            {
                bool indexed = IsIndexed(s);
                allIndexed &= indexed || s.Points.Count == 0;
                if (!indexed && (s.XValueType == ChartValueTypes.Date || s.XValueType == ChartValueTypes.DateTime))
                    isDate = true;
                anyColumn |= s.Type == SeriesChartType.Column;
                double last = double.NaN;
                for (int j = 0; j < s.Points.Count; j++)
                {
                    double x = X(s, j, indexed), y = Y(s.Points[j]);
                    if (IsFinite(x)) { xmin = Math.Min(xmin, x); xmax = Math.Max(xmax, x); }
                    if (IsFinite(y)) { ymin = Math.Min(ymin, y); ymax = Math.Max(ymax, y); }
                    if (IsFinite(x) && IsFinite(last) && x != last)
                        spacing = Math.Min(spacing, Math.Abs(x - last));
                    last = x;
                }
            }
            if (xmin > xmax) { xmin = 0; xmax = 1; }
            if (ymin > ymax) { ymin = 0; ymax = 1; }
            if (spacing == double.MaxValue) spacing = allIndexed ? 1 : Math.Max(1, (xmax - xmin) / 10);

            Axis ax = area.AxisX, ay = area.AxisY;
            if ((ax.Margin || anyColumn) && double.IsNaN(ax.Minimum)) xmin -= spacing / 2;
            if ((ax.Margin || anyColumn) && double.IsNaN(ax.Maximum)) xmax += spacing / 2;
            if (!double.IsNaN(ax.Minimum)) xmin = ax.Minimum;
            if (!double.IsNaN(ax.Maximum)) xmax = ax.Maximum;
            if (xmax <= xmin) { xmin -= 1; xmax = xmin + 2; }

            if (ay.StartFromZero) { ymin = Math.Min(ymin, 0); ymax = Math.Max(ymax, 0); }
            if (ymax <= ymin) { ymin -= 1; ymax = ymin + 2; }
            double ystep = Nice((ymax - ymin) / 5);
            if (double.IsNaN(ay.Minimum)) ymin = Math.Floor(ymin / ystep) * ystep; else ymin = ay.Minimum;
            if (double.IsNaN(ay.Maximum)) ymax = Math.Ceiling(ymax / ystep) * ystep; else ymax = ay.Maximum;
            if (ymax <= ymin) ymax = ymin + 1;
            ystep = Nice((ymax - ymin) / 5);

            // Room for the labels and axis titles round the plot.
            Font xf = ax.LabelStyle.Font, yf = ay.LabelStyle.Font;
            List<double> yTicks = new List<double>();
            for (double v = Math.Ceiling(ymin / ystep) * ystep; v <= ymax + ystep * 1e-6; v += ystep)
                yTicks.Add(Math.Round(v / ystep) * ystep);
            float yLabelW = 0;
            foreach (double v in yTicks)
                yLabelW = Math.Max(yLabelW, g.MeasureString(FormatNumber(v, ay.LabelStyle.Format), yf).Width);
            int left = cell.Left + (int)yLabelW + 6, top = cell.Top + yf.Height / 2 + 2;
            int bottom = cell.Bottom - xf.Height - 6, right = cell.Right - 12;
            if (!string.IsNullOrEmpty(ax.Title)) bottom -= xf.Height + 2;
            if (!string.IsNullOrEmpty(ay.Title)) left += yf.Height + 2;
            Rectangle plot = Rectangle.FromLTRB(left, top, right, bottom);
            if (plot.Width < 4 || plot.Height < 4)
                return;

            Func<double, float> px = v => (float)Clamp(plot.Left + (v - xmin) / (xmax - xmin) * plot.Width);
            Func<double, float> py = v => (float)Clamp(plot.Bottom - (v - ymin) / (ymax - ymin) * plot.Height);

            if (!area.BackColor.IsEmpty)
                using (SolidBrush b = new SolidBrush(area.BackColor))
                    g.FillRectangle(b, plot);

            using (Pen gy = GridPen(ay.MajorGrid), gx = GridPen(ax.MajorGrid))
            using (StringFormat farFormat = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
            using (StringFormat centre = new StringFormat { Alignment = StringAlignment.Center })
            {
                foreach (double v in yTicks)
                {
                    float y = py(v);
                    g.DrawLine(gy, plot.Left, y, plot.Right, y);
                    g.DrawString(FormatNumber(v, ay.LabelStyle.Format), yf, Brushes.Black, new RectangleF(cell.Left, y - yf.Height, plot.Left - cell.Left - 3, yf.Height * 2), farFormat);
                }

                float lastRight = float.MinValue;
                foreach (KeyValuePair<double, string> t in XTicks(g, list, allIndexed, isDate, xmin, xmax, ax.LabelStyle, plot.Width))
                {
                    float x = px(t.Key);
                    g.DrawLine(gx, x, plot.Top, x, plot.Bottom);
                    float w = g.MeasureString(t.Value, xf).Width;
                    if (x - w / 2 > lastRight + 2)
                    {
                        g.DrawString(t.Value, xf, Brushes.Black, new RectangleF(x - w / 2 - 2, plot.Bottom + 3, w + 4, xf.Height + 2), centre);
                        lastRight = x + w / 2;
                    }
                }

                if (!string.IsNullOrEmpty(ax.Title))
                    g.DrawString(ax.Title, xf, Brushes.Black, new RectangleF(plot.Left, cell.Bottom - xf.Height - 2, plot.Width, xf.Height + 2), centre);
                if (!string.IsNullOrEmpty(ay.Title))
                {
                    GraphicsState st = g.Save();
                    g.TranslateTransform(cell.Left, plot.Bottom);
                    g.RotateTransform(-90);
                    g.DrawString(ay.Title, yf, Brushes.Black, new RectangleF(0, 0, plot.Height, yf.Height + 2), centre);
                    g.Restore(st);
                }
            }

            g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
            g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            if (!area.BorderColor.IsEmpty)
                using (Pen p = new Pen(area.BorderColor))
                    g.DrawRectangle(p, plot);

            GraphicsState clip = g.Save();
            g.IntersectClip(Rectangle.Inflate(plot, 6, 6));
            List<Series> columns = list.FindAll(s => s.Type == SeriesChartType.Column);
            float barW = (float)(spacing / (xmax - xmin) * plot.Width * 0.8 / Math.Max(1, columns.Count));
            float baseY = py(Math.Min(Math.Max(0, ymin), ymax));
            foreach (Series s in list)
            {
                bool indexed = IsIndexed(s);
                List<PointF> pts = new List<PointF>();
                List<double> vals = new List<double>();
                for (int j = 0; j < s.Points.Count; j++)
                {
                    double x = X(s, j, indexed), y = Y(s.Points[j]);
                    if (IsFinite(x) && IsFinite(y)) { pts.Add(new PointF(px(x), py(y))); vals.Add(y); }
                }
                Color c = colors[s];
                if (s.Type == SeriesChartType.Column)
                {
                    int ci = columns.IndexOf(s);
                    using (SolidBrush b = new SolidBrush(c))
                        foreach (PointF p in pts)
                        {
                            float bx = p.X - barW * columns.Count / 2 + ci * barW;
                            g.FillRectangle(b, bx, Math.Min(p.Y, baseY), Math.Max(1, barW - 1), Math.Max(1, Math.Abs(baseY - p.Y)));
                        }
                }
                else if (pts.Count > 1 && s.Type != SeriesChartType.Point)
                {
                    using (Pen p = SeriesPen(s, c))
                    {
                        if (s.Type == SeriesChartType.Spline)
                            g.DrawCurve(p, pts.ToArray(), 0.5f);
                        else
                            g.DrawLines(p, pts.ToArray());
                    }
                }
                if (s.Type != SeriesChartType.Column)
                    foreach (PointF p in pts)
                        DrawMarker(g, s, c, p);
                if (s.ShowLabelAsValue)
                    for (int j = 0; j < pts.Count; j++)
                    {
                        string text = FormatNumber(vals[j], s.LabelFormat);
                        SizeF sz = g.MeasureString(text, xf);
                        g.DrawString(text, xf, Brushes.Black, pts[j].X - sz.Width / 2, pts[j].Y - sz.Height - 3);
                    }
            }
            g.Restore(clip);
        }

        private static void DrawPie(Chart chart, Series s, Graphics g, Rectangle cell)
        {
            double total = 0;
            foreach (DataPoint p in s.Points)
                if (IsFinite(Y(p)) && Y(p) > 0) total += Y(p);
            int d = Math.Min(cell.Width, cell.Height) - 16;
            if (d < 4)
                return;
            Rectangle pie = new Rectangle(cell.Left + (cell.Width - d) / 2, cell.Top + (cell.Height - d) / 2, d, d);
            if (total <= 0)
            {
                g.DrawEllipse(Pens.Gray, pie);
                return;
            }
            float angle = -90;
            using (Font font = new Font("Microsoft Sans Serif", 8F))
            using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                for (int j = 0; j < s.Points.Count; j++)
                {
                    double y = Y(s.Points[j]);
                    if (!IsFinite(y) || y <= 0)
                        continue;
                    float sweep = (float)(y / total * 360);
                    using (SolidBrush b = new SolidBrush(PaletteColor(chart, j)))
                        g.FillPie(b, pie, angle, sweep);
                    g.DrawPie(Pens.White, pie, angle, sweep);
                    string text = s.ShowLabelAsValue ? FormatNumber(y, s.LabelFormat) : s.Points[j].AxisLabel;
                    if (text.Length > 0)
                    {
                        double mid = (angle + sweep / 2) * Math.PI / 180;
                        float cx = pie.Left + d / 2f + (float)(Math.Cos(mid) * d * 0.32);
                        float cy = pie.Top + d / 2f + (float)(Math.Sin(mid) * d * 0.32);
                        g.DrawString(text, font, Brushes.Black, new RectangleF(cx - 60, cy - 10, 120, 20), sf);
                    }
                    angle += sweep;
                }
            }
        }

        /// <summary>
        /// The X axis tick positions and labels: each position for indexed series (with their text
        /// labels), months (or days) for dates, round numbers otherwise.
        /// </summary>
        private static List<KeyValuePair<double, string>> XTicks(Graphics g, List<Series> list, bool indexed, bool isDate,
            double xmin, double xmax, LabelStyle style, int width)
        {
            List<KeyValuePair<double, string>> ticks = new List<KeyValuePair<double, string>>();
            if (indexed)
            {
                Series first = list.Find(s => s.Points.Count > 0);
                for (int i = (int)Math.Ceiling(xmin); i <= xmax; i++)
                {
                    string text = first != null && i >= 1 && i <= first.Points.Count && first.Points[i - 1].AxisLabel.Length > 0
                        ? first.Points[i - 1].AxisLabel : FormatNumber(i, style.Format);
                    ticks.Add(new KeyValuePair<double, string>(i, text));
                }
            }
            else if (isDate && xmin > -657435 && xmax < 2958465)
            {
                DateTime from = DateTime.FromOADate(xmin), to = DateTime.FromOADate(xmax);
                string format = string.IsNullOrEmpty(style.Format) ? "d" : style.Format;
                float labelW = g.MeasureString(from.ToString(format), style.Font).Width + 8;
                int most = Math.Max(1, (int)(width / labelW));
                if ((to - from).TotalDays < 62)
                {
                    int step = (int)Math.Max(1, Nice((to - from).TotalDays / most));
                    for (DateTime d = from.Date.AddDays(1); d <= to; d = d.AddDays(step))
                        ticks.Add(new KeyValuePair<double, string>(d.ToOADate(), d.ToString(format)));
                }
                else
                {
                    int months = (to.Year - from.Year) * 12 + to.Month - from.Month + 1;
                    int step = 1;
                    foreach (int m in new[] { 1, 2, 3, 6, 12, 24, 60, 120 })
                    {
                        step = m;
                        if (months / m <= most) break;
                    }
                    DateTime d = new DateTime(from.Year, from.Month, 1);
                    if (d < from) d = d.AddMonths(1);
                    for (; d <= to; d = d.AddMonths(step))
                        ticks.Add(new KeyValuePair<double, string>(d.ToOADate(), d.ToString(format)));
                }
            }
            else
            {
                double step = Nice((xmax - xmin) / Math.Max(2, width / 80));
                for (double v = Math.Ceiling(xmin / step) * step; v <= xmax + step * 1e-6; v += step)
                {
                    double r = Math.Round(v / step) * step;
                    ticks.Add(new KeyValuePair<double, string>(r, FormatNumber(r, style.Format)));
                }
            }
            return ticks;
        }

        #endregion

        #region Helpers

        private static bool IsIndexed(Series s)
        {
            foreach (DataPoint p in s.Points)
                if (p.XValue != 0)
                    return false;
            return true;
        }

        private static double X(Series s, int j, bool indexed)
        {
            return indexed ? j + 1 : s.Points[j].XValue;
        }

        private static double Y(DataPoint p)
        {
            return p.YValues.Length > 0 ? p.YValues[0] : double.NaN;
        }

        private static bool IsFinite(double v)
        {
            return !double.IsNaN(v) && !double.IsInfinity(v);
        }

        private static double Clamp(double v)
        {
            return Math.Max(-100000, Math.Min(100000, v));
        }

        /// <summary>A round step (1, 2 or 5 times a power of ten) near the given one.</summary>
        private static double Nice(double step)
        {
            if (!IsFinite(step) || step <= 0)
                return 1;
            double e = Math.Pow(10, Math.Floor(Math.Log10(step)));
            double f = step / e;
            return (f < 1.5 ? 1 : f < 3 ? 2 : f < 7 ? 5 : 10) * e;
        }

        internal static string FormatNumber(double v, string format)
        {
            try
            {
                return v.ToString(string.IsNullOrEmpty(format) ? "G10" : format);
            }
            catch (FormatException)
            {
                return v.ToString("G10");
            }
        }

        private static Pen GridPen(Grid grid)
        {
            Pen p = new Pen(grid.LineColor.IsEmpty ? Color.Black : grid.LineColor);
            if (grid.LineStyle == ChartDashStyle.Dash)
                p.DashStyle = DashStyle.Dash;
            return p;
        }

        private static Pen SeriesPen(Series s, Color c)
        {
            Pen p = new Pen(c, Math.Max(1, s.BorderWidth));
            if (s.BorderStyle == ChartDashStyle.Dash)
                p.DashStyle = DashStyle.Dash;
            return p;
        }

        private static void DrawMarker(Graphics g, Series s, Color c, PointF at)
        {
            MarkerStyle style = s.MarkerStyle;
            if (style == MarkerStyle.None && s.Type == SeriesChartType.Point)
                style = MarkerStyle.Circle;
            if (style == MarkerStyle.None)
                return;
            float h = Math.Max(2, s.MarkerSize) / 2f;
            PointF[] shape;
            switch (style)
            {
                case MarkerStyle.Diamond:
                    shape = new[] { new PointF(at.X, at.Y - h), new PointF(at.X + h, at.Y), new PointF(at.X, at.Y + h), new PointF(at.X - h, at.Y) };
                    break;
                case MarkerStyle.Triangle:
                    shape = new[] { new PointF(at.X, at.Y - h), new PointF(at.X + h, at.Y + h), new PointF(at.X - h, at.Y + h) };
                    break;
                case MarkerStyle.Cross:
                    float t = h / 3;
                    shape = new[] { new PointF(at.X - t, at.Y - h), new PointF(at.X + t, at.Y - h), new PointF(at.X + t, at.Y - t),
                        new PointF(at.X + h, at.Y - t), new PointF(at.X + h, at.Y + t), new PointF(at.X + t, at.Y + t),
                        new PointF(at.X + t, at.Y + h), new PointF(at.X - t, at.Y + h), new PointF(at.X - t, at.Y + t),
                        new PointF(at.X - h, at.Y + t), new PointF(at.X - h, at.Y - t), new PointF(at.X - t, at.Y - t) };
                    break;
                case MarkerStyle.Star4:
                    float q = h / 3;
                    shape = new[] { new PointF(at.X, at.Y - h), new PointF(at.X + q, at.Y - q), new PointF(at.X + h, at.Y),
                        new PointF(at.X + q, at.Y + q), new PointF(at.X, at.Y + h), new PointF(at.X - q, at.Y + q),
                        new PointF(at.X - h, at.Y), new PointF(at.X - q, at.Y - q) };
                    break;
                case MarkerStyle.Square:
                    shape = new[] { new PointF(at.X - h, at.Y - h), new PointF(at.X + h, at.Y - h), new PointF(at.X + h, at.Y + h), new PointF(at.X - h, at.Y + h) };
                    break;
                default:
                    shape = null;
                    break;
            }
            using (SolidBrush b = new SolidBrush(s.MarkerColor.IsEmpty ? c : s.MarkerColor))
            using (Pen p = new Pen(s.MarkerBorderColor.IsEmpty ? c : s.MarkerBorderColor))
            {
                if (shape == null)
                {
                    g.FillEllipse(b, at.X - h, at.Y - h, 2 * h, 2 * h);
                    g.DrawEllipse(p, at.X - h, at.Y - h, 2 * h, 2 * h);
                }
                else
                {
                    g.FillPolygon(b, shape);
                    g.DrawPolygon(p, shape);
                }
            }
        }

        #endregion
    }
}
