/*
 * Represents a node in an account tree that owns a collection of sub-accounts and sums them for
 * reports. The collection is registered with the base class on construction and after
 * deserialization, and is unregistered in the finalizer. Total and TotalConsumptionTax walk the
 * direct sub-accounts and add each one's own result, so nested groups recurse through their own
 * implementations. ReInitaliseRootParent likewise pushes a root reference down the whole tree
 * after a deep copy.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Brivero.DCF.Model;
using MireNix.Base;
using MireNix.Helper;
using Brivero.Financial;
using Brivero.Financial.Ledger;

namespace MireNix.Ledger
{
	/// <summary>
	/// Groups that that are to be subtotaled together
	/// </summary>
	[Serializable]
	public class AccountGroup : AccountOutline, ITotal, IGSTTotal
	{
		#region Member variables
		
		/// <summary>
		/// Readonly, so only the constructors assign it; contents can still change through
		/// SubAccounts.
		/// </summary>
		private readonly AccountCollection accounts;

		#endregion

		#region Constructing / De-constructing / Serialisation
		public AccountGroup()
		{
			accounts = new AccountCollection();
			// Registers the collection with the base item as soon as it exists.
			RegisterCollection(true, accounts);
		}

		~AccountGroup()
		{
			// The finalizer runs at a point chosen by the garbage collector, so unregistration is
			// not tied to when the group leaves the tree.
			RegisterCollection(false, accounts);
		}

        protected AccountGroup(SerializationInfo info, StreamingContext context)
            :
            base(info, context)
        {
            // GetValue throws SerializationException if the key is absent. Registration is left to
            // OnDeserialization.
            accounts = (AccountCollection)info.GetValue("AccountGroupSubAccounts", new AccountCollection().GetType());
        }


        [SecurityPermission(SecurityAction.Demand,SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("AccountGroupSubAccounts", accounts, accounts.GetType());
        }

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
			// Registration is repeated here because the deserialization constructor does not call
			// RegisterCollection.
			RegisterCollection(true, accounts);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Collection of accounts that will be subtotaled
		/// when used on a report
		/// </summary>
		/// <remarks>
		/// Commits / Rollbacks / Item changes is controlled by host
		/// so not even NotifyItemChanged is called
		/// </remarks>
		[Editor(typeof(DerivedCollectionEditor), typeof(UITypeEditor))]
		public AccountCollection SubAccounts
		{
			get { return accounts; }
		}
		#endregion

		#region Methods

		public override string ClassName()
		{
			return "Account Group";
		}

		/// <summary>
		/// Used after using a DeepCopy function to reinit all the parent values
		/// </summary>
		/// <param name="rootParent"></param>
		public void ReInitaliseRootParent(object rootParent)
		{
			if (accounts.Count > 0)
			{
				foreach (AccountBase ab in accounts)
				{
					// Each direct child receives the root; nested groups then recurse, so every
					// descendant ends up with the same reference.
					ab.RootParent = rootParent;
					AccountGroup ag = ab as AccountGroup;
					if (ag != null) ag.ReInitaliseRootParent(rootParent);
				}
			}
		}

		/// <summary>
		/// Returns the total of all accounts in this account group.  
		/// </summary>
		/// <returns></returns>
		public decimal Total()
		{
			decimal total = 0;
			if (SubAccounts.Count == 0) return total;
			// The foreach casts every item to ITotal, so a sub-account without it throws
			// InvalidCastException. Example: accounts of 100 and a nested group of 50 and 25 give
			// 175.
			foreach (ITotal tot in SubAccounts)
			{
				total += tot.Total();
			}
			return total;
		}

		public decimal Total(DateTime start, DateTime end)
		{
			decimal total = 0;
			if (SubAccounts.Count == 0) return total;
			foreach (ITotal tot in SubAccounts)
			{
				// The same start and end dates go unchanged to every child, including nested
				// groups.
				total += tot.Total(start, end);
			}
			return total;
		}


		public decimal TotalConsumptionTax()
		{
			decimal total = 0;
			try
			{
				if (SubAccounts.Count == 0) return total;
				// Each sub-account must implement IGSTTotal, or the cast throws and falls into the
				// catch below.
				foreach (IGSTTotal tot in SubAccounts)
				{
					total += tot.TotalConsumptionTax();
				}
			}
			catch (Exception err)
			{
				// After logging and showing the error, the method returns the sum gathered before
				// the failure rather than rethrowing.
				Logger.Error("AccountGroup", err);
				BriveroState.MessageDisplay.ErrorMessageGeneral(err);
			}
			return total;
		}

		public decimal TotalConsumptionTax(DateTime start, DateTime end)
		{
			decimal total = 0;
			try
			{
				if (SubAccounts.Count == 0) return total;
				foreach (IGSTTotal tot in SubAccounts)
				{
					total += tot.TotalConsumptionTax(start,end);
				}
			}
			catch (Exception err)
			{
				Logger.Error("AccountGroup", err);
				BriveroState.MessageDisplay.ErrorMessageGeneral(err);
			}
			return total;
		}
		#endregion
	}
}
