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
	/// Summary description for Cost Structure Spread Evenly class.
	/// </summary>
	[Serializable(),
	TypeConverter(typeof(BriveroDCFConverter))]
	public class CostRecurrenceSpreadEvenly : CostRecurrenceRange
	{
		/// <summary>
		/// Saved and loaded with the file but not used in any calculation in this class.
		/// </summary>
		internal int isSpread;
		/// <summary>
		/// Default Cost Structure Spread Evenly constructor.
		/// </summary>
		public CostRecurrenceSpreadEvenly()
		{
		}

		/// <summary>
		/// Enter unit(s) to be used on each and every recurrence?
		/// </summary>
		[DefaultValue(typeof(Int32),"0")]
		public int IsSpreadApplyUnit
		{
			get{return isSpread;}
			// Unlike the other setters, this does not call Calculate, so changing it does not
			// recalculate.
			set{isSpread=value; }
		}

		public override String ToString()
		{
			return "Spread cost evenly over time period.";
		}

		#region IO
		/// <summary>
		/// Internal Constructor.
		/// </summary>
		protected CostRecurrenceSpreadEvenly(SerializationInfo info, StreamingContext context):base(info,context)
		{
			String ThisObject=this.GetType().Name.ToString();
			try
			{
				isSpread=info.GetInt32("CostRecurrenceSpreadEvenlyIsSpread");
			}
			catch(SerializationException e)
			{
				// A file without a saved value loads as 0, matching the DefaultValue attribute.
				isSpread=0;
				Console.WriteLine("Missing parameter : '"+ThisObject+" - IsSpread' : "+e.Message.ToString());
			}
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
		   
			try
			{
				info.AddValue("CostRecurrenceSpreadEvenlyIsSpread",isSpread);
			}
			catch(ArgumentNullException e)
			{	
				Console.WriteLine("Argument null exception : '"+ThisObject+" - IsSpread' : "+e.Message.ToString());	
			}
			catch(Exception e)
			{	
				Console.WriteLine("Exception : '"+ThisObject+" - IsSpread' : "+e.Message.ToString());
			}
	    }

		/// <summary>
		/// Called on deserialization (opening) of object.
		/// </summary>
		/// <param name="sender">The object that originated the event</param>
		public override void OnDeserialization(Object sender) 
		{			
			base.OnDeserialization(sender);
		}
		#endregion
	}
}
