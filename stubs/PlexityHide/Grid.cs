// Stand-in for PlexityHide's GTP.NET Gantt (the real control can't be had here): the tree grid
// control on the Gantt's left side, with its header, tree glyphs, cell selection and cell editing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PlexityHide.GTP
{
    public class Grid : Control
    {
        internal readonly Gantt gantt;
        private readonly GridStructure structure;
        private GridNode selectedNode;
        private int selectedColumn;
        private Control editor;
        private Cell editCell;
        private int resizeColumn = -1;
        private int resizeX;

        public event EditCellHandler OnBeforeEditCell;
        public event AfterEditCellHandler OnAfterEditCell;

        internal Grid(Gantt gantt)
        {
            this.gantt = gantt;
            structure = new GridStructure(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = Color.White;
        }

        public GridStructure GridStructure { get { return structure; } }
        public GridNodes RootNodes { get { return structure.RootNodes; } }
        internal GridColumns Columns { get { return gantt.GridProperties.Columns; } }
        internal GridNode SelectedNode { get { return selectedNode; } }

        #region Geometry
        /// <summary>Left edge and width of each shown column (hidden columns get width 0).</summary>
        internal int ColumnLeft(int index, int left)
        {
            int x = left;
            for (int i = 0; i < index && i < Columns.Count; i++)
            {
                if (!Columns[i].Hide) x += Columns[i].Width;
            }
            return x;
        }

        private int ColumnAt(int x)
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].Hide) continue;
                int l = ColumnLeft(i, 0);
                if (x >= l && x < l + Columns[i].Width) return i;
            }
            return -1;
        }

        private Gantt.RowPos RowAt(int y)
        {
            foreach (Gantt.RowPos r in gantt.Rows())
            {
                int top = r.Y + gantt.DateScalerHeight - gantt.ScrollY;
                if (y >= top && y < top + r.Height) return r;
            }
            return null;
        }
        #endregion

        #region Painting
        /// <summary>Draws the header into header and the rows (moved by dy) into body.</summary>
        internal void PaintGrid(Graphics g, Rectangle header, Rectangle body, List<Gantt.RowPos> rows, int dy, bool marks)
        {
            GridProperties p = gantt.GridProperties;
            using (Brush back = new SolidBrush(p.BackColor.IsEmpty ? Color.White : p.BackColor))
            {
                g.FillRectangle(back, body);
            }
            Region old = g.Clip;
            g.SetClip(body);
            using (Brush pyjamas = new SolidBrush(p.PyjamasColor))
            using (Brush selected = new SolidBrush(SystemColors.Highlight))
            {
                int n = 0;
                foreach (Gantt.RowPos r in rows)
                {
                    Rectangle rowRect = new Rectangle(body.Left, r.Y + dy, body.Width, r.Height);
                    if (rowRect.Bottom < body.Top || rowRect.Top > body.Bottom) { n++; continue; }
                    if (p.DrawPyjamas && n % 2 == 1) g.FillRectangle(pyjamas, rowRect);
                    for (int c = 0; c < Columns.Count; c++)
                    {
                        GridColumn col = Columns[c];
                        if (col.Hide) continue;
                        Rectangle cellRect = new Rectangle(ColumnLeft(c, body.Left), rowRect.Top, col.Width, rowRect.Height);
                        bool isSel = marks && r.Node == selectedNode && c == selectedColumn;
                        if (isSel) g.FillRectangle(selected, cellRect);
                        Rectangle textRect = cellRect;
                        if (col.Tree)
                        {
                            int indent = r.Level * 14 + 2;
                            if (r.Node.SubNodes.Count > 0)
                            {
                                Rectangle box = new Rectangle(cellRect.Left + indent, cellRect.Top + (cellRect.Height - 9) / 2, 8, 8);
                                g.FillRectangle(Brushes.White, box);
                                g.DrawRectangle(Pens.Gray, box);
                                g.DrawLine(Pens.Black, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
                                if (!r.Node.Expanded) g.DrawLine(Pens.Black, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
                            }
                            textRect = new Rectangle(cellRect.Left + indent + 12, cellRect.Top, Math.Max(0, cellRect.Width - indent - 12), cellRect.Height);
                        }
                        Cell cell = r.Node.GetCell(c);
                        Font font = cell.Layout != null && cell.Layout.Font != null ? cell.Layout.Font : Font;
                        TextRenderer.DrawText(g, CellText(cell, col), font, textRect, isSel ? SystemColors.HighlightText : ForeColor,
                            TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                        g.DrawLine(SystemPens.ControlLight, cellRect.Right - 1, cellRect.Top, cellRect.Right - 1, cellRect.Bottom);
                    }
                    g.DrawLine(SystemPens.ControlLight, rowRect.Left, rowRect.Bottom - 1, rowRect.Right, rowRect.Bottom - 1);
                    n++;
                }
            }
            g.Clip = old;
            if (header.Height > 0 && p.HasHeader)
            {
                g.FillRectangle(SystemBrushes.Control, header);
                for (int c = 0; c < Columns.Count; c++)
                {
                    if (Columns[c].Hide) continue;
                    Rectangle h = new Rectangle(ColumnLeft(c, header.Left), header.Top, Columns[c].Width, header.Height);
                    TextRenderer.DrawText(g, Columns[c].Title ?? string.Empty, Font, h, ForeColor,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                    g.DrawLine(SystemPens.ControlDark, h.Right - 1, h.Top, h.Right - 1, h.Bottom);
                }
                g.DrawLine(SystemPens.ControlDark, header.Left, header.Bottom - 1, header.Right, header.Bottom - 1);
            }
        }

        internal static string CellText(Cell cell, GridColumn col)
        {
            object v = cell.Content.Value;
            if (v == null) return string.Empty;
            if (v is DateTime) return ((DateTime)v).ToShortDateString();
            return v.ToString();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int h = gantt.DateScalerHeight;
            PaintGrid(e.Graphics, new Rectangle(0, 0, Width, h), new Rectangle(0, h, Width, Math.Max(0, Height - h)), gantt.Rows(), h - gantt.ScrollY, true);
        }
        #endregion

        #region Mouse and keys
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            EndEdit(true);
            Focus();
            if (e.Button != MouseButtons.Left) return;
            if (e.Y < gantt.DateScalerHeight)
            {
                // A drag on a column's right border resizes it.
                for (int c = 0; c < Columns.Count; c++)
                {
                    int right = ColumnLeft(c, 0) + Columns[c].Width;
                    if (!Columns[c].Hide && Columns[c].AllowResize && Math.Abs(e.X - right) <= 3)
                    {
                        resizeColumn = c;
                        resizeX = e.X - Columns[c].Width;
                        return;
                    }
                }
                return;
            }
            Gantt.RowPos row = RowAt(e.Y);
            int col = ColumnAt(e.X);
            if (row == null || col < 0) return;
            if (Columns[col].Tree && row.Node.SubNodes.Count > 0)
            {
                int glyph = ColumnLeft(col, 0) + row.Level * 14 + 2;
                if (e.X >= glyph - 2 && e.X <= glyph + 10)
                {
                    row.Node.Expand(!row.Node.Expanded, false);
                    return;
                }
            }
            selectedNode = row.Node;
            selectedColumn = col;
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (resizeColumn >= 0 && e.Button == MouseButtons.Left)
            {
                Columns[resizeColumn].Width = Math.Max(10, e.X - resizeX);
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            resizeColumn = -1;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Gantt.RowPos row = RowAt(e.Y);
            int col = ColumnAt(e.X);
            if (row != null && col >= 0 && e.Y >= gantt.DateScalerHeight)
            {
                BeginEdit(row.Node, col);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            gantt.ScrollBy(-e.Delta / 120 * 3 * gantt.DefaultRowHeight);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.F2 || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F2 && selectedNode != null)
            {
                BeginEdit(selectedNode, selectedColumn);
            }
        }
        #endregion

        #region Editing
        /// <summary>Asks OnBeforeEditCell, then opens an editor over the cell.</summary>
        internal void BeginEdit(GridNode node, int col)
        {
            EndEdit(true);
            if (col < 0 || col >= Columns.Count || Columns[col].ReadOnly) return;
            Cell cell = node.GetCell(col);
            BeforeEditEventArgs args = new BeforeEditEventArgs(cell);
            if (OnBeforeEditCell != null) OnBeforeEditCell(this, args);
            if (!args.editAllowed) return;

            selectedNode = node;
            selectedColumn = col;
            Gantt.RowPos row = null;
            foreach (Gantt.RowPos r in gantt.Rows()) if (r.Node == node) row = r;
            if (row == null) return;
            Rectangle rect = new Rectangle(ColumnLeft(col, 0), row.Y + gantt.DateScalerHeight - gantt.ScrollY, Columns[col].Width, row.Height);

            if (Columns[col].Type == CellType.Date && args.ShowEditPickValueWindow)
            {
                DateTimePicker picker = new DateTimePicker();
                picker.Format = DateTimePickerFormat.Short;
                object v = cell.Content.Value;
                picker.Value = v is DateTime ? (DateTime)v : DateTime.Today;
                editor = picker;
            }
            else
            {
                TextBox box = new TextBox();
                box.BorderStyle = BorderStyle.FixedSingle;
                box.Text = CellText(cell, Columns[col]);
                editor = box;
            }
            editCell = cell;
            editor.Bounds = rect;
            editor.KeyDown += Editor_KeyDown;
            editor.Leave += delegate { EndEdit(true); };
            Controls.Add(editor);
            editor.Focus();
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) { e.Handled = true; EndEdit(true); Focus(); }
            else if (e.KeyCode == Keys.Escape) { e.Handled = true; EndEdit(false); Focus(); }
        }

        /// <summary>Closes the editor; with commit the new value goes into the cell and OnAfterEditCell is raised.</summary>
        internal void EndEdit(bool commit)
        {
            if (editor == null) return;
            Control ed = editor;
            Cell cell = editCell;
            editor = null;
            editCell = null;
            object value = null;
            bool ok = false;
            if (commit)
            {
                object old = cell.Content.Value;
                if (ed is DateTimePicker)
                {
                    value = ((DateTimePicker)ed).Value.Date;
                    ok = true;
                }
                else
                {
                    string text = ed.Text;
                    DateTime d;
                    int i;
                    if (cell.Column.Type == CellType.Date)
                    {
                        ok = DateTime.TryParse(text, out d);
                        value = d;
                    }
                    else if (old is int && int.TryParse(text, out i))
                    {
                        value = i;
                        ok = true;
                    }
                    else
                    {
                        value = text;
                        ok = true;
                    }
                }
            }
            Controls.Remove(ed);
            ed.Dispose();
            if (ok)
            {
                cell.Content.Value = value;
                if (OnAfterEditCell != null) OnAfterEditCell(this, new AfterEditEventArgs(cell));
            }
            Invalidate();
        }
        #endregion
    }
}
