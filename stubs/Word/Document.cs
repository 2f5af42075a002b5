// Stand-in for Microsoft Word's interop assembly (Word and COM can't be had here): a document
// opened from a .dotx template. It reads the template's word/document.xml into plain paragraphs
// (runs of text, bookmarks) and tables (rows of cells), keeps what the code writes into them, and
// writes that content as an .html file beside the template. No layout engine.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>A paragraph: a style name and its spans.</summary>
    internal class Para
    {
        public string Style = "Normal";
        public readonly List<Span> Spans = new List<Span>();
    }

    /// <summary>A run of text in a paragraph; a bookmark's span holds what is written into the bookmark.</summary>
    internal class Span
    {
        public Para Para;
        public string Text = "";
        public int Bold;
        public Image Picture;
        public string Bookmark;
    }

    public class Document
    {
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        internal readonly ApplicationClass app;
        internal readonly List<object> blocks = new List<object>();   // Para or Table
        internal readonly List<Bookmark> bookmarks = new List<Bookmark>();
        internal string templatePath;
        internal string title = "";
        internal string header = "";

        private Document(ApplicationClass app)
        {
            this.app = app;
        }

        public Bookmarks Bookmarks
        {
            get { return new Bookmarks(bookmarks); }
        }

        public Sections Sections
        {
            // Always one section in this stub, unlike Word, where a document can have several
            // sections, each with its own headers.
            get { return new Sections(new Section(this)); }
        }

        /// <summary>The built-in paragraph styles every Word document has.</summary>
        public Styles Styles
        {
            // Only these four names are listed here, whereas Word's Styles collection holds every
            // built-in style as well as the document's own styles.
            get { return new Styles(new[] { "Normal", "Heading 1", "Heading 2", "Heading 3" }); }
        }

        /// <summary>The .html file that the content is written to: the template's name beside it.</summary>
        public string ResultPath
        {
            get { return Path.Combine(Path.GetDirectoryName(templatePath), Path.GetFileNameWithoutExtension(templatePath) + ".html"); }
        }

        #region Reading the template

        internal static Document FromTemplate(ApplicationClass app, string path)
        {
            if (path == null) throw new ArgumentNullException("Template");
            if (!File.Exists(path) && File.Exists(path.Replace('\\', Path.DirectorySeparatorChar)))
                path = path.Replace('\\', Path.DirectorySeparatorChar);

            Document doc = new Document(app);
            doc.templatePath = Path.GetFullPath(path);

            XDocument xml;
            using (ZipArchive zip = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read))
            {
                ZipArchiveEntry entry = zip.GetEntry("word/document.xml");
                if (entry == null) throw new InvalidDataException("'" + path + "' holds no word/document.xml.");
                using (Stream stream = entry.Open()) xml = XDocument.Load(stream);
            }

            foreach (XElement element in xml.Root.Element(W + "body").Elements())
            {
                if (element.Name == W + "p") doc.blocks.Add(doc.ReadParagraph(element));
                else if (element.Name == W + "tbl") doc.blocks.Add(doc.ReadTable(element));
            }

            if (doc.blocks.Count == 0) doc.blocks.Add(NewPara(null));
            return doc;
        }

        internal static Para NewPara(string style)
        {
            Para para = new Para();
            if (style != null) para.Style = style;
            para.Spans.Add(new Span { Para = para });
            return para;
        }

        private Para ReadParagraph(XElement p)
        {
            Para para = new Para();
            XElement pStyle = p.Descendants(W + "pStyle").FirstOrDefault();
            if (pStyle != null) para.Style = StyleName((string)pStyle.Attribute(W + "val"));

            Span bookmark = null;
            string bookmarkId = null;

            foreach (XElement e in p.Descendants())
            {
                // While one bookmark is open, any other bookmarkStart in the paragraph is skipped
                // and never listed, and a bookmark ends with its paragraph; Word lists each
                // visible bookmark over its whole extent. Names starting with '_' are hidden
                // bookmarks, which Word's collection also leaves out by default.
                if (e.Name == W + "bookmarkStart" && bookmark == null && !((string)e.Attribute(W + "name")).StartsWith("_"))
                {
                    bookmark = new Span { Para = para, Bookmark = (string)e.Attribute(W + "name") };
                    bookmarkId = (string)e.Attribute(W + "id");
                    para.Spans.Add(bookmark);
                    bookmarks.Add(new Bookmark(bookmark.Bookmark, new Range(this, bookmark)));
                }
                else if (e.Name == W + "bookmarkEnd" && bookmark != null && (string)e.Attribute(W + "id") == bookmarkId)
                {
                    bookmark = null;
                }
                else if (e.Name == W + "r")
                {
                    string text = RunText(e);
                    int bold = e.Elements(W + "rPr").Elements(W + "b").Any() ? -1 : 0;

                    if (bookmark != null)
                    {
                        if (bookmark.Text.Length == 0) bookmark.Bold = bold;
                        bookmark.Text += text;
                    }
                    else if (text.Length > 0)
                    {
                        para.Spans.Add(new Span { Para = para, Text = text, Bold = bold });
                    }
                }
            }

            if (para.Spans.Count == 0) para.Spans.Add(new Span { Para = para });
            return para;
        }

        private Table ReadTable(XElement tbl)
        {
            Table table = new Table(this);

            foreach (XElement tr in tbl.Elements(W + "tr"))
            {
                Row row = new Row(table);
                table.rows.Add(row);

                foreach (XElement tc in tr.Elements(W + "tc"))
                {
                    Cell cell = new Cell(row);
                    row.cells.Add(cell);

                    XElement gridSpan = tc.Elements(W + "tcPr").Elements(W + "gridSpan").FirstOrDefault();
                    if (gridSpan != null) cell.span = (int)gridSpan.Attribute(W + "val");

                    cell.text = string.Join("\r", tc.Elements(W + "p").Select(p => string.Concat(p.Descendants(W + "r").Select(RunText))));
                    // A single bold run makes the whole cell bold here, where Word reports a range
                    // of mixed bold and plain text as wdUndefined.
                    cell.bold = tc.Descendants(W + "rPr").Elements(W + "b").Any() ? -1 : 0;

                    foreach (XElement start in tc.Descendants(W + "bookmarkStart"))
                    {
                        string name = (string)start.Attribute(W + "name");
                        if (name.StartsWith("_")) continue;
                        if (cell.bookmark == null) cell.bookmark = name;
                        // The bookmark's range is the whole cell, whereas in Word it covers only
                        // the marked text.
                        bookmarks.Add(new Bookmark(name, new Range(this, table, row, row, cell)));
                    }
                }
            }

            return table;
        }

        private static string RunText(XElement r)
        {
            StringBuilder text = new StringBuilder();
            foreach (XElement e in r.Elements())
            {
                if (e.Name == W + "t") text.Append(e.Value);
                else if (e.Name == W + "tab") text.Append('\t');
                else if (e.Name == W + "br" || e.Name == W + "cr") text.Append('\r');
            }
            return text.ToString();
        }

        /// <summary>Heading2 (the style id) is the style named "Heading 2".</summary>
        private static string StyleName(string id)
        {
            if (id != null && id.StartsWith("Heading") && id.Length > 7) return "Heading " + id.Substring(7);
            return id ?? "Normal";
        }

        #endregion

        #region Writing the result

        /// <summary>Writes the document's header, paragraphs, tables and pictures to ResultPath.</summary>
        internal void WriteResult()
        {
            StringBuilder html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>").Append(Encode(title)).Append("</title></head>\n<body>\n");
            html.Append("<div class=\"header\">").Append(Encode(header)).Append("</div>\n");

            foreach (object block in blocks)
            {
                Para para = block as Para;
                if (para != null)
                {
                    string tag = para.Style.StartsWith("Heading ") ? "h" + para.Style.Substring(8) : "p";
                    html.Append('<').Append(tag).Append('>');
                    foreach (Span span in para.Spans)
                    {
                        if (span.Bookmark != null) html.Append("<span id=\"").Append(Encode(span.Bookmark)).Append("\">");
                        html.Append(Content(span.Text, span.Bold, span.Picture));
                        if (span.Bookmark != null) html.Append("</span>");
                    }
                    html.Append("</").Append(tag).Append(">\n");
                    continue;
                }

                html.Append("<table border=\"1\">\n");
                foreach (Row row in ((Table)block).rows)
                {
                    html.Append("<tr>");
                    foreach (Cell cell in row.cells)
                    {
                        html.Append("<td");
                        if (cell.bookmark != null) html.Append(" id=\"").Append(Encode(cell.bookmark)).Append('"');
                        if (cell.span > 1) html.Append(" colspan=\"").Append(cell.span).Append('"');
                        html.Append('>').Append(Content(cell.text, cell.bold, cell.picture)).Append("</td>");
                    }
                    html.Append("</tr>\n");
                }
                html.Append("</table>\n");
            }

            html.Append("</body>\n</html>\n");
            File.WriteAllText(ResultPath, html.ToString(), new UTF8Encoding(false));
        }

        private static string Content(string text, int bold, Image picture)
        {
            string content = Encode(text).Replace("\r\n", "<br>").Replace("\r", "<br>").Replace("\n", "<br>").Replace("\t", "&emsp;");
            if (bold != 0) content = "<b>" + content + "</b>";

            if (picture != null)
            {
                using (MemoryStream png = new MemoryStream())
                {
                    picture.Save(png, ImageFormat.Png);
                    content += "<img src=\"data:image/png;base64," + Convert.ToBase64String(png.ToArray()) + "\">";
                }
            }

            return content;
        }

        private static string Encode(string text)
        {
            return WebUtility.HtmlEncode(text ?? "");
        }

        #endregion
    }

    public class Bookmark
    {
        private readonly Range range;

        internal Bookmark(string name, Range range)
        {
            Name = name;
            this.range = range;
        }

        public string Name { get; private set; }

        public Range Range
        {
            get { return range; }
        }
    }

    /// <summary>The document's bookmarks in the order of the document.</summary>
    public class Bookmarks : IEnumerable<Bookmark>
    {
        private readonly List<Bookmark> items;

        internal Bookmarks(List<Bookmark> items)
        {
            this.items = items;
        }

        public IEnumerator<Bookmark> GetEnumerator()
        {
            return items.ToList().GetEnumerator();
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The stand-in's document has one section, whose primary header is one line of text.</summary>
    public class Section
    {
        private readonly Document doc;

        internal Section(Document doc)
        {
            this.doc = doc;
        }

        public HeadersFooters Headers
        {
            get { return new HeadersFooters(doc); }
        }
    }

    public class Sections : IEnumerable<Section>
    {
        private readonly Section section;

        internal Sections(Section section)
        {
            this.section = section;
        }

        public IEnumerator<Section> GetEnumerator()
        {
            yield return section;
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class HeadersFooters
    {
        private readonly Document doc;

        internal HeadersFooters(Document doc)
        {
            this.doc = doc;
        }

        public HeaderFooter this[WdHeaderFooterIndex index]
        {
            get { return new HeaderFooter(doc); }
        }
    }

    public class HeaderFooter
    {
        private readonly Document doc;

        internal HeaderFooter(Document doc)
        {
            this.doc = doc;
        }

        public Range Range
        {
            get { return new Range(doc, this); }
        }
    }

    public class Style
    {
        internal Style(string name)
        {
            NameLocal = name;
        }

        public string NameLocal { get; private set; }
    }

    public class Styles : IEnumerable<Style>
    {
        private readonly string[] names;

        internal Styles(string[] names)
        {
            this.names = names;
        }

        public IEnumerator<Style> GetEnumerator()
        {
            return names.Select(n => new Style(n)).GetEnumerator();
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
