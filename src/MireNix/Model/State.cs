using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Xml.Schema;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using MireNix.Base;
using Brivero.DCF.Model;

namespace MireNix.Model
{
	/// <summary>
    /// State Class
	/// </summary>
	/// 
	[Serializable()]
    [Category("Settings")]
    [System.ComponentModel.Description("Enter details about each state and relevant taxes that apply.")]
    [TypeConverter(typeof(BriveroDCFConverter))]
	public class State : BriveroBaseItemClass
	{
		#region Private Members
		internal string               abbreviation;
		internal TaxDutyManagerCollection   taxesAndDuties;
		#endregion

		#region Constructor and destructor
		// Constructor
		public State () : base()
		{
			// Created in the constructor and registered with the base class; the finalizer
			// unregisters it.
			taxesAndDuties = new TaxDutyManagerCollection ();

			RegisterCollection(true, taxesAndDuties);
		}

		// Destructor
		~State()
		{
			RegisterCollection(false, taxesAndDuties);
		}
		#endregion

		#region Properites
		
		[Category("Details")]
		[System.ComponentModel.Description("What is the short abbreviation for this state?")]
		public string Abbreviation
		{
			get { return abbreviation; }
			set 
			{ 
				abbreviation = value;
				// Raises the text-changed notification on every assignment, even when the value is
				// the same.
				TextItemChanged ();
			}
		}

		public TaxDutyManagerCollection TaxesAndDuties
		{
			get { return taxesAndDuties; }
		}
		#endregion
	
		#region Overridden Methods
		public override string ToString()
		{
			// Overidden text
			return description.ToString ();
		}

		public override string ClassName()
		{
			return "State";
		}
		#endregion

		#region Class Methods

		public void FixDutyItems ()
		{
		}

		#endregion
		#region Serialization
        // Deserialization constructor
        protected State(SerializationInfo info, StreamingContext context): base(info, context)
		{
			try
			{
				// A missing key only writes to the console and leaves the field at its default, so
				// older files still load.
				abbreviation = info.GetString ("StateAbbreviation");
			}
			catch ( SerializationException sEx )
			{
				// Keep this out of logging as it will be logged in main catch
				Console.WriteLine ( "Missing parameter : 'State - Abbreviation' : " + 
					sEx.Message.ToString () );
			}

			try
			{
				this.taxesAndDuties = (TaxDutyManagerCollection)info.GetValue ("StateTaxesAndDuties", new TaxDutyManagerCollection ().GetType());
			}
			catch ( SerializationException sEx )
			{
				// Keep this out of logging as it will be logged in main catch
				Console.WriteLine ( "Missing parameter : 'State - TaxesAndDuties' : " + 
					sEx.Message.ToString () );
				this.taxesAndDuties = new TaxDutyManagerCollection ();
			}
        }

        // Serialization function.
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // You can use any custom name for your name-value pair. But make sure you
            // read the values with the same name. For ex:- If you write EmpId as "EmployeeId"
            // then you should read the same with "EmployeeId"

            // Call base class implementation 
            base.GetObjectData(info, context);

			try
			{
				info.AddValue("StateAbbreviation", this.abbreviation);
			}
			catch ( ArgumentNullException sEx )
			{
				Console.WriteLine ( "Argument null exception : 'State - Abbreviation' : " + 
					sEx.Message.ToString () );
			}
			catch ( Exception ex )
			{
				Console.WriteLine ( "Exception : 'State - Abbreviation' : " + 
					ex.Message.ToString () );
			}
			try
			{
				// Stored with its runtime type so the deserialization constructor can read it back
				// as TaxDutyManagerCollection.
				info.AddValue("StateTaxesAndDuties", this.taxesAndDuties, taxesAndDuties.GetType());
			}
			catch ( ArgumentNullException sEx )
			{
				Console.WriteLine ( "Argument null exception : 'State - Taxes And Duties' : " + 
					sEx.Message.ToString () );
			}
			catch ( Exception ex )
			{
				Console.WriteLine ( "Exception : 'State - Taxes And Duties' : " + 
					ex.Message.ToString () );
			}
		}
		#endregion

		#region Interface OnDeserialization
		/// <summary>
		/// The deserialization constructor does not run the default constructor, so the collection
		/// has to be registered again here.
		/// </summary>
		public override void OnDeserialization(Object sender)
		{
			base.OnDeserialization (sender );
			
			RegisterCollection(true, this.taxesAndDuties);

		}
		#endregion
	}
}
