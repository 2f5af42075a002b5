using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// Base of the feasibility calculation models (SimpleCalculation). It gives them the event and
	/// serialisation plumbing of the model classes; the models hold the inputs and the formulas.
	/// </summary>
	[Serializable]
	public abstract class CalculationBase : BriveroBaseClass
	{
		protected CalculationBase()
		{
		}

		#region Serialization
		protected CalculationBase(SerializationInfo info, StreamingContext context) : base(info, context)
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
}
