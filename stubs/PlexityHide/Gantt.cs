// Stand-in for PlexityHide's GTP.NET Gantt (the real control can't be had here): the Gantt
// control itself, a tree grid on the left and a date scale over a time item area on the right,
// with scrolling, selection, printing and the settings the designer makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PlexityHide.GTP.NonLinearTime
{
    public enum TimeResolution { Week }
}

namespace PlexityHide.GTP.Utilities.Data
{
    internal static class Placeholder { }
}

namespace PlexityHide.TimePeriods
{
    internal static class Placeholder { }
}

namespace PlexityHide.GTP
{
    public class Gantt : UserControl
    {
        private const int SplitterWidth = 4;
        private readonly Grid grid;
        private readonly DateScaler dateScaler;
        private readonly TimeItemArea area;
        private readonly VScrollBar vscroll = new VScrollBar();
        private readonly HScrollBar hscroll = new HScrollBar();
        private readonly GridProperties gridProperties = new GridProperties();
        private readonly DateScalerProperties dateScalerProperties;
        private readonly TimeItemLayouts timeItemLayouts = new TimeItemLayouts();
        private readonly TimeItemLinks timeItemLinks;
        internal readonly List<TimeItem> selected = new List<TimeItem>();
        internal TimeItemLink selectedLink;
        internal bool linkCreateMode;
        private int gridWidth = 300;
        private int dateScalerHeight = 26;
        private int scrollY;
        private int splitterDrag = -1;
        private bool updatingScroll;
        private int printRow;

        #region Events
        public event TimeItemEvent OnTimeItem_BeforeMove;
        public event TimeItemEvent OnTimeItem_Move;
        public event TimeItemEvent OnTimeItem_AfterMove;
        public event TimeItemEvent OnTimeItem_ChangeRow;
        public event TimeItemEvent OnTimeItem_StartValueResize;
        public event TimeItemEvent OnTimeItem_StopValueResize;
        public event TimeItemEvent OnTimeItem_StartChange;
        public event TimeItemEvent OnTimeItem_StopChange;
        public event TimeItemEvent OnTimeItem_LinkCreate;
        public event TimeItemEvent OnTimeItem_SelectionChanged;
        public event TimeItemLinkHandler OnTimeItemLink_SelectionChanged;
        public event EventHandler OnTimeItemAreaDoubleClick;
        #endregion

        public Gantt()
        {
            timeItemLinks = new TimeItemLinks(this);
            grid = new Grid(this);
            dateScaler = new DateScaler(this);
            dateScalerProperties = new DateScalerProperties(dateScaler);
            area = new TimeItemArea(this);
            gridProperties.Columns.changed = Repaint;
            vscroll.Scroll += delegate { if (!updatingScroll) { scrollY = vscroll.Value; Repaint(); } };
            hscroll.Scroll += delegate
            {
                if (updatingScroll) return;
                TimeSpan span = dateScaler.StopTime - dateScaler.StartTime;
                DateTime s = dateScaler.LowerBound.AddDays(hscroll.Value);
                dateScaler.TimeSpanSet(s, s + span);
            };
            Controls.Add(grid);
            Controls.Add(dateScaler);
            Controls.Add(area);
            Controls.Add(vscroll);
            Controls.Add(hscroll);
            BackColor = Color.White;
            TodayLineColor = Color.Black;
            VerticalLinesColor = Color.LightGray;
            PyjamasColor = SystemColors.ControlLightLight;
        }

        public Gantt(IContainer container) : this()
        {
            if (container != null) container.Add(this);
        }

        /// <summary>The runtime licence key of the control's maker is not needed by the stand-in.</summary>
        public void RegisterRuntimeKey(string key, string id) { }

        #region Parts
        public Grid Grid { get { return grid; } }
        public DateScaler DateScaler { get { return dateScaler; } }
        public GridProperties GridProperties { get { return gridProperties; } }
        public DateScalerProperties DateScalerProperties { get { return dateScalerProperties; } }
        public TimeItemLayouts TimeItemLayouts { get { return timeItemLayouts; } }
        public TimeItemLinks TimeItemLinks { get { return timeItemLinks; } }

        public int GridWidth
        {
            get { return gridWidth; }
            set { gridWidth = Math.Max(0, value); PerformLayout(); }
        }

        public int DateScalerHeight
        {
            get { return dateScalerHeight; }
            set { dateScalerHeight = Math.Max(0, value); PerformLayout(); }
        }
        #endregion

        #region Settings the designer makes (drawing only)
        public bool DrawPyjamas { get; set; }
        public Color PyjamasColor { get; set; }
        public Color PyjamasGradientColor { get; set; }
        public bool TodayLine { get; set; }
        public Color TodayLineColor { get; set; }
        public bool VerticalLines { get; set; }
        public Color VerticalLinesColor { get; set; }
        public bool AutoScrollGridEnable { get; set; }
        public bool AutoScrollTimeEnable { get; set; }
        public bool CollisionDetectionSyncron { get; set; }
        public bool TurnOffAllCollisionDetect { get; set; }
        public bool ScheduleMode { get; set; }
        public bool TimeMoveMarkerDate { get; set; }
        public bool TimeMoveMarkerRow { get; set; }
        public ImageList ImageList { get; set; }
        public bool VerticalDayStripes { get; set; }
        public bool[] VerticalDayStripes_Days { get; set; }
        public Color VerticalDayStripesColor { get; set; }
        public NonLinearTime.TimeResolution VerticalDayStripesHighestResolution { get; set; }
        public NonLinearTime.TimeResolution VerticalDayStripesLowestResolution { get; set; }
        public ContextMenuStrip ContextMenuStripTimeItemArea { get { return area.ContextMenuStrip; } set { area.ContextMenuStrip = value; } }
        #endregion

        #region Selection and modes
        public TimeItem FocusedTimeItem
        {
            get { return selected.Count > 0 ? selected[selected.Count - 1] : null; }
            set { selected.Clear(); if (value != null) selected.Add(value); Repaint(); }
        }

        /// <summary>The selected link while one is selected, else the selected time items (an ArrayList of TimeItem).</summary>
        public object GetSelectedTimeItems()
        {
            if (selectedLink != null) return selectedLink;
            return new ArrayList(selected);
        }

        public void ClearSelected()
        {
            selected.Clear();
            selectedLink = null;
            Repaint();
        }

        /// <summary>While on, a drag from one time item to another asks to link them (OnTimeItem_LinkCreate).</summary>
        public void EnterLinkCreateMode(bool on)
        {
            linkCreateMode = on;
        }

        internal void Select(TimeItem item)
        {
            if (selected.Count == 1 && selected[0] == item) return;
            selected.Clear();
            selected.Add(item);
            selectedLink = null;
            Repaint();
            Raise(OnTimeItem_SelectionChanged, new TimeItemEventArgs(item));
        }

        internal void SelectLink(TimeItemLink link)
        {
            selected.Clear();
            selectedLink = link;
            Repaint();
            if (OnTimeItemLink_SelectionChanged != null) OnTimeItemLink_SelectionChanged(timeItemLinks, new TimeItemLinkArgs(link));
        }
        #endregion

        #region Raising the time item events
        internal enum Ev { BeforeMove, Move, AfterMove, ChangeRow, StartValueResize, StopValueResize, StartChange, StopChange, LinkCreate }

        internal void Raise(Ev ev, TimeItemEventArgs e)
        {
            TimeItemEvent h = null;
            switch (ev)
            {
                case Ev.BeforeMove: h = OnTimeItem_BeforeMove; break;
                case Ev.Move: h = OnTimeItem_Move; break;
                case Ev.AfterMove: h = OnTimeItem_AfterMove; break;
                case Ev.ChangeRow: h = OnTimeItem_ChangeRow; break;
                case Ev.StartValueResize: h = OnTimeItem_StartValueResize; break;
                case Ev.StopValueResize: h = OnTimeItem_StopValueResize; break;
                case Ev.StartChange: h = OnTimeItem_StartChange; break;
                case Ev.StopChange: h = OnTimeItem_StopChange; break;
                case Ev.LinkCreate: h = OnTimeItem_LinkCreate; break;
            }
            Raise(h, e);
        }

        private void Raise(TimeItemEvent h, TimeItemEventArgs e)
        {
            if (h != null) h(this, e);
        }

        internal void RaiseAreaDoubleClick()
        {
            if (OnTimeItemAreaDoubleClick != null) OnTimeItemAreaDoubleClick(this, EventArgs.Empty);
        }
        #endregion

        #region Rows
        /// <summary>A shown row: its node, tree level, top (from the first row) and height.</summary>
        internal class RowPos
        {
            public GridNode Node;
            public int Level;
            public int Y;
            public int Height;
        }

        internal int DefaultRowHeight { get { return Font.Height + 6; } }

        /// <summary>The rows of the expanded tree, top to bottom.</summary>
        internal List<RowPos> Rows()
        {
            List<RowPos> rows = new List<RowPos>();
            int y = 0;
            AddRows(grid.RootNodes, 0, rows, ref y);
            return rows;
        }

        private void AddRows(GridNodes nodes, int level, List<RowPos> rows, ref int y)
        {
            foreach (GridNode n in nodes)
            {
                int h = Math.Max(DefaultRowHeight, n.UserRowHeight);
                rows.Add(new RowPos { Node = n, Level = level, Y = y, Height = h });
                y += h;
                if (n.Expanded) AddRows(n.SubNodes, level + 1, rows, ref y);
            }
        }

        internal int ScrollY { get { return scrollY; } }

        internal void ScrollBy(int dy)
        {
            scrollY += dy;
            UpdateScrollBars();
            Repaint();
        }

        private void UpdateScrollBars()
        {
            updatingScroll = true;
            List<RowPos> rows = Rows();
            int content = rows.Count == 0 ? 0 : rows[rows.Count - 1].Y + rows[rows.Count - 1].Height;
            int page = Math.Max(1, area.Height);
            scrollY = Math.Max(0, Math.Min(scrollY, content - page));
            vscroll.Enabled = content > page;
            vscroll.Maximum = Math.Max(0, content);
            vscroll.LargeChange = page;
            vscroll.SmallChange = DefaultRowHeight;
            vscroll.Value = Math.Min(scrollY, vscroll.Maximum);
            int total = (int)Math.Min(int.MaxValue / 2, (dateScaler.UpperBound - dateScaler.LowerBound).TotalDays);
            int span = Math.Max(1, (int)(dateScaler.StopTime - dateScaler.StartTime).TotalDays);
            hscroll.Maximum = Math.Max(0, total);
            hscroll.LargeChange = Math.Max(1, Math.Min(span, total));
            hscroll.SmallChange = Math.Max(1, span / 10);
            hscroll.Value = Math.Max(0, Math.Min(hscroll.Maximum, (int)(dateScaler.StartTime - dateScaler.LowerBound).TotalDays));
            updatingScroll = false;
        }

        /// <summary>Asks every part to draw again.</summary>
        internal void Repaint()
        {
            if (grid == null || area == null || dateScaler == null) return;
            area.scrollDirty = true;
            grid.Invalidate();
            area.Invalidate();
            dateScaler.Invalidate();
        }

        internal void CheckScrollBars()
        {
            if (area.scrollDirty)
            {
                area.scrollDirty = false;
                UpdateScrollBars();
            }
        }
        #endregion

        #region Layout and the splitter between grid and timeline
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (area == null) return;
            int w = ClientSize.Width, h = ClientSize.Height;
            int gw = Math.Min(gridWidth, Math.Max(0, w - SplitterWidth));
            int vw = SystemInformation.VerticalScrollBarWidth, hh = SystemInformation.HorizontalScrollBarHeight;
            int x0 = gw + SplitterWidth;
            int rw = Math.Max(0, w - x0 - vw);
            grid.SetBounds(0, 0, gw, h);
            dateScaler.SetBounds(x0, 0, rw, dateScalerHeight);
            area.SetBounds(x0, dateScalerHeight, rw, Math.Max(0, h - dateScalerHeight - hh));
            vscroll.SetBounds(x0 + rw, dateScalerHeight, vw, Math.Max(0, h - dateScalerHeight - hh));
            hscroll.SetBounds(x0, h - hh, rw, hh);
            Repaint();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && e.X >= grid.Width && e.X <= grid.Width + SplitterWidth) splitterDrag = e.X - gridWidth;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor = e.X >= grid.Width && e.X <= grid.Width + SplitterWidth || splitterDrag >= 0 ? Cursors.VSplit : Cursors.Default;
            if (splitterDrag >= 0 && e.Button == MouseButtons.Left) GridWidth = Math.Max(20, e.X - splitterDrag);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            splitterDrag = -1;
        }
        #endregion

        #region Drawing the time items and links
        /// <summary>The bounds of an item in a row band; x is mapped onto left..left+width.</summary>
        internal Rectangle ItemRect(TimeItem t, int left, int width, int top, int height)
        {
            int x1 = dateScaler.X(t.Start, left, width);
            if (t.TimeItemLayout.TimeItemStyle == TimeItemStyle.Milestone)
            {
                int s = Math.Max(4, height - 8);
                return new Rectangle(x1 - s / 2, top + (height - s) / 2, s, s);
            }
            int x2 = Math.Max(x1 + 2, dateScaler.X(t.Stop, left, width));
            return new Rectangle(x1, top + 4, x2 - x1, Math.Max(2, height - 8));
        }

        /// <summary>The bounds of an item in the time item area at the row's top 0 (used for hit tests).</summary>
        internal Rectangle ItemBounds(TimeItem t, int top, int height)
        {
            return ItemRect(t, 0, area.Width, top, height);
        }

        internal void PaintItem(Graphics g, TimeItem t, Rectangle r, bool isSelected)
        {
            TimeItemLayout l = t.TimeItemLayout;
            switch (l.TimeItemStyle)
            {
                case TimeItemStyle.Milestone:
                    Point[] diamond = { new Point(r.Left + r.Width / 2, r.Top), new Point(r.Right, r.Top + r.Height / 2), new Point(r.Left + r.Width / 2, r.Bottom), new Point(r.Left, r.Top + r.Height / 2) };
                    using (Brush b = new SolidBrush(l.Color)) g.FillPolygon(b, diamond);
                    if (isSelected) g.DrawPolygon(Pens.Red, diamond);
                    break;
                case TimeItemStyle.Double:
                    // A summary bar: a thin bar with a foot at each end.
                    using (Brush b = new SolidBrush(l.Color))
                    {
                        int mid = r.Top + r.Height / 2;
                        g.FillRectangle(b, r.Left, mid - 2, r.Width, 4);
                        g.FillPolygon(b, new[] { new Point(r.Left, mid - 2), new Point(r.Left + 5, mid - 2), new Point(r.Left, r.Bottom) });
                        g.FillPolygon(b, new[] { new Point(r.Right - 5, mid - 2), new Point(r.Right, mid - 2), new Point(r.Right, r.Bottom) });
                    }
                    if (isSelected) g.DrawRectangle(Pens.Red, r);
                    break;
                default:
                    Brush fill = l.BrushKind == BrushKind.GradientHatch
                        ? (Brush)new System.Drawing.Drawing2D.HatchBrush(l.HatchStyle, l.Color, l.GradientColor)
                        : new SolidBrush(l.Color);
                    using (fill) g.FillRectangle(fill, r);
                    using (Pen frame = new Pen(isSelected ? Color.Red : l.FrameColor, isSelected ? 2 : 1)) g.DrawRectangle(frame, r);
                    break;
            }
        }

        /// <summary>Draws the rows (moved by dy) and links into body, with the time mapped onto body's width.</summary>
        internal void PaintItems(Graphics g, Rectangle body, List<RowPos> rows, int dy, bool marks)
        {
            g.FillRectangle(Brushes.White, body);
            Region old = g.Clip;
            g.SetClip(body);
            using (Brush pyjamas = new SolidBrush(PyjamasColor))
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    if (DrawPyjamas && i % 2 == 1) g.FillRectangle(pyjamas, body.Left, rows[i].Y + dy, body.Width, rows[i].Height);
                }
            }
            if (VerticalLines)
            {
                dateScaler.PaintLines(g, body, VerticalLinesColor);
            }
            foreach (RowPos r in rows)
            {
                g.DrawLine(SystemPens.ControlLight, body.Left, r.Y + dy + r.Height - 1, body.Right, r.Y + dy + r.Height - 1);
            }
            if (TodayLine)
            {
                int x = dateScaler.X(DateTime.Today, body.Left, body.Width);
                using (Pen p = new Pen(TodayLineColor)) g.DrawLine(p, x, body.Top, x, body.Bottom);
            }
            Dictionary<GanttRow, RowPos> shown = new Dictionary<GanttRow, RowPos>();
            foreach (RowPos r in rows)
            {
                shown[GanttRow.FromGridNode(r.Node)] = r;
                if (r.Y + dy > body.Bottom || r.Y + dy + r.Height < body.Top) continue;
                foreach (TimeItem t in GanttRow.FromGridNode(r.Node).AllItems())
                {
                    PaintItem(g, t, ItemRect(t, body.Left, body.Width, r.Y + dy, r.Height), marks && selected.Contains(t));
                }
            }
            foreach (TimeItemLink link in timeItemLinks.All)
            {
                Point[] path = LinkPath(link, shown, body.Left, body.Width, dy);
                if (path == null) continue;
                bool isSel = marks && link == selectedLink;
                using (Pen p = new Pen(isSel ? Color.Red : Color.Black, isSel ? 2 : 1))
                {
                    g.DrawLines(p, path);
                    Point end = path[path.Length - 1], before = path[path.Length - 2];
                    int dir = end.X >= before.X ? 1 : -1;
                    using (Brush b = new SolidBrush(p.Color))
                    {
                        g.FillPolygon(b, new[] { end, new Point(end.X - 6 * dir, end.Y - 4), new Point(end.X - 6 * dir, end.Y + 4) });
                    }
                }
            }
            g.Clip = old;
        }

        /// <summary>
        /// The line of a link from the start item's end (or start) to the target's start (or end),
        /// as the link style says; null if either row is not shown.
        /// </summary>
        internal Point[] LinkPath(TimeItemLink link, Dictionary<GanttRow, RowPos> shown, int left, int width, int dy)
        {
            RowPos rs, rt;
            if (!shown.TryGetValue(link.Start.GanttRow, out rs) || !shown.TryGetValue(link.Target.GanttRow, out rt)) return null;
            string style = link.TimeItemLinkStyle.ToString();
            bool fromEnd = style.StartsWith("Finish") || style.StartsWith("Stop");
            bool toStart = style.EndsWith("Start");
            Rectangle a = ItemRect(link.Start, left, width, rs.Y + dy, rs.Height);
            Rectangle b = ItemRect(link.Target, left, width, rt.Y + dy, rt.Height);
            int sx = fromEnd ? a.Right : a.Left, sy = a.Top + a.Height / 2;
            int tx = toStart ? b.Left : b.Right, ty = b.Top + b.Height / 2;
            int ox = sx + (fromEnd ? 8 : -8);
            int ix = tx + (toStart ? -8 : 8);
            int midY = ty > sy ? rt.Y + dy : rt.Y + dy + rt.Height;
            if (rs == rt) midY = sy;
            return new[] { new Point(sx, sy), new Point(ox, sy), new Point(ox, midY), new Point(ix, midY), new Point(ix, ty), new Point(tx, ty) };
        }
        #endregion

        #region Printing
        /// <summary>Starts a print run at the first row.</summary>
        public void PrintInit(object printDocument)
        {
            printRow = 0;
        }

        /// <summary>
        /// Prints the next rows that fit into bounds: the grid (gridWidth wide) on the left, the
        /// date scale (dateScalerHeight high) over the time items on the right. hasMorePages is
        /// set while rows are left.
        /// </summary>
        public void PrintPage(Graphics g, Rectangle bounds, int gridWidth, int dateScalerHeight, ref bool hasMorePages)
        {
            // On a printer's page (drawn at its resolution, unlike the screen or a preview's
            // bitmap) Mono places text in points whatever the page unit, so the page is drawn in
            // points scaled to hundredths of an inch, where text and lines agree.
            using (Graphics screen = CreateGraphics())
            {
                if (g.DpiX != screen.DpiX)
                {
                    g.PageUnit = GraphicsUnit.Point;
                    g.ScaleTransform(0.72f, 0.72f);
                }
            }
            List<RowPos> rows = Rows();
            int gw = Math.Min(gridWidth, bounds.Width / 2);
            Rectangle gridHeader = new Rectangle(bounds.Left, bounds.Top, gw, dateScalerHeight);
            Rectangle scale = new Rectangle(bounds.Left + gw, bounds.Top, bounds.Width - gw, dateScalerHeight);
            int bodyTop = bounds.Top + dateScalerHeight;
            List<RowPos> page = new List<RowPos>();
            int used = 0;
            while (printRow < rows.Count && (page.Count == 0 || used + rows[printRow].Height <= bounds.Bottom - bodyTop))
            {
                used += rows[printRow].Height;
                page.Add(rows[printRow++]);
            }
            int dy = page.Count == 0 ? 0 : bodyTop - page[0].Y;
            Rectangle gridBody = new Rectangle(bounds.Left, bodyTop, gw, used);
            Rectangle itemBody = new Rectangle(bounds.Left + gw, bodyTop, bounds.Width - gw, used);
            grid.PaintGrid(g, gridHeader, gridBody, page, dy, false);
            dateScaler.PaintScale(g, scale);
            PaintItems(g, itemBody, rows, dy, false);
            g.DrawRectangle(Pens.Black, new Rectangle(bounds.Left, bounds.Top, bounds.Width - 1, dateScalerHeight + used));
            g.DrawLine(Pens.Black, bounds.Left + gw, bounds.Top, bounds.Left + gw, bodyTop + used);
            hasMorePages = printRow < rows.Count;
        }

        /// <summary>Ends a print run.</summary>
        public void PrintEnd()
        {
            printRow = 0;
        }
        #endregion
    }
}
