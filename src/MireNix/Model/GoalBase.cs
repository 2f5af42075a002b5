using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

using MireNix.Base;
using Brivero.DCF;

namespace MireNix.Model
{
	/// <summary>
	/// Summary description for GoalBase.
	/// </summary>
	[Serializable]	
	[TypeConverterAttribute(typeof(BriveroDCFConverter))] 
	public class  GoalBase : BriveroBaseClass
	{		
		/// <summary>
		/// Common base for every goal figure; it stores whether an increase or a decrease of the
		/// figure counts as good.
		/// </summary>
		protected GoalIndicatorEnum changeIndicator;
		public GoalBase()
		{			
		}    			
		/// <summary>
		/// DefaultValue only affects designer and property-grid display; the field itself starts at
		/// the enum's zero value.
		/// </summary>
		[DefaultValueAttribute(Brivero.DCF.GoalIndicatorEnum.IncreaseGood)]
		public GoalIndicatorEnum ChangeIndicator
		{
			get
			{
				return changeIndicator;
			}
			set
			{
                this.changeIndicator = value;
			}
		}
		#region Serialization Functions

		/// <summary>
		/// Deserialization constructor. 
		/// </summary>
		/// <param name="info">Stores all the data needed to serialize or deserialize an object</param>
		/// <param name="context">Describes the source and destination of a serialized stream</param>
		protected GoalBase(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{						
						
			try 
			{
				// Stored as an int, so an integer that is not a defined enum member loads as that
				// raw value without error.
				changeIndicator = (GoalIndicatorEnum)info.GetInt32("GoalBaseChangeIndicator");
			}
			catch( SerializationException se ) 
			{
				// On a missing key the indicator keeps its zero value and loading continues.
				Console.WriteLine("Missing parameter : 'GoalBase - ChangeIndicator' : " + se.Message.ToString());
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

			// The enum is boxed and written as its own type; the reader uses GetInt32, which
			// converts it back.
			info.AddValue("GoalBaseChangeIndicator", changeIndicator);
		}

		/// <summary>
		/// This happens after the deserialization.  It allows us to register all of our
		/// compare routines etc.
		/// </summary>
		/// <param name="sender"></param>
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization (sender);
		}
		#endregion
	}
}
