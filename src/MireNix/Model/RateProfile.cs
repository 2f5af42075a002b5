/*
 * Holds a rate, stored as a fraction, that takes effect from a date and is edited in the Details
 * category of a property grid. Setting Percentage scales whole-number input down to a fraction
 * before Calculate runs. The serialization constructor and GetObjectData must use the same two key
 * names for a round trip to work.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;

using Brivero;
using MireNix.Base;

namespace MireNix.Model
{
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RateProfile : BriveroBaseItemClass
	{
		#region variables
		/// <summary>
		/// If the stream lacks its key, this stays DateTime.MinValue, because the serialization
		/// constructor only logs the miss.
		/// </summary>
		internal	DateTime	effectiveDate;
		internal	double		percentage;
		#endregion

		public RateProfile()
		{
		}

		/// <summary>
		/// Stores percent exactly as given, without the scaling the Percentage setter applies, so
		/// pass a fraction such as 0.05 here. Neither DateItemChanged nor Calculate is called.
		/// </summary>
		public RateProfile(DateTime effDate, double percent)
		{
			effectiveDate = effDate;
			percentage = percent;
		}

		[Description("Period when rate is effective from?")]        
		[Category("Details")] 
		public DateTime EffectiveDate
		{
			get { return effectiveDate; }
			set 
			{ 
				effectiveDate = value;
				DateItemChanged(); 
			}
		}

		[Description("Effective rate to apply at a given effective date and beyond.")]        
		[Category("Details")] 
		public double Percentage
		{
			get { return percentage; }
			set 
			{ 
				// Any value above 1.00 is read as a whole percentage, so 5 becomes 0.05 and 12.5
				// becomes 0.125; the division is done in decimal before the cast back. A value of
				// exactly 1.00 is kept as 1, meaning 100%, and 0.5 stays 0.5, meaning 50%.
				if (value > 1.00)
				{
					decimal rate = (decimal)value;
					rate /= 100;
					percentage = (double)rate;
				}
				else
				{
					percentage = value;
				}

				Calculate();
			}
		}

		public override string ToString()
		{
			// The P format multiplies by 100, so 0.05 shows as five percent with two decimals;
			// both the date and the percent formats follow the current culture.
			return effectiveDate.ToShortDateString() + " - " + percentage.ToString("P");
		}

		public override string ClassName()
		{
			return "Rate profile";
		}
        
		#region Serialization methods
        protected RateProfile(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{					
			// Get variables				
			try
			{
				effectiveDate   = info.GetDateTime("RateProfileEffectiveDate");
			}
			catch (SerializationException exp)
			{
				System.Console.WriteLine("Missing parameter : 'RateProfile - EffectiveDate' : " + exp.Message.ToString());
			}

			try
			{
				percentage		= info.GetDouble("RateProfilePercentage");
			}
			catch (SerializationException exp)
			{
				System.Console.WriteLine("Missing parameter : 'RateProfile - Percentage' : " + exp.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			
			try
			{
				info.AddValue("RateProfileEffectiveDate", effectiveDate);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : 'RateProfile - EffectiveDate' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : 'RateProfile - EffectiveDate' : " + exp.Message.ToString());
			}

			try
			{
				info.AddValue("RateProfilePercentage", percentage);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : 'RateProfile - Percentage' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : 'RateProfile - Percentage' : " + exp.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
}
