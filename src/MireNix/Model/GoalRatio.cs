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
	/// Summary description for GoalRatio.
	/// </summary>
	[Serializable]
	public class GoalRatio : GoalBase
	{		
		/// <summary>
		/// A plain ratio target with no scaling; setting it triggers recalculation.
		/// </summary>
		protected double ratio;
        public GoalRatio()
        {
        }
		[DefaultValueAttribute(0d)]
		public double Ratio
		{
			get
			{
				return ratio;
			}
			set
			{
				this.ratio = value;
				this.Calculate();
			}
		}
		public override string ToString()
		{
			IFormatProvider format = new CultureInfo("en-US", false).NumberFormat;
			// "N" with en-US gives two decimals and comma grouping, for example 1234.5 gives
			// "1,234.50".
			return this.ratio.ToString("N", format);
		}
		#region Serialization Functions

		/// <summary>
		/// Deserialization constructor. 
		/// </summary>
		/// <param name="info">Stores all the data needed to serialize or deserialize an object</param>
		/// <param name="context">Describes the source and destination of a serialized stream</param>
		protected GoalRatio(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{			
			
			try 
			{
				// If the key is missing the ratio stays 0 and loading continues.
				this.ratio = info.GetDouble("GoalRatioRatio");
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalRatio - Ratio' : " + se.Message.ToString());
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

			// The key must match the one read in the deserialization constructor.
			info.AddValue("GoalRatioRatio", this.ratio);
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
