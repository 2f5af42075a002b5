/*
 * Holds the application's top-level document and reads and writes it as a binary file. The
 * document holds author, manager and address details, three descriptive text fields, a collection
 * of projects, two report units and the name of the last selected MDI form. The public constructor
 * and OnDeserialization both point the collection's Parent back at this object and register the
 * child objects, because a loaded instance does not run the public constructor. Open loads a file
 * through a type-mapping binder and records its path. Save writes to that path, or falls back to
 * SaveAs, which asks the user for one. GetObjectData and the serialization constructor must agree
 * on one fixed set of key names.
 */
namespace MireNix.Base
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Windows.Forms;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using MireNix.Model;
	using Brivero.DCF.Model;
	using MireNix.Reporting;

	/// <summary>
	/// MasterProject is the external representation of Brivero Financial Feasibility.
	/// </summary>
	[Serializable()]
	[Description("Holds current masterProject details.")]
	[Category("General")]
	[TypeConverterAttribute(typeof(BriveroDCFConverter))]
	public class MasterProject : CommonSettings
	{
		protected Person                        author;
		protected Person                        manager;
		protected string                        company =                   "Company Name";
		protected string                        producedFor =               "Company or person";
		protected string                        subject =                   "Subject";
		protected Address                       address;
		/// <summary>
		/// Owned by this object: in both construction paths its Parent is set to this object and
		/// the collection is passed to RegisterCollection.
		/// </summary>
		internal ProjectCollection              projects;

		/// <summary>
		/// Persisted under its own key. When a file lacks that key it is left as an empty string.
		/// </summary>
		internal string                         lastMdiFormSelected =       "";

		/// <summary>
		/// If their keys are missing, the serialization constructor replaces these units itself.
		/// The other reference members are instead replaced in OnDeserialization.
		/// </summary>
		protected ReportUserDefinedUnit         _firstUnit;
		protected ReportUserDefinedUnit         _secondUnit;

		/// <exclude/>
		public MasterProject()
		{
			// The child objects are created before the Register calls below, which receive them.
			author = new Person();
			address = new Address();
			manager = new Person();

			// Define the report units
			_firstUnit = new ReportUserDefinedUnit();
			_secondUnit = new ReportUserDefinedUnit();

			projects = new ProjectCollection();

			// Set before registration. OnDeserialization repeats this for loaded instances, which
			// skip this constructor.
			projects.Parent = this;

			// Each Register(true, ...) here is matched by a Register(false, ...) on the same
			// object in the finalizer.
			Register(true, author);
			Register(true, address);
			Register(true, manager);
			RegisterCollection(true, projects);
		}

		/// <summary>
		/// Runs on the garbage collector's finalizer thread at no fixed time. It reverses the
		/// constructor's registrations, starting with the collection.
		/// </summary>
		~MasterProject()
		{
			// Unregister Tree
			RegisterCollection(false, projects);

			Register(false, author);
			Register(false, address);
			Register(false, manager);
		}

		public Person Author
		{
			get { return author; }
			// Only the reference is replaced. No Register call is made for the new Person, unlike
			// in the constructor.
			set { author = value; }
		}

		public Address Address
		{
			get { return address; }
			set { address = value; }
		}

		[Description("Who do you work for?"),
		Category("Details"),
		DefaultValue("Company Name")]
		public string Company
		{
			get { return company; }
			set
			{
				company = value;
				// Runs after the field is updated, so anything reading Company during the
				// notification sees the new value. ProducedFor and Subject follow the same
				// pattern.
				TextItemChanged();
			}
		}

		public Person Manager
		{
			get { return manager; }
			set { manager = value; }
		}

		[Description("What company or person will receive this masterProject"),
		Category("Details"),
		DefaultValue("Company or person")]
		public string ProducedFor
		{
			get { return producedFor; }
			set
			{
				producedFor = value;
				TextItemChanged();
			}
		}

		[Description("Any reference material"),
		Category("Details"),
		DefaultValue("Subject")]
		public string Subject
		{
			get { return subject; }
			set
			{
				subject = value;
				TextItemChanged();
			}
		}

		public ProjectCollection Projects
		{
			get { return projects; }
		}

		public ReportUserDefinedUnit FirstUnit
		{
			get { return _firstUnit; }
		}

		public ReportUserDefinedUnit SecondUnit
		{
			get { return _secondUnit; }
		}

		/// <exclude/>
		public override string ClassName()
		{
			return "MasterProject";
		}

		/* ---------------------------------------------------------
		 * public methods
		 * -------------------------------------------------------*/

		/// <exclude/>
		static internal MasterProject Open(string fileName)
		{
			// Returns the loaded document with savePath set to fileName. If opening, reading or
			// casting fails, it shows the exception in a message box and returns null. The stream
			// is closed in every case.
			Stream objectFileStream = null;
			MasterProject objectOpened = null;

			try
			{
				Console.WriteLine("* Starting opening file on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
				objectFileStream = File.Open(fileName, FileMode.Open, FileAccess.Read);
				BinaryFormatter bf = new BinaryFormatter();

				// Map types saved by older application versions onto the current ones
				bf.Binder = new CalmeviaVersionToBriveroVersionDeserializationBinder();
				// If the root object in the file is not a MasterProject, the cast throws. The
				// catch below handles that like any other failure and leaves null.
				objectOpened = (MasterProject)bf.Deserialize(objectFileStream);

				// Add the filename for keeping track of the document
				objectOpened.savePath = fileName;

				Console.WriteLine("*** Open finised on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
			}
			catch (Exception e)
			{
				Console.WriteLine("** Error opening on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
				MessageBox.Show("Error importing data\r" + e + "\r" + e.StackTrace);
			}
			finally
			{
				// objectFileStream is still null when File.Open itself throws, for example on a
				// missing file, so it is closed only if it was opened.
				if (objectFileStream != null)
					objectFileStream.Close();
				Console.WriteLine("**-** Stream closed on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
			}

			return objectOpened;
		}

		/// <exclude/>
		static public MasterProject Open()
		{
			// Returns null with no message when the dialog is cancelled. It also returns null,
			// after a message, when the name ends in neither suffix tested below.
			MasterProject temp = null;

			OpenFileDialog openFileDialog = new OpenFileDialog
			{
				Filter = masterProjectDialogFileTypes,
				FileName = "",
				DefaultExt = masterProjectDefaultTempateExtension,
				CheckFileExists = true,
				CheckPathExists = true,
				RestoreDirectory = true
			};

			// Finds the directory of the zeb project files
			if (System.IO.Directory.Exists(BriveroState.Instance.ApplicationSettings.projects))
				openFileDialog.InitialDirectory = BriveroState.Instance.ApplicationSettings.projects;

			DialogResult result = openFileDialog.ShowDialog();

			try
			{
				if (result == DialogResult.OK)
				{
					string name = openFileDialog.FileName;

					// Only all-lowercase or all-uppercase suffixes match, so a name ending in
					// "Qmp" fails both tests and produces the "Unexpected file format" message.
					// Both branches load the file the same way.
					if (openFileDialog.FileName.EndsWith("qmp") || openFileDialog.FileName.EndsWith("QMP"))
						temp = Open(name);

					if (openFileDialog.FileName.EndsWith("qmt") || openFileDialog.FileName.EndsWith("QMT"))
						temp = Open(name);

					// temp is also null when Open(name) failed. In that case the user sees its
					// error box first and then this one.
					if (temp == null)
					{
						MessageBox.Show("Unexpected file format", "MireNix", MessageBoxButtons.OK);
					}
				}
			}
			finally
			{
				// Runs even if loading throws. There is no catch, so such an exception still
				// reaches the caller.
				if (openFileDialog != null)
					openFileDialog.Dispose();
			}

			return temp;
		}

		/// <exclude/>
		static internal MasterProject NewMasterNormal()
		{
			// Loads the file named by masterProjectNormal from the executable's directory. As with
			// Open(fileName), the result is null if the file cannot be read, and otherwise
			// savePath points at that file.
			return Open(Application.StartupPath + "\\" + MainApplication.masterProjectNormal);
		}

		/// <exclude/>
		internal bool Save(string fileName)
		{
			// Returns true only when serialization completes. On failure it shows the exception,
			// returns false and leaves isDirty unchanged.
			Stream objectFileStream = null;
			bool success = false;

			// The Gantt link details are stored into the projects before the graph is written, so
			// the file includes them.
			try
			{
				// save dcf Gantt link settings
				projects.SaveGanttLinkDetails();

				Console.WriteLine("# Starting save on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());

				// FileMode.Create creates the file, or truncates it if it already exists, before
				// anything is written.
				objectFileStream = File.Open(fileName, FileMode.Create);

				BinaryFormatter bf = new BinaryFormatter();
				// Serialize calls GetObjectData on this object, which writes the keys that the
				// serialization constructor later reads.
				bf.Serialize(objectFileStream, this);
				isDirty = false;

				success = true;

				Console.WriteLine("### Save finised on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
			}
			catch (Exception e)
			{
				Console.WriteLine("## Error saving file on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
				MessageBox.Show("Error while saving data: \r\r" + e);
			}
			finally
			{
				if (objectFileStream != null)
					objectFileStream.Close();
				Console.WriteLine("##-## Stream closed on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
			}

			return success;
		}


		/// <summary>
		/// Saves to the existing save path, or opens the save as dialog
		/// when no save path is set yet.
		/// </summary>
		/// <returns>bool - returns true if the save succeeded</returns>
		public bool Save()
		{
			// Open sets savePath, and so does SaveAs after its dialog, so a document opened or
			// saved once is written back here with no dialog.
			if (savePath != "")
			{
				return Save(savePath);
			}
			else
			{
				return SaveAs();
			}
		}


		/// <exclude/>
		public bool SaveAs()
		{
			// Returns the result of Save(path). It returns false when the dialog is cancelled or
			// when an exception is caught and shown.
			bool result = false;

			try
			{
				string path;

				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Filter = masterProjectDialogFileTypes;

				// A document never saved starts in the user templates folder or the projects
				// folder, depending on isTemplate. A saved one starts in the folder given by
				// GetDirectoryPath.
				if (savePath == "")
				{
					if (isTemplate)
						saveFileDialog.InitialDirectory = BriveroState.Instance.ApplicationSettings.userTemplates;
					else
						saveFileDialog.InitialDirectory = BriveroState.Instance.ApplicationSettings.projects;
				}
				else
					saveFileDialog.InitialDirectory = GetDirectoryPath();

				if (isTemplate)
				{
					saveFileDialog.DefaultExt = masterProjectDefaultTempateExtension;
					// FilterIndex counts from 1, so templates preselect the second entry of
					// masterProjectDialogFileTypes and documents the first.
					saveFileDialog.FilterIndex = 2;
				}
				else
				{
					saveFileDialog.DefaultExt = masterProjectDefaultExtension;
					saveFileDialog.FilterIndex = 1;
				}
						

				// Give the new project a namecontaining the masterProject description
				saveFileDialog.FileName = this.description + "." + saveFileDialog.DefaultExt;

				// The suggested name is the description plus the default extension; for example
				// "Tower" and "ext" give "Tower.ext". The user can change it before pressing OK.
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					path = saveFileDialog.FileName;

					if (path != "")
					{
						result = Save(path);

						// savePath and isDirty are set after Save returns, so later calls to
						// Save() reuse this path without a dialog.
						savePath = path;
						isDirty = false;
					}
				}
				// Destroy the dialog
				saveFileDialog.Dispose();
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}

			return result;
		}

		/// <exclude/>
		public override string ToString()
		{
			// For a description of "Tower" this returns "MasterProject -Tower".
			return "MasterProject -" + this.description;
		}

		/* --------------------------------------------------------
		 * protected
		 * ------------------------------------------------------*/

		/// <exclude/>
		protected MasterProject(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The formatter calls this constructor instead of the public one. Field initializers
			// still run first, so a missing string key keeps its default, such as "Company Name".
			// Each key is read in its own try, so one missing key does not stop the rest. A
			// missing Person, Address or collection stays null until OnDeserialization replaces
			// it.
			Type p = (new Person()).GetType();

			try
			{
				author = (Person)info.GetValue("AnalysisAuthor", p);
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'MasterProject - Author' : " + e.Message);
			}

			try
			{
				manager = (Person)info.GetValue("AnalysisManager", p);
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'MasterProject - Manager' : " + e.Message);
			}

			try
			{
				address = (Address)info.GetValue("AnalysisAddress", (new Address()).GetType());
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'MasterProject - Address' : " + e.Message);
			}

			try
			{
				projects = (ProjectCollection)info.GetValue("AnalysisProjects", (new ProjectCollection()).GetType());
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'MasterProject - Projects' : " + e.Message);
			}

			try
			{
				company = info.GetString("AnalysisCompany");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'MasterProject - Company' : " + e.Message);
			}

			try
			{
				producedFor = info.GetString("AnalysisProducedFor");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'MasterProject - ProducedFor' : " + e.Message);
			}

			try
			{
				subject = info.GetString("AnalysisSubject");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'MasterProject - Subject' : " + e.Message);
			}

			try
			{
				lastMdiFormSelected = info.GetString("AnalysisLastMdiFormSelected");
			}
			catch (SerializationException e)
			{
				lastMdiFormSelected = "";
				Console.WriteLine("Missing parameter : 'MasterProject - Subject' : {0}", e.Message);
			}

			try
			{
				_firstUnit = (ReportUserDefinedUnit)info.GetValue("FirstReportUserDefinedUnit", (new ReportUserDefinedUnit()).GetType() );
			}
			catch (SerializationException e)
			{
				// A file without this key still gets a usable unit, because the replacement is
				// made here rather than later.
				_firstUnit =  new ReportUserDefinedUnit();
				Console.WriteLine("Missing parameter : 'MasterProject - First Report User Defined Unit' : " + e.Message);
			}

			try
			{
				_secondUnit = (ReportUserDefinedUnit)info.GetValue("SecondReportUserDefinedUnit", (new ReportUserDefinedUnit()).GetType());
			}
			catch (SerializationException e)
			{
				_secondUnit = new ReportUserDefinedUnit();
				Console.WriteLine("Missing parameter : 'MasterProject - Second Report User Defined Unit' : " + e.Message);
			}
        }

        /// <exclude/>
        [System.Security.Permissions.SecurityPermission
        (System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base class writes its members first. The keys below must match those read by the
			// serialization constructor, or a value stored under a changed key falls back to its
			// default when the file is read.
			base.GetObjectData(info, context);

			try
			{
				// Each value is added in its own try. If a member is null, calling GetType() on it
				// throws NullReferenceException, and the general handler catches it. That key is
				// then left out of the file while the remaining keys are still written.
				info.AddValue("AnalysisAuthor",author, author.GetType());
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'MasterProject - Author' : " + e.Message);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : 'MasterProject - Author' : " + e.Message);
			}

			try
			{
				info.AddValue("AnalysisManager",manager, manager.GetType());
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'MasterProject - Manager' : " + e.Message);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : 'MasterProject - Manager' : " + e.Message);
			}

			try
			{
				info.AddValue("AnalysisAddress",address, address.GetType());
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'MasterProject - Address' : " + e.Message);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : 'MasterProject - Address' : " + e.Message);
			}

			try
			{
				info.AddValue("AnalysisProjects", projects, projects.GetType());
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'MasterProject - Projects' : " + e.Message);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : 'MasterProject - Projects' : " + e.Message);
			}

			try
			{
				info.AddValue("AnalysisCompany",company);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'MasterProject - Company' : " + e.Message);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : 'MasterProject - Company' : " + e.Message);
			}

			try
			{
				info.AddValue("AnalysisProducedFor",producedFor);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'MasterProject - ProducedFor' : " + e.Message);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : 'MasterProject - ProducedFor' : " + e.Message);
			}

			try
			{
				info.AddValue("AnalysisSubject",subject);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'MasterProject - Subject' : " + e.Message);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : 'MasterProject - Subject' : " + e.Message);
			}

			try
			{
				info.AddValue("AnalysisLastMdiFormSelected",lastMdiFormSelected);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'MasterProject - Subject' : " + e.Message);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : 'MasterProject - Subject' : " + e.Message);
			}

			try
			{
				info.AddValue("FirstReportUserDefinedUnit", _firstUnit, _firstUnit.GetType());
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'MasterProject - First Report User Defined Unitt' : " + e.Message);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : 'MasterProject - First Report User Defined Unit' : " + e.Message);
			}

			try
			{
				info.AddValue("SecondReportUserDefinedUnit", _secondUnit, _secondUnit.GetType());
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'MasterProject - First Report User Defined Unit' : " + e.Message);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : 'MasterProject - First Report User Defined Unit' : " + e.Message);
			}
		}

		/// <exclude/>
		public override void OnDeserialization(object sender)
		{
			// The base class is completed first. Then members the serialization constructor left
			// null are replaced, and the public constructor's Parent assignment and registrations
			// are repeated.
			base.OnDeserialization(sender);

			if (author == null)
				author = new Person();

			if (address == null)
				address = new Address();

			if (manager == null)
				manager = new Person();

			if (projects == null)
				projects = new ProjectCollection();

			// Set whether projects came from the file or was just created, so the collection
			// always points at this instance.
			projects.Parent = this;

			Register(true, author);
			Register(true, address);
			Register(true, manager);
			RegisterCollection(true, projects);
		}
	}
}
