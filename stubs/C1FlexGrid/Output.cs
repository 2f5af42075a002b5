// Stand-in for ComponentOne's C1FlexGrid (the real control can't be had here): saving the grid's
// cells as a spreadsheet (written with NPOI) and printing them through a PrintDocument.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGrid
    {
        public void SaveExcel(string fileName) { SaveExcel(fileName, "Sheet1", FileFlags.None); }

        public void SaveExcel(string fileName, FileFlags flags) { SaveExcel(fileName, "Sheet1", flags); }

        /// <summary>Writes the cells to a workbook of one sheet: .xlsx as Office Open XML, any other
        /// name as an Excel 97-2003 .xls. Fixed rows and columns are written with IncludeFixedCells.</summary>
        public void SaveExcel(string fileName, string sheetName, FileFlags flags)
        {
            FinishEditing(false);
            EnsureLayout();
            IWorkbook book = fileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase) ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            ISheet sheet = book.CreateSheet(WorkbookUtil.CreateSafeSheetName(string.IsNullOrEmpty(sheetName) ? "Sheet1" : sheetName));
            bool withFixed = (flags & FileFlags.IncludeFixedCells) != 0;
            bool visibleOnly = (flags & FileFlags.VisibleOnly) != 0;
            List<int> outRows = new List<int>(), outCols = new List<int>();
            for (int r = withFixed ? 0 : rows.Fixed; r < rows.Count; r++)
                if (!visibleOnly || rowH[r] > 0) outRows.Add(r);
            for (int c = withFixed ? 0 : cols.Fixed; c < cols.Count; c++)
                if (!visibleOnly || colW[c] > 0) outCols.Add(c);

            Dictionary<string, ICellStyle> formats = new Dictionary<string, ICellStyle>();
            IDataFormat dataFormat = book.CreateDataFormat();
            for (int i = 0; i < outRows.Count; i++)
            {
                int r = outRows[i];
                IRow sheetRow = sheet.CreateRow(i);
                for (int j = 0; j < outCols.Count; j++)
                {
                    int c = outCols[j];
                    object value = this[r, c];
                    if (value == null) continue;
                    ICell cell = sheetRow.CreateCell(j);
                    string excelFormat = null;
                    if (IsNumber(value))
                    {
                        cell.SetCellValue(Convert.ToDouble(value));
                        excelFormat = ExcelFormat(Resolve(r, c).Format);
                    }
                    else if (value is DateTime)
                    {
                        cell.SetCellValue((DateTime)value);
                        excelFormat = ExcelFormat(Resolve(r, c).Format) ?? "dd/mm/yyyy";
                    }
                    else if (value is bool) cell.SetCellValue((bool)value);
                    else cell.SetCellValue(value.ToString());
                    if (excelFormat != null)
                    {
                        ICellStyle style;
                        if (!formats.TryGetValue(excelFormat, out style))
                        {
                            style = book.CreateCellStyle();
                            style.DataFormat = dataFormat.GetFormat(excelFormat);
                            formats[excelFormat] = style;
                        }
                        cell.CellStyle = style;
                    }
                }
            }
            for (int j = 0; j < outCols.Count; j++)
            {
                int width = cols[outCols[j]].Width >= 0 ? cols[outCols[j]].Width : defaultColWidth;
                sheet.SetColumnWidth(j, Math.Min(255 * 256, Math.Max(1, width) * 256 / 7));
            }
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                book.Write(stream);
        }

        /// <summary>The spreadsheet number format for a .NET format string, where there is one.</summary>
        private static string ExcelFormat(string format)
        {
            if (string.IsNullOrEmpty(format)) return null;
            switch (format)
            {
                case "n": case "N": return "#,##0.00";
                case "p": case "P": return "0.00%";
                case "c": case "C": return "$#,##0.00;($#,##0.00)";
                case "d": case "D": return "dd/mm/yyyy";
            }
            if (format.Length == 1) return null;
            return format.Replace("MM", "mm");
        }

        /// <summary>Copies of the shown rows and columns and their sizes, for printing.</summary>
        internal void GetPrintLayout(out List<int> fixedRowList, out List<int> bodyRowList, out List<int> leftColList,
                                     out List<int> scrollColList, out int[] heights, out int[] widths)
        {
            EnsureLayout();
            fixedRowList = new List<int>(topRows);
            bodyRowList = new List<int>(bodyRows);
            leftColList = new List<int>(leftCols);
            scrollColList = new List<int>(scrollColsList);
            heights = (int[])rowH.Clone();
            widths = (int[])colW.Clone();
        }
    }

    /// <summary>Prints the grid's cells: pages down the rows, then across the columns, with the
    /// fixed rows and columns repeated on each page and a header and footer line.</summary>
    public class GridPrinter
    {
        private readonly C1FlexGrid grid;
        private PrintDocument document;
        private List<int> fixedRows, bodyRows, leftCols;
        private readonly List<List<int>> colPages = new List<List<int>>();
        private int[] heights, widths;
        private int nextRow, colPage, page;

        internal GridPrinter(C1FlexGrid grid) { this.grid = grid; }

        /// <summary>Header text; tabs split it into left, centre and right parts, {0} is the page number.</summary>
        public string Header { get; set; }
        public string Footer { get; set; }
        public Font HeaderFont { get; set; }
        public Font FooterFont { get; set; }

        public PrintDocument PrintDocument
        {
            get
            {
                if (document == null)
                {
                    document = new PrintDocument();
                    document.BeginPrint += Document_BeginPrint;
                    document.PrintPage += Document_PrintPage;
                }
                return document;
            }
        }

        private void Document_BeginPrint(object sender, PrintEventArgs e)
        {
            bodyRows = null;
        }

        /// <summary>Takes the grid's rows and columns and splits the columns into pages of that width.</summary>
        private void Prepare(int pageWidth)
        {
            List<int> scrollCols;
            grid.GetPrintLayout(out fixedRows, out bodyRows, out leftCols, out scrollCols, out heights, out widths);
            colPages.Clear();
            int room = Math.Max(50, pageWidth - Width(leftCols));
            List<int> current = new List<int>();
            int used = 0;
            foreach (int c in scrollCols)
            {
                if (current.Count > 0 && used + widths[c] > room)
                {
                    colPages.Add(current);
                    current = new List<int>();
                    used = 0;
                }
                current.Add(c);
                used += widths[c];
            }
            colPages.Add(current);
            nextRow = 0;
            colPage = 0;
            page = 0;
        }

        private int Width(List<int> list)
        {
            int w = 0;
            foreach (int c in list) w += widths[c];
            return w;
        }

        private void Document_PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle bounds = e.MarginBounds;
            if (bodyRows == null) Prepare(bounds.Width);
            page++;
            Graphics g = e.Graphics;
            // On the printer's own page (drawn at its resolution, unlike a preview's bitmap) Mono
            // places text in points whatever the page unit, so the page is drawn in points scaled
            // to hundredths of an inch, where text and lines agree.
            if (g.DpiX == e.PageSettings.PrinterResolution.X)
            {
                g.PageUnit = GraphicsUnit.Point;
                g.ScaleTransform(0.72f, 0.72f);
            }
            int top = bounds.Top, bottom = bounds.Bottom;
            if (!string.IsNullOrEmpty(Header))
            {
                Font f = HeaderFont ?? grid.Font;
                DrawLine(g, Header, f, new Rectangle(bounds.Left, top, bounds.Width, f.Height));
                top += f.Height * 3 / 2;
            }
            if (!string.IsNullOrEmpty(Footer))
            {
                Font f = FooterFont ?? grid.Font;
                DrawLine(g, Footer, f, new Rectangle(bounds.Left, bottom - f.Height, bounds.Width, f.Height));
                bottom -= f.Height * 3 / 2;
            }

            List<int> pageCols = new List<int>(leftCols);
            pageCols.AddRange(colPages[colPage]);
            List<int> xs = new List<int>(), ws = new List<int>();
            int x = bounds.Left;
            foreach (int c in pageCols) { xs.Add(x); ws.Add(widths[c]); x += widths[c]; }

            int y = top;
            foreach (int r in fixedRows)
            {
                grid.PaintRow(g, r, pageCols, xs, ws, y, heights[r], true);
                y += heights[r];
            }
            int printed = 0;
            while (nextRow < bodyRows.Count)
            {
                int r = bodyRows[nextRow];
                if (printed > 0 && y + heights[r] > bottom) break;
                grid.PaintRow(g, r, pageCols, xs, ws, y, heights[r], true);
                y += heights[r];
                nextRow++;
                printed++;
            }
            if (nextRow < bodyRows.Count) e.HasMorePages = true;
            else if (colPage + 1 < colPages.Count)
            {
                colPage++;
                nextRow = 0;
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
                bodyRows = null;
            }
        }

        private void DrawLine(Graphics g, string text, Font font, Rectangle rect)
        {
            string[] parts = text.Replace("{0}", page.ToString()).Split('\t');
            StringAlignment[] aligns = parts.Length == 1
                ? new[] { StringAlignment.Center }
                : new[] { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
            for (int i = 0; i < parts.Length && i < aligns.Length; i++)
            {
                using (StringFormat sf = new StringFormat { Alignment = aligns[i], LineAlignment = StringAlignment.Center })
                    g.DrawString(parts[i], font, Brushes.Black, rect, sf);
            }
        }
    }
}
