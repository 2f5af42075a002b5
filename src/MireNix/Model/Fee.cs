/*
 * Models a fee with an effective date, a Period that sets its payment schedule, a Cost that
 * supplies the amount, and a capitalise flag. The constructor creates a default Period and
 * CostDollar and registers both as children. The FeeAmount setter detaches the old cost before it
 * attaches the new one. CalcaluateFeeStructure expands the fee into LoanPaymentSchedule entries in
 * a list owned by the caller. The deserialization constructor does not register the restored
 * period and cost, so OnDeserialization registers them.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using System.ComponentModel;
using MireNix.Base;
using MireNix.Helper;

namespace MireNix.Model
{
	#region Fee
	#region Fee
	[Serializable]
	[TypeConverter( typeof( BriveroDCFConverter ) )]
	public class Fee : BriveroBaseItemClass
	{
		
		/// <summary>
		/// A new DateTime is 0001-01-01, which this field keeps until it is set or deserialised.
		/// </summary>
		internal DateTime	effective = new DateTime();
		internal Period		period = null;					// Process the period of time for payment
		internal Cost		feeAmount = null;			// Process the amount to be paid in this period
		internal bool		capitalise = false;				// Option to capitalise the fee


		#region Constructors
		public Fee() : base()
		{
			// Both children are registered with this item here, just as the FeeAmount setter and
			// OnDeserialization register them.
			this.period = new Period();
			this.feeAmount = new CostDollar();
			this.Register(true,this.period);
			this.Register(true,this.feeAmount);
		}
		#endregion

		#region Properties
		public DateTime Effective{
			get { return effective; }
			set 
			{
				effective = value;
				Calculate();
			}
		}
		public Period Period
		{
			get { return period; }
		}
		[Description("Select from the list provided, appropriate fee calculation method.")]
		[Category("Details")]
		[TypeConverter( typeof( FeeDropDownConverter ) )] 
		public Cost FeeAmount
		{
			get { return feeAmount; }
			set 
			{ 
				// The outgoing cost loses its parent links and is unregistered, so it stops being
				// tracked as a child of this fee.
				if(feeAmount != null)
				{
					this.feeAmount.parent = null;
					this.feeAmount.rootParent = null;
					this.Register(false,this.feeAmount);
				}
				feeAmount = value;
				// The new cost takes this fee as parent and shares the fee's root parent.
				this.feeAmount.parent = this;
				this.feeAmount.rootParent = this.rootParent;
				this.Register(true,this.feeAmount);
			}
		}
		public bool Capitalise{
			get { return capitalise; }
			set 
			{
				capitalise = value;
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
			return "Fee";
		}
		public override void AfterParentRelationShip(object rootParent)
		{
			// A percentage-of-facility cost needs the loan it is measured against; the explicit
			// cast requires this fee's parent to be a Loan whenever the cost is of that type.
			if(this.feeAmount != null && (this.feeAmount as CostPercentageFacility) != null)
			{
				((CostPercentageFacility)feeAmount).loanRef = (Loan)this.parent;
			}
		}
		/// <summary>
		/// Appends entries to paymentSchedule rather than replacing it, and every entry carries the
		/// same amount, taken once from feeAmount.Total().
		/// </summary>
		public void CalcaluateFeeStructure(ArrayList paymentSchedule,DateTime startDate,DateTime stopDate)
		{
			try
			{ 
				Period period = this.period;
				decimal fixedAmount = this.feeAmount.Total();
				DateTime iterationDate = startDate;
				// A one-off fee is paid once, on startDate.
				if(period.frequencyPeriodType == Brivero.DCF.FrequencyPeriodTypeEnum.OneOff)
				{
					LoanPaymentSchedule lps = new LoanPaymentSchedule(fixedAmount,startDate);
					paymentSchedule.Add(lps);
				}
				else
				{
					// The do-while adds an entry on startDate even when stopDate is not after it,
					// then adds later dates from period.NextDate only while they fall strictly
					// before stopDate.
					if(period.frequency > 0)
					{
						do
						{
							LoanPaymentSchedule lps = new LoanPaymentSchedule(fixedAmount,iterationDate);
							paymentSchedule.Add(lps);
							iterationDate = period.NextDate(iterationDate);
						}while(iterationDate < stopDate	);
					}
					else
					{
						// A frequency of zero or less is treated like a one-off fee, paid once on
						// startDate.
						LoanPaymentSchedule lps = new LoanPaymentSchedule(fixedAmount,startDate);
						paymentSchedule.Add(lps);
					}
				}
			}
			catch (Exception ex)
			{
				// On failure, entries already appended stay in the caller's list.
				Logger.Error( "Fee", ex );
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		#region IBriveroSerialisable Members
		protected Fee(SerializationInfo info, StreamingContext context) : base(info, context) 		
		{
			// The runtime type name is used in the console messages, so they name a subclass when
			// one is being loaded.
			String classname = this.GetType().Name.ToString();
			try
			{ 
				effective = info.GetDateTime("FeeEffective");
			}
			catch (System.Runtime.Serialization.SerializationException e)
			{
				Console.WriteLine("Missing parameter : '" + classname + " - Effective' : " + e.Message.ToString()); 
			}
			try
			{ 
				// A missing period or amount is replaced by a new default object so later code has
				// a child to work with, while a missing effective date keeps its default.
				period = (Period)info.GetValue("FeePeriod", new Period().GetType());
			}
			catch (System.Runtime.Serialization.SerializationException e)
			{
				period = new Period();
				Console.WriteLine("Missing parameter : '" + classname + " - Period' : " + e.Message.ToString()); 
			}
			try
			{ 
				feeAmount = (Cost)info.GetValue("FeeFeeAmount", new Cost().GetType());
			}
			catch (System.Runtime.Serialization.SerializationException e)
			{
				feeAmount = new CostDollar();
				Console.WriteLine("Missing parameter : '" + classname + " - FeeAmount' : " + e.Message.ToString()); 
			}
			try
			{ 
				capitalise = info.GetBoolean("FeeCapitalise");
			}
			catch (System.Runtime.Serialization.SerializationException e)
			{
				capitalise = false;
				Console.WriteLine("Missing parameter : '" + classname + " - Capitalise' : " + e.Message.ToString()); 
			}
		}
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			base.GetObjectData(info, context);

			String classname = this.GetType().Name.ToString();
			try
			{
				info.AddValue("FeeEffective", this.effective);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + classname + " - Effective' : " + e.Message.ToString()); 
			}
			catch(Exception e)
			{
				Console.WriteLine("Exception : '" + classname + " - Effective' : " + e.Message.ToString()); 
			}
			try
			{
				// Passing the runtime type lets a subclass of Period or Cost be written as that
				// subclass.
				info.AddValue("FeePeriod", this.period, this.period.GetType());
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + classname + " - Period' : " + e.Message.ToString()); 
			}
			catch(Exception e)
			{
				Console.WriteLine("Exception : '" + classname + " - Period' : " + e.Message.ToString()); 
			}
			try
			{
				info.AddValue("FeeFeeAmount", this.feeAmount, this.feeAmount.GetType());
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + classname + " - FeeAmount' : " + e.Message.ToString()); 
			}
			catch(Exception e)
			{
				Console.WriteLine("Exception : '" + classname + " - FeeAmount' : " + e.Message.ToString()); 
			}
			try
			{
				info.AddValue("FeeCapitalise", this.capitalise);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + classname + " - Capitalise' : " + e.Message.ToString()); 
			}
			catch(Exception e)
			{
				Console.WriteLine("Exception : '" + classname + " - Capitalise' : " + e.Message.ToString()); 
			}
		}
		public override void OnDeserialization(System.Object sender)
		{
			base.OnDeserialization(sender);
			// Registration is redone here because deserialization does not run the public
			// constructor, which is where the children are first registered.
			this.Register(true, this.period);
			this.Register(true, this.feeAmount);
		}
		#endregion
		#endregion
	}
	#endregion
	#endregion
}
