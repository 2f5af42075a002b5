/*
 * Holds user options shown in a property grid and persists them with BinaryFormatter to a defaults
 * file next to the executable. The options cover file locations, save behaviour, user name and
 * initials, recent-file count and recurrence display. SaveDefaults first copies the current
 * defaults file to a backup, then overwrites it; OpenDefaults reads the main file and, if that
 * fails, falls back to the backup. Serialization is custom: GetObjectData writes each option under
 * a fixed key, and the protected constructor reads each key separately, substituting a default
 * when one is absent. Errors in these file operations are shown in message boxes, not rethrown.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using Brivero;

namespace MireNix.Base
{
    /// <summary>
    /// Because the class implements ISerializable, BinaryFormatter calls GetObjectData and the
    /// protected constructor instead of copying fields. Fields not written there (description,
    /// applicationTitle, itemToCreate, Landscape, margins) are not saved, so after loading they
    /// hold their initializer values.
    /// </summary>
    [Serializable()]                // Serializes the class for saving
    public class MainApplication : ISerializable, IDeserializationCallback
    {
        private static string defaultFileExtension = "ino";
        private static string defaultFileName = "feso." + defaultFileExtension;
        /// <summary>
        /// Built once at type initialization from the executable's folder, joined with a backslash,
        /// so the defaults file is feso.ino beside the program.
        /// </summary>
        private static string defaultDirectory = Application.StartupPath + @"\" + defaultFileName;
        
        private static string defaultBackupFileExtension = "inb";
        private static string defaultBackupFileName = "feso." + defaultBackupFileExtension;
        /// <summary>
        /// The backup, feso.inb, sits in the same folder as the defaults file, so one directory
        /// holds both.
        /// </summary>
        private static string defaultBackupDirectory = Application.StartupPath + @"\" + defaultBackupFileName;
        
        /// <summary>
        /// Filter strings for Open and Save File dialogs
        /// </summary>
        internal static string masterProjectExtOnly = "qmp";
        /// <summary>
        /// Example: masterProjectExt evaluates to "*.qmp" and projectExt to "*.qpj".
        /// </summary>
        internal static string masterProjectExt = "*." + masterProjectExtOnly;
        internal static string masterProjectTempleteExt = "*.qmt";
        internal static string masterProjectNormal = "MasterNormal.qmt";
        internal static string projectExtOnly = "qpj";
        internal static string projectExt = "*." + projectExtOnly;
        internal static string projectTemplateExt = "*.qpt";
        internal static string projectNormal = "ProjectNormal.qpt";


        /// <summary>
        /// Set only through the constructors and not serialized.
        /// </summary>
        internal string description = null;  //displays as read-only on options
        internal string applicationTitle = null;  //displays as read-only on options
        internal bool alwaysCreateBackupCopy = false;
        internal string projects = "";
        internal string userTemplates = "";
        internal string workGroupTemplates = "";

        internal string name = null;
        internal string initials = null;
        internal object itemToCreate = null;
        internal bool Landscape = false;

        internal bool saveAutoRecover = true;
        /// <summary>
        /// Ten minutes here matches both the DefaultValue attribute on SaveIn and the fallback used
        /// when the key is missing on load.
        /// </summary>
        internal int saveMinutes = 10;

        internal bool allowBackgroundSaves = true;
        internal int recentlyUsedFileList = 4;

        internal bool mailAsAttachment = true;

        internal RecurrenceDisplayEnum recurrenceDisplay = RecurrenceDisplayEnum.Expanded;

        internal Margins margins = new Margins(39, 39, 39, 39);

        public MainApplication()
        {
        }

        /// <summary>
        /// Constructors chain: the two-argument form sets the title through this one, then adds the
        /// description.
        /// </summary>
        public MainApplication(string appTitle)
            : this()
        {
            this.applicationTitle = appTitle;
        }

        public MainApplication(string appTitle, string desc)
            : this(appTitle)
        {
            this.description = desc;
        }

        /// <summary>
        /// The property grid groups by Category, shows the Description text, and uses FileLocation
        /// as the value editor for these path strings.
        /// </summary>
        [CategoryAttribute("File Locations")]
        [DescriptionAttribute("Location for master project and project files?")]
        [EditorAttribute(typeof(FileLocation), typeof(System.Drawing.Design.UITypeEditor))]
        public string Projects
        {
            get { return projects; }
            set { projects = value; }
        }

        [CategoryAttribute("File Locations")]
        [DescriptionAttribute("Location for master project and project template files?")]
        [EditorAttribute(typeof(FileLocation), typeof(System.Drawing.Design.UITypeEditor))]
        public string UserTemplates
        {
            get { return userTemplates; }
            set { userTemplates = value; ; }
        }

        [CategoryAttribute("File Locations")]
        [DescriptionAttribute("Location for master project and project work group template files?  " +
            "Files shared by many team members.")]
        [EditorAttribute(typeof(FileLocation), typeof(System.Drawing.Design.UITypeEditor))]
        public string WorkGroupTemplates
        {
            get { return workGroupTemplates; }
            set { workGroupTemplates = value; ; }
        }

        [CategoryAttribute("Save")]
        [DescriptionAttribute("Automatically creates a backup file at the interval you specify in the save " +
            "minutes property. Enter a number from 1 to 120 in the box.")]
        [DefaultValue(true)]
        public bool SaveAutoRecover
        {
            get { return saveAutoRecover; }
            set { saveAutoRecover = value; }
        }

        [CategoryAttribute("Save")]
        [DescriptionAttribute("Interval in minutes to save information to a backup file.")]
        [DefaultValue(10)]
        public int SaveIn
        {
            get { return saveMinutes; }
            set 
            {
                // Out-of-range input is clamped, not rejected: 500 becomes 120, 0 or -5 become 1,
                // 45 stays 45. The deserialization constructor assigns the field directly, so a
                // stored value skips this clamp.
                if (value > 120)
                    value = 120;
                if (value < 1)
                    value = 1;
                saveMinutes = value; 
            }
        }

        [CategoryAttribute("Save")]
        [DescriptionAttribute("Creates a backup copy of a master project or project each time you save. " +
           "Each backup copy replaces the previous backup copy. Feasibility applies for " +
           "'Master Project' files a .qmb filename extension and 'Project' files a .qpb filename " +
           "extersion to all backup copies, and it saves them in the same folder as your original " +
           "document. When you select this option.")]
        [DefaultValue(false)]
        public bool CreateBackupCopy
        {
            get { return alwaysCreateBackupCopy; }
            set { alwaysCreateBackupCopy = value; }
        }

        [CategoryAttribute("Save")]
        [DescriptionAttribute("Saves documents in the background while you work. A pulsing disk icon appears " +
            "in the status bar when Feasibility performs a background save.")]
        [DefaultValue(true)]
        public bool AllowBackgroundSaves
        {
            get { return allowBackgroundSaves; }
            set { allowBackgroundSaves = value; }
        }

        [CategoryAttribute("User Information")]
        [DescriptionAttribute("Type the name you want other users to see. Feasibility uses the name to track " +
            "changes, and to mark comments you insert into a project.")]
        [DefaultValue("")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [CategoryAttribute("User Information")]
        [DescriptionAttribute("Type the initials you want other users to see. Feasibility uses the initials " +
            "for marking comments and miscellaneous changes.")]
        [DefaultValue("")]
        public string Initials
        {
            get { return initials; }
            set { initials = value; }
        }

        [CategoryAttribute("General")]
        [DescriptionAttribute("Displays the names of the most recently used files on the File menu. To change the " +
            "number of file names that appear on the menu, enter a number between 1 and 9 in the entries box.")]
        [DefaultValue(4)]
        public int RecentlyUsedFileList
        {
            get { return recentlyUsedFileList; }
            set 
            {
                // Clamped to 1..9: 12 becomes 9 and 0 becomes 1.
                if (value > 9)
                    value = 9;
                if (value < 1)
                    value = 1;
                recentlyUsedFileList = value; 
            }
        }

        [CategoryAttribute("General")]
        [DescriptionAttribute("Attaches the active Feasibility - Master Project to an e-mail message when " +
            "you point to Send To and then click Mail Recipient (As Attachment) on the File menu. Clear this " +
            "check box if you want to insert the contents of the active document into an e-mail message " +
            "instead of attaching it. You must have an e-mail program installed on your computer to use this " +
            "option.")]
        [DefaultValue(true)]
        private bool MailAsAttachment
        {
            get { return mailAsAttachment; }
            set { mailAsAttachment = value; }
        }

        [CategoryAttribute("Display")]
        [DescriptionAttribute("Attaches the active Feasibility - Master Project to an e-mail message when " +
            "you point to Send To and then click Mail Recipient (As Attachment) on the File menu. Clear this " +
            "check box if you want to insert the contents of the active document into an e-mail message " +
            "instead of attaching it. You must have an e-mail program installed on your computer to use this " +
            "option.")]
        [DefaultValue(RecurrenceDisplayEnum.Expanded)]
        public RecurrenceDisplayEnum RecurrenceDisplay
        {
            get { return recurrenceDisplay; }
            set { recurrenceDisplay = value; }
        }
        
        /// <summary>
        /// Used to save default information to the defaults file.
        /// Uses binary serialization.
        /// </summary>
        public void SaveDefaults()
        {
            // The backup is taken before FileMode.Create truncates the main file. If serialization
            // then fails partway, the backup still holds the previous settings, which OpenDefaults
            // falls back to.
            BackupDefaultFile();                    // copies default file to defaults backup file

            System.IO.Stream fileStream = null;
            try
            {
                fileStream  = System.IO.File.Open(defaultDirectory, System.IO.FileMode.Create);
                BinaryFormatter bFormat = new BinaryFormatter();
                // Only the keys added in GetObjectData are written, not the raw fields.
                bFormat.Serialize(fileStream, this);
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error saving defaults....\r\r" + exc.Message + "\r\r" + exc.StackTrace);
            }
            finally
            {
                // Closing in finally releases the handle even when Serialize throws; a partly
                // written file is left on disk.
                if (fileStream != null)
                    fileStream.Close();
            }
        }


        /// <summary>
        /// Called before saving or opening defaults file(s) 
        /// </summary>
        private void BackupDefaultFile()
        {
            // On a first run there is no defaults file, so nothing is backed up.
            if (System.IO.File.Exists(defaultDirectory))
            {
                // File.Copy without the overwrite flag throws when the destination exists, so the
                // old backup is deleted first; if that delete fails, the copy below fails too and
                // a second message appears.
                if (System.IO.File.Exists(defaultBackupDirectory))
                {
                    try
                    {
                        System.IO.File.Delete(defaultBackupDirectory);   
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show("Error deleteing default backup file.\r\rError is: " + exc.Message + "\r\rStack trace is: " + exc.StackTrace);
                    }
                }
                try
                {
                    System.IO.File.Copy(defaultDirectory, defaultBackupDirectory);      
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Error copying default file to backup file.\r\rError is: " + exc.Message + "\r\rStack trace is: " + exc.StackTrace);
                }
            }
        }


        /// <summary>
        /// Called from project and MasterProject
        /// Opens defaults file.
        /// </summary>
        /// <returns></returns>
        public static MainApplication OpenDefaults()
        {
            System.IO.Stream fileStream = null;

            MainApplication openApp = null;
            try
            {
                // Opened read-only; a missing file throws, which is caught below and leads to the
                // backup attempt.
                fileStream = System.IO.File.Open(defaultDirectory, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                BinaryFormatter bFormat = new BinaryFormatter();
                // The binder picks the Type for each assembly and type name read from the stream.
                bFormat.Binder = new CalmeviaVersionToBriveroVersionDeserializationBinder();
                // The cast throws if the stream's root object is of another type; that is caught
                // like any other read error.
                openApp = (MainApplication)bFormat.Deserialize(fileStream);
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error opening defaults.\r\rMessage:\r\r" + exc.Message + "\r\rStack Trace information:\r\r" + exc.StackTrace);
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Close();
            }

            // if am error occurs, open the backup file if possible
            if (openApp == null)
                openApp = OpenBackupFileDefault();

            // When both the main and backup reads fail, the user sees two message boxes and the
            // caller receives null, so callers must handle a null result.
            return openApp;
        }


        /// <summary>
        /// Small sub to try to open the backup defaults if there is an error opening the defaults file
        /// </summary>
        /// <returns></returns>
        private static MainApplication OpenBackupFileDefault()
        {
            // Same steps as OpenDefaults but on the backup path, with no further fallback; returns
            // null on any failure.
            System.IO.Stream fileStream = null;

            MainApplication openApp = null;
            try
            {
                fileStream = System.IO.File.Open(defaultBackupDirectory, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                BinaryFormatter bFormat = new BinaryFormatter();
                bFormat.Binder = new CalmeviaVersionToBriveroVersionDeserializationBinder();
                openApp = (MainApplication)bFormat.Deserialize(fileStream);
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error opening backup defaults.\r\rMessage:\r\r" + exc.Message + "\r\rStack Trace information:\r\r" + exc.StackTrace);
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Close();
            }
            return openApp;
        }



        #region Serializable object required methods

        /// <summary>
        /// Each key is read in its own try block, so a missing key changes only that field. Only
        /// SerializationException is caught; any other exception from reading or converting a value
        /// reaches Deserialize, where OpenDefaults catches it.
        /// </summary>
        protected MainApplication(SerializationInfo info, StreamingContext context)
        {
            // GetType gives the runtime type, so a subclass's name would appear in these console
            // messages.
            string thisClassName = this.GetType().Name;
            // This try-catch ensures that parameters added in later versions
            // will be handled gracefully if this class is deserialized from an older version stream.
            try { projects = info.GetString("MainApplicationProjects"); }
            catch (SerializationException e) { projects = ""; Console.WriteLine("Missing parameter : '" + thisClassName + " - Projects' : " + e.Message); }

            try { userTemplates = info.GetString("MainApplicationUserTemplates"); }
            catch (SerializationException e) { userTemplates = ""; Console.WriteLine("Missing parameter : '" + thisClassName + " - UserTemplates' : " + e.Message); }

            try { workGroupTemplates = info.GetString("MainApplicationWorkGroupTemplates"); }
            catch (SerializationException e) { workGroupTemplates = ""; Console.WriteLine("Missing parameter : '" + thisClassName + " - WorkGroupTemplates' : " + e.Message); }

            try { saveAutoRecover = info.GetBoolean("MainApplicationSaveAutoRecover"); }
            catch (SerializationException e) { saveAutoRecover = true; Console.WriteLine("Missing parameter : '" + thisClassName + " - SaveAutoRecover' : " + e.Message); }
            
            // Assigned directly, not through SaveIn, so no 1..120 clamp is applied.
            try { saveMinutes = info.GetInt32("MainApplicationSaveMinutes"); }
            catch (SerializationException e) { saveMinutes = 10; Console.WriteLine("Missing parameter : '" + thisClassName + " - SaveAutoRecover' : " + e.Message); }
            
            try { alwaysCreateBackupCopy = info.GetBoolean("MainApplicationAlwaysCreateBackupCopy"); }
            catch (SerializationException e) { alwaysCreateBackupCopy = true; Console.WriteLine("Missing parameter : '" + thisClassName + " - AlwaysCreateBackupCopy' : " + e.Message); }

            try { allowBackgroundSaves = info.GetBoolean("MainApplicationAllowBackgroundSaves"); }
            catch (SerializationException e) { allowBackgroundSaves = false; Console.WriteLine("Missing parameter : '" + thisClassName + " - AllowBackgroundSaves' : " + e.Message); }

            try { name = info.GetString("MainApplicationName"); }
            catch (SerializationException e) { name = ""; Console.WriteLine("Missing parameter : '" + thisClassName + " - Name' : " + e.Message); }

            try { initials = info.GetString("MainApplicationInitials"); }
            catch (SerializationException e) { initials = ""; Console.WriteLine("Missing parameter : '" + thisClassName + " - Initials' : " + e.Message); }

            try { recentlyUsedFileList = info.GetInt32("MainApplicationRecentlyUsedFileList"); }
            catch (SerializationException e) { recentlyUsedFileList = 4; Console.WriteLine("Missing parameter : '" + thisClassName + " - RecentlyUsedFileList' : " + e.Message); }

            try { mailAsAttachment = info.GetBoolean("MainApplicationMailAsAttachment"); }
            catch (SerializationException e) { mailAsAttachment = true; Console.WriteLine("Missing parameter : '" + thisClassName + " - MailAsAttachment' : " + e.Message); }

            // The value is cast without checking that it names a defined member, so any stored
            // integer is accepted.
            try { recurrenceDisplay = (RecurrenceDisplayEnum)info.GetInt32("MainApplicationRecurrenceDisplay"); }
            catch (SerializationException e) { recurrenceDisplay = RecurrenceDisplayEnum.Expanded; Console.WriteLine("Missing parameter : '" + thisClassName + " - MailAsAttachment' : " + e.Message); }
        }

        /// <summary>
        /// Demands serialization-formatter permission from callers before the values can be read
        /// out.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Each key must match the string read in the protected constructor exactly; if either
            // side is renamed, that field silently falls back to its default on load.
            info.AddValue("MainApplicationProjects", projects);
            info.AddValue("MainApplicationUserTemplates", userTemplates);
            info.AddValue("MainApplicationWorkGroupTemplates", workGroupTemplates);
            
            info.AddValue("MainApplicationSaveAutoRecover", saveAutoRecover);
            info.AddValue("MainApplicationSaveMinutes", saveMinutes);
            info.AddValue("MainApplicationAlwaysCreateBackupCopy", alwaysCreateBackupCopy);
            info.AddValue("MainApplicationAllowBackgroundSaves", allowBackgroundSaves);

            info.AddValue("MainApplicationName", name);
            info.AddValue("MainApplicationInitials", initials);

            info.AddValue("MainApplicationRecentlyUsedFileList", recentlyUsedFileList);

            info.AddValue("MainApplicationMailAsAttachment", mailAsAttachment);

            // Stored as the enum value; the constructor reads it back with GetInt32, which
            // converts it to its integer value.
            info.AddValue("MainApplicationRecurrenceDisplay", recurrenceDisplay);
        }

        /// <summary>
        /// Called once the whole graph has been deserialized; it does nothing, so all state comes
        /// from the constructor.
        /// </summary>
        public virtual void OnDeserialization(Object sender)
        {
        }
        #endregion
    }
}
