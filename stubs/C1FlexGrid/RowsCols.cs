// Stand-in for ComponentOne's C1FlexGrid (the real control can't be had here): rows, columns,
// their collections, outline nodes and the cell range of the grid.
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.C1FlexGrid
{
    /// <summary>What rows and columns share: user data, style, format, type and permissions.</summary>
    public abstract class RowCol
    {
        internal C1FlexGrid grid;
        internal int index = -1;
        private CellStyle style;
        private bool visible = true;
        private TextAlignEnum? textAlign;

        public int Index { get { return index; } }
        public object UserData { get; set; }
        public Type DataType { get; set; }
        public string Format { get; set; }
        public bool AllowEditing { get; set; } = true;
        public bool AllowMerging { get; set; }
        public bool AllowResizing { get; set; } = true;
        public bool AllowSorting { get; set; } = true;

        public bool Visible
        {
            get { return visible; }
            set { visible = value; if (grid != null) grid.LayoutChanged(); }
        }

        /// <summary>The own style of this row or column, made on first use.</summary>
        public CellStyle Style
        {
            get
            {
                if (style == null)
                    style = new CellStyle(null) { owner = grid != null ? grid.Styles : null };
                return style;
            }
            set { style = value; if (grid != null) grid.Repaint(); }
        }

        internal CellStyle StyleIfSet { get { return style; } }

        public TextAlignEnum TextAlign
        {
            get { return textAlign ?? TextAlignEnum.GeneralCenter; }
            set { textAlign = value; }
        }
        internal TextAlignEnum? TextAlignSet { get { return textAlign; } }
    }

    public class Row : RowCol
    {
        internal readonly Dictionary<Column, object> data = new Dictionary<Column, object>();
        internal Dictionary<Column, CellStyle> cellStyles;
        internal int level;
        internal bool collapsed;
        private bool isNode;
        private int height = -1;
        private Node node;

        public int Height
        {
            get { return height; }
            set { height = value; if (grid != null) grid.LayoutChanged(); }
        }

        public bool IsNode
        {
            get { return isNode; }
            set { isNode = value; if (grid != null) grid.LayoutChanged(); }
        }

        public Node Node { get { return node ?? (node = new Node(this)); } }

        /// <summary>Whether the row is in the selection.</summary>
        public bool Selected
        {
            get { return grid != null && grid.IsRowSelected(this); }
            set { if (grid != null) grid.SetRowSelected(this, value); }
        }

        public object this[int col]
        {
            get { return grid[index, col]; }
            set { grid[index, col] = value; }
        }

        public object this[string colName]
        {
            get { return grid[index, grid.Cols.IndexOf(colName)]; }
            set { grid[index, grid.Cols.IndexOf(colName)] = value; }
        }
    }

    public class Column : RowCol
    {
        private int width = -1;
        private string caption;

        public string Name { get; set; }

        public int Width
        {
            get { return width; }
            set { width = value; if (grid != null) grid.LayoutChanged(); }
        }

        /// <summary>The header text: the cell of this column in the first fixed row.</summary>
        public string Caption
        {
            get
            {
                if (grid != null && grid.Rows.Fixed > 0 && grid.Rows.Count > 0)
                {
                    object v = grid[0, index];
                    return v == null ? "" : v.ToString();
                }
                return caption ?? "";
            }
            set
            {
                caption = value;
                if (grid != null && grid.Rows.Fixed > 0 && grid.Rows.Count > 0)
                    grid[0, index] = value;
            }
        }
        internal string CaptionIfSet { get { return caption; } }

        public TextAlignEnum TextAlignFixed { get; set; } = TextAlignEnum.GeneralCenter;

        public object this[int row]
        {
            get { return grid[row, index]; }
            set { grid[row, index] = value; }
        }
    }

    /// <summary>The outline node of a row: its level in the tree and whether it is collapsed.</summary>
    public class Node
    {
        private readonly Row row;
        internal Node(Row row) { this.row = row; }

        public Row Row { get { return row; } }
        /// <summary>The row's UserData.</summary>
        public object Key { get { return row.UserData; } set { row.UserData = value; } }
        public object Data { get { return row.grid[row.index, row.grid.Tree.Column]; } set { row.grid[row.index, row.grid.Tree.Column] = value; } }

        public int Level
        {
            get { return row.level; }
            set { row.level = value; if (row.grid != null) row.grid.LayoutChanged(); }
        }

        public bool Collapsed
        {
            get { return row.collapsed; }
            set
            {
                if (row.grid != null) row.grid.SetCollapsed(row, value);
                else row.collapsed = value;
            }
        }

        public bool Expanded
        {
            get { return !Collapsed; }
            set { Collapsed = !value; }
        }
    }

    /// <summary>Where the outline tree is drawn.</summary>
    public class GridTree
    {
        private readonly C1FlexGrid grid;
        private int column;
        internal GridTree(C1FlexGrid grid) { this.grid = grid; }

        public int Column { get { return column; } set { column = value; grid.Repaint(); } }
        public TreeStyleFlags Style { get; set; } = TreeStyleFlags.Complete;
        public int Indent { get; set; } = 14;
    }

    /// <summary>Rows or columns of a grid, fixed ones first.</summary>
    public abstract class RowColCollection<T> : IEnumerable where T : RowCol
    {
        internal readonly C1FlexGrid grid;
        internal readonly List<T> list = new List<T>();
        private int fixedCount;

        internal RowColCollection(C1FlexGrid grid) { this.grid = grid; }

        internal abstract T Create();

        public T this[int index] { get { return list[index]; } }

        public int Count
        {
            get { return list.Count; }
            set
            {
                if (value < 0) value = 0;
                while (list.Count > value) RemoveAt(list.Count - 1, false);
                while (list.Count < value) Append();
                grid.LayoutChanged();
            }
        }

        public int Fixed
        {
            get { return fixedCount; }
            set
            {
                fixedCount = Math.Max(0, value);
                if (Count < fixedCount) Count = fixedCount;
                grid.LayoutChanged();
            }
        }

        public int Frozen { get; set; }

        public T Add()
        {
            T item = Append();
            grid.LayoutChanged();
            return item;
        }

        public T Insert(int index)
        {
            T item = Create();
            item.grid = grid;
            list.Insert(index, item);
            Renumber();
            grid.LayoutChanged();
            return item;
        }

        public void Remove(T item)
        {
            int i = list.IndexOf(item);
            if (i >= 0) RemoveRange(i, 1);
        }

        public void Remove(int index) { RemoveRange(index, 1); }

        public void RemoveRange(int index, int count)
        {
            if (count <= 0) return;
            for (int i = index; i < index + count; i++) list[i].grid = null;
            list.RemoveRange(index, count);
            Renumber();
            grid.LayoutChanged();
        }

        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }

        private T Append()
        {
            T item = Create();
            item.grid = grid;
            item.index = list.Count;
            list.Add(item);
            return item;
        }

        private void RemoveAt(int index, bool renumber)
        {
            list[index].grid = null;
            list.RemoveAt(index);
            if (renumber) Renumber();
        }

        internal void Renumber()
        {
            for (int i = 0; i < list.Count; i++) list[i].index = i;
        }
    }

    public class RowCollection : RowColCollection<Row>
    {
        internal RowCollection(C1FlexGrid grid) : base(grid) { }
        internal override Row Create() { return new Row(); }
    }

    public class ColumnCollection : RowColCollection<Column>
    {
        internal ColumnCollection(C1FlexGrid grid) : base(grid) { }
        internal override Column Create() { return new Column(); }

        public Column this[string name] { get { int i = IndexOf(name); return i < 0 ? null : list[i]; } }

        public int IndexOf(string name)
        {
            for (int i = 0; i < list.Count; i++)
                if (string.Equals(list[i].Name, name, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }
    }

    /// <summary>A block of cells from (r1, c1) to (r2, c2).</summary>
    public class CellRange
    {
        private readonly C1FlexGrid grid;
        /// <summary>
        /// CellRange is a class in this stub, so an assignment copies a reference and a change to
        /// r1, c1, r2 or c2 shows through every copy; in C1FlexGrid it is a struct, copied on
        /// assignment. The constructor also swaps the corners so that r1 &lt;= r2 and c1 &lt;= c2.
        /// </summary>
        public int r1, c1, r2, c2;

        internal CellRange(C1FlexGrid grid, int r1, int c1, int r2, int c2)
        {
            this.grid = grid;
            this.r1 = Math.Min(r1, r2); this.r2 = Math.Max(r1, r2);
            this.c1 = Math.Min(c1, c2); this.c2 = Math.Max(c1, c2);
        }

        public int TopRow { get { return r1; } }
        public int BottomRow { get { return r2; } }
        public int LeftCol { get { return c1; } }
        public int RightCol { get { return c2; } }
        public bool IsValid { get { return grid != null && r1 >= 0 && c1 >= 0 && r2 < grid.Rows.Count && c2 < grid.Cols.Count; } }

        /// <summary>Reads the top-left cell; setting writes every cell of the range.</summary>
        public object Data
        {
            get { return IsValid ? grid[r1, c1] : null; }
            set { ForEach((r, c) => grid[r, c] = value); }
        }

        /// <summary>Reads the top-left cell's style; setting gives every cell of the range that style.</summary>
        public CellStyle Style
        {
            get { return IsValid ? grid.GetCellStyle(r1, c1) : null; }
            set { ForEach((r, c) => grid.SetCellStyle(r, c, value)); }
        }

        public void Clear()
        {
            ForEach((r, c) => { grid[r, c] = null; grid.SetCellStyle(r, c, (CellStyle)null); });
        }

        private void ForEach(Action<int, int> action)
        {
            if (grid == null) return;
            for (int r = Math.Max(0, r1); r <= r2 && r < grid.Rows.Count; r++)
                for (int c = Math.Max(0, c1); c <= c2 && c < grid.Cols.Count; c++)
                    action(r, c);
        }
    }
}
