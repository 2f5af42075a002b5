// Stand-in for PlexityHide's GTP.NET Gantt (the real control can't be had here): the time item
// area under the date scale. It draws the rows' time items and links, and turns the mouse into
// selection, moves, resizes and new links, raising the Gantt's TimeItem events as it goes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PlexityHide.GTP
{
    internal class TimeItemArea : Control
    {
        private enum Drag { None, Move, ResizeWest, ResizeEast, Link }

        private readonly Gantt gantt;
        internal bool scrollDirty = true;
        private Drag drag;
        private bool dragStarted;
        private TimeItem dragItem;
        private Point downPoint, currentPoint;
        private TimeSpan rawDiff, acceptedDiff;
        private GanttRow rawRow, acceptedRow;
        private int raising;
        private bool finishPending;

        internal TimeItemArea(Gantt gantt)
        {
            this.gantt = gantt;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = Color.White;
        }

        #region Painting
        protected override void OnPaint(PaintEventArgs e)
        {
            gantt.CheckScrollBars();
            int dy = -gantt.ScrollY;
            gantt.PaintItems(e.Graphics, ClientRectangle, gantt.Rows(), dy, true);
            if (dragStarted && dragItem != null)
            {
                using (Pen ghost = new Pen(Color.DimGray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                {
                    if (drag == Drag.Link)
                    {
                        Rectangle r = ItemRectOnScreen(dragItem, dragItem.GanttRow);
                        if (!r.IsEmpty) e.Graphics.DrawLine(ghost, r.Right, r.Top + r.Height / 2, currentPoint.X, currentPoint.Y);
                    }
                    else
                    {
                        Rectangle r = GhostRect();
                        if (!r.IsEmpty) e.Graphics.DrawRectangle(ghost, r);
                    }
                }
            }
        }

        /// <summary>Where the dragged item would go with the accepted diff and row.</summary>
        private Rectangle GhostRect()
        {
            DateTime start = dragItem.Start, stop = dragItem.Stop;
            if (drag == Drag.Move) { start += acceptedDiff; stop += acceptedDiff; }
            else if (drag == Drag.ResizeWest) start += acceptedDiff;
            else if (drag == Drag.ResizeEast) stop += acceptedDiff;
            foreach (Gantt.RowPos r in gantt.Rows())
            {
                if (GanttRow.FromGridNode(r.Node) != (acceptedRow ?? dragItem.GanttRow)) continue;
                int x1 = gantt.DateScaler.X(start, 0, Width), x2 = gantt.DateScaler.X(stop, 0, Width);
                return new Rectangle(x1, r.Y - gantt.ScrollY + 2, Math.Max(4, x2 - x1), r.Height - 4);
            }
            return Rectangle.Empty;
        }

        private Rectangle ItemRectOnScreen(TimeItem t, GanttRow row)
        {
            foreach (Gantt.RowPos r in gantt.Rows())
            {
                if (GanttRow.FromGridNode(r.Node) == row) return gantt.ItemRect(t, 0, Width, r.Y - gantt.ScrollY, r.Height);
            }
            return Rectangle.Empty;
        }
        #endregion

        #region Hit tests
        private GanttRow RowAt(int y)
        {
            foreach (Gantt.RowPos r in gantt.Rows())
            {
                int top = r.Y - gantt.ScrollY;
                if (y >= top && y < top + r.Height) return GanttRow.FromGridNode(r.Node);
            }
            return null;
        }

        private TimeItem ItemAt(Point p, out Drag zone)
        {
            zone = Drag.None;
            foreach (Gantt.RowPos r in gantt.Rows())
            {
                int top = r.Y - gantt.ScrollY;
                if (p.Y < top || p.Y >= top + r.Height) continue;
                List<TimeItem> items = new List<TimeItem>(GanttRow.FromGridNode(r.Node).AllItems());
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Rectangle rect = gantt.ItemRect(items[i], 0, Width, top, r.Height);
                    rect.Inflate(2, 0);
                    if (!rect.Contains(p)) continue;
                    TimeItemLayout l = items[i].TimeItemLayout;
                    if (l.TimeItemStyle != TimeItemStyle.Milestone && rect.Width > 12 && p.X <= rect.Left + 4) zone = l.AllowResizeWest ? Drag.ResizeWest : Drag.None;
                    else if (l.TimeItemStyle != TimeItemStyle.Milestone && rect.Width > 12 && p.X >= rect.Right - 4) zone = l.AllowResizeEast ? Drag.ResizeEast : Drag.None;
                    else zone = l.AllowMove ? Drag.Move : Drag.None;
                    return items[i];
                }
            }
            return null;
        }

        private TimeItemLink LinkAt(Point p)
        {
            Dictionary<GanttRow, Gantt.RowPos> shown = new Dictionary<GanttRow, Gantt.RowPos>();
            foreach (Gantt.RowPos r in gantt.Rows()) shown[GanttRow.FromGridNode(r.Node)] = r;
            foreach (TimeItemLink link in gantt.TimeItemLinks.All)
            {
                Point[] path = gantt.LinkPath(link, shown, 0, Width, -gantt.ScrollY);
                if (path == null) continue;
                for (int i = 1; i < path.Length; i++)
                {
                    if (Distance(p, path[i - 1], path[i]) <= 3) return link;
                }
            }
            return null;
        }

        private static double Distance(Point p, Point a, Point b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            double len = dx * dx + dy * dy;
            double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len));
            double x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return Math.Sqrt(x * x + y * y);
        }
        #endregion

        #region Mouse
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button != MouseButtons.Left || drag != Drag.None) return;
            Drag zone;
            TimeItem item = ItemAt(e.Location, out zone);
            if (item != null)
            {
                gantt.Select(item);
                if (gantt.linkCreateMode)
                {
                    zone = item.TimeItemLayout.AllowLinkSelectionStart ? Drag.Link : Drag.None;
                }
                drag = zone;
                dragItem = zone == Drag.None ? null : item;
                dragStarted = false;
                downPoint = currentPoint = e.Location;
                if (drag != Drag.None) Capture = true;
                return;
            }
            TimeItemLink link = LinkAt(e.Location);
            if (link != null)
            {
                gantt.SelectLink(link);
            }
            else
            {
                gantt.ClearSelected();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            currentPoint = e.Location;
            if (drag == Drag.None)
            {
                Drag zone;
                ItemAt(e.Location, out zone);
                Cursor = zone == Drag.ResizeWest || zone == Drag.ResizeEast ? Cursors.SizeWE : zone == Drag.Move ? (gantt.linkCreateMode ? Cursors.Cross : Cursors.SizeAll) : Cursors.Default;
                return;
            }
            if (raising > 0) return;
            if (!dragStarted)
            {
                if (Math.Abs(e.X - downPoint.X) + Math.Abs(e.Y - downPoint.Y) < 4) return;
                dragStarted = true;
                acceptedDiff = rawDiff = TimeSpan.Zero;
                acceptedRow = rawRow = dragItem.GanttRow;
                if (drag != Drag.Link)
                {
                    TimeItemEventArgs before = new TimeItemEventArgs(dragItem) { NewGanttRow = dragItem.GanttRow };
                    if (!RaiseDuringDrag(Gantt.Ev.BeforeMove, before)) return;
                    if (!before.Allow)
                    {
                        Reset();
                        return;
                    }
                }
            }
            if (drag == Drag.Link)
            {
                Invalidate();
                return;
            }
            TimeSpan diff = gantt.DateScaler.Span(e.X - downPoint.X, Width);
            GanttRow row = dragItem.GanttRow;
            if (drag == Drag.Move && dragItem.TimeItemLayout.AllowChangeRow)
            {
                row = RowAt(e.Y) ?? row;
            }
            if (diff == rawDiff && row == rawRow) return;
            rawDiff = diff;
            rawRow = row;
            TimeItemEventArgs args = new TimeItemEventArgs(dragItem) { Diff = diff, NewGanttRow = row };
            Gantt.Ev ev = drag == Drag.Move ? Gantt.Ev.Move : drag == Drag.ResizeWest ? Gantt.Ev.StartValueResize : Gantt.Ev.StopValueResize;
            if (!RaiseDuringDrag(ev, args)) return;
            if (!args.Allow && drag == Drag.Move && row != dragItem.GanttRow)
            {
                // A refused change of row ends the drag without a change.
                Finish(null);
                return;
            }
            if (args.Allow)
            {
                bool keepsOrder = drag == Drag.Move
                    || drag == Drag.ResizeWest && dragItem.Start + args.Diff <= dragItem.Stop
                    || drag == Drag.ResizeEast && dragItem.Stop + args.Diff >= dragItem.Start;
                if (keepsOrder)
                {
                    acceptedDiff = args.Diff;
                    acceptedRow = drag == Drag.Move ? args.NewGanttRow ?? dragItem.GanttRow : dragItem.GanttRow;
                }
            }
            Invalidate();
        }

        /// <summary>Raises an event while dragging; false when the drag ended meanwhile (a handler took the mouse).</summary>
        private bool RaiseDuringDrag(Gantt.Ev ev, TimeItemEventArgs args)
        {
            raising++;
            try
            {
                gantt.Raise(ev, args);
            }
            finally
            {
                raising--;
            }
            if (finishPending)
            {
                finishPending = false;
                Finish(null);
                return false;
            }
            return drag != Drag.None;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && drag != Drag.None && raising == 0) Finish(e.Location);
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            // A handler that shows a message box takes the mouse away; the drag then ends where it is.
            if (drag == Drag.None || Capture) return;
            if (raising > 0) finishPending = true;
            else Finish(null);
        }

        /// <summary>
        /// Ends the drag at the mouse-up point, applies what was accepted and raises the closing
        /// events. Without a point (the mouse was taken away, or a row change refused) the drag
        /// is cancelled: nothing changes, but a move still ends with OnTimeItem_AfterMove.
        /// </summary>
        private void Finish(Point? at)
        {
            Drag kind = drag;
            bool started = dragStarted;
            TimeItem item = dragItem;
            TimeSpan diff = at.HasValue ? acceptedDiff : TimeSpan.Zero;
            GanttRow row = at.HasValue ? acceptedRow : null;
            Reset();
            if (!started || item == null)
            {
                return;
            }
            if (kind == Drag.Link)
            {
                Drag zone;
                TimeItem target = at.HasValue ? ItemAt(at.Value, out zone) : null;
                if (target != null && target != item)
                {
                    TimeItemEventArgs args = new TimeItemEventArgs(item) { LinkTargetTimeItem = target };
                    gantt.Raise(Gantt.Ev.LinkCreate, args);
                    if (args.Allow) gantt.TimeItemLinks.AddLink(item, target);
                }
            }
            else if (kind == Drag.Move)
            {
                if (row != null && row != item.GanttRow)
                {
                    TimeItemEventArgs change = new TimeItemEventArgs(item) { NewGanttRow = row, Diff = diff };
                    gantt.Raise(Gantt.Ev.ChangeRow, change);
                    if (change.Allow)
                    {
                        item.layer.items.Remove(item);
                        item.layer = row.Layers[0];
                        item.layer.items.Add(item);
                    }
                }
                if (diff != TimeSpan.Zero)
                {
                    item.Start += diff;
                    item.Stop += diff;
                }
                gantt.Raise(Gantt.Ev.AfterMove, new TimeItemEventArgs(item) { Diff = diff, NewGanttRow = item.GanttRow });
            }
            else if (diff != TimeSpan.Zero)
            {
                bool west = kind == Drag.ResizeWest;
                TimeItemEventArgs change = new TimeItemEventArgs(item) { Diff = diff, NewGanttRow = item.GanttRow };
                change.TimeItemPropertyChange_NewValue = (west ? item.Start : item.Stop) + diff;
                gantt.Raise(west ? Gantt.Ev.StartChange : Gantt.Ev.StopChange, change);
                if (change.Allow)
                {
                    if (west) item.Start = change.TimeItemPropertyChange_NewValue;
                    else item.Stop = change.TimeItemPropertyChange_NewValue;
                }
            }
            gantt.Repaint();
        }

        private void Reset()
        {
            drag = Drag.None;
            dragStarted = false;
            dragItem = null;
            finishPending = false;
            if (Capture) Capture = false;
            Invalidate();
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            gantt.RaiseAreaDoubleClick();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            gantt.ScrollBy(-e.Delta / 120 * 3 * gantt.DefaultRowHeight);
        }
        #endregion
    }
}
