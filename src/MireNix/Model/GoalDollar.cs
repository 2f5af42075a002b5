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
	/// Summary description for GoalDollar.
	/// </summary>
	[Serializable]
	public class GoalDollar : GoalBase
	{		
		/// <summary>
		/// A target amount in currency; setting it triggers recalculation in the registered owner.
		/// </summary>
		protected decimal dollarAmount;
        public GoalDollar()
        {			
        }
		[DefaultValueAttribute(0d)]
		public decimal Amount
		{
			get
			{
				return dollarAmount;
			}
			set
			{
			this.dollarAmount = value;		
            // Recalculation runs on every assignment, including when the value is unchanged.
            this.Calculate();
			}
		}		
		public override string ToString()
		{
			// Fixed en-US culture with zero decimals, so 1234.56 shows as "$1,235" whatever the
			// user's locale is.
			IFormatProvider format = new CultureInfo("en-US", false).NumberFormat;
			((NumberFormatInfo)format).CurrencyDecimalDigits = 0;
			return this.dollarAmount.ToString("C", format);
		}
		#region Serialization Functions

		/// <summary>
		/// Deserialization constructor. 
		/// </summary>
		/// <param name="info">Stores all the data needed to serialize or deserialize an object</param>
		/// <param name="context">Describes the source and destination of a serialized stream</param>
		protected GoalDollar(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{			
			
			try 
			{
				// If the key is missing the amount stays 0 and loading continues.
				this.dollarAmount = info.GetDecimal("GoalDollarAmount");
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalDollar - DollarAmount' : " + se.Message.ToString());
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

			info.AddValue("GoalDollarAmount", this.dollarAmount);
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
