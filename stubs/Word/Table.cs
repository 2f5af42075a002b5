// Stand-in for Microsoft Word's interop assembly (Word and COM can't be had here): tables of the
// plain document model. A table is rows of cells; each cell keeps its text, bold, picture and
// how many grid columns it spans. Indexes are 1-based, as in Word.

using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Table
    {
        internal readonly Document doc;
        internal readonly List<Row> rows = new List<Row>();

        internal Table(Document doc)
        {
            this.doc = doc;
        }

        public Rows Rows
        {
            get { return new Rows(rows); }
        }

        public Range Range
        {
            get { return new Range(doc, this, rows[0], rows[rows.Count - 1], null); }
        }

        public Cell Cell(int Row, int Column)
        {
            return rows[Row - 1].cells[Column - 1];
        }
    }

    public class Tables
    {
        private readonly Document doc;

        internal Tables(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>
        /// Adds an empty table at the range's paragraph: in place of an empty paragraph (which then
        /// follows the table), otherwise after the paragraph. The selection goes to its first cell.
        /// </summary>
        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            if (Range.span == null) throw new InvalidOperationException("A table can only be added in a paragraph.");

            Table table = new Table(doc);
            for (int r = 0; r < NumRows; r++)
            {
                Row row = new Row(table);
                for (int c = 0; c < NumColumns; c++) row.cells.Add(new Cell(row));
                table.rows.Add(row);
            }

            Para para = Range.span.Para;
            int at = doc.blocks.IndexOf(para);
            bool empty = para.Spans.TrueForAll(s => s.Text.Length == 0 && s.Picture == null && s.Bookmark == null);

            if (empty)
            {
                doc.blocks.Insert(at, table);
            }
            else
            {
                doc.blocks.Insert(at + 1, table);
                doc.blocks.Insert(at + 2, Document.NewPara(null));
            }

            table.Cell(1, 1).Range.Select();
            return table;
        }
    }

    public class Rows : IEnumerable<Row>
    {
        private readonly List<Row> items;

        internal Rows(List<Row> items)
        {
            this.items = items;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public Row Last
        {
            get { return items[items.Count - 1]; }
        }

        public Row this[int Index]
        {
            get { return items[Index - 1]; }
        }

        public IEnumerator<Row> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Row
    {
        internal readonly Table table;
        internal readonly List<Cell> cells = new List<Cell>();

        internal Row(Table table)
        {
            this.table = table;
        }

        public Cells Cells
        {
            get { return new Cells(cells); }
        }

        public Range Range
        {
            get { return new Range(table.doc, table, this, this, null); }
        }
    }

    public class Cells : IEnumerable<Cell>
    {
        private readonly List<Cell> items;

        internal Cells(List<Cell> items)
        {
            this.items = items;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public Cell this[int Index]
        {
            get { return items[Index - 1]; }
        }

        public IEnumerator<Cell> GetEnumerator()
        {
            return new List<Cell>(items).GetEnumerator();
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Cell
    {
        internal readonly Row row;
        internal string text = "";
        internal int bold;
        internal int span = 1;
        internal string bookmark;
        internal global::System.Drawing.Image picture;

        internal Cell(Row row)
        {
            this.row = row;
        }

        public Range Range
        {
            get { return new Range(row.table.doc, row.table, row, row, this); }
        }

        /// <summary>Merges the given cell of the same row into this one: texts join as paragraphs.</summary>
        public void Merge(Cell MergeTo)
        {
            // Only two cells of one row merge here, and only MergeTo is removed. Word's Merge
            // joins every cell of the rectangle between the two cells, including cells in
            // different rows.
            if (MergeTo == this || MergeTo.row != row) throw new InvalidOperationException("Only two cells of one row can be merged.");

            if (MergeTo.text.Length > 0) text = text.Length > 0 ? text + "\r" + MergeTo.text : MergeTo.text;
            if (picture == null) picture = MergeTo.picture;
            span += MergeTo.span;
            row.cells.Remove(MergeTo);
        }
    }
}
