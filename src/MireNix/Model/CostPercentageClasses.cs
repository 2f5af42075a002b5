using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using MireNix.Base;

namespace MireNix.Model
{
	#region CostPercentageFacility
	/// <summary>
	/// A percentage of a loan's facility, for fees and repayments set as a share of the loan
	/// they belong to: 1% of a 2,000,000 facility is 20,000.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class CostPercentageFacility : CostPercentage
	{
		/// <summary>
		/// The loan whose facility the percentage is of; set by the owning fee or repayment, and
		/// not saved, as the owner sets it again once its parent is known.
		/// </summary>
		[NonSerialized]
		internal Loan loanRef;

		public CostPercentageFacility() : base()
		{
		}

		/// <summary>
		/// The percentage of the loan's total amount; zero while no loan is set.
		/// </summary>
		public override decimal Total()
		{
			if (loanRef == null)
				return decimal.Zero;
			return loanRef.TotalLoanAmount * percentage;
		}

		public override string TotalDisplay()
		{
			return Total().ToString("C");
		}

		public override string ToString()
		{
			return "%OfFacility";
		}

		public override string ReportProjectDisplay()
		{
			return ProjectReportDisplay + "facility, " + TotalDisplay();
		}

		#region Serialization
		protected CostPercentageFacility(SerializationInfo info, StreamingContext context) : base(info, context)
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

	#region CostPercentageCashFlow
	/// <summary>
	/// A percentage of the project's cash flow, used to repay a loan out of a period's positive
	/// cash flow. The repayment sets cashFlowAmount to the period's cash flow before it asks for
	/// the total.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class CostPercentageCashFlow : CostPercentage
	{
		/// <summary>
		/// Cash flow of the period being worked on; recalculated every period, so not saved.
		/// </summary>
		[NonSerialized]
		internal decimal cashFlowAmount;

		public CostPercentageCashFlow() : base()
		{
		}

		public override decimal Total()
		{
			return cashFlowAmount * percentage;
		}

		public override string ToString()
		{
			return "%OfCashFlow";
		}

		public override string ReportProjectDisplay()
		{
			return ProjectReportDisplay + "cash flow";
		}

		#region Serialization
		protected CostPercentageCashFlow(SerializationInfo info, StreamingContext context) : base(info, context)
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

	#region CostPercentageAreaYield
	/// <summary>
	/// A percentage of the linked amounts per unit of area ("%/Area"): the linked total times the
	/// percentage times the area, so 5% of 100,000 over 20 square metres is 100,000.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class CostPercentageAreaYield : CostPercentageOf
	{
		protected double area = 1;

		public CostPercentageAreaYield() : base()
		{
		}

		[Description("Enter area for this item")]
		[Category("Cost Structure")]
		[DefaultValue(typeof(double), "1.0")]
		public double Area
		{
			get { return area; }
			set
			{
				area = value;
				Calculate();
			}
		}

		public override decimal Total()
		{
			return base.Total() * (decimal)area;
		}

		public override string TotalDisplay()
		{
			return Total().ToString("C");
		}

		public override string ToString()
		{
			return "%/Area";
		}

		public override string ReportProjectDisplay()
		{
			return ProjectReportDisplay + "linked items per area of " + area.ToString() + ", " + TotalDisplay();
		}

		#region Serialization
		protected CostPercentageAreaYield(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			string strThis = this.GetType().Name.ToString();
			try
			{
				area = info.GetDouble("CostPercentageAreaYieldArea");
			}
			catch (SerializationException e)
			{
				System.Console.WriteLine("Missing parameter : '" + strThis + " - Area' : " + e.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			string strThis = this.GetType().Name.ToString();
			try
			{
				info.AddValue("CostPercentageAreaYieldArea", area);
			}
			catch (ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : '" + strThis + " - Area' : " + e.Message.ToString());
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine("Exception : '" + strThis + " - Area' : " + e.Message.ToString());
			}
		}

		public override void OnDeserialization(Object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	#endregion
}
