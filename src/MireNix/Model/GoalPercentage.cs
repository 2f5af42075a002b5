using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;

using MireNix.Base;
using Brivero.DCF;

namespace MireNix.Model
{
	/// <summary>
	/// Summary description for GoalPercentage.
	/// </summary>
	[Serializable]
	public class GoalPercentage : GoalBase
	{
		/// <summary>
		/// Stored as a fraction: 0.12 means 12 %.
		/// </summary>
		protected double percentageAmount;
		public GoalPercentage()
        {
        }
		[DefaultValueAttribute(0d)]
		public double PercentageAmount
		{
			get
			{
				return percentageAmount;
			}
			set
			{
				// Values above 1 are taken as whole percents and divided by 100, so 12 becomes
				// 0.12. A value of exactly 1 is kept as 100 %, and 150 % cannot be entered
				// directly because 1.5 becomes 0.015.
				if (value >1)
				{
					value /= 100;
					this.percentageAmount = value;
				}
				else
				{
					this.percentageAmount = value;	
				}
				this.Calculate();
			}
		}
		/// <summary>
		/// Converts back to whole percent, for example 0.12 gives 12.
		/// </summary>
		public double ReturnPercentageAsNumber
		{
			get
			{
				return this.percentageAmount * 100;
			}
		}
		public override string ToString()
		{
			IFormatProvider format = new CultureInfo("en-US", false).NumberFormat;
			// The "P" format multiplies by 100, so 0.12 shows as "12.00 %" in en-US.
			return this.percentageAmount.ToString("P", format);
		}
		#region Serialization Functions

		/// <summary>
		/// Deserialization constructor. 
		/// </summary>
		/// <param name="info">Stores all the data needed to serialize or deserialize an object</param>
		/// <param name="context">Describes the source and destination of a serialized stream</param>
		protected GoalPercentage(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{						
				
			try 
			{
				// The stored fraction is read back without the setter, so the divide-by-100 rule
				// and recalculation are not reapplied on load.
				this.percentageAmount = info.GetDouble("GoalPercentagePercentageAmount");
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalPercentage - PercentageAmount' : " + se.Message.ToString());
			}
		}

		/// <summary>
		/// Serialization function. 
		/// </summary>
		/// <param name="info">Stores all the data needed to serialize or deserialize an object</param>
		/// <param name="context">Describes the source and destination of a serialized stream</param>
		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base class will be called first.  It handles all of the logical property elements
			base.GetObjectData(info, context);

			info.AddValue("GoalPercentagePercentageAmount", this.percentageAmount);
		}

		/// <summary>
		/// This happens after the deserialization.  It allows us to register all of our
		/// compare routines etc.
		/// </summary>
		/// <param name="sender"></param>
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization (sender);
		}
		#endregion
	}
}
