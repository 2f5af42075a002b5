// Stand-in for Dundas' chart control (the real control can't be had here): a Windows Forms
// control that holds chart areas, series, legends and titles by name and paints them with
// System.Drawing. The same picture is saved as an image and printed.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl
{
    public class Chart : Control
    {
        private readonly ChartAreaCollection chartAreas;
        private readonly SeriesCollection series;
        private readonly LegendCollection legends;
        private readonly TitleCollection titles;
        private readonly BorderSkinAttributes borderSkin = new BorderSkinAttributes();
        private readonly PrintingManager printing;
        private readonly ChartSerializer serializer = new ChartSerializer();
        private ChartColorPalette palette = ChartColorPalette.Dundas;

        /// <summary>
        /// A new chart has no chart area, no title and one legend named "Default".
        /// </summary>
        public Chart()
        {
            chartAreas = new ChartAreaCollection(this);
            series = new SeriesCollection(this);
            legends = new LegendCollection(this);
            titles = new TitleCollection(this);
            printing = new PrintingManager(this);
            legends.Add(new Legend("Default"));
            BackColor = Color.White;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        #region Properties

        public ChartAreaCollection ChartAreas { get { return chartAreas; } }

        public SeriesCollection Series { get { return series; } }

        public LegendCollection Legends { get { return legends; } }

        public TitleCollection Titles { get { return titles; } }

        /// <summary>The colours given to series (and pie slices) that have none of their own.</summary>
        public ChartColorPalette Palette
        {
            get { return palette; }
            set { palette = value; RequestRepaint(); }
        }

        public PrintingManager Printing { get { return printing; } }

        public ChartSerializer Serializer { get { return serializer; } }

        /// <summary>Accepted; no border skin is drawn.</summary>
        public BorderSkinAttributes BorderSkin { get { return borderSkin; } }

        /// <summary>Accepted; no border line is drawn.</summary>
        public ChartDashStyle BorderLineStyle { get; set; }

        #endregion

        #region Images

        /// <summary>
        /// Writes the chart, at its present size, as an image in the given format to the stream.
        /// </summary>
        public void SaveAsImage(Stream stream, ImageFormat format)
        {
            using (Bitmap bmp = ToBitmap())
                bmp.Save(stream, format);
        }

        public void SaveAsImage(string fileName, ImageFormat format)
        {
            using (Bitmap bmp = ToBitmap())
                bmp.Save(fileName, format);
        }

        private Bitmap ToBitmap()
        {
            Bitmap bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            using (Graphics g = Graphics.FromImage(bmp))
                ChartPainter.Paint(this, g, new Rectangle(0, 0, bmp.Width, bmp.Height));
            return bmp;
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            ChartPainter.Paint(this, e.Graphics, ClientRectangle);
            base.OnPaint(e);
        }

        /// <summary>Repaints the chart once it is on screen.</summary>
        internal void RequestRepaint()
        {
            if (IsHandleCreated && !IsDisposed)
                Invalidate();
        }
    }

    /// <summary>
    /// Prints the chart, scaled to fit the margins of one page.
    /// </summary>
    public class PrintingManager
    {
        private readonly Chart chart;
        private PrintDocument printDocument;

        internal PrintingManager(Chart chart)
        {
            this.chart = chart;
        }

        public PrintDocument PrintDocument
        {
            get
            {
                if (printDocument == null)
                {
                    printDocument = new PrintDocument();
                    printDocument.PrintPage += PrintPage;
                }
                return printDocument;
            }
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle m = e.MarginBounds;
            Size size = chart.Width > 0 && chart.Height > 0 ? chart.Size : m.Size;
            float scale = Math.Min((float)m.Width / size.Width, (float)m.Height / size.Height);
            System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
            // On the printer's own page (drawn at its resolution, unlike a preview's bitmap) Mono
            // places text in points whatever the page unit, so the page is drawn in points scaled
            // to hundredths of an inch, where text and lines agree.
            if (e.Graphics.DpiX == e.PageSettings.PrinterResolution.X)
            {
                e.Graphics.PageUnit = GraphicsUnit.Point;
                e.Graphics.ScaleTransform(0.72f, 0.72f);
            }
            e.Graphics.TranslateTransform(m.Left, m.Top);
            e.Graphics.ScaleTransform(scale, scale);
            ChartPainter.Paint(chart, e.Graphics, new Rectangle(Point.Empty, size));
            e.Graphics.Restore(state);
            e.HasMorePages = false;
        }
    }

    /// <summary>
    /// The chart's settings live in its objects and nothing reads a saved copy back, so Save
    /// writes nothing. The callers save the image into the same stream next and decode it from
    /// the stream's start, which works only while Save adds nothing in front of it.
    /// </summary>
    public class ChartSerializer
    {
        public void Save(Stream stream)
        {
        }
    }
}
