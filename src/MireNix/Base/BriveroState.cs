/*
 * Keeps one shared application state: the loaded settings, resource manager and number format, the
 * open master project, project and transaction, and the item last selected. Instance builds this
 * state on first read. LogOff saves the settings and drops the state, together with the shared
 * Messages object and the shell form, so the next read of Instance starts fresh. CreateForm wraps
 * a control in a form and shows it according to its ControlType, and it needs Shell to be set
 * first.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Security.Principal;
using System.Collections.ObjectModel;
using System.Diagnostics;

using MireNix.Model;
using MireNix.Views;
using MireNix.Controls;

namespace MireNix.Base
{
	public sealed class BriveroState
	{
		#region Fields
		private static BriveroState _instance;
		private MainApplication _mainApplication;
		private static ViewBriveroDCF  _shell;
		private MasterProject _masterProject;
		private Project _currentProejct;
		private Transaction _currentTransaction;
		private object _currentSelectedItem;
		private static Messages _messages;
		private ResourceManager _resourceManager;
		private bool _isDirty = false;
		private NumberFormatInfo _numberFormatInfo;

		// parameters for the calculations
		private DataTable _dtCostCentre;
		private bool _canCloseApplication = true;

		#endregion

		#region Constructors
		/// <summary>
		/// Singleton
		/// </summary>
		private BriveroState()
		{
		}

		#endregion

		#region Singleton Interface
		/// <summary>
		/// Singleton architecture to create/maintain one instance of the users environment.
		/// </summary>
		public static BriveroState Instance
		{
			get
			{
				if (_instance == null)
				{
					// The state is built once, on first read. Every later read returns this same
					// object until LogOff clears it.
					_instance = new BriveroState();
                    _instance._resourceManager =
                        new ResourceManager(@"Calmevia.DCF.CalmeviaResourceFile", Assembly.GetExecutingAssembly());
                    _instance._numberFormatInfo =
                        new CultureInfo(Application.CurrentCulture.Name, false).NumberFormat;
                    // Saved settings are tried first, and when OpenDefaults yields null a new
                    // MainApplication is made instead. The description and title below overwrite
                    // the values in either one.
                    _instance._mainApplication = MainApplication.OpenDefaults();
					if (_instance._mainApplication == null)
					{
						_instance._mainApplication = new MainApplication(@"MireNix");
					}

					_instance._mainApplication.description ="Brivero - Feasibility the Property Investment Forcasting System.";
					_instance._mainApplication.applicationTitle = "Brivero - Feasibility";
				}
                
				return _instance;
			}

		}//Instance

		public static bool IsInstantiated
		{
			get
			{
				return (_instance == null) ? false : true;
			}
		}



        public static ViewBriveroDCF Shell
		{
			get
			{
				return _shell;
			}
			set
			{
				_shell = value;
			}
		}

		/// <summary>
		/// Log on, closing any previous session.
		/// </summary>
		public static void LogOn()
		{
			// Logging on only clears the old session. The new state is created the next time
			// Instance is read.
			LogOff();
			return;

		}//LogOn

		/// <summary>
		/// Log out, saving the application settings.
		/// </summary>
		public static void LogOff()
		{
			if (_instance != null)
			{
				// Settings are saved through SaveDefaults before the instance is dropped.
				if (_instance.ApplicationSettings != null)
					_instance.ApplicationSettings.SaveDefaults();

			}
			_instance = null;
			_messages = null;
			_shell = null;
		}//LogOff

		#endregion

		#region Properties

		/// <summary>
		/// Get login name from the Operating System.  This ignores the password!
		/// </summary>
		public static string WindowsUserName
		{
			get
			{
				string domainName = WindowsIdentity.GetCurrent().Name;
				return domainName.Split ('\\')[1];
			}
		}//WindowsUserName

		public static Messages MessageDisplay
		{
			get
			{
				if ( _messages == null)
				{
					_messages = new Messages();
				}
				return _messages;
			}
		}

		#endregion

		#region Methods
		/// <summary>
		/// Called by the controller to instantiate the interface and requested control.
		/// </summary>
		/// <param name="controlBase"></param>
		/// <returns></returns>
        public CalmeviaFormBase CreateForm(ControlBase controlBase)
		{
			// Snap-in forms become MDI children of the shell and dialogs are owned by it, so the
			// shell is required before any form is made.
			if ( Shell == null)
			{
				throw new System.ArgumentNullException("Calmevia shell form missing.");
			}

            CalmeviaFormBase formBase = new CalmeviaFormBase(controlBase);
			formBase.Text = controlBase.FormTitle;

			switch (controlBase.ControlType)
			{
				case ControlType.Snapin:
				{
					formBase.WindowState = FormWindowState.Maximized;
					formBase.MdiParent = Shell;
					formBase.Show();
					break;
				}

				case ControlType.StandAlone:
				{
					formBase.Show();
					break;
				}
				case ControlType.Dialog:
				{
					// Pending window messages are processed before the modal dialog opens.
					// ShowDialog then blocks until the dialog closes, so the form is returned only
					// after that.
					System.Windows.Forms.Application.DoEvents();
					formBase.ShowDialog(Shell);
					break;
				}
			}
			// A ControlType not matched by the cases above leaves the form created but not shown.
			return formBase;

		}
		#endregion

		#region Public properties
		/// <summary>
		/// The MainApplication persistent XML data
		/// </summary>
		public MainApplication ApplicationSettings
		{
			get
			{
				return _mainApplication;
			}

		}

        public DataTable dtCostCentre
        {
            get
            {
                return _dtCostCentre;
            }
            set
            {
                _dtCostCentre = value;
            }
        }

		public MasterProject MasterProject
		{
			get
			{
				return _masterProject;
			}
			set
			{
				_masterProject = value;
				// Setting the master project, project or transaction also makes it the selected
				// item, so CurrentSelectedItem holds whichever of these was set last.
				_currentSelectedItem = (object)value;
			}
		}

		public Project CurrentProject
		{
			get
			{
				return _currentProejct;
			}
			set
			{
				_currentProejct = value;
				_currentSelectedItem = (object)value;
			}
		}

        public Transaction CurrentTransaction
        {
            get
            {
                return _currentTransaction;
            }
            set
            {
                _currentTransaction = value;
                _currentSelectedItem = (object)value;
            }
        }

		public object CurrentSelectedItem
		{
			get
			{
				return _currentSelectedItem;
			}
			set
			{
				_currentSelectedItem = value;
			}
		}

        public Collection<object> DeletingItems { get; set; }

		public void LaunchBrowser(string url)
		{
			System.Diagnostics.Process.Start("IExplore.exe", url);
		}

		#endregion

		#region Resource/lang variables
		/// <summary>
		/// Returns an implementation of the Calmevia DLL resource object
		/// </summary>
		public System.Resources.ResourceManager ResourceManager
		{
			get
			{
				return _resourceManager;
			}
		}


		public bool IsDirty
		{
			get
			{
				return _isDirty;
			}
			set
			{
				_isDirty = value;
			}
		}

		public NumberFormatInfo ZeroCurrencyDecimalDigits
		{
			get
			{
				// The shared format object is changed in place, so after the first read every user
				// of it sees zero currency decimals.
				_numberFormatInfo.CurrencyDecimalDigits = 0;
				return _numberFormatInfo;
			}
		}

		public bool CanCloseApplication
		{
			get
			{
				return _canCloseApplication;
			}
			set
			{
				_canCloseApplication = value;
			}
		}
		#endregion
	}
}
