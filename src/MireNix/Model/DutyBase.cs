using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// Base of the duty thresholds held by a duty effectiveness (DutiableValue and its
	/// subclasses, DutyPercentage). Each threshold works out the duty on the amount it is given.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class DutyBase : BriveroBaseClass
	{
		/// <summary>
		/// Name of the threshold, shown by the subclasses' ToString.
		/// </summary>
		protected string description = "new threshold";

		public DutyBase()
		{
		}

		[Description("Short description outlining this threshold.")]
		[Category("Details")]
		public string Description
		{
			get { return description; }
			set
			{
				description = value;
				TextItemChanged();
			}
		}

		/// <summary>
		/// Duty payable on amount. The base charges nothing; each threshold kind applies its own
		/// rule.
		/// </summary>
		public virtual decimal Calculation(decimal amount)
		{
			return decimal.Zero;
		}

		public override string ToString()
		{
			return description;
		}

		public override string ClassName()
		{
			return "Duty";
		}

		#region Serialization
		protected DutyBase(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			try
			{
				description = info.GetString("DutyBaseDescription");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'DutyBase - Description' : " + e.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			try
			{
				info.AddValue("DutyBaseDescription", description);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : 'DutyBase - Description' : " + e.Message.ToString());
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : 'DutyBase - Description' : " + e.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
}
