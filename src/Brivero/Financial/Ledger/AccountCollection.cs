/*
 * Keeps an account group's sub-accounts as AccountBase items in the inherited List, so groups,
 * postable accounts and work-breakdown accounts can sit side by side; each member forwards to
 * List.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Ledger;

namespace Brivero.Financial.Ledger
{
	/// <summary>
	/// Contains the sub-accounts of an account group.
	/// </summary>
	[Serializable()]
	[Description("Contains the sub-accounts of an account group.")]
	[CategoryAttribute("Details")]
	public class AccountCollection : BriveroBaseCollection
	{
		public AccountBase this[int index]
		{
			// Callers that need a particular kind of account must test or cast the AccountBase
			// they get back.
			get { return (AccountBase)List[index]; }
			set { List[index] = value; }
		}

		public AccountCollection()
		{
		}

		public int Add(AccountBase value)
		{
			return List.Add(value);
		}

		public void Remove(AccountBase value)
		{
			List.Remove(value);
		}

		public bool Contains(AccountBase value)
		{
			return List.Contains(value);
		}

		public int IndexOf(AccountBase value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		/// <summary>
		/// No fields here, so loading relies on the base constructor for everything.
		/// </summary>
		protected AccountCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
