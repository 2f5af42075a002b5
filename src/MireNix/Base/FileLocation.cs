/*
 * Provides folder picking in two forms: a property grid editor that replaces a string property
 * with the chosen folder path, and a plain helper that shows the same dialog from code. Both
 * create one folder browser per instance, rooted at the desktop, and reuse it on every later call.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using MireNix.Model;
using System.Security.Permissions;

namespace MireNix.Base
{
    class FileLocation : UITypeEditor
    {
        private FolderBrowserDialog folderBrowserDialog1;

        public FileLocation() 
        {
            folderBrowserDialog1 = new FolderBrowserDialog();
            folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.Desktop;
        }
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {

            return UITypeEditorEditStyle.Modal;

        }
        public override object EditValue(ITypeDescriptorContext context,
        IServiceProvider provider,
        object value)
        {
            // Cancelling keeps the current value, so the property is left as it was.
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                return folderBrowserDialog1.SelectedPath;
            }
            else
                return value;
        }
    }

    class FileLocationDisplay
    {
        private FolderBrowserDialog folderBrowserDialog1;

        public FileLocationDisplay()
        {
            folderBrowserDialog1 = new FolderBrowserDialog();
            folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.Desktop;
        }
        

        public string ShowDialog()
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                return folderBrowserDialog1.SelectedPath;
            }

            // An empty string signals a cancelled dialog, so callers must test for it before using
            // the result as a path.
            return "";
        }
    }
}
