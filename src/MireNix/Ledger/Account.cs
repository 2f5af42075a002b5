using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Brivero.Financial;
using MireNix.Model;

namespace MireNix.Ledger
{
	/// <summary>
	/// Level between the account base and the groups and postable accounts of a chart of accounts.
	/// </summary>
	[Serializable]
	public abstract class AccountOutline : AccountBase
	{
		public AccountOutline()
		{
		}

		protected AccountOutline(SerializationInfo info, StreamingContext context)
			:
			base(info, context)
		{
		}
	}

	/// <summary>
	/// Top-level account of a ledger: income, expenses, assets, liabilities or owners equity.
	/// </summary>
	[Serializable]
	public class AccountType : AccountGroup
	{
		public AccountType()
		{
		}

		protected AccountType(SerializationInfo info, StreamingContext context)
			:
			base(info, context)
		{
		}
	}

	/// <summary>
	/// A class of accounts within an account type, such as current assets.
	/// </summary>
	[Serializable]
	public class AccountClass : AccountGroup
	{
		public AccountClass()
		{
		}

		protected AccountClass(SerializationInfo info, StreamingContext context)
			:
			base(info, context)
		{
		}
	}

	/// <summary>
	/// An account that transactions post to; its totals are those of its transactions.
	/// </summary>
	[Serializable]
	public class Account : AccountOutline, ITotal, IGSTTotal
	{
		#region Constructing / De-constructing / Serialisation
		public Account()
		{
		}

		protected Account(SerializationInfo info, StreamingContext context)
			:
			base(info, context)
		{
		}
		#endregion

		#region Methods
		public override string ClassName()
		{
			return "Account";
		}

		/// <summary>
		/// The total of every transaction posted to this account.
		/// </summary>
		public decimal Total()
		{
			decimal total = 0;
			foreach (Transaction transaction in transactions)
				total += transaction.transactionPeriods.Total();
			return total;
		}

		/// <summary>
		/// The total of the transactions posted to this account that are paid within the period.
		/// </summary>
		public decimal Total(DateTime start, DateTime end)
		{
			decimal total = 0;
			foreach (Transaction transaction in transactions)
				total += transaction.transactionPeriods.Total(start, end);
			return total;
		}

		public decimal TotalConsumptionTax()
		{
			decimal total = 0;
			foreach (Transaction transaction in transactions)
				total += transaction.transactionPeriods.TotalConsumptionTax();
			return total;
		}

		public decimal TotalConsumptionTax(DateTime start, DateTime end)
		{
			decimal total = 0;
			foreach (Transaction transaction in transactions)
				total += transaction.transactionPeriods.TotalConsumptionTax(start, end);
			return total;
		}

		/// <summary>
		/// The consumption tax held in the sales posted to this account.
		/// </summary>
		public decimal TotalGSTOnSale()
		{
			return TotalConsumptionTax();
		}

		public decimal TotalGSTOnSale(DateTime start, DateTime end)
		{
			return TotalConsumptionTax(start, end);
		}
		#endregion
	}

	/// <summary>
	/// Base of the relationships that link the accounts of a ledger to their roles.
	/// </summary>
	[Serializable]
	public class AccountingRelationship : MireNix.Base.BriveroBaseItemClass
	{
		public AccountingRelationship()
		{
		}

		protected AccountingRelationship(SerializationInfo info, StreamingContext context)
			:
			base(info, context)
		{
		}
	}
}
