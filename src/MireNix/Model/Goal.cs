using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

using MireNix.Base;
using Brivero.DCF;

namespace MireNix.Model
{
	/// <summary>
	/// Summary description for Goal.
	/// </summary>
	[Serializable]
	[Category("Settings")]
	[Description("Select appropriate goal that corresponds with this project?")]
	[TypeConverterAttribute(typeof(BriveroDCFConverter))] 
	public class Goal : BriveroBaseItemClass
	{
		/// <summary>
		/// Goal owns these three groups and registers each with itself, so a change inside any
		/// group can reach the owning model for recalculation.
		/// </summary>
		protected GoalProfitAndLoss gpl;
		protected GoalKeyIndicators gki;
		protected GoalKeyRatios gkr;
        public Goal()
        {
			gpl = new GoalProfitAndLoss();
			gki = new GoalKeyIndicators();
			gkr = new GoalKeyRatios();
			
			this.Register(true, gpl);
			this.Register(true, gki);
			this.Register(true, gkr);
        }
		/// <summary>
		/// This overload sets the description after creating and registering the three groups.
		/// </summary>
		public Goal(string desc)
			: this()
		{
			this.description = desc;
		}
		public GoalProfitAndLoss ProfitAndLoss
		{
			get 
			{
				return this.gpl;
			}
		}
		public GoalKeyIndicators KeyIndicators
		{
			get 
			{
				return this.gki;
			}
		}
		public GoalKeyRatios KeyRatios
		{
			get 
			{
				return this.gkr;
			}
		}
		public override string ToString()
		{
			// Throws if description was never set, because ToString is called on it directly.
			return this.description.ToString();
		}
		public override string ClassName()
		{
			return "Goal";
		}
		#region Serialization Functions

		/// <summary>
		/// Deserialization constructor. 
		/// </summary>
		/// <param name="info">Stores all the data needed to serialize or deserialize an object</param>
		/// <param name="context">Describes the source and destination of a serialized stream</param>
		protected Goal(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{

            // Each group is read in its own try block so a stream lacking one key still loads the
            // others; the missing field gets a new empty group.
            try
            {
                this.gpl = (GoalProfitAndLoss)info.GetValue("GoalProfitAndLoss", new GoalProfitAndLoss().GetType());
            }
            catch (SerializationException se)
            {
                Console.WriteLine("Missing parameter : 'Goal - GoalProfitAndLoss' : " + se.Message.ToString());
                this.gpl = new GoalProfitAndLoss();
            }

            try
            {
                this.gki = (GoalKeyIndicators)info.GetValue("GoalKeyIndicators", new GoalKeyIndicators().GetType());
            }
            catch (SerializationException se)
            {
                Console.WriteLine("Missing parameter : 'Goal - GoalKeyIndicators' : " + se.Message.ToString());
                this.gki = new GoalKeyIndicators();
            }

            try
            {
                this.gkr = (GoalKeyRatios)info.GetValue("GoalKeyRatios", new GoalKeyRatios().GetType());
            }
            catch (SerializationException se)
            {
                Console.WriteLine("Missing parameter : 'Goal - GoalKeyRatios' : " + se.Message.ToString());
                this.gkr = new GoalKeyRatios();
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
			base.GetObjectData(info, context);

			// The keys written here must match the ones read in the deserialization constructor
			// exactly, or the value is silently lost on load.
			info.AddValue("GoalProfitAndLoss", this.gpl, this.gpl.GetType());
			info.AddValue("GoalKeyIndicators", this.gki, this.gki.GetType());
			info.AddValue("GoalKeyRatios", this.gkr, this.gkr.GetType());
		}

		/// <summary>
		/// This happens after the deserialization.  It allows us to register all of our
		/// compare routines etc.
		/// </summary>
		/// <param name="sender"></param>
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization (sender);
			
			// Registration is not serialized, so it is redone here after the whole graph is
			// rebuilt; without it, loaded goals would not trigger recalculation.
			this.Register(true, gpl);
			this.Register(true, gki);
			this.Register(true, gkr);
		}
		#endregion
	}
}
