/*
 * Holds nine goal targets for key indicators, seven as GoalPercentage and two (net present value
 * and present value) as GoalDollar, exposed through read-only properties so callers change a
 * target's values rather than replace the target. The default constructor creates every target and
 * passes each to Register(true, ...), and the finalizer repeats those calls with false. Saving
 * writes each target under its own key, and loading reads each key separately, substituting a new
 * default target when one is absent. The deserialization constructor never calls Register, so
 * OnDeserialization must run afterwards to make the same nine Register(true, ...) calls.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// Summary description for GoalKeyIndicators.
	/// </summary>
	[Serializable]
	[TypeConverterAttribute(typeof(BriveroDCFConverter))] 
	public class GoalKeyIndicators : BriveroBaseClass
	{
		/// <summary>
		/// Each field is assigned in both constructors and nowhere else in this class, so each
		/// property keeps returning the same instance for the life of the object.
		/// </summary>
		protected GoalPercentage accountingRateOfReturn; 
		protected GoalPercentage equityInternalRateOfReturn;
		protected GoalPercentage incomeReturnOnCost;
		protected GoalPercentage internalRateOfReturn;
		protected GoalDollar netPresentValue; 
		protected GoalDollar presentValue; 
		protected GoalPercentage returnOnCosts; 
		protected GoalPercentage returnOnInvestment;
		protected GoalPercentage returnOnSales;
		/// <summary>
		/// All nine objects are created before the first Register call, so Register is never handed
		/// a null field.
		/// </summary>
		public GoalKeyIndicators()
		{
			this.accountingRateOfReturn = new GoalPercentage();
			this.equityInternalRateOfReturn = new GoalPercentage();
			this.incomeReturnOnCost = new GoalPercentage();
			this.internalRateOfReturn = new GoalPercentage();
			this.netPresentValue = new GoalDollar();
			this.presentValue = new GoalDollar();
			this.returnOnCosts = new GoalPercentage();
			this.returnOnInvestment = new GoalPercentage();
			this.returnOnSales = new GoalPercentage();

			this.Register(true, accountingRateOfReturn);
			this.Register(true, equityInternalRateOfReturn);
			this.Register(true, incomeReturnOnCost);
			this.Register(true, internalRateOfReturn);
			this.Register(true, netPresentValue);
			this.Register(true, presentValue);
			this.Register(true, returnOnCosts);
			this.Register(true, returnOnInvestment);
			this.Register(true, returnOnSales);
		}
		/// <summary>
		/// Runs when the garbage collector finalizes the object and passes the same nine fields to
		/// Register with false, in the constructor's order; on a deserialized instance these fields
		/// were filled either from the stream or with defaults.
		/// </summary>
		~GoalKeyIndicators()
		{
			this.Register(false, accountingRateOfReturn);
			this.Register(false, equityInternalRateOfReturn);
			this.Register(false, incomeReturnOnCost);
			this.Register(false, internalRateOfReturn);
			this.Register(false, netPresentValue);
			this.Register(false, presentValue);
			this.Register(false, returnOnCosts);
			this.Register(false, returnOnInvestment);
			this.Register(false, returnOnSales);
		}
		/// <summary>
		/// Getter only: changing this target means setting its own value properties, such as
		/// PercentageAmount, not assigning a new object.
		/// </summary>
		public GoalPercentage AccountingRateOfReturn
		{
			get 
			{
				return this.accountingRateOfReturn;
			}
		}
		public GoalPercentage EquityInternalRateOfReturn
		{
			get 
			{
				return this.equityInternalRateOfReturn;
			}
		}
		public GoalPercentage IncomeReturnOnCost
		{
			get 
			{
				return this.incomeReturnOnCost;
			}
		}
		public GoalPercentage InternalRateOfReturn
		{
			get 
			{
				return this.internalRateOfReturn;
			}
		}
		public GoalDollar NetPresentValue
		{
			get 
			{
				return this.netPresentValue;
			}
		}
		public GoalDollar PresentValue
		{
			get 
			{
				return this.presentValue;
			}
		}
		public GoalPercentage ReturnOnCosts
		{
			get 
			{
				return this.returnOnCosts;
			}
		}
		public GoalPercentage ReturnOnInvestment
		{
			get 
			{
				return this.returnOnInvestment;
			}
		}
		public GoalPercentage ReturnOnSales
		{
			get 
			{
				return this.returnOnSales;
			}
		}
		#region Serialization Functions

		/// <summary>
		/// Deserialization constructor. 
		/// </summary>
		/// <param name="info">Stores all the data needed to serialize or deserialize an object</param>
		/// <param name="context">Describes the source and destination of a serialized stream</param>
		protected GoalKeyIndicators(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{						
			// Both Type values are taken once from throwaway instances and shared by the nine
			// reads below; GetValue throws SerializationException when a key is absent, and each
			// catch turns that into a log line and a default target.
			Type typeDollar = new GoalDollar().GetType();
			Type typePercentage = new GoalPercentage().GetType();

			// Only SerializationException is caught, so any other failure from GetValue ends the
			// constructor; each field has its own try so one missing key doesn't stop the others
			// from loading.
			try 
			{
				this.accountingRateOfReturn = (GoalPercentage)info.GetValue("GoalKeyIndicatorsAccountingRateOfReturn", typePercentage);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyIndicators - AccountingRateOfReturn' : " + se.Message.ToString());
				this.accountingRateOfReturn = new GoalPercentage();
			}

			try 
			{
				this.equityInternalRateOfReturn = (GoalPercentage)info.GetValue("GoalKeyIndicatorsEquityInternalRateOfReturn", typePercentage);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyIndicators - EquityInternalRateOfReturn' : " + se.Message.ToString());
				this.equityInternalRateOfReturn = new GoalPercentage();
			}

			try 
			{
				this.incomeReturnOnCost = (GoalPercentage)info.GetValue("GoalKeyIndicatorsIncomeReturnOnCost", typePercentage);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyIndicators - IncomeReturnOnCost' : " + se.Message.ToString());
				this.incomeReturnOnCost = new GoalPercentage();
			}

			try 
			{
				this.internalRateOfReturn = (GoalPercentage)info.GetValue("GoalKeyIndicatorsInternalRateOfReturn", typePercentage);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyIndicators - InternalRateOfReturn' : " + se.Message.ToString());
				this.internalRateOfReturn = new GoalPercentage();
			}

			try 
			{
				// This key spelling must stay identical to the one written in GetObjectData;
				// changing either side makes previously saved data load this field as a new
				// default GoalDollar.
				this.netPresentValue = (GoalDollar)info.GetValue("GoalKeyIndicatorsNetPrensentValue", typeDollar);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyIndicators - NetPrensentValue' : " + se.Message.ToString());
				this.netPresentValue = new GoalDollar();
			}

			try 
			{
				// A missing key falls back to a default presentValue, since registration and
				// saving later dereference it.
				this.presentValue = (GoalDollar)info.GetValue("GoalKeyIndicatorsPresentValue", typeDollar);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyIndicators - PresentValue' : " + se.Message.ToString());
				this.presentValue = new GoalDollar();
			}

			try 
			{
				this.returnOnCosts = (GoalPercentage)info.GetValue("GoalKeyIndicatorsReturnOnCosts", typePercentage);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyIndicators - ReturnOnCosts' : " + se.Message.ToString());
				this.returnOnCosts = new GoalPercentage();
			}

			try 
			{
				this.returnOnInvestment = (GoalPercentage)info.GetValue("GoalKeyIndicatorsReturnOnInvestment", typePercentage);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyIndicators - ReturnOnInvestment' : " + se.Message.ToString());
				this.returnOnInvestment = new GoalPercentage();
			}

			try 
			{
				this.returnOnSales = (GoalPercentage)info.GetValue("GoalKeyIndicatorsReturnOnSales", typePercentage);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyIndicators - ReturnOnSales' : " + se.Message.ToString());
				this.returnOnSales = new GoalPercentage();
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

			// Each value is stored with its runtime type from GetType(), so every field must be
			// non-null when this runs, otherwise the call throws before anything for that field is
			// written.
			info.AddValue("GoalKeyIndicatorsAccountingRateOfReturn", this.accountingRateOfReturn, this.accountingRateOfReturn.GetType() );
			info.AddValue("GoalKeyIndicatorsEquityInternalRateOfReturn", this.equityInternalRateOfReturn, this.equityInternalRateOfReturn.GetType() );
			info.AddValue("GoalKeyIndicatorsIncomeReturnOnCost", this.incomeReturnOnCost, this.incomeReturnOnCost.GetType() );
			info.AddValue("GoalKeyIndicatorsInternalRateOfReturn", this.internalRateOfReturn, this.internalRateOfReturn.GetType() );
			info.AddValue("GoalKeyIndicatorsNetPrensentValue", this.netPresentValue, this.netPresentValue.GetType() );
			info.AddValue("GoalKeyIndicatorsPresentValue", this.presentValue, this.presentValue.GetType() );
			info.AddValue("GoalKeyIndicatorsReturnOnCosts", this.returnOnCosts, this.returnOnCosts.GetType() );
			info.AddValue("GoalKeyIndicatorsReturnOnInvestment", this.returnOnInvestment, this.returnOnInvestment.GetType() );
			// These nine keys are exactly the ones the deserialization constructor looks up;
			// adding a target means extending the default constructor, finalizer, both
			// serialization methods and OnDeserialization together.
			info.AddValue("GoalKeyIndicatorsReturnOnSales", this.returnOnSales, this.returnOnSales.GetType() );
		}

		/// <summary>
		/// This happens after the deserialization.  It allows us to register all of our
		/// compare routines etc.
		/// </summary>
		/// <param name="sender"></param>
		public override void OnDeserialization(object sender)
		{
			// The base class is brought up to date first, then the targets, which the
			// deserialization constructor created without registration, are passed to
			// Register(true, ...) in the same order as in the default constructor.
			base.OnDeserialization (sender);

			// Register the calc routines
			this.Register(true, accountingRateOfReturn);
			this.Register(true, equityInternalRateOfReturn);
			this.Register(true, incomeReturnOnCost);
			this.Register(true, internalRateOfReturn);
			this.Register(true, netPresentValue);
			this.Register(true, presentValue);
			this.Register(true, returnOnCosts);
			this.Register(true, returnOnInvestment);
			this.Register(true, returnOnSales);
		}
		#endregion		
	}
}
