// Stand-in for Microsoft Word's interop assembly (Word and COM can't be had here): ranges over the
// plain document model (a bookmark's span, a table's cell or rows, the header) and the one
// selection of the application, which moves by cell and line inside tables, types paragraphs,
// inserts rows and tables, and pastes a picture from the clipboard.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Word
{
    public class Range
    {
        internal readonly Document doc;
        internal readonly Span span;
        internal readonly Table table;
        internal readonly Row first;
        internal readonly Row last;
        internal readonly Cell cell;
        private readonly HeaderFooter header;

        internal Range(Document doc, Span span)
        {
            this.doc = doc;
            this.span = span;
        }

        internal Range(Document doc, Table table, Row first, Row last, Cell cell)
        {
            this.doc = doc;
            this.table = table;
            this.first = first;
            this.last = last;
            this.cell = cell;
        }

        internal Range(Document doc, HeaderFooter header)
        {
            this.doc = doc;
            this.header = header;
        }

        /// <summary>Setting the text of rows writes it into the first cell and clears the others.</summary>
        public string Text
        {
            get
            {
                if (span != null) return span.Text;
                if (header != null) return doc.header;
                // Cells are joined with tabs and carry no end-of-cell mark, whereas Word's
                // Range.Text ends each cell with a carriage return followed by character 7.
                return string.Join("\t", CellList().Select(c => c.text));
            }
            set
            {
                if (span != null)
                {
                    // The span keeps its bookmark name, so the bookmark survives the new text; in
                    // Word, setting the text of a bookmark's range removes the bookmark.
                    span.Text = value ?? "";
                    span.Picture = null;
                }
                else if (header != null)
                {
                    doc.header = value ?? "";
                }
                else
                {
                    List<Cell> cells = CellList();
                    for (int i = 0; i < cells.Count; i++)
                    {
                        cells[i].text = i == 0 ? value ?? "" : "";
                        cells[i].picture = null;
                    }
                }
            }
        }

        public Font Font
        {
            get { return new Font(this); }
        }

        public ParagraphFormat ParagraphFormat
        {
            get { return new ParagraphFormat(); }
        }

        public Rows Rows
        {
            get { return new Rows(RowList()); }
        }

        public Cells Cells
        {
            get { return new Cells(CellList()); }
        }

        public void Select()
        {
            doc.app.Selection.Select(this);
        }

        internal List<Row> RowList()
        {
            if (table == null) throw new InvalidOperationException("The range is not in a table.");
            int from = table.rows.IndexOf(first), to = table.rows.IndexOf(last);
            return table.rows.GetRange(from, to - from + 1);
        }

        internal List<Cell> CellList()
        {
            if (cell != null) return new List<Cell> { cell };
            return RowList().SelectMany(r => r.cells).ToList();
        }
    }

    /// <summary>Bold is 0 or -1, as in Word; reading a range gives its first cell's or its span's.</summary>
    public class Font
    {
        private readonly Range range;

        internal Font(Range range)
        {
            this.range = range;
        }

        public int Bold
        {
            get { return range.span != null ? range.span.Bold : range.CellList().Select(c => c.bold).FirstOrDefault(); }
            set
            {
                if (range.span != null) range.span.Bold = value;
                else foreach (Cell c in range.CellList()) c.bold = value;
            }
        }
    }

    /// <summary>Paragraph spacing and indents only dress the layout: accepted and ignored.</summary>
    public class ParagraphFormat
    {
        public WdParagraphAlignment Alignment { get; set; }
        public float FirstLineIndent { get; set; }
        public float LeftIndent { get; set; }
        public float RightIndent { get; set; }
        public float SpaceAfter { get; set; }
        public int SpaceAfterAuto { get; set; }
        public float SpaceBefore { get; set; }

        public TabStops TabStops
        {
            get { return new TabStops(); }
        }
    }

    /// <summary>Tab stops only dress the layout: accepted and ignored.</summary>
    public class TabStops
    {
        public void Add(float Position, ref object Alignment, ref object Leader)
        {
        }
    }

    public class Selection
    {
        private readonly ApplicationClass app;
        private Range current;
        private bool replace;

        internal Selection(ApplicationClass app)
        {
            this.app = app;
        }

        public Range Range
        {
            get { return current; }
        }

        public ParagraphFormat ParagraphFormat
        {
            get { return new ParagraphFormat(); }
        }

        public Tables Tables
        {
            get { return new Tables(app.ActiveDocument); }
        }

        internal void Select(Range range)
        {
            current = range;
            replace = true;
        }

        internal void GoToStart(Document doc)
        {
            Para para = doc.blocks[0] as Para;
            current = para != null ? new Range(doc, para.Spans[0]) : ((Table)doc.blocks[0]).Cell(1, 1).Range;
            replace = false;
        }

        /// <summary>Any GoTo of the stand-in goes to the start of the document (page 1).</summary>
        public Range GoTo(ref object What, ref object Which, ref object Count, ref object Name)
        {
            GoToStart(app.ActiveDocument);
            return current;
        }

        /// <summary>Inserts rows like the selection's last row below it and selects them.</summary>
        public void InsertRowsBelow(ref object NumRows)
        {
            Table table = InTable();
            int count = NumRows is int ? (int)NumRows : 1;
            Row last = current.cell != null ? current.cell.row : current.last;
            int at = table.rows.IndexOf(last) + 1;

            List<Row> rows = new List<Row>();
            for (int i = 0; i < count; i++)
            {
                Row row = new Row(table);
                foreach (Cell c in last.cells) row.cells.Add(new Cell(row) { span = c.span });
                rows.Add(row);
            }
            table.rows.InsertRange(at, rows);

            Select(new Range(current.doc, table, rows[0], rows[rows.Count - 1], null));
        }

        public int MoveRight(ref object Unit, ref object Count, ref object Extend)
        {
            // Extend is ignored, so the selection never grows. Units other than cells, or a
            // selection outside a table, leave the selection where it is and give 0, whereas Word
            // also moves by characters, words and other units.
            return MoveCell(Units(Unit), ToInt(Count));
        }

        public int MoveLeft(ref object Unit, ref object Count, ref object Extend)
        {
            return MoveCell(Units(Unit), -ToInt(Count));
        }

        /// <summary>In a table a line down is the cell below; elsewhere the next paragraph.</summary>
        public int MoveDown(ref object Unit, ref object Count, ref object Extend)
        {
            int count = ToInt(Count);

            if (current.table != null)
            {
                Table table = current.table;
                Cell from = CurrentCell();
                int row = table.rows.IndexOf(from.row);
                int to = Math.Min(table.rows.Count - 1, row + count);
                Row target = table.rows[to];
                Cell cell = target.cells[Math.Min(from.row.cells.IndexOf(from), target.cells.Count - 1)];
                Select(cell.Range);
                return to - row;
            }

            int moved = 0;
            if (current.span != null)
            {
                List<object> blocks = current.doc.blocks;
                int at = blocks.IndexOf(current.span.Para);
                while (moved < count && at + 1 < blocks.Count && blocks[at + 1] is Para)
                {
                    at++;
                    moved++;
                }
                if (moved > 0) Select(new Range(current.doc, ((Para)blocks[at]).Spans[0]));
            }
            return moved;
        }

        /// <summary>Pastes the clipboard's picture (or text) into the selection.</summary>
        public void Paste()
        {
            if (Clipboard.ContainsImage())
            {
                global::System.Drawing.Image picture = Clipboard.GetImage();
                if (current.span != null) current.span.Picture = picture;
                else CurrentCell().picture = picture;
            }
            else if (Clipboard.ContainsText())
            {
                TypeText(Clipboard.GetText());
            }
        }

        public void set_Style(ref object value)
        {
            Style style = value as Style;
            string name = style != null ? style.NameLocal : value as string;
            // In a table cell the style is ignored here, whereas Word applies it there too.
            if (name != null && current.span != null) current.span.Para.Style = name;
        }

        /// <summary>Typed text replaces a selected range, then goes on at its end.</summary>
        public void TypeText(string Text)
        {
            if (current.span != null)
            {
                current.span.Text = replace ? Text : current.span.Text + Text;
                current.span.Picture = replace ? null : current.span.Picture;
            }
            else
            {
                Cell cell = CurrentCell();
                cell.text = replace ? Text : cell.text + Text;
            }
            replace = false;
        }

        /// <summary>Starts a new Normal paragraph after the selection's paragraph.</summary>
        public void TypeParagraph()
        {
            if (current.span == null)
            {
                TypeText("\r");
                return;
            }

            // The new paragraph always starts as Normal, and no text after the selection moves
            // into it; Word splits the paragraph at the selection and gives the new part the style
            // set to follow.
            Para para = Document.NewPara(null);
            List<object> blocks = current.doc.blocks;
            blocks.Insert(blocks.IndexOf(current.span.Para) + 1, para);
            current = new Range(current.doc, para.Spans[0]);
            replace = false;
        }

        /// <summary>Collapsing the end of a table goes to the paragraph after it.</summary>
        public void Collapse(ref object Direction)
        {
            if (current.table != null && (Direction == null || Direction is global::System.Reflection.Missing ||
                (WdCollapseDirection)Direction == WdCollapseDirection.wdCollapseEnd))
            {
                List<object> blocks = current.doc.blocks;
                int at = blocks.IndexOf(current.table) + 1;
                if (at == blocks.Count || !(blocks[at] is Para)) blocks.Insert(at, Document.NewPara(null));
                current = new Range(current.doc, ((Para)blocks[at]).Spans.Last());
            }
            replace = false;
        }

        private int MoveCell(WdUnits unit, int count)
        {
            if (unit != WdUnits.wdCell || current.table == null) return 0;

            List<Cell> cells = current.table.rows.SelectMany(r => r.cells).ToList();
            int at = cells.IndexOf(CurrentCell());
            int to = Math.Max(0, Math.Min(cells.Count - 1, at + count));
            Select(cells[to].Range);
            return Math.Abs(to - at);
        }

        private Cell CurrentCell()
        {
            InTable();
            return current.cell ?? current.first.cells[0];
        }

        private Table InTable()
        {
            if (current == null || current.table == null) throw new InvalidOperationException("The selection is not in a table.");
            return current.table;
        }

        private static WdUnits Units(object unit)
        {
            return unit is WdUnits ? (WdUnits)unit : (WdUnits)Convert.ToInt32(unit);
        }

        private static int ToInt(object count)
        {
            return count == null || count is global::System.Reflection.Missing ? 1 : Convert.ToInt32(count);
        }
    }
}
