// Stand-in for PlexityHide's GTP.NET Gantt (the real control can't be had here): the timeline
// model on the Gantt's right side (rows, layers, time items, their layouts and links, events).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PlexityHide.GTP
{
    public enum TimeItemStyle { ColoredTimeItem, Double, Milestone }
    public enum BrushKind { Solid, GradientHatch }
    public enum ConflictAreaDrawStyle { Filled }
    /// <summary>The order gives the numbers the link dialog stores.</summary>
    public enum TimeItemLinkStyle { FinishToStart, FinishToEnd, StartToEnd, StartToStart, StartToStop, StopToStart, StopToStop }

    public delegate void TimeItemEvent(Gantt aGantt, TimeItemEventArgs e);
    public delegate void TimeItemLinkHandler(TimeItemLinks aLinks, TimeItemLinkArgs e);

    public class TimeItemEventArgs : EventArgs
    {
        internal TimeItemEventArgs(TimeItem item) { TimeItem = item; Allow = true; }
        public TimeItem TimeItem { get; private set; }
        /// <summary>Set false to refuse the step.</summary>
        public bool Allow { get; set; }
        /// <summary>The shift from where the drag began; a handler may change it.</summary>
        public TimeSpan Diff { get; set; }
        /// <summary>The row the item would go to; a handler may change it.</summary>
        public GanttRow NewGanttRow { get; set; }
        public TimeItem LinkTargetTimeItem { get; internal set; }
        /// <summary>The start or stop value about to be set (the item still holds the old one).</summary>
        public DateTime TimeItemPropertyChange_NewValue { get; internal set; }
    }

    public class TimeItemLinkArgs : EventArgs
    {
        internal TimeItemLinkArgs(TimeItemLink link) { TimeItemLink = link; }
        public TimeItemLink TimeItemLink { get; private set; }
    }

    /// <summary>How a time item is drawn and what the mouse may do with it.</summary>
    public class TimeItemLayout
    {
        public TimeItemLayout()
        {
            AllowMove = AllowChangeRow = AllowResizeEast = AllowResizeWest = AllowLinkSelectionStart = true;
            Color = Color.SteelBlue;
            FrameColor = Color.Black;
            GradientColor = Color.White;
            HatchStyle = HatchStyle.Percent50;
        }
        public TimeItemStyle TimeItemStyle { get; set; }
        public Color Color { get; set; }
        public Color FrameColor { get; set; }
        public Color GradientColor { get; set; }
        public BrushKind BrushKind { get; set; }
        public HatchStyle HatchStyle { get; set; }
        public bool AllowMove { get; set; }
        public bool AllowChangeRow { get; set; }
        public bool AllowResizeEast { get; set; }
        public bool AllowResizeWest { get; set; }
        public bool AllowLinkSelectionStart { get; set; }
        public bool DrawDetailsEvenForVerySmallTimeItems { get; set; }
        public bool FixedSizeUse { get; set; }
        public bool ExtraAddOnDraw { get; set; }
        public bool Shadow { get; set; }
        public Color ShadowColor { get; set; }
        public Color ShadowFrameColor { get; set; }
        public Color ConflictAreaColor { get; set; }
        public ConflictAreaDrawStyle ConflictAreaDrawStyle { get; set; }
        public HatchStyle ConflictAreaHatchStyle { get; set; }
    }

    /// <summary>The Gantt's ready-made layouts: 0 a bar, 1 a summary bar, 2 a milestone.</summary>
    public class TimeItemLayouts
    {
        private readonly List<TimeItemLayout> list = new List<TimeItemLayout>();
        internal TimeItemLayouts()
        {
            list.Add(new TimeItemLayout());
            list.Add(new TimeItemLayout { TimeItemStyle = TimeItemStyle.Double, Color = Color.Black });
            list.Add(new TimeItemLayout { TimeItemStyle = TimeItemStyle.Milestone, Color = Color.Black, FixedSizeUse = true });
        }
        public TimeItemLayout this[int index]
        {
            get
            {
                while (list.Count <= index) list.Add(new TimeItemLayout());
                return list[index];
            }
        }
    }

    public class TimeItem
    {
        private TimeItemLayout layout;
        internal Layer layer;
        internal TimeItem(Layer layer) { this.layer = layer; }

        private DateTime start, stop;
        public DateTime Start { get { return start; } set { start = value; layer.row.GridNode.Changed(); } }
        public DateTime Stop { get { return stop; } set { stop = value; layer.row.GridNode.Changed(); } }
        public object UserReference { get; set; }
        public GanttRow GanttRow { get { return layer.row; } }
        public TimeSpan Duration() { return Stop - Start; }

        /// <summary>Its own layout, else the Gantt's first ready-made one.</summary>
        public TimeItemLayout TimeItemLayout
        {
            get
            {
                if (layout == null)
                {
                    Gantt g = GanttRow.Gantt;
                    layout = g != null ? g.TimeItemLayouts[0] : new TimeItemLayout();
                }
                return layout;
            }
            set { layout = value; }
        }

        /// <summary>The links that start at this item.</summary>
        public int LinkStartCount { get { return LinksFromStart().Count; } }
        public TimeItemLink LinkStart(int index) { return (TimeItemLink)LinksFromStart()[index]; }

        private ArrayList LinksFromStart()
        {
            Gantt g = GanttRow.Gantt;
            return g == null ? new ArrayList() : g.TimeItemLinks.GetLinksFromStart(this);
        }
    }

    public class Layer
    {
        internal readonly GanttRow row;
        internal readonly List<TimeItem> items = new List<TimeItem>();
        internal Layer(GanttRow row) { this.row = row; }

        public TimeItem AddNewTimeItem()
        {
            TimeItem item = new TimeItem(this);
            DateTime today = DateTime.Today;
            item.Start = today;
            item.Stop = today.AddDays(1);
            items.Add(item);
            row.GridNode.Changed();
            return item;
        }

        /// <summary>Takes the item off its row, with the links that start or end at it.</summary>
        public void Remove(TimeItem item)
        {
            if (!items.Remove(item)) return;
            Gantt g = row.Gantt;
            if (g != null)
                foreach (TimeItemLink link in g.TimeItemLinks.All.FindAll(l => l.Start == item || l.Target == item)) link.DropLink();
            row.GridNode.Changed();
        }
    }

    public class Layers
    {
        private readonly GanttRow row;
        internal readonly List<Layer> list = new List<Layer>();
        internal Layers(GanttRow row) { this.row = row; }
        public Layer this[int index]
        {
            get
            {
                while (list.Count <= index) list.Add(new Layer(row));
                return list[index];
            }
        }
    }

    /// <summary>The timeline row of one grid node; there is exactly one for each node.</summary>
    public class GanttRow
    {
        private readonly GridNode node;
        private readonly Layers layers;

        private GanttRow(GridNode node)
        {
            this.node = node;
            layers = new Layers(this);
        }

        public static GanttRow FromGridNode(GridNode node)
        {
            if (node == null) return null;
            if (node.ganttRow == null) node.ganttRow = new GanttRow(node);
            return node.ganttRow;
        }

        public GridNode GridNode { get { return node; } }
        public Layers Layers { get { return layers; } }

        public Gantt Gantt
        {
            get
            {
                Grid g = node.Grid;
                return g == null ? null : g.gantt;
            }
        }

        internal IEnumerable<TimeItem> AllItems()
        {
            foreach (Layer l in layers.list)
                foreach (TimeItem t in l.items) yield return t;
        }

        public TimeItem FindTimeItemUserReference(object userReference)
        {
            foreach (TimeItem t in AllItems())
            {
                if (object.Equals(t.UserReference, userReference)) return t;
            }
            return null;
        }

        /// <summary>
        /// The item of this row under x in the time item area (pixels from its left edge, at the
        /// Gantt's present time span), or null. The row is already given, so y is not needed.
        /// </summary>
        public TimeItem TimeItemFromXY(int x, int y)
        {
            Gantt g = Gantt;
            if (g == null) return null;
            TimeItem found = null;
            foreach (TimeItem t in AllItems())
            {
                Rectangle r = g.ItemBounds(t, 0, 20);
                if (x >= r.Left && x <= r.Right) found = t;
            }
            return found;
        }
    }

    public class TimeItemLink
    {
        internal TimeItemLinks owner;
        internal TimeItemLink(TimeItemLinks owner, TimeItem start, TimeItem target)
        {
            this.owner = owner;
            Start = start;
            Target = target;
        }
        public TimeItem Start { get; private set; }
        public TimeItem Target { get; private set; }
        public TimeItemLinkStyle TimeItemLinkStyle { get; set; }
        /// <summary>Removes the link from its Gantt.</summary>
        public void DropLink()
        {
            if (owner != null) owner.Remove(this);
        }
    }

    public class TimeItemLinks
    {
        private readonly List<TimeItemLink> list = new List<TimeItemLink>();
        private readonly Gantt gantt;
        internal TimeItemLinks(Gantt gantt) { this.gantt = gantt; }

        public int Count { get { return list.Count; } }
        public TimeItemLink this[int index] { get { return list[index]; } }

        public TimeItemLink AddLink(TimeItem start, TimeItem target)
        {
            TimeItemLink link = new TimeItemLink(this, start, target);
            list.Add(link);
            gantt.Repaint();
            return link;
        }

        public void Clear()
        {
            foreach (TimeItemLink l in list) l.owner = null;
            list.Clear();
            gantt.Repaint();
        }

        internal void Remove(TimeItemLink link)
        {
            if (list.Remove(link))
            {
                link.owner = null;
                if (gantt.selectedLink == link) gantt.selectedLink = null;
                gantt.Repaint();
            }
        }

        public ArrayList GetLinksFromStart(TimeItem item)
        {
            ArrayList result = new ArrayList();
            foreach (TimeItemLink l in list) if (l.Start == item) result.Add(l);
            return result;
        }

        public ArrayList GetLinksFromTarget(TimeItem item)
        {
            ArrayList result = new ArrayList();
            foreach (TimeItemLink l in list) if (l.Target == item) result.Add(l);
            return result;
        }

        internal List<TimeItemLink> All { get { return list; } }
    }
}
