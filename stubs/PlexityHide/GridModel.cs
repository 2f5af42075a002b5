// Stand-in for PlexityHide's GTP.NET Gantt (the real control can't be had here): the tree grid
// model on the Gantt's left side (columns, nodes, cells and their contents, edit events).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PlexityHide.GTP
{
    public enum CellType { Default, Date }

    public delegate void EditCellHandler(Grid grid, BeforeEditEventArgs e);
    public delegate void AfterEditCellHandler(Grid grid, AfterEditEventArgs e);

    public class BeforeEditEventArgs : EventArgs
    {
        public BeforeEditEventArgs(Cell cell) { Cell = cell; editAllowed = true; ShowEditPickValueWindow = true; }
        public Cell Cell { get; private set; }
        /// <summary>Set false to refuse the edit.</summary>
        public bool editAllowed { get; set; }
        /// <summary>Date cells are edited in a date picker unless this is set false.</summary>
        public bool ShowEditPickValueWindow { get; set; }
    }

    public class AfterEditEventArgs : EventArgs
    {
        public AfterEditEventArgs(Cell cell) { Cell = cell; }
        public Cell Cell { get; private set; }
    }

    public class CellSelectChangedEventArgs : EventArgs
    {
        public CellSelectChangedEventArgs(bool nowSelected) { this.nowSelected = nowSelected; }
        public bool nowSelected { get; private set; }
    }

    /// <summary>One column of the grid. Only Title, Width, Tree, Type, ReadOnly and Hide matter here.</summary>
    public class GridColumn
    {
        internal GridColumns owner;
        public GridColumn() { Width = 80; AllowResize = true; }
        public int Index { get { return owner == null ? -1 : owner.IndexOf(this); } }
        public string Title { get; set; }
        public int Width { get; set; }
        public bool Tree { get; set; }
        public CellType Type { get; set; }
        public bool ReadOnly { get; set; }
        public bool Hide { get; set; }
        public bool AllowResize { get; set; }
        public bool AllowMove { get; set; }
        public int DesiredSize { get; set; }
        public bool ColumnDerivedFromDS { get; set; }
        public int CurrentSortState { get; set; }
        public string DataSourceColumn { get; set; }
        public Type DataSourceColumnType { get; set; }
        public string LayoutName { get; set; }
        public bool SortEnable { get; set; }
        public bool WrapHeaderText { get; set; }
    }

    public class GridColumns : IEnumerable
    {
        private readonly List<GridColumn> list = new List<GridColumn>();
        internal Action changed;
        public int Count { get { return list.Count; } }
        public GridColumn this[int index] { get { return list[index]; } }
        public void Add(GridColumn column) { column.owner = this; list.Add(column); Changed(); }
        public void Clear() { foreach (GridColumn c in list) c.owner = null; list.Clear(); Changed(); }
        internal int IndexOf(GridColumn column) { return list.IndexOf(column); }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
        private void Changed() { if (changed != null) changed(); }
    }

    public class GridProperties
    {
        private readonly GridColumns columns = new GridColumns();
        public GridProperties() { BackColor = Color.White; PyjamasColor = SystemColors.ControlLight; HasHeader = true; }
        public GridColumns Columns { get { return columns; } }
        public Color BackColor { get; set; }
        public Color BottomColor { get; set; }
        public bool DrawPyjamas { get; set; }
        public Color PyjamasColor { get; set; }
        public Color PyjamasGradientColor { get; set; }
        public bool HasHeader { get; set; }
        public ImageList ImageList { get; set; }
        public ContextMenuStrip ContextMenuStrip { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public bool AutoCreateColumnsFromDataset { get; set; }
        public object RootNodes_DataSource { get; set; }
        public string RootNodes_DataMember { get; set; }
    }

    /// <summary>The value a cell shows.</summary>
    public class ContentEntity
    {
        internal Cell cell;
        private object value;
        public object Value
        {
            get { return value; }
            set { this.value = value; if (cell != null) cell.Node.Changed(); }
        }
    }

    public class CellLayout
    {
        public Font Font { get; set; }
    }

    public class Cell
    {
        private readonly ContentEntity content = new ContentEntity();
        private readonly int index;
        internal Cell(GridNode node, int index) { Node = node; this.index = index; content.cell = this; }
        public GridNode Node { get; private set; }
        public GridNode GridNode { get { return Node; } }
        public ContentEntity Content { get { return content; } }
        public CellLayout Layout { get; set; }
        /// <summary>The grid column at this cell's position (a bare column if the grid has fewer).</summary>
        public GridColumn Column
        {
            get
            {
                Grid grid = Node.Grid;
                if (grid != null && index < grid.Columns.Count)
                {
                    return grid.Columns[index];
                }
                GridColumns bare = new GridColumns();
                for (int i = 0; i <= index; i++) bare.Add(new GridColumn());
                return bare[index];
            }
        }
    }

    /// <summary>A row of the tree grid; GanttRow.FromGridNode gives its timeline row.</summary>
    public class GridNode
    {
        private readonly List<Cell> cells = new List<Cell>();
        private readonly GridNodes subNodes;
        internal GridNodes owner;
        internal GanttRow ganttRow;
        internal bool expanded;

        internal GridNode(GridNodes owner)
        {
            this.owner = owner;
            subNodes = new GridNodes(null, this);
        }

        public GridNodes SubNodes { get { return subNodes; } }
        public GridNode ParentNode { get { return owner == null ? null : owner.parentNode; } }
        public bool Expanded { get { return expanded; } }
        /// <summary>Asked height in pixels; rows are never drawn lower than the font needs.</summary>
        public int UserRowHeight { get; set; }

        internal Grid Grid { get { return owner == null ? null : owner.Grid; } }

        public Cell GetCell(int index)
        {
            while (cells.Count <= index) cells.Add(new Cell(this, cells.Count));
            return cells[index];
        }

        /// <summary>Expands (or collapses) the node, and with recursive also all below it.</summary>
        public void Expand(bool expand, bool recursive)
        {
            expanded = expand;
            if (recursive)
            {
                foreach (GridNode n in subNodes) n.Expand(expand, true);
            }
            Changed();
        }

        internal void Changed()
        {
            Grid g = Grid;
            if (g != null && g.gantt != null) g.gantt.Repaint();
        }

        /// <summary>Shows the text of the first cell (the task name).</summary>
        public override string ToString()
        {
            object v = cells.Count > 0 ? cells[0].Content.Value : null;
            return v == null ? string.Empty : v.ToString();
        }
    }

    /// <summary>A list of sibling nodes (the roots, or the children of one node).</summary>
    public class GridNodes : ICollection
    {
        private readonly List<GridNode> list = new List<GridNode>();
        internal readonly GridStructure structure;
        internal readonly GridNode parentNode;

        internal GridNodes(GridStructure structure, GridNode parentNode)
        {
            this.structure = structure;
            this.parentNode = parentNode;
        }

        internal Grid Grid
        {
            get
            {
                if (structure != null) return structure.grid;
                return parentNode == null || parentNode.owner == null ? null : parentNode.owner.Grid;
            }
        }

        public GridNode AddNode()
        {
            GridNode node = new GridNode(this);
            list.Add(node);
            Changed();
            return node;
        }

        public void Clear()
        {
            foreach (GridNode n in list) n.owner = null;
            list.Clear();
            Changed();
        }

        public GridNode this[int index] { get { return list[index]; } }
        public int Count { get { return list.Count; } }
        public object SyncRoot { get { return this; } }
        public bool IsSynchronized { get { return false; } }
        public void CopyTo(Array array, int index) { ((ICollection)list).CopyTo(array, index); }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

        private void Changed()
        {
            Grid g = Grid;
            if (g != null && g.gantt != null) g.gantt.Repaint();
        }
    }

    public class GridStructure
    {
        internal readonly Grid grid;
        private readonly GridNodes rootNodes;
        internal GridStructure(Grid grid) { this.grid = grid; rootNodes = new GridNodes(this, null); }
        public GridNodes RootNodes { get { return rootNodes; } }
        public bool MultiSelect { get; set; }
        public void ExpandAll(bool expand)
        {
            foreach (GridNode n in rootNodes) n.Expand(expand, true);
        }
    }
}
