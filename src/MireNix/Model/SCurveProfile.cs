/*
 * Extends the dated rate with a completion fraction, pairing a point in time with how complete the
 * work is at that point. Complete scales whole numbers the same way Percentage does. Serialization
 * writes the inherited date and rate before its own key.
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
	public class SCurveProfile : RateProfile
	{
		#region variables
		protected	double	complete;
		#endregion

		public SCurveProfile()
		{
		}
		
		/// <summary>
		/// Passes effDate and percent to the base constructor, which stores them unscaled, and
		/// stores percentComplete unscaled as well, so all three should be given as fractions.
		/// </summary>
		public SCurveProfile(DateTime effDate, double percent, double percentComplete)
			: base(effDate, percent)
		{
			complete = percentComplete;
		}


		[Description("Percentage complete for a given value of time (Project 10%, completion is only 3%).")]        
		[Category("Details")]		
		public double Complete
		{
			get { return complete; }
			set 
			{ 
				// Above 1.00 the value is taken as a whole percentage, so 30 becomes 0.3, while
				// exactly 1 stays 1, meaning fully complete. Unlike Percentage, the division here
				// is done in double.
				if (value > 1.00)
				{
					value /= 100;
					complete = value;
				}
				else
				{
					complete = value;
				}
				
				Calculate();
			}
		}

		public override string ToString()
		{
			return description.ToString();
		}

		public override string ClassName()
		{
			return "S-Curve";
		}
        
		#region Serialization methods
        protected SCurveProfile(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{					
			// Get variables				
			try
			{
				// A missing key leaves complete at 0 and is only logged; the base constructor has
				// already restored the date and the rate by this point.
				complete = info.GetDouble("SCurveProfileComplete");
			}
			catch (SerializationException exp)
			{
				System.Console.WriteLine("Missing parameter : 'SCurveProfile - Complete' : " + exp.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			
			try
			{
				info.AddValue("SCurveProfileComplete", complete);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : 'SCurveProfile - Complete' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : 'SCurveProfile - Complete' : " + exp.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
}
