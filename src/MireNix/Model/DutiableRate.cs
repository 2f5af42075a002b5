/*
 * Works out a threshold duty as a base amount plus a charge for each whole step that an amount
 * sits above the lower limit inherited from DutiableValue. Each setter for base, duty and step
 * size calls Calculate, so the inherited result is refreshed on every edit. GetObjectData writes
 * the three decimals after the base class's data, under keys that the protected constructor reads
 * back one at a time. A key missing from the stream leaves that field at its declared default.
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
	#region DutiableRate
	#region DutiableRate
	[Serializable]
	[DescriptionAttribute("Defines threshold to apply between the mimimum and maximum amounts based on a percentage."), CategoryAttribute("Settings")]
	[TypeConverter( typeof( BriveroDCFConverter ) )]
	public class DutiableRate : DutiableValue
	{
		/// <summary>
		/// Added once to every result of Calculation, whatever the amount, including when the step
		/// count is zero.
		/// </summary>
		protected Decimal baseRate = 0m;					// Base rate
		/// <summary>
		/// Charged once per whole step of rateRange above LimitLower.
		/// </summary>
		protected Decimal dutyRate = 0m;					// Duty rate
		/// <summary>
		/// Step size in amount units; the default of 1 counts each whole unit as a step, and zero
		/// is handled in Calculation as if it were 1.
		/// </summary>
		protected Decimal rateRange = 1m;					// Range of amount between lower and upper limit to base hundreds
			
		#region Constructors
		public DutiableRate(){}
		#endregion

		#region Properties
		[Description("Enter base duty amount appliable for this item.")]
		[Category("General")]
		[DefaultValue(typeof(decimal), "0")]
		public Decimal RateBase	{ 
			get{ return baseRate; }
			set { baseRate = value; Calculate(); }
		}
		[Description("Enter duty rate that is applicable for this item?")]
		[Category("General")]
		[DefaultValue(typeof(decimal), "0")]
		public Decimal RateDuty { 
			get{ return dutyRate; }
			set {
				dutyRate = value; Calculate();
			}
		}
		[Description("Enter a dollar amount used to base this calculation on, between the given dutiable value")]
		[Category("General")]
		[DefaultValue(typeof(decimal), "1")]
		public Decimal RateRange { 
			get{ return rateRange; }
			set { rateRange = value; Calculate(); }
		}
		#endregion

		#region Methods
		public override string ToString()
		{
			return description.ToString();
		}
		public override string ClassName()
		{
			return "Threshold Rate";
		}
		public override Decimal Calculation(Decimal amount)
		{
			try
			{ 
				Decimal difference = 0;
				int amounDiv = 0;
				Decimal rate = 0;
				// Example: amount 1250, LimitLower 1000, rateRange 100, dutyRate 5, baseRate 20
				// gives difference 250, then 2 steps, then 20 + 10 = 30. An amount below
				// LimitLower gives a negative difference, so truncation toward zero yields
				// negative steps.
				difference = amount - LimitLower;
				if (rateRange != decimal.Zero)
				{
					// Decimal.Truncate drops any partial step, so 2.7 steps count as 2 and 3.5
					// as 3. A step count outside the Int32 range throws and ends in the catch block.
					amounDiv = Convert.ToInt32(Decimal.Truncate(difference / rateRange));					
				}
				else
				{
					// A zero step size would divide by zero, so here each whole unit of the
					// difference counts as one step.
					amounDiv = Convert.ToInt32(Decimal.Truncate(difference));					
				}
				rate = amounDiv * dutyRate;
				return baseRate + rate;
			}
			catch (Exception ex)
			{
				// Any failure, including an overflow converting the step count, is logged and
				// shown to the user, and the method then returns 0 instead of throwing.
				Logger.Error( "DutiableRate", ex );
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
			return 0m;	
		}

		#region IBriveroSerialisable Members
		/// <summary>
		/// Each key is read in its own try block, so a stream without one value still loads the
		/// others and keeps 0, 0 or 1 for the missing one.
		/// </summary>
		protected DutiableRate(SerializationInfo info, StreamingContext context) : base(info, context) 
		{
			try
			{ 
				baseRate = info.GetDecimal("DutiableRateBaseRate");
			}
			catch (System.Runtime.Serialization.SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'DutiableRate - BaseRate' : " + e.Message.ToString()); 
			}
			try
			{ 
				dutyRate = info.GetDecimal("DutiableRateDutyRate");
			}
			catch (System.Runtime.Serialization.SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'DutiableRate - DutyRate' : " + e.Message.ToString()); 
			}
			try
			{ 
				rateRange = info.GetDecimal("DutiableRateRateRange");
			}
			catch (System.Runtime.Serialization.SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'DutiableRate - RateRange' : " + e.Message.ToString()); 
			}
		}
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			// Base data is written first; the keys below must match the ones read in the protected
			// constructor.
			base.GetObjectData(info, context);

			try
			{
				info.AddValue("DutiableRateBaseRate", this.baseRate);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'DutiableRate - BaseRate' : " + e.Message.ToString()); 
			}
			catch(Exception e)
			{
				Console.WriteLine("Exception : 'DutiableRate - BaseRate' : " + e.Message.ToString()); 
			}
			try
			{
				info.AddValue("DutiableRateDutyRate", this.dutyRate);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'DutiableRate - DutyRate' : " + e.Message.ToString()); 
			}
			catch(Exception e)
			{
				Console.WriteLine("Exception : 'DutiableRate - DutyRate' : " + e.Message.ToString()); 
			}
			try
			{
				info.AddValue("DutiableRateRateRange", this.rateRange);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'DutiableRate - RateRange' : " + e.Message.ToString()); 
			}
			catch(Exception e)
			{
				Console.WriteLine("Exception : 'DutiableRate - RateRange' : " + e.Message.ToString()); 
			}
		}
		/// <summary>
		/// No extra fix-up is needed, because every field is restored in the deserialization
		/// constructor.
		/// </summary>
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
