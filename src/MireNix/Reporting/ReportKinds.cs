using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Base;

namespace MireNix.Reporting
{
	/// <summary>
	/// The discounted cash flow layout of a report style.
	/// </summary>
	[Serializable]
	public class DCFReport : Report
	{
		public DCFReport()
		{
		}

		protected DCFReport(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// The financial statement layout of a report style.
	/// </summary>
	[Serializable]
	public class SummaryReport : Report
	{
		public SummaryReport()
		{
		}

		protected SummaryReport(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// The key performance indicators layout of a report style.
	/// </summary>
	[Serializable]
	public class PerformanceIndicatersReport : Report
	{
		public PerformanceIndicatersReport()
		{
		}

		protected PerformanceIndicatersReport(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// A unit the user defines for the project summary report, such as a number of lots.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class ReportUserDefinedUnit : BriveroBaseItemClass
	{
		protected double numberOfUnits;

		public ReportUserDefinedUnit()
		{
		}

		[Description("The number of units the project's figures are divided by.")]
		[Category("Details")]
		public double NumberOfUnits { get { return this.numberOfUnits; } set { this.numberOfUnits = value; } }

		protected ReportUserDefinedUnit(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			try
			{
				this.numberOfUnits = info.GetDouble("ReportUserDefinedUnitNumberOfUnits");
			}
			catch (SerializationException err)
			{
				Console.WriteLine("Missing parameter : 'ReportUserDefinedUnit - NumberOfUnits' : " + err.Message.ToString());
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("ReportUserDefinedUnitNumberOfUnits", this.numberOfUnits);
		}
	}
}
