using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using MireNix.Base;

namespace MireNix.Model
{
	#region SCurveBase
	/// <summary>
	/// Base of the S-curves an S-curve recurrence spreads its amount by.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class SCurveBase : BriveroBaseClass
	{
		public SCurveBase()
		{
		}

		public override string ToString()
		{
			return "S-Curve";
		}

		/// <summary>
		/// Text describing the curve for the project report.
		/// </summary>
		public virtual string ReportProjectDisplay()
		{
			return "S-Curve: " + ToString();
		}

		#region Serialization
		protected SCurveBase(SerializationInfo info, StreamingContext context) : base(info, context)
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

	#region SCurveDistribution
	/// <summary>
	/// Bell-shaped spending: the running share of the amount at a share x of the time follows the
	/// logistic (log-odds) form of the normal distribution function,
	/// F(x) = x^a / (x^a + (1 - x)^a) with a = 1 / Power, that is logit F = logit x / Power.
	/// A power of 1 spends evenly; below 1 more is spent in the middle of the period, above 1
	/// more at the ends.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class SCurveDistribution : SCurveMathematical
	{
		public SCurveDistribution()
		{
		}

		public override string ToString()
		{
			return "Distribution";
		}

		public override string ReportProjectDisplay()
		{
			return "S-Curve: Distribution, power " + PowerDisplay();
		}

		/// <summary>
		/// Running total of totalDollars spent when the share percentage of the time has passed.
		/// </summary>
		public override decimal SCurveCalculation(int period, double percentage, decimal totalDollars)
		{
			if (percentage <= 0)
				return decimal.Zero;
			if (percentage >= 1)
				return totalDollars;

			// A power of 0 or less is the limit of a curve that gets ever steeper: everything is
			// spent at the midpoint.
			if (power <= 0)
				return percentage < 0.5 ? decimal.Zero : (percentage > 0.5 ? totalDollars : totalDollars / 2);

			double a = 1 / power;
			double rising = Math.Pow(percentage, a);
			double share = rising / (rising + Math.Pow(1 - percentage, a));
			return totalDollars * Convert.ToDecimal(share);
		}

		#region Serialization
		protected SCurveDistribution(SerializationInfo info, StreamingContext context) : base(info, context)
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

	#region SCurvePyramid
	/// <summary>
	/// Pyramid spending: the spend per period rises towards the middle of the period and falls
	/// away after it. The running share at a share x of the time is
	/// F(x) = 2^(k-1) x^k up to the middle and 1 - 2^(k-1) (1 - x)^k after it, with k = 1 / Power.
	/// A power of 1 spends evenly, 0.5 gives the straight-sided pyramid (a triangle of spend).
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class SCurvePyramid : SCurveMathematical
	{
		public SCurvePyramid()
		{
		}

		public override string ToString()
		{
			return "Pyramid";
		}

		public override string ReportProjectDisplay()
		{
			return "S-Curve: Pyramid, power " + PowerDisplay();
		}

		/// <summary>
		/// Running total of totalDollars spent when the share percentage of the time has passed.
		/// </summary>
		public override decimal SCurveCalculation(int period, double percentage, decimal totalDollars)
		{
			if (percentage <= 0)
				return decimal.Zero;
			if (percentage >= 1)
				return totalDollars;

			if (power <= 0)
				return percentage < 0.5 ? decimal.Zero : (percentage > 0.5 ? totalDollars : totalDollars / 2);

			double k = 1 / power;
			double half = Math.Pow(2, k - 1);
			double share = percentage <= 0.5
				? half * Math.Pow(percentage, k)
				: 1 - half * Math.Pow(1 - percentage, k);
			return totalDollars * Convert.ToDecimal(share);
		}

		#region Serialization
		protected SCurvePyramid(SerializationInfo info, StreamingContext context) : base(info, context)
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
