// Stand-in for ComponentOne's C1FlexGrid (the real control can't be had here): layout, painting,
// scrolling, mouse and keyboard handling and the cell editor of the grid.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGrid
    {
        #region layout
        internal int DefaultRowHeight { get { return Font.Height + 4; } }

        internal void LayoutChanged()
        {
            layoutDirty = true;
            // a cursor past the last row or column moves back inside, without events
            if (row >= rows.Count) row = rows.Count - 1;
            if (rowSel >= rows.Count) rowSel = rows.Count - 1;
            if (col >= cols.Count) col = cols.Count - 1;
            if (colSel >= cols.Count) colSel = cols.Count - 1;
            Repaint();
        }

        internal void Repaint()
        {
            if (redraw && IsHandleCreated) Invalidate();
        }

        private int Border { get { return borderStyle == Util.BaseControls.BorderStyleEnum.None ? 0 : 1; } }

        private void EnsureLayout()
        {
            if (!layoutDirty) return;
            layoutDirty = false;
            int nr = rows.Count, nc = cols.Count;
            rowTop = new int[nr]; rowH = new int[nr]; treeLevel = new int[nr]; hasChildren = new bool[nr];
            colLeft = new int[nc]; colW = new int[nc];
            topRows.Clear(); bodyRows.Clear(); leftCols.Clear(); scrollColsList.Clear();

            // rows: hidden by Visible or by a collapsed outline node above them
            int collapseLevel = int.MaxValue, lastNodeLevel = -1;
            for (int r = 0; r < nr; r++)
            {
                Row rw = rows[r];
                bool shown = rw.Visible;
                if (r >= rows.Fixed)
                {
                    int lvl = rw.IsNode ? rw.level : int.MaxValue;
                    treeLevel[r] = rw.IsNode ? rw.level : lastNodeLevel + 1;
                    if (rw.IsNode) lastNodeLevel = rw.level;
                    if (r + 1 < nr)
                    {
                        Row next = rows[r + 1];
                        hasChildren[r] = rw.IsNode && (!next.IsNode || next.level > rw.level);
                    }
                    if (collapseLevel != int.MaxValue)
                    {
                        if (rw.IsNode && lvl <= collapseLevel) collapseLevel = int.MaxValue;
                        else shown = false;
                    }
                    if (collapseLevel == int.MaxValue && rw.IsNode && rw.collapsed) collapseLevel = lvl;
                }
                if (!shown) continue;
                rowH[r] = rw.Height >= 0 ? rw.Height : DefaultRowHeight;
                (r < rows.Fixed ? topRows : bodyRows).Add(r);
            }
            int leftCount = cols.Fixed + Math.Max(0, cols.Frozen);
            for (int c = 0; c < nc; c++)
            {
                if (!cols[c].Visible) continue;
                colW[c] = cols[c].Width >= 0 ? cols[c].Width : defaultColWidth;
                (c < leftCount ? leftCols : scrollColsList).Add(c);
            }
            fixedHeight = Sum(topRows, rowH);
            fixedWidth = Sum(leftCols, colW);
            contentHeight = Sum(bodyRows, rowH);
            contentWidth = Sum(scrollColsList, colW);

            // scroll bars, as the content needs them
            int b = Border;
            Rectangle client = new Rectangle(b, b, Math.Max(0, ClientSize.Width - 2 * b), Math.Max(0, ClientSize.Height - 2 * b));
            bool allowH = scrollBars == ScrollBars.Horizontal || scrollBars == ScrollBars.Both;
            bool allowV = scrollBars == ScrollBars.Vertical || scrollBars == ScrollBars.Both;
            bool showH = false, showV = false;
            for (int pass = 0; pass < 2; pass++)
            {
                int w = client.Width - (showV ? vBar.Width : 0), h = client.Height - (showH ? hBar.Height : 0);
                showH = allowH && fixedWidth + contentWidth > w;
                showV = allowV && fixedHeight + contentHeight > h;
            }
            view = new Rectangle(client.X, client.Y, client.Width - (showV ? vBar.Width : 0), client.Height - (showH ? hBar.Height : 0));
            if (extendLastCol)
            {
                List<int> list = scrollColsList.Count > 0 ? scrollColsList : leftCols;
                int spare = view.Width - fixedWidth - contentWidth;
                if (list.Count > 0 && spare > 0)
                {
                    colW[list[list.Count - 1]] += spare;
                    if (list == scrollColsList) contentWidth += spare; else fixedWidth += spare;
                }
            }
            int maxX = Math.Max(0, contentWidth - (view.Width - fixedWidth));
            int maxY = Math.Max(0, contentHeight - (view.Height - fixedHeight));
            scrollX = Math.Max(0, Math.Min(scrollX, maxX));
            scrollY = Math.Max(0, Math.Min(scrollY, maxY));
            SetBar(hBar, showH, new Rectangle(client.X, client.Bottom - hBar.Height, view.Width, hBar.Height), contentWidth, view.Width - fixedWidth, scrollX);
            SetBar(vBar, showV, new Rectangle(client.Right - vBar.Width, client.Y, vBar.Width, view.Height), contentHeight, view.Height - fixedHeight, scrollY);

            // positions on screen
            int y = view.Y;
            foreach (int r in topRows) { rowTop[r] = y; y += rowH[r]; }
            y = view.Y + fixedHeight - scrollY;
            foreach (int r in bodyRows) { rowTop[r] = y; y += rowH[r]; }
            int x = view.X;
            foreach (int c in leftCols) { colLeft[c] = x; x += colW[c]; }
            x = view.X + fixedWidth - scrollX;
            foreach (int c in scrollColsList) { colLeft[c] = x; x += colW[c]; }
        }

        private static int Sum(List<int> items, int[] sizes)
        {
            int total = 0;
            foreach (int i in items) total += sizes[i];
            return total;
        }

        private bool settingBars;

        private void SetBar(ScrollBar bar, bool show, Rectangle bounds, int content, int page, int value)
        {
            settingBars = true;
            try
            {
                bar.Visible = show;
                if (!show) return;
                bar.Bounds = bounds;
                page = Math.Max(1, page);
                bar.Minimum = 0;
                bar.Maximum = Math.Max(0, content - 1);
                bar.LargeChange = Math.Max(1, Math.Min(page, content));
                bar.SmallChange = DefaultRowHeight;
                bar.Value = Math.Max(0, Math.Min(value, Math.Max(0, content - page)));
            }
            finally
            {
                settingBars = false;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            layoutDirty = true;
            base.OnResize(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            layoutDirty = true;
            base.OnFontChanged(e);
        }
        #endregion

        #region scrolling
        /// <summary>The scroll offsets, zero or negative, in pixels.</summary>
        public Point ScrollPosition
        {
            get { return new Point(-scrollX, -scrollY); }
            set { SetScroll(-value.X, -value.Y, true); }
        }

        private void SetScroll(int x, int y, bool updateBars)
        {
            if (settingBars) return;
            CellRange oldRange = VisibleRange();
            int oldX = scrollX, oldY = scrollY;
            scrollX = x; scrollY = y;
            layoutDirty = true;
            EnsureLayout();
            if (scrollX == oldX && scrollY == oldY) return;
            FinishEditing(false);
            Repaint();
            if (AfterScroll != null) AfterScroll(this, new RangeEventArgs(oldRange, VisibleRange()));
        }

        private CellRange VisibleRange()
        {
            EnsureLayout();
            int top = -1, bottom = -1, left = -1, right = -1;
            foreach (int r in bodyRows)
                if (rowTop[r] + rowH[r] > view.Y + fixedHeight && rowTop[r] < view.Bottom) { if (top < 0) top = r; bottom = r; }
            foreach (int c in scrollColsList)
                if (colLeft[c] + colW[c] > view.X + fixedWidth && colLeft[c] < view.Right) { if (left < 0) left = c; right = c; }
            return new CellRange(this, top, left, bottom, right);
        }

        /// <summary>Scrolls so that a cell is in view.</summary>
        public void ShowCell(int r, int c)
        {
            EnsureLayout();
            int x = scrollX, y = scrollY;
            if (r >= rows.Fixed && r < rows.Count && rowH[r] > 0)
            {
                int top = rowTop[r] + scrollY - view.Y - fixedHeight;
                int page = view.Height - fixedHeight;
                if (top < y) y = top;
                else if (top + rowH[r] > y + page) y = top + rowH[r] - page;
            }
            if (c >= 0 && c < cols.Count && colW[c] > 0 && scrollColsList.Contains(c))
            {
                int left = colLeft[c] + scrollX - view.X - fixedWidth;
                int page = view.Width - fixedWidth;
                if (left < x) x = left;
                else if (left + colW[c] > x + page) x = Math.Min(left, left + colW[c] - page);
            }
            SetScroll(x, y, true);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            SetScroll(scrollX, scrollY - e.Delta / 120 * 3 * DefaultRowHeight, true);
        }
        #endregion

        #region painting
        internal struct ResolvedStyle
        {
            public Color Back, Fore;
            public Font Font;
            public string Format;
            public Type DataType;
            public TextAlignEnum Align;
        }

        /// <summary>Merges the styles that apply to a cell: its own, its row's, its column's, then the base style.</summary>
        internal ResolvedStyle Resolve(int r, int c)
        {
            Row rw = rows[r];
            Column cl = cols[c];
            bool isFixed = r < rows.Fixed || c < cols.Fixed;
            CellStyle cell = GetCellStyle(r, c);
            CellStyle rowStyle = isFixed ? null : rw.StyleIfSet;
            CellStyle colStyle = isFixed ? null : cl.StyleIfSet;
            CellStyle baseStyle = isFixed ? styles.Fixed : styles.Normal;
            CellStyle normal = styles.Normal;
            ResolvedStyle s = new ResolvedStyle();
            s.Back = First(cell, rowStyle, colStyle, baseStyle, normal, st => st.BackColor);
            s.Fore = First(cell, rowStyle, colStyle, baseStyle, normal, st => st.ForeColor);
            if (s.Back.IsEmpty) s.Back = isFixed ? SystemColors.Control : SystemColors.Window;
            if (s.Fore.IsEmpty) s.Fore = SystemColors.ControlText;
            s.Font = FirstRef(cell, rowStyle, colStyle, baseStyle, normal, st => st.Font) ?? Font;
            s.Format = cell != null && cell.Format != null ? cell.Format
                : isFixed ? baseStyle.Format
                : rw.Format ?? (rowStyle != null ? rowStyle.Format : null) ?? cl.Format ?? (colStyle != null ? colStyle.Format : null) ?? baseStyle.Format;
            s.DataType = cell != null && cell.DataType != null ? cell.DataType
                : rw.DataType ?? (rowStyle != null ? rowStyle.DataType : null) ?? cl.DataType ?? (colStyle != null ? colStyle.DataType : null);
            TextAlignEnum? align = null;
            if (r < rows.Fixed && cl.TextAlignFixed != TextAlignEnum.GeneralCenter) align = cl.TextAlignFixed;
            if (align == null && cell != null) align = cell.TextAlignSet;
            if (align == null && !isFixed) align = rw.TextAlignSet ?? (rowStyle != null ? rowStyle.TextAlignSet : null) ?? cl.TextAlignSet ?? (colStyle != null ? colStyle.TextAlignSet : null);
            s.Align = align ?? baseStyle.TextAlignSet ?? TextAlignEnum.GeneralCenter;
            return s;
        }

        private static Color First(CellStyle a, CellStyle b, CellStyle c, CellStyle d, CellStyle e, Func<CellStyle, Color> get)
        {
            foreach (CellStyle st in new[] { a, b, c, d, e })
                if (st != null && !get(st).IsEmpty) return get(st);
            return Color.Empty;
        }

        private static T FirstRef<T>(CellStyle a, CellStyle b, CellStyle c, CellStyle d, CellStyle e, Func<CellStyle, T> get) where T : class
        {
            foreach (CellStyle st in new[] { a, b, c, d, e })
                if (st != null && get(st) != null) return get(st);
            return null;
        }

        internal static string FormatValue(object value, string format)
        {
            if (value == null || value is bool) return "";
            IFormattable f = value as IFormattable;
            if (f != null && !string.IsNullOrEmpty(format))
            {
                try { return f.ToString(format, CultureInfo.CurrentCulture); }
                catch (FormatException) { }
            }
            return value.ToString();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (!redraw)
            {
                return;
            }
            EnsureLayout();
            using (SolidBrush empty = new SolidBrush(styles.EmptyArea.BackColor.IsEmpty ? SystemColors.AppWorkspace : styles.EmptyArea.BackColor))
                g.FillRectangle(empty, ClientRectangle);
            Rectangle bodyClip = new Rectangle(view.X + fixedWidth, view.Y + fixedHeight, view.Width - fixedWidth, view.Height - fixedHeight);
            Rectangle leftClip = new Rectangle(view.X, view.Y + fixedHeight, fixedWidth, view.Height - fixedHeight);
            Rectangle topClip = new Rectangle(view.X + fixedWidth, view.Y, view.Width - fixedWidth, fixedHeight);
            Rectangle cornerClip = new Rectangle(view.X, view.Y, fixedWidth, fixedHeight);
            PaintBlock(g, bodyRows, scrollColsList, bodyClip);
            PaintBlock(g, bodyRows, leftCols, leftClip);
            PaintBlock(g, topRows, scrollColsList, topClip);
            PaintBlock(g, topRows, leftCols, cornerClip);
            g.ResetClip();
            if (borderStyle != Util.BaseControls.BorderStyleEnum.None)
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            base.OnPaint(e);
        }

        private void PaintBlock(Graphics g, List<int> rowList, List<int> colList, Rectangle clip)
        {
            if (clip.Width <= 0 || clip.Height <= 0) return;
            g.SetClip(clip);
            List<int> visCols = new List<int>();
            foreach (int c in colList)
                if (colLeft[c] + colW[c] > clip.Left && colLeft[c] < clip.Right) visCols.Add(c);
            foreach (int r in rowList)
            {
                if (rowTop[r] + rowH[r] <= clip.Top) continue;
                if (rowTop[r] >= clip.Bottom) break;
                List<int> xs = new List<int>(), ws = new List<int>();
                foreach (int c in visCols) { xs.Add(colLeft[c]); ws.Add(colW[c]); }
                PaintRow(g, r, visCols, xs, ws, rowTop[r], rowH[r], false);
            }
        }

        /// <summary>Paints one row's cells; also used for printing.</summary>
        internal void PaintRow(Graphics g, int r, List<int> colList, List<int> xs, List<int> ws, int y, int h, bool printing)
        {
            Row rw = rows[r];
            // Merging here joins neighbouring cells only across columns, within a row whose
            // AllowMerging is set, and every mode other than None and Spill acts like Free.
            // C1FlexGrid also merges down a column whose AllowMerging is set, and it honours the
            // Restrict modes.
            bool merge = allowMerging != AllowMergingEnum.None && rw.AllowMerging;
            for (int i = 0; i < colList.Count; i++)
            {
                int c = colList[i];
                Rectangle rect = new Rectangle(xs[i], y, ws[i], h);
                if (merge)
                {
                    string text = CellText(r, c);
                    if (text.Length > 0)
                    {
                        while (i + 1 < colList.Count)
                        {
                            string next = CellText(r, colList[i + 1]);
                            if (next == text || (allowMerging == AllowMergingEnum.Spill && next.Length == 0))
                            {
                                i++;
                                rect.Width = xs[i] + ws[i] - rect.X;
                            }
                            else break;
                        }
                    }
                }
                PaintCell(g, r, c, rect, printing);
            }
        }

        private string CellText(int r, int c)
        {
            return FormatValue(this[r, c], Resolve(r, c).Format);
        }

        private void PaintCell(Graphics g, int r, int c, Rectangle rect, bool printing)
        {
            ResolvedStyle s = Resolve(r, c);
            bool isFixed = r < rows.Fixed || c < cols.Fixed;
            // Every selected cell, the cursor cell included, gets the Highlight colours, and no
            // focus rectangle is drawn. C1FlexGrid paints the cursor cell with the Focus style and
            // draws the rectangle that FocusRect asks for.
            if (!printing && IsCellSelected(r, c) &&
                (highLight == HighLightEnum.Always || (highLight == HighLightEnum.WithFocus && ContainsFocus)))
            {
                s.Back = styles.Highlight.BackColor.IsEmpty ? SystemColors.Highlight : styles.Highlight.BackColor;
                s.Fore = styles.Highlight.ForeColor.IsEmpty ? SystemColors.HighlightText : styles.Highlight.ForeColor;
            }
            using (SolidBrush back = new SolidBrush(s.Back))
                g.FillRectangle(back, rect);
            using (Pen line = new Pen(isFixed ? SystemColors.ControlDark : Color.FromArgb(220, 220, 220)))
            {
                g.DrawLine(line, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
                g.DrawLine(line, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
            }
            Rectangle textRect = Rectangle.Inflate(rect, -2, 0);
            if (c == tree.Column && r >= rows.Fixed && HasTree)
            {
                int indent = tree.Indent * treeLevel[r];
                if (hasChildren[r] && (tree.Style & TreeStyleFlags.Symbols) != 0)
                {
                    Rectangle glyph = GlyphRect(rect, r);
                    g.FillRectangle(Brushes.White, glyph);
                    g.DrawRectangle(Pens.Gray, glyph);
                    int my = glyph.Top + glyph.Height / 2, mx = glyph.Left + glyph.Width / 2;
                    g.DrawLine(Pens.Black, glyph.Left + 2, my, glyph.Right - 2, my);
                    if (rows[r].collapsed) g.DrawLine(Pens.Black, mx, glyph.Top + 2, mx, glyph.Bottom - 2);
                }
                textRect.X += indent + tree.Indent;
                textRect.Width -= indent + tree.Indent;
            }
            object value = this[r, c];
            if (value is bool || (value == null && !isFixed && s.DataType == typeof(bool)))
            {
                int size = Math.Min(13, rect.Height - 2);
                Rectangle box = new Rectangle(rect.X + (rect.Width - size) / 2, rect.Y + (rect.Height - size) / 2, size, size);
                ControlPaint.DrawCheckBox(g, box, (value is bool && (bool)value) ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                return;
            }
            string text = FormatValue(value, s.Format);
            if (text.Length == 0 || textRect.Width <= 0) return;
            using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
            using (SolidBrush fore = new SolidBrush(s.Fore))
            {
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = HorizontalAlign(s.Align, value);
                g.DrawString(text, s.Font, fore, textRect, sf);
            }
        }

        private bool HasTree
        {
            get { return tree.Column >= 0; }
        }

        private Rectangle GlyphRect(Rectangle cell, int r)
        {
            int size = 9;
            return new Rectangle(cell.X + 2 + tree.Indent * treeLevel[r], cell.Y + (cell.Height - size) / 2, size, size);
        }

        private static StringAlignment HorizontalAlign(TextAlignEnum align, object value)
        {
            switch (align)
            {
                case TextAlignEnum.LeftTop: case TextAlignEnum.LeftCenter: case TextAlignEnum.LeftBottom:
                    return StringAlignment.Near;
                case TextAlignEnum.CenterTop: case TextAlignEnum.CenterCenter: case TextAlignEnum.CenterBottom:
                    return StringAlignment.Center;
                case TextAlignEnum.RightTop: case TextAlignEnum.RightCenter: case TextAlignEnum.RightBottom:
                    return StringAlignment.Far;
                default:
                    return IsNumber(value) || value is DateTime ? StringAlignment.Far : StringAlignment.Near;
            }
        }
        #endregion

        #region mouse and keyboard
        /// <summary>The row and column at a point of the window, -1 where there is none.</summary>
        private void HitTest(Point p, out int r, out int c)
        {
            EnsureLayout();
            r = c = -1;
            bool inTop = p.Y >= view.Y && p.Y < view.Y + fixedHeight;
            foreach (int i in inTop ? topRows : bodyRows)
                if (p.Y >= rowTop[i] && p.Y < rowTop[i] + rowH[i] && p.Y < view.Bottom) { r = i; break; }
            bool inLeft = p.X >= view.X && p.X < view.X + fixedWidth;
            foreach (int i in inLeft ? leftCols : scrollColsList)
                if (p.X >= colLeft[i] && p.X < colLeft[i] + colW[i] && p.X < view.Right) { c = i; break; }
        }

        private int ResizeColumnAt(Point p)
        {
            // Only column borders can be dragged in this stub, and only in the fixed rows at the
            // top. Rows never resize by mouse, unlike C1FlexGrid, where AllowResizing set to Rows
            // or Both lets the user drag row borders.
            if (AllowResizing == AllowResizingEnum.None || AllowResizing == AllowResizingEnum.Rows || AllowResizing == AllowResizingEnum.RowsUniform) return -1;
            if (p.Y < view.Y || p.Y >= view.Y + Math.Max(fixedHeight, 1)) return -1;
            foreach (List<int> list in new[] { leftCols, scrollColsList })
                foreach (int c in list)
                {
                    int right = colLeft[c] + colW[c];
                    if (Math.Abs(p.X - right) <= 3 && cols[c].AllowResizing) return c;
                }
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!Focused && !(editor != null && editor.Focused)) Focus();
            if (e.Button != MouseButtons.Left) return;
            FinishEditing(false);
            EnsureLayout();
            int rc = ResizeColumnAt(e.Location);
            if (rc >= 0)
            {
                resizeCol = rc; resizeStartX = e.X; resizeStartWidth = colW[rc];
                Capture = true;
                return;
            }
            int r, c;
            HitTest(e.Location, out r, out c);
            if (r < 0 || c < 0) return;
            if (r < rows.Fixed)
            {
                if (AllowSorting != AllowSortingEnum.None && cols[c].AllowSorting && c >= cols.Fixed && rows.Count > rows.Fixed) DoSort(c);
                return;
            }
            if (c == tree.Column && hasChildren[r] && (tree.Style & TreeStyleFlags.Symbols) != 0)
            {
                Rectangle glyph = GlyphRect(new Rectangle(colLeft[c], rowTop[r], colW[c], rowH[r]), r);
                glyph.Inflate(3, 3);
                if (glyph.Contains(e.Location))
                {
                    rows[r].Node.Collapsed = !rows[r].collapsed;
                    return;
                }
            }
            int selCol = c < cols.Fixed ? Math.Max(cols.Fixed, Math.Min(col, cols.Count - 1)) : c;
            if (selectionMode == SelectionModeEnum.ListBox)
            {
                if ((ModifierKeys & Keys.Control) != 0)
                {
                    if (!listBoxSelection.Remove(rows[r])) listBoxSelection.Add(rows[r]);
                    if (!SetSelection(r, selCol, r, selCol)) Repaint();
                    return;
                }
                listBoxSelection.Clear();
            }
            bool moved = (ModifierKeys & Keys.Shift) != 0 && row >= 0 && selectionMode != SelectionModeEnum.Cell && selectionMode != SelectionModeEnum.Row
                ? SetSelection(row, col, r, selCol)
                : SetSelection(r, selCol, r, selCol);
            if (!moved) return;
            if (c >= cols.Fixed && CanEdit(r, c) && GetCellCheck(r, c) != CheckEnum.None) ToggleCheck(r, c);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (resizeCol >= 0)
            {
                cols[resizeCol].Width = Math.Max(4, resizeStartWidth + e.X - resizeStartX);
                return;
            }
            Cursor = e.Button == MouseButtons.None && ResizeColumnAt(e.Location) >= 0 ? Cursors.VSplit : Cursors.Default;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (resizeCol < 0) return;
            int c = resizeCol;
            resizeCol = -1;
            Capture = false;
            if (AfterResizeColumn != null) AfterResizeColumn(this, new RowColEventArgs(-1, c));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int r, c;
            HitTest(e.Location, out r, out c);
            if (r >= rows.Fixed && c >= cols.Fixed && GetCellCheck(r, c) == CheckEnum.None) StartEditing(r, c, null);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
                case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End: case Keys.Enter:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || row < 0) return;
            EnsureLayout();
            int r = row, c = col;
            int page = Math.Max(1, (view.Height - fixedHeight) / DefaultRowHeight);
            switch (e.KeyCode)
            {
                case Keys.Up: r = StepRow(r, -1); break;
                case Keys.Down: r = StepRow(r, 1); break;
                case Keys.PageUp: r = StepRow(r, -page); break;
                case Keys.PageDown: r = StepRow(r, page); break;
                case Keys.Left: c = StepCol(c, -1); break;
                case Keys.Right: c = StepCol(c, 1); break;
                case Keys.Home: c = StepCol(c, -cols.Count); break;
                case Keys.End: c = StepCol(c, cols.Count); break;
                // Enter opens the editor here, as F2 does. In C1FlexGrid, Enter by default moves
                // the cursor down one row (KeyActionEnter is MoveDown), and F2 is the key that
                // starts editing.
                case Keys.F2: case Keys.Enter:
                    if (GetCellCheck(row, col) == CheckEnum.None) StartEditing(row, col, null);
                    e.Handled = true;
                    return;
                case Keys.Space:
                    if (GetCellCheck(row, col) != CheckEnum.None && CanEdit(row, col)) ToggleCheck(row, col);
                    e.Handled = true;
                    return;
                default:
                    return;
            }
            e.Handled = true;
            if (e.Shift && selectionMode != SelectionModeEnum.Cell && selectionMode != SelectionModeEnum.Row)
                SetSelection(row, col, r, c);
            else
                Select(r, c);
            ShowCell(r, c);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || row < rows.Fixed || col < cols.Fixed || char.IsControl(e.KeyChar)) return;
            if (GetCellCheck(row, col) != CheckEnum.None) return;
            StartEditing(row, col, e.KeyChar.ToString());
            e.Handled = true;
        }

        private int StepRow(int r, int step)
        {
            EnsureLayout();
            int i = bodyRows.IndexOf(r);
            if (bodyRows.Count == 0) return r;
            i = Math.Max(0, Math.Min(bodyRows.Count - 1, (i < 0 ? 0 : i) + step));
            return bodyRows[i];
        }

        private int StepCol(int c, int step)
        {
            EnsureLayout();
            List<int> all = new List<int>();
            foreach (int x in leftCols) if (x >= cols.Fixed) all.Add(x);
            all.AddRange(scrollColsList);
            if (all.Count == 0) return c;
            int i = all.IndexOf(c);
            i = Math.Max(0, Math.Min(all.Count - 1, (i < 0 ? 0 : i) + step));
            return all[i];
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Repaint(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Repaint(); }
        #endregion

        #region editing
        private bool CanEdit(int r, int c)
        {
            return AllowEditing && r >= rows.Fixed && c >= cols.Fixed && r < rows.Count && c < cols.Count
                && rows[r].AllowEditing && cols[c].AllowEditing;
        }

        private void ToggleCheck(int r, int c)
        {
            RowColEventArgs e = new RowColEventArgs(r, c);
            if (BeforeEdit != null) BeforeEdit(this, e);
            if (e.Cancel) return;
            this[r, c] = GetCellCheck(r, c) != CheckEnum.Checked;
            if (AfterEdit != null) AfterEdit(this, new RowColEventArgs(r, c));
        }

        /// <summary>Opens the text editor on a cell: BeforeEdit may cancel; AfterEdit follows the change.</summary>
        public bool StartEditing(int r, int c) { return StartEditing(r, c, null); }

        private bool StartEditing(int r, int c, string initial)
        {
            FinishEditing(false);
            if (!CanEdit(r, c)) return false;
            RowColEventArgs e = new RowColEventArgs(r, c);
            if (BeforeEdit != null) BeforeEdit(this, e);
            if (e.Cancel) return false;
            ShowCell(r, c);
            EnsureLayout();
            if (rowH[r] == 0 || colW[c] == 0) return false;
            if (editor == null)
            {
                editor = new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.None, Visible = false };
                editor.KeyDown += Editor_KeyDown;
                editor.LostFocus += (s, a) => FinishEditing(false);
                Controls.Add(editor);
            }
            editRow = r; editCol = c;
            ResolvedStyle st = Resolve(r, c);
            object value = this[r, c];
            editor.Font = st.Font;
            editor.TextAlign = HorizontalAlign(st.Align, value) == StringAlignment.Far ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            editor.Text = initial ?? (value == null ? "" : Convert.ToString(value, CultureInfo.CurrentCulture));
            editor.Bounds = new Rectangle(colLeft[c] + 1, rowTop[r] + 1, colW[c] - 2, rowH[r] - 2);
            editor.Visible = true;
            editor.Focus();
            editor.SelectionStart = editor.Text.Length;
            if (StartEdit != null) StartEdit(this, new RowColEventArgs(r, c));
            return true;
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) { e.Handled = e.SuppressKeyPress = true; FinishEditing(false); Focus(); }
            else if (e.KeyCode == Keys.Escape) { e.Handled = e.SuppressKeyPress = true; FinishEditing(true); Focus(); }
        }

        public bool Editor_Active { get { return editRow >= 0; } }

        /// <summary>Closes the editor; unless cancelled, stores the text converted to the cell's DataType.</summary>
        public void FinishEditing(bool cancel)
        {
            if (editRow < 0) return;
            int r = editRow, c = editCol;
            editRow = editCol = -1;
            string text = editor.Text;
            bool hadFocus = editor.Focused;
            editor.Visible = false;
            if (hadFocus) Focus();
            if (cancel || r >= rows.Count || c >= cols.Count) return;
            object value;
            if (!TryConvert(text, Resolve(r, c).DataType, out value))
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            this[r, c] = value;
            if (AfterEdit != null) AfterEdit(this, new RowColEventArgs(r, c));
        }

        internal static bool TryConvert(string text, Type type, out object value)
        {
            value = text;
            if (type == null || type == typeof(string) || type == typeof(object)) return true;
            text = (text ?? "").Trim();
            if (text.Length == 0) { value = null; return true; }
            try
            {
                if (type == typeof(bool)) { value = bool.Parse(text); return true; }
                if (type == typeof(DateTime)) { value = DateTime.Parse(text, CultureInfo.CurrentCulture); return true; }
                bool negative = text.StartsWith("(") && text.EndsWith(")");
                bool percent = text.EndsWith("%");
                string clean = text.Trim('(', ')', '%').Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol, "").Replace("$", "").Trim();
                decimal d = decimal.Parse(clean, NumberStyles.Any, CultureInfo.CurrentCulture);
                if (negative) d = -d;
                if (percent) d /= 100;
                value = Convert.ChangeType(d, type, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
