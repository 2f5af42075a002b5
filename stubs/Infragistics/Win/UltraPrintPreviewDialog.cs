// Stand-in for Infragistics' UltraPrintPreviewDialog (Infragistics.Win.Printing; the real dialog
// can't be had here): a PrintPreviewDialog that raises Printing (cancellable) before the document
// is sent to the printer from the preview.
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Infragistics.Win.Printing
{
    /// <summary>Arguments of the Printing event; Cancel stops the print.</summary>
    public class PrintingEventArgs : CancelEventArgs
    {
    }

    public delegate void PrintingEventHandler(object sender, PrintingEventArgs e);

    public class UltraPrintPreviewDialog : PrintPreviewDialog
    {
        private PrintDocument document;

        public event PrintingEventHandler Printing;

        public UltraPrintPreviewDialog() { }

        public UltraPrintPreviewDialog(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        public new PrintDocument Document
        {
            get { return document; }
            set
            {
                if (document != null) document.BeginPrint -= Document_BeginPrint;
                document = value;
                if (document != null) document.BeginPrint += Document_BeginPrint;
                base.Document = value;
            }
        }

        private void Document_BeginPrint(object sender, PrintEventArgs e)
        {
            if (e.PrintAction != PrintAction.PrintToPrinter || Printing == null) return;
            PrintingEventArgs args = new PrintingEventArgs();
            Printing(this, args);
            if (args.Cancel) e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && document != null) document.BeginPrint -= Document_BeginPrint;
            base.Dispose(disposing);
        }
    }
}
