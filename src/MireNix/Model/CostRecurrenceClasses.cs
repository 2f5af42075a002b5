using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using Brivero.DCF;
using Brivero.DCF.Model;
using MireNix.Base;
using MireNix.Helper;

namespace MireNix.Model
{
	#region CostRecurrenceApplyCostOnRecurrence
	/// <summary>
	/// Applies the cost on every recurrence of the range, rather than spreading it: each period
	/// is charged the whole amount (or, for a unit count, one unit's share).
	/// </summary>
	[Serializable(),
	TypeConverter(typeof(BriveroDCFConverter))]
	public class CostRecurrenceApplyCostOnRecurrence : CostRecurrenceRange
	{
		public CostRecurrenceApplyCostOnRecurrence()
		{
		}

		public override String ToString()
		{
			return "Apply cost on each recurrence.";
		}

		#region IO
		protected CostRecurrenceApplyCostOnRecurrence(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		public override void OnDeserialization(Object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	#endregion

	#region CostRecurrenceSCurve
	/// <summary>
	/// The periods of an S-curve recurrence: the dates of its timing pattern over its range. The
	/// S-curve then decides how much each period gets.
	/// </summary>
	[Serializable(),
	TypeConverter(typeof(BriveroDCFConverter))]
	public class CostRecurrenceSCurve : CostRecurrenceRange
	{
		public CostRecurrenceSCurve()
		{
		}

		public override String ToString()
		{
			return "Spread cost over time period by S-Curve.";
		}

		/// <summary>
		/// Places the zero-amount periods of the S-curve, the same way an even spread places
		/// them. paymentRequired is the delay in days from the trigger to the payment.
		/// </summary>
		public void CalculateSCurveRecurrence(Week week, DateTime transactionStart, DateTime transactionStop, DateTime projectStop, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType, DayOfWeek startingDay, int paymentRequired)
		{
			CalculateSpreadEvenRecurrence(week, transactionStart, transactionStop, projectStop, tpc, taxGST, conType, startingDay, paymentRequired);
		}

		#region IO
		protected CostRecurrenceSCurve(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		public override void OnDeserialization(Object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	#endregion

	#region CostRecurrenceDropDownConverter
	/// <summary>
	/// Offers the ways a fixed cost recurs in the property grid; picking one replaces the
	/// recurrence with a fresh one of that kind.
	/// </summary>
	internal class CostRecurrenceDropDownConverter : ExpandableObjectConverter
	{
		private const string spreadEvenly = "Spread cost evenly over time period.";
		private const string applyOnRecurrence = "Apply cost on each recurrence.";
		private const string ratePerUnit = "Rate per unit.";

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(new string[] { spreadEvenly, applyOnRecurrence, ratePerUnit });
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
		{
			if (t == typeof(string))
				return true;
			return base.CanConvertFrom(context, t);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			try
			{
				if (value is string)
				{
					string recurrence = value.ToString();
					if (recurrence == spreadEvenly)
						return new CostRecurrenceSpreadEvenly();
					else if (recurrence == applyOnRecurrence)
						return new CostRecurrenceApplyCostOnRecurrence();
					else if (recurrence == ratePerUnit)
						return new CostRecurrenceRatePerUnit();

					throw new ArgumentException("Can not convert '" + recurrence + "' to type CostRecurrenceBase");
				}
				return base.ConvertFrom(context, culture, value);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Cannot convert: " + ex.Message);
				return null;
			}
		}
	}
	#endregion
}
