/*
 * Holds six goal targets for key ratios, each a GoalRatio, behind read-only properties. The
 * default constructor creates them all and passes each to Register(true, ...), while the finalizer
 * passes the same six to Register with false. GetObjectData writes each under a key prefixed with
 * GoalKeyRatios, and the deserialization constructor reads them back one by one, replacing any
 * missing entry with a new GoalRatio. Registration after loading is left to OnDeserialization,
 * which has to run after the constructor so that all six fields already hold objects.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// Summary description for GoalKeyRatios.
	/// </summary>
	[Serializable]
	[TypeConverterAttribute(typeof(BriveroDCFConverter))] 
	public class GoalKeyRatios : BriveroBaseClass
	{
		/// <summary>
		/// Each field is set in both constructors and only read elsewhere in this class, so each
		/// property returns one stable instance.
		/// </summary>
		protected GoalRatio benefitCostRatio; 
		protected GoalRatio breakEvenCashThrowOff;
		protected GoalRatio debtToValueRatio;
		protected GoalRatio debtServiceCoverageRatio; 
		protected GoalRatio paybackPeriodRatio; 
		protected GoalRatio operatingRatio;
		/// <summary>
		/// Objects are created before any Register call, so none of the six calls receives null.
		/// </summary>
		public GoalKeyRatios()
		{
			this.benefitCostRatio = new GoalRatio();
			this.breakEvenCashThrowOff = new GoalRatio();
			this.debtToValueRatio = new GoalRatio();
			this.debtServiceCoverageRatio = new GoalRatio();
			this.paybackPeriodRatio = new GoalRatio();
			this.operatingRatio = new GoalRatio();

			this.Register(true, benefitCostRatio);
			this.Register(true, breakEvenCashThrowOff);
			this.Register(true, debtToValueRatio);
			this.Register(true, debtServiceCoverageRatio);
			this.Register(true, paybackPeriodRatio);
			this.Register(true, operatingRatio);
		}
		/// <summary>
		/// Runs at finalization and passes the same six fields to Register with false, mirroring
		/// the constructor's calls in the same order.
		/// </summary>
		~GoalKeyRatios()
		{
			this.Register(false, benefitCostRatio);
			this.Register(false, breakEvenCashThrowOff);
			this.Register(false, debtToValueRatio);
			this.Register(false, debtServiceCoverageRatio);
			this.Register(false, paybackPeriodRatio);
			this.Register(false, operatingRatio);
		}
		public GoalRatio BenefitCostRatio
		{
			get 
			{
				return this.benefitCostRatio;
			}
		}
		public GoalRatio BreakEvenCashThrowOff
		{
			get 
			{
				return this.breakEvenCashThrowOff;
			}
		}
		public GoalRatio DebtToValueRatio
		{
			get 
			{
				return this.debtToValueRatio;
			}
		}
		public GoalRatio DebtServiceCoverageRatio
		{
			get 
			{
				return this.debtServiceCoverageRatio;
			}
		}
		public GoalRatio PaybackPeriodRatio
		{
			get 
			{
				return this.paybackPeriodRatio;
			}
		}
		public GoalRatio OperatingRatio
		{
			get 
			{
				return this.operatingRatio;
			}
		}
		#region Serialization Functions

		/// <summary>
		/// Deserialization constructor. 
		/// </summary>
		/// <param name="info">Stores all the data needed to serialize or deserialize an object</param>
		/// <param name="context">Describes the source and destination of a serialized stream</param>
		protected GoalKeyRatios(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{								
			// A single Type from a throwaway GoalRatio serves all six reads; GetValue throws
			// SerializationException for an absent key, and only that exception is caught, so
			// other failures escape the constructor.
			Type t = new GoalRatio().GetType();

			try 
			{
				// Each key read here must match the key written in GetObjectData character for
				// character; a mismatch loads that field as a default GoalRatio on every load.
				this.benefitCostRatio = (GoalRatio)info.GetValue("GoalKeyRatiosBenefitCostRatio", t);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyRatios - BenefitCostRatio' : " + se.Message.ToString());
				this.benefitCostRatio = new GoalRatio();
			}

			try 
			{
				this.breakEvenCashThrowOff = (GoalRatio)info.GetValue("GoalKeyRatiosBreakEvenCashThrowOff", t);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyRatios - BreakEvenCashThrowOff' : " + se.Message.ToString());
				this.breakEvenCashThrowOff = new GoalRatio();
			}

			try 
			{
				this.debtToValueRatio = (GoalRatio)info.GetValue("GoalKeyRatiosDebtToValueRatio", t);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyRatios - DebtToValueRatio' : " + se.Message.ToString());
				this.debtToValueRatio = new GoalRatio();
			}

			try 
			{
				this.debtServiceCoverageRatio = (GoalRatio)info.GetValue("GoalKeyRatiosDebtServiceCoverageRatio", t);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyRatios - BebtServiceCoverageRatio' : " + se.Message.ToString());
				this.debtServiceCoverageRatio = new GoalRatio();
			}

			try 
			{
				this.paybackPeriodRatio = (GoalRatio)info.GetValue("GoalKeyRatiosPaybackPeriodRatio", t);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyRatios - PaybackPeriodRatio' : " + se.Message.ToString());
				this.paybackPeriodRatio = new GoalRatio();
			}

			try 
			{
				this.operatingRatio = (GoalRatio)info.GetValue("GoalKeyRatiosOperatingRatio", t);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalKeyRatios - OperatingRatio' : " + se.Message.ToString());
				this.operatingRatio = new GoalRatio();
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

			// Calling GetType() on each field requires all six to be non-null at save time; each
			// value is stored with its runtime type.
			info.AddValue("GoalKeyRatiosBenefitCostRatio", this.benefitCostRatio, this.benefitCostRatio.GetType() );
			info.AddValue("GoalKeyRatiosBreakEvenCashThrowOff", this.breakEvenCashThrowOff, this.breakEvenCashThrowOff.GetType() );
			info.AddValue("GoalKeyRatiosDebtToValueRatio", this.debtToValueRatio, this.debtToValueRatio.GetType() );
			info.AddValue("GoalKeyRatiosDebtServiceCoverageRatio", this.debtServiceCoverageRatio, this.debtServiceCoverageRatio.GetType() );
			info.AddValue("GoalKeyRatiosPaybackPeriodRatio", this.paybackPeriodRatio, this.paybackPeriodRatio.GetType() );
			// Adding a ratio means adding a field, constructor and finalizer lines, a key here, a
			// matching read in the deserialization constructor and a Register call in
			// OnDeserialization.
			info.AddValue("GoalKeyRatiosOperatingRatio", this.operatingRatio, this.operatingRatio.GetType() );
		}

		/// <summary>
		/// This happens after the deserialization.  It allows us to register all of our
		/// compare routines etc.
		/// </summary>
		/// <param name="sender"></param>
		public override void OnDeserialization(object sender)
		{
			// The base class is updated first, then the six ratios, created unregistered during
			// deserialization, are passed to Register(true, ...) in the default constructor's
			// order.
			base.OnDeserialization (sender);

			// Register the calc routines
			this.Register(true, benefitCostRatio);
			this.Register(true, breakEvenCashThrowOff);
			this.Register(true, debtToValueRatio);
			this.Register(true, debtServiceCoverageRatio);
			this.Register(true, paybackPeriodRatio);
			this.Register(true, operatingRatio);
		}
		#endregion
	}
}
