using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Brivero.DCF;
using Brivero.DCF.Model;
using MireNix.Base;
using MireNix.Helper;

namespace MireNix.Model
{
	#region CostEscalationBase
	/// <summary>
	/// Base of the ways a recurrence escalates the amounts it places over time (none, or by a
	/// rate). A recurrence style always holds one.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class CostEscalationBase : BriveroBaseClass
	{
		public CostEscalationBase()
		{
		}

		public override string ToString()
		{
			return "Escalation";
		}

		/// <summary>
		/// Text describing the escalation for the project report.
		/// </summary>
		public virtual string ReportProjectDisplay()
		{
			return "Escalation: " + ToString();
		}

		#region Serialization
		protected CostEscalationBase(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	#endregion

	#region CostEscalationCalculations
	/// <summary>
	/// Puts the amounts of a recurrence into its transaction periods. The methods here place the
	/// amounts as they are, without escalation; CostEscalationRate overrides each of them to grow
	/// the amounts by its rate profiles, using RateCalculationDaily.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class CostEscalationCalculations : CostEscalationBase
	{
		public CostEscalationCalculations()
		{
		}

		#region Rate utility
		/// <summary>
		/// Grows value by an annual rate compounded daily over n years:
		/// value x (1 + percentage / 365) ^ (365 x n). With a rate of 0.05 one year adds about
		/// 5.13%; n = 0 or a zero rate returns value.
		/// </summary>
		public decimal RateCalculationDaily(decimal value, double percentage, int n)
		{
			double factor = Math.Pow(1 + percentage / 365, 365 * n);
			return value * Convert.ToDecimal(factor);
		}
		#endregion

		#region Apply amounts to transaction periods
		/// <summary>
		/// Rate-per-unit periods already carry their unit amounts, so nothing changes.
		/// </summary>
		public virtual void ApplyRatePerUnitTransactionPeriods(TransactionPeriodCollection tpc)
		{
		}

		/// <summary>
		/// Every period is paid value, the amount per period the recurrence has worked out.
		/// </summary>
		public virtual void ApplyDollarsToTransactionPeriods(TransactionPeriodCollection tpc, decimal value)
		{
			foreach (TransactionPeriod item in tpc)
			{
				item.paymentAmount = value;
			}
		}

		/// <summary>
		/// Spreads value along the S-curve: period i (from 1) gets the curve's running total at
		/// averagePercentage x i of the time, less the running total of the period before, so the
		/// periods add up to the curve's total.
		/// </summary>
		public virtual void ApplySCurveToTransactionPeriods(double averagePercentage, SCurveMathematical scm, TransactionPeriodCollection tpc, decimal value)
		{
			try
			{
				int i = 1;
				decimal total = decimal.Zero;
				foreach (TransactionPeriod item in tpc)
				{
					decimal runningTotal = scm.SCurveCalculation(i, averagePercentage * i, value);
					item.paymentAmount = runningTotal - total;
					total = runningTotal;
					i++;
				}
			}
			catch (Exception e)
			{
				Logger.Error("CostEscalationCalculations", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
		}

		/// <summary>
		/// Spreads initalDollars over the days from date to stop, both included, in proportion to
		/// the take-up rate in force on each day. An incremental take-up starts at its initial
		/// rate and moves on by its rate at each recurrence until the maintainable rate; a
		/// variable take-up follows the profiles of its rate. Days with no take-up get no period.
		/// </summary>
		public virtual void ApplyTakeupToTransactionPeriods(DateTime date, DateTime stop, decimal initalDollars, TakeUpRateBase turb, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType, DayOfWeek startingDay)
		{
			try
			{
				System.Collections.Generic.List<DateTime> days = new System.Collections.Generic.List<DateTime>();
				System.Collections.Generic.List<decimal> rates = new System.Collections.Generic.List<decimal>();
				TakeUpRateIncremental tup = turb as TakeUpRateIncremental;
				double percentage = 0;
				DateTime processDate = date;
				if (tup != null)
				{
					// The flag is static, so it is reset before the first week day is looked for.
					TakeUpRateIncremental.startingDayFound = false;
					processDate = tup.FindFirstWeekDay(date, startingDay);

					if (tup.ratePer == RatePerEnum.Week)
					{
						percentage = tup.NextPercentage(percentage);
					}
				}

				while (stop.Subtract(date).TotalDays >= 0)
				{
					if (tup != null && date == processDate)
					{
						percentage = tup.NextPercentage(percentage);
						processDate = tup.NextRecurrence(date, startingDay);
					}
					else if (turb is TakeupRateVariable)
					{
						Rate rate = ((TakeupRateVariable)turb).rate;
						percentage = rate == null ? 0 : rate.PercentageRate(date, 0);
					}
					if (percentage > 0)
					{
						days.Add(date);
						rates.Add((decimal)percentage);
					}
					date = date.AddDays(1);
				}

				decimal total = rates.Sum();
				for (int i = 0; i < days.Count; i++)
				{
					tpc.AddTransaction(taxGST, days[i], initalDollars * rates[i] / total, conType);
				}
			}
			catch (Exception e)
			{
				Logger.Error("CostEscalationCalculations", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
		}

		/// <summary>
		/// Each period is paid the linked transactions' payments in the same calendar month, times
		/// percentage; a capitalisation rate cost divides by it instead (income over yield). A duty
		/// calculation falls due its payment delay after the linked payments, so a period takes
		/// those due in its month and is paid their share of the duty.
		/// </summary>
		public virtual void ApplyDollarsToTransactionPeriodsRelationship(TransactionPeriodCollection tpc, decimal value, ArrayList relationships, decimal percentage, Transaction trans)
		{
			try
			{
				System.Collections.Generic.List<TransactionPeriod> linked = new System.Collections.Generic.List<TransactionPeriod>();
				foreach (object obj in relationships)
				{
					if (obj is Transaction)
					{
						linked.AddRange(((Transaction)obj).TransactionPeriods.Cast<TransactionPeriod>());
					}
				}
				CostDutyCalculation duty = trans.Cost as CostDutyCalculation;
				int delay = duty != null && duty.DutyCalculation != null && duty.DutyCalculation.DutyEffectiveness.Count > 0 ? duty.DutyCalculation.DutyEffectiveness[0].PaymentRequired : 0;
				decimal linkedTotal = linked.Sum(c => c.PaymentAmount);

				foreach (TransactionPeriod item in tpc)
				{
					decimal payment = linked.Where(c => c.PaymentDate.AddDays(delay).Year == item.PaymentDate.Year && c.PaymentDate.AddDays(delay).Month == item.PaymentDate.Month).Sum(c => c.PaymentAmount);
					if (trans.Cost is CostCapitalisationRate)
					{
						item.paymentAmount = payment / percentage;
					}
					else if (duty != null)
					{
						item.paymentAmount = linkedTotal == 0 ? 0 : duty.Total() * payment / linkedTotal;
					}
					else
					{
						item.paymentAmount = payment * percentage;
					}
				}
			}
			catch (Exception e)
			{
				Logger.Error("CostEscalationCalculations", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
		}

		/// <summary>
		/// Irregular payments already carry their amounts, so nothing changes.
		/// </summary>
		public virtual void ApplyIrregularTransactionPeriods(TransactionPeriodCollection tpc)
		{
		}
		#endregion

		#region Serialization
		protected CostEscalationCalculations(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	#endregion

	#region CostEscalationNotRequired
	/// <summary>
	/// No escalation: the amounts are placed as the recurrence works them out. The recurrence
	/// styles cast every escalation to CostEscalationCalculations, so this one derives from it
	/// and keeps its unescalated rules.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class CostEscalationNotRequired : CostEscalationCalculations
	{
		public CostEscalationNotRequired()
		{
		}

		public override string ToString()
		{
			return "Not required";
		}

		#region Serialization
		protected CostEscalationNotRequired(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	#endregion
}
