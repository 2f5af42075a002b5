using System;
using System.Reflection;
using Word = Microsoft.Office.Interop.Word;

namespace MireNix.Reporting
{
    // MSWordApplication ensures that the open Office application window is handled correctly.
    // The attached delegates and methods ensure that the application is opened or closed according to requiremnets.

    // MSWordApplication, controls a central access to all word functions where there are not specifically refered too.
    public partial class MSWordApplication : Object
    {
        // Initialize the Word Application.
        internal Word.ApplicationClass app;

        public MSWordApplication()
        {

        }

        /// <summary>
        /// Quits Word only if it is running; a null argument means save changes, and the reference
        /// is cleared so the next use starts a new instance.
        /// </summary>
        public void QuitWordApplication(object saveDocChanges)
        {
            if (app != null)
            {
                if (saveDocChanges == null) saveDocChanges = true;

                object optional = Missing.Value;
                app.Quit(ref saveDocChanges, ref optional, ref optional);
                app = null;
            }
        }

        /// <summary>
        /// Creates a new document based on the given file as template, sets its title and the
        /// primary header of each section to the current project, and returns it.
        /// </summary>
        public Word.Document OpenDocument(string documentName)
        {
            Word.Document doc = null;

            // Initialize word application if required.
            if (app == null) CreateWordApplication();

            // Initialize optional objects to pass to methods...
            object fileName = documentName;
            object template = Missing.Value;
            object newTemplate = Missing.Value;
            // Active document visible; template and newTemplate left at their defaults.
            object active = true;

            try
            {
                doc = app.Documents.Add(ref fileName, ref template, ref newTemplate, ref active);

                // Late-bound through dynamic because the summary dialog has no typed members for
                // Title.
                dynamic dlg = app.Dialogs[Word.WdWordDialog.wdDialogFileSummaryInfo];

                // Removes "- ", "& " pairs first, then any remaining "-" and "&", e.g. "A - B & C"
                // becomes "A B C".
                dlg.Title = Base.BriveroState.Instance.CurrentProject.ToString().Replace("- ", "").Replace("& ", "").Replace("-", "").Replace("&", "");

                dlg.Execute();

                foreach (Word.Section wordSection in doc.Sections)
                {
                    // Replaces the whole primary header text in every section, not just the first.
                    wordSection.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = "Project: " + Base.BriveroState.Instance.CurrentProject.ToString();
                }

            }
            catch (Exception ex)
            {
                // On failure the error is shown and the document may still be returned partly set
                // up, or null if creation failed.
                Base.Messages messages = new Base.Messages();
                messages.ErrorMessageGeneral(ex);
            }

            return doc;
        }


        /// <summary>
        /// Print currently loaded document
        /// </summary>
        private void PrintDocument()
        {
            // Initialize required parameters
            try
            { 
                // Initialize optional objects to pass to methods...
                object undefiend = Missing.Value;
                object missing = Missing.Value;
                object printOutRange = Word.WdPrintOutRange.wdPrintAllDocument;
                object printOutRangeFrom = Missing.Value;
                object printOutRangeTo = Missing.Value;
                object printOutItem = Missing.Value;
                object copiesTotal = Missing.Value;
                object pagesToPrint = Missing.Value;
                object collatePages = Missing.Value;
                object backgroundJob = Missing.Value;
                object printToFile = Missing.Value;
                object docRange = Missing.Value;
                object appPrint = Missing.Value;
                object active = Missing.Value;

                // Word fills parameters by position, so the order of these references must stay as
                // it is; the inline labels do not match the variable names.
                app.PrintOut(
                    ref undefiend, // Background
                    ref missing, // Append
                    ref printOutRange, // Range
                    ref printOutRangeFrom, // Output file name
                    ref printOutRangeTo, // From
                    ref printOutItem, // To
                    ref copiesTotal, // Item
                    ref pagesToPrint, // Copies
                    ref collatePages, // Pages
                    ref backgroundJob, // Page type
                    ref printToFile, // Print to file
                    ref missing, // Collate
                    ref missing, // File name
                    ref missing, // Active printer
                    ref missing, // Manual duplex print
                    ref missing, // Zoom columns
                    ref missing, // Zoom rows
                    ref missing, // Zoom paper width
                    ref missing); // Zoom paper height

           
            }
            catch (Exception ex)
            {
                Base.Messages messages = new Base.Messages();
                messages.ErrorMessage(ex.Message.ToString());
            }
        }

        // Initializes the wordAppicaiton - closed window
        public Word.ApplicationClass WordApplication
        {
            get 
            {
                if (app == null) CreateWordApplication();
            
                return app; 
            }
        }

        //  Traps Word Application Quit - Sets to null to allow reinstantiation
        private void App_ApplicationEvents2_Event_Quit()
        {
            app = null;
        }
    }
}
