using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Brivero;
using MireNix.Base;
using MireNix.Model;

namespace MireNix.Ledger
{
	/// <summary>
	/// Base of the cash and accrual ledgers: builds their chart of accounts (account types, classes,
	/// accounts and work-breakdown accounts) and lists the accounts that transactions post to.
	/// </summary>
	[Serializable]
	public class LedgerBase : BriveroBaseItemClass
	{
		#region Member variables
		/// <summary>
		/// Filled again by every call of PostableAccounts; it is not saved.
		/// </summary>
		[NonSerialized]
		protected ArrayList postableAccounts = new ArrayList();
		#endregion

		#region Constructing / De-constructing / Serialisation
		public LedgerBase()
		{
		}

		protected LedgerBase(SerializationInfo info, StreamingContext context)
			:
			base(info, context)
		{
			postableAccounts = new ArrayList();
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
		#endregion

		#region Methods
		/// <summary>
		/// The accounts that transactions can be posted to.
		/// </summary>
		public virtual ArrayList PostableAccounts()
		{
			return postableAccounts;
		}

		/// <summary>
		/// Adds every postable account under the group, at any depth, to the list.
		/// </summary>
		public void AddSubAccounts(ArrayList list, AccountGroup group)
		{
			if (group == null) return;
			foreach (AccountBase ab in group.SubAccounts)
			{
				if (ab is Account)
					list.Add(ab);
				else if (ab is AccountGroup)
					AddSubAccounts(list, (AccountGroup)ab);
			}
		}

		/// <summary>
		/// The postable account whose description is the given text, or null.
		/// </summary>
		public Account GetAccount(string description)
		{
			foreach (Account account in PostableAccounts())
			{
				if (string.Equals(account.Description, description))
					return account;
			}
			return null;
		}

		/// <summary>
		/// A new top-level account type of this ledger.
		/// </summary>
		public AccountType InitaliseAccountType(ProjectLedger rootParent, string description, AccountSignEnum sign, AccountClasificationEnum clasification)
		{
			AccountType accountType = new AccountType();
			accountType.Description = description;
			accountType.AccountSignEnum = sign;
			accountType.AccountTreatment = sign;
			accountType.AccountClassification = clasification;
			accountType.Parent = this;
			accountType.RootParent = rootParent;
			return accountType;
		}

		/// <summary>
		/// Appends a new account class, a group of accounts, to the account type.
		/// </summary>
		public AccountClass InitaliseAccountClass(AccountType accountType, string description, string definition)
		{
			return (AccountClass)AddAccount(accountType, new AccountClass(), description, definition);
		}

		/// <summary>
		/// Appends a new postable account to the group.
		/// </summary>
		public Account InitaliseAccount(AccountGroup group, string description, string definition)
		{
			return (Account)AddAccount(group, new Account(), description, definition);
		}

		/// <summary>
		/// Appends a new work-breakdown account to the account type.
		/// </summary>
		public WorkBreakDown InitaliseWBSAccount(AccountType accountType, string description, string definition)
		{
			return (WorkBreakDown)AddAccount(accountType, new WorkBreakDown(), description, definition);
		}

		/// <summary>
		/// The new account takes the group's sign, treatment and classification, and the group as
		/// its parent.
		/// </summary>
		private AccountBase AddAccount(AccountGroup group, AccountBase account, string description, string definition)
		{
			account.Description = description;
			account.Definition = definition;
			account.AccountSignEnum = group.AccountSignEnum;
			account.AccountTreatment = group.AccountTreatment;
			account.AccountClassification = group.AccountClassification;
			account.Level = group.Level + 1;
			account.Parent = group;
			account.RootParent = group.RootParent;
			group.SubAccounts.Add(account);
			return account;
		}
		#endregion
	}
}
