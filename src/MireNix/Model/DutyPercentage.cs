/*
 * Applies a single percentage to an amount to produce a duty, and keeps that percentage as a
 * fraction. The Percentage setter accepts either a fraction or a whole percentage, normalises it
 * and then calls the inherited Calculate. The value is serialised as a double under its own key
 * and read back directly into the field, so that path skips the setter's conversion.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using System.ComponentModel;
using MireNix.Base;
using MireNix.Helper;

namespace MireNix.Model
{
	#region DutyPercentage
	#region DutyPercentage
	[Serializable]
	[DescriptionAttribute("Defines threshold to apply between the mimimum and maximum amounts based on a percentage."), CategoryAttribute("Settings")]
	[TypeConverter( typeof( BriveroDCFConverter ) )]
	public class DutyPercentage : DutyBase
	{
		/// <summary>
		/// Held as a fraction, so 0.15 means 15 percent.
		/// </summary>
		protected double percentage = 0;			// Duty percentage to apply

		#region Constructors
		public DutyPercentage(){}
		#endregion

		#region Properties
		[Description("Enter percentage amount to apply for the given threshold?")]
		[Category("General")]
		[DefaultValue(typeof(double), "0.0")]
		public double Percentage { 
			get{ return percentage; }
			set {
				// Values above 1 are read as whole percentages: 15 becomes 0.15, while 0.15 and
				// exactly 1 are stored as given, so 1 means 100 percent.
				if( value > 1 )
				{
					value = (value /100);
					percentage = value;
				}					
				else
					percentage = value; 
				Calculate();
			}
		}
		#endregion

		#region Methods
		public override string ToString()
		{
			return description.ToString();
		}
		public override string ClassName()
		{
			return "Duty %";
		}
		public override Decimal Calculation(Decimal amount)
		{
			// The double is cast to decimal before multiplying; for example 2000 at 0.15 gives
			// 300.
			return amount * (Decimal)percentage;
		}
		#region IBriveroSerialisable Members
		/// <summary>
		/// A missing key leaves the percentage at 0.
		/// </summary>
		protected DutyPercentage(SerializationInfo info, StreamingContext context) : base(info, context) 
		{
			try
			{ 
				percentage = info.GetDouble("DutyPercentagePercentage");
			}
			catch (System.Runtime.Serialization.SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'DutyPercentage - Percentage' : " + e.Message.ToString()); 
			}
		}
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			base.GetObjectData(info, context);

			try
			{
				info.AddValue("DutyPercentagePercentage", this.percentage);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'DutyPercentage - Percentage' : " + e.Message.ToString()); 
			}
			catch(Exception e)
			{
				Console.WriteLine("Exception : 'DutyPercentage - Percentage' : " + e.Message.ToString()); 
			}
		}
		public override void OnDeserialization(System.Object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
		#endregion
	}
	#endregion
	#endregion
}
