// Stand-in for Microsoft Word's interop assembly (Word and COM can't be had here): the
// application, its documents, the summary-info dialog and the cursor. It opens a document from a
// .dotx template and, when it is made visible, printed or quit with saving, writes each open
// document's content to an .html file beside its template.

using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents2_QuitEventHandler();

    public class ApplicationClass
    {
        internal readonly List<Document> documents = new List<Document>();
        private bool visible;

        public ApplicationClass()
        {
            Documents = new Documents(this);
            Dialogs = new Dialogs(this);
            Selection = new Selection(this);
            System = new System();
        }

        public event ApplicationEvents2_QuitEventHandler ApplicationEvents2_Event_Quit;

        public Documents Documents { get; private set; }

        public Dialogs Dialogs { get; private set; }

        /// <summary>The one selection of the application; Range.Select moves it.</summary>
        public Selection Selection { get; private set; }

        public System System { get; private set; }

        public WdWindowState WindowState { get; set; }

        public Document ActiveDocument
        {
            get
            {
                if (documents.Count == 0) throw new InvalidOperationException("No document is open.");
                return documents[documents.Count - 1];
            }
        }

        /// <summary>Making Word visible shows the result: each document is written beside its template.</summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (value) WriteDocuments();
            }
        }

        /// <summary>There is no printer behind the stand-in: printing writes the documents' content.</summary>
        public void PrintOut(ref object Background, ref object Append, ref object Range, ref object OutputFileName,
            ref object From, ref object To, ref object Item, ref object Copies, ref object Pages, ref object PageType,
            ref object PrintToFile, ref object Collate, ref object FileName, ref object ActivePrinter,
            ref object ManualDuplexPrint, ref object PrintZoomColumn, ref object PrintZoomRow,
            ref object PrintZoomPaperWidth, ref object PrintZoomPaperHeight)
        {
            WriteDocuments();
        }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            if (SaveChanges is bool && (bool)SaveChanges) WriteDocuments();

            documents.Clear();

            if (ApplicationEvents2_Event_Quit != null) ApplicationEvents2_Event_Quit();
        }

        private void WriteDocuments()
        {
            foreach (Document doc in documents) doc.WriteResult();
        }
    }

    public class Documents
    {
        private readonly ApplicationClass app;

        internal Documents(ApplicationClass app)
        {
            this.app = app;
        }

        /// <summary>Opens a new document from the template file named by Template.</summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            Document doc = Document.FromTemplate(app, Template as string);
            app.documents.Add(doc);
            app.Selection.GoToStart(doc);
            return doc;
        }
    }

    public class Dialogs
    {
        private readonly ApplicationClass app;

        internal Dialogs(ApplicationClass app)
        {
            this.app = app;
        }

        public Dialog this[WdWordDialog index]
        {
            get { return new Dialog(app); }
        }
    }

    /// <summary>
    /// The summary-info dialog, reached late-bound: Execute gives the active document the title set.
    /// </summary>
    public class Dialog
    {
        private readonly ApplicationClass app;

        internal Dialog(ApplicationClass app)
        {
            this.app = app;
        }

        public string Title { get; set; }

        public void Execute()
        {
            app.ActiveDocument.title = Title;
        }
    }

    /// <summary>Word's System object: the mouse cursor shown over Word, accepted and kept.</summary>
    public class System
    {
        public WdCursorType Cursor { get; set; }
    }
}
