using MireNix.Helper;
using System;
using System.ComponentModel;
using Brivero.DCF;
using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// RecurrenceCycleYearly generator.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceCycleYearly : RecurrenceCycle
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public RecurrenceCycleYearly()
		{
		}

		/// <summary>
		/// Display name of the cycle.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Display name shown for the yearly cycle.
			return "Year Cycle";
		}

		// Month attribute
		internal Brivero.DCF.MonthEnum month = Brivero.DCF.MonthEnum.July;

		/// <summary>
		/// The month in which this particular transaction should occurr.
		/// </summary>
		public Brivero.DCF.MonthEnum Month
		{
			get
			{
				return month;
			}
			set
			{
				month = value;
				Calculate();
			}
		}


		/// <summary>
		/// Special constructor for deserialization.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>		
		protected RecurrenceCycleYearly(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			String msgKey = this.GetType().Name.ToString();
			try
			{
				// The month is saved through AddValue as the enum and read back as an Int32, then
				// cast to MonthEnum.
				this.month = (Brivero.DCF.MonthEnum)info.GetInt32("RecurrenceYearlyMonth");
			}
			catch (System.Runtime.Serialization.SerializationException ex)
			{
				// Older saves without this key get the July default, matching a new instance.
				this.month = Brivero.DCF.MonthEnum.July;

				// Display message.
				Console.WriteLine("Missing parameter : '" + msgKey + " - Month' : " + ex.Message.ToString());
			}
		}

		
		/// <summary>
		/// Special constructor for serialization.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>		
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Call parent function
			base.GetObjectData(info, context);

			String msgKey = this.GetType().Name.ToString();
			try
			{
				// The key must match the one read in the deserialization constructor, or saved
				// months fall back to July.
				info.AddValue("RecurrenceYearlyMonth", this.month);
			}
			catch (ArgumentNullException ex)
			{
				// Display message.
				Console.WriteLine("Argument null exception : '" + msgKey + " - Month' : " + ex.Message.ToString());
			}
			catch (Exception ex)
			{
				// Display message.
				Console.WriteLine("Exception : '" + msgKey + " - Month' : " + ex.Message.ToString());
			}
		}


		/// <summary>
		/// Called when deserialisation is complete
		/// </summary>
		public override void OnDeserialization(object sender)
		{
			// Call parent function
			base.OnDeserialization(sender);
		}
	}
}
