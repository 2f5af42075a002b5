using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using MireNix.Base;
using MireNix.Helper;

namespace MireNix.Model
{
	/// <summary>
	/// A transaction the system keeps for itself, such as the finance costs of a project. Its
	/// periods are written by the finance calculation (CreateFinanceTransactionPeriods), not by a
	/// cost and recurrence, so Transaction.OnCalculate skips it.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class TransactionSystem : Transaction
	{
		public TransactionSystem()
		{
		}

		/// <summary>
		/// Finance periods can fall outside the project dates the system transaction was created
		/// with, so its start, stop and duration are set to the first and last finance payment.
		/// With no periods the dates are left as they are.
		/// </summary>
		public void CorrectFinanceDates()
		{
			try
			{
				SyncStartEndFromTransactionPeriods();
			}
			catch (Exception ex)
			{
				Logger.Error("TransactionSystem", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		public override string ClassName()
		{
			return "System Transaction";
		}

		#region Serialization
		protected TransactionSystem(SerializationInfo info, StreamingContext context) : base(info, context)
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
