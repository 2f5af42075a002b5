using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// Summary description for GoalProfitAndLoss.
	/// </summary>
	[Serializable]
	[TypeConverterAttribute(typeof(BriveroDCFConverter))] 
	public class GoalProfitAndLoss: BriveroBaseClass
	{
		/// <summary>
		/// Five currency targets for the profit and loss section, each registered with this object
		/// so an edit propagates upward.
		/// </summary>
		protected GoalDollar grossRealisation;
		protected GoalDollar sellingCosts;
		protected GoalDollar netRealisation;
		protected GoalDollar interestAndFinanceCharges;
		protected GoalDollar profitOrLoss;
		public GoalProfitAndLoss()
		{
			this.grossRealisation = new GoalDollar();
			this.sellingCosts = new GoalDollar();
			this.netRealisation = new GoalDollar();
			this.interestAndFinanceCharges = new GoalDollar();
			this.profitOrLoss = new GoalDollar();

			this.Register(true, grossRealisation);
			this.Register(true, sellingCosts);
			this.Register(true, netRealisation);
			this.Register(true, interestAndFinanceCharges);
			this.Register(true, profitOrLoss);
		}
		/// <summary>
		/// The finalizer unregisters the children, but it runs only when the garbage collector
		/// collects this object, at no fixed time.
		/// </summary>
		~GoalProfitAndLoss()
		{
			this.Register(false, grossRealisation);
			this.Register(false, sellingCosts);
			this.Register(false, netRealisation);
			this.Register(false, interestAndFinanceCharges);
			this.Register(false, profitOrLoss);
		}
		public GoalDollar GrossRealisation
		{
			get 
			{
				return this.grossRealisation;
			}
		}
		public GoalDollar SellingCosts
		{
			get 
			{
				return this.sellingCosts;
			}
		}
		public GoalDollar NetRealisation
		{
			get 
			{
				return this.netRealisation;
			}
		}
		public GoalDollar InterestAndFinanceCharges
		{
			get 
			{
				return this.interestAndFinanceCharges;
			}
		}
		public GoalDollar ProfitOrLoss
		{
			get 
			{
				return this.profitOrLoss;
			}
		}
		#region Serialization Functions

		/// <summary>
		/// Deserialization constructor. 
		/// </summary>
		/// <param name="info">Stores all the data needed to serialize or deserialize an object</param>
		/// <param name="context">Describes the source and destination of a serialized stream</param>
		protected GoalProfitAndLoss(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{					
            // A throwaway instance is created only to get the type; this equals
            // typeof(GoalDollar).
            Type t = new GoalDollar().GetType();
			
			try 
			{
				// Each field is read separately; a missing key gives that field a new
				// default value.
				this.grossRealisation = (GoalDollar)info.GetValue("GoalProfitAndLossGrossRealisation", t);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalProfitAndLoss - GrossRealisation' : " + se.Message.ToString());
				this.grossRealisation = new GoalDollar();
			}

			try 
			{
				this.sellingCosts = (GoalDollar)info.GetValue("GoalProfitAndLossSellingCosts", t);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalProfitAndLoss - SellingCosts' : " + se.Message.ToString());
				this.sellingCosts = new GoalDollar();
			}

			try 
			{
				this.netRealisation = (GoalDollar)info.GetValue("GoalProfitAndLossNetRealisation", t);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalProfitAndLoss - NetRealisation' : " + se.Message.ToString());
				this.netRealisation = new GoalDollar();
			}

			try 
			{
				this.interestAndFinanceCharges = (GoalDollar)info.GetValue("GoalProfitAndLossInterestAndFinanceCharges", t);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalProfitAndLoss - InterestAndFinanceCharges' : " + se.Message.ToString());
				this.interestAndFinanceCharges = new GoalDollar();
			}

			try 
			{
				this.profitOrLoss = (GoalDollar)info.GetValue("GoalProfitAndLossProfitOrLoss", t);
			}
			catch( SerializationException se ) 
			{
				Console.WriteLine("Missing parameter : 'GoalProfitAndLoss - ProfitOrLoss' : " + se.Message.ToString());
				this.profitOrLoss = new GoalDollar();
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

			// Keys are prefixed with the class name so they do not collide with keys the base
			// class adds to the same info.
			info.AddValue("GoalProfitAndLossGrossRealisation", this.grossRealisation, this.grossRealisation.GetType() );
			info.AddValue("GoalProfitAndLossSellingCosts", this.sellingCosts, this.sellingCosts.GetType() );
			info.AddValue("GoalProfitAndLossNetRealisation", this.netRealisation, this.netRealisation.GetType() );
			info.AddValue("GoalProfitAndLossInterestAndFinanceCharges", this.interestAndFinanceCharges, this.interestAndFinanceCharges.GetType() );
			info.AddValue("GoalProfitAndLossProfitOrLoss", this.profitOrLoss, this.profitOrLoss.GetType() );
		}

		/// <summary>
		/// This happens after the deserialization.  It allows us to register all of our
		/// compare routines etc.
		/// </summary>
		/// <param name="sender"></param>
		public override void OnDeserialization(object sender)
		{
			// Base state is restored first, then children are re-registered, since registration is
			// not part of the serialized data.
			base.OnDeserialization (sender);

			// Register the calc routines
			this.Register(true, grossRealisation);
			this.Register(true, sellingCosts);
			this.Register(true, netRealisation);
			this.Register(true, interestAndFinanceCharges);
			this.Register(true, profitOrLoss);
		}
		#endregion
	}
}
