using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// Common base of the finance items a syndicate holds: loans, equity and loan repayments. It
	/// carries the description shown for the item; each kind keeps its own figures.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class LoanBase : BriveroBaseItemClass
	{
		public LoanBase()
		{
		}

		public override string ToString()
		{
			return description;
		}

		public override string ClassName()
		{
			return "Finance";
		}

		#region Serialization
		protected LoanBase(SerializationInfo info, StreamingContext context) : base(info, context)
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
