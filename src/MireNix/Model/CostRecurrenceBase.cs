using System;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

using Brivero.DCF.Model;
using MireNix.Base;
using MireNix.Helper;

namespace MireNix.Model
{
	/// <summary>
	/// Summary description for Cost Structure Recurrence class.
	/// </summary>
	[Serializable(),
	TypeConverter(typeof(CostRecurrenceDropDownConverter))]
	public class CostRecurrenceBase : BriveroBaseClass
	{
		/// <summary>
		/// Holds the pattern that decides which dates receive a share; it is swapped out through
		/// Timing and restored on load.
		/// </summary>
		internal RecurrencePatternBase recurrencePattern=null;

		/// <summary>
		/// Default Cost Structure Recurrence constructor.
		/// </summary>
		public CostRecurrenceBase()
		{
			// A new cost starts on a monthly pattern; the pattern is registered with this object
			// so that it is tied to this cost.
			recurrencePattern=new RecurrencePatternMonthly();
			Register(true,recurrencePattern);
		}

		/// <summary>
		/// A zero divisor returns the value whole rather than throwing, so 100 over 0 parts gives
		/// 100, and 100 over 4 gives 25.
		/// </summary>
		internal decimal ApportionDollar(decimal value, long divideBy )
		{
			if (divideBy != 0 )
				return value / (decimal)divideBy;

			return value;
		}

		/// <summary>
		/// Scales calendar days to a five-day week, rounding to the nearest integer: 14 days gives
		/// 10, and 10 days gives 7 (7.14 rounded).
		/// </summary>
		internal int WeekDayDuration(double duration)
		{
			return Convert.ToInt32((duration / 7) * 5);
		}


		/// <summary>
		/// Return formatted project for view as a string.
		/// </summary>
		/// <returns>Formatted project string.</returns>
		public virtual String ReportProjectDisplay()
		{
			return "Recurrance Range: "+this.ToString()+", "+recurrencePattern.ReportProjectDisplay();
		}

		protected string ExtactCurrentToString()
		{
			return this.ToString();
		}

		/// <summary>
		/// Specific recurrence pattern in time to spread dollar amounts over.
		/// </summary>
		[Category("Details"),
		Description("Specific recurrence pattern in time to spread dollar amounts over.")]
		public RecurrencePatternBase Timing
		{
			get{return recurrencePattern;}
			// The old pattern is unregistered before the new one is registered, so only the
			// current pattern stays tied to this object; the amounts are recalculated straight
			// after.
			set
			{
				if (recurrencePattern!=null)
					Register(false,recurrencePattern);
				
				recurrencePattern=value;
				Register(true,recurrencePattern);
				Calculate();
			}
		}

		#region IO
		/// <summary>
		/// Internal Constructor.
		/// </summary>
		protected CostRecurrenceBase(SerializationInfo info, StreamingContext context):base(info,context)
		{
			String ThisObject=this.GetType().Name.ToString();
			try{
				recurrencePattern =(RecurrencePatternBase)info.GetValue("RecurrenceStructureRecurrencePattern", typeof(RecurrencePatternBase));
				}catch(SerializationException e)
			{
				// A file without a saved pattern loads with a daily pattern, unlike the monthly
				// default used for a new object.
				recurrencePattern = new RecurrencePatternDaily();
				Console.WriteLine("Missing parameter : '"+ThisObject+" - RecurrencePattern' : "+e.Message.ToString());}
		}

		/// <summary>
		/// Get object info.
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Steaming Context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info,StreamingContext context) 
		{
			base.GetObjectData(info,context);
			String ThisObject=this.GetType().Name.ToString();
		   
			try{info.AddValue("RecurrenceStructureRecurrencePattern",recurrencePattern);
			}catch(ArgumentNullException e){	
				Console.WriteLine("Argument null exception : '"+ThisObject+" - Recurrence Pattern' : "+e.Message.ToString());	
			}catch(Exception e){	
				Console.WriteLine("Exception : '"+ThisObject+" - Recurrence Pattern' : "+e.Message.ToString());
			}
	    }

		/// <summary>
		/// Called on deserialization (opening) of object.
		/// </summary>
		/// <param name="sender">The object that originated the event</param>
		public override void OnDeserialization(Object sender) 
		{			
			base.OnDeserialization(sender);
			// The pattern is registered again after loading, because a deserialized object does
			// not pass through the default constructor.
			Register(true,recurrencePattern);
		}
		#endregion
	}
}
