/*
 * A typed wrapper over the inherited List for WorkBreakDown accounts, with each method passing
 * through to List and the indexer casting each read back to WorkBreakDown.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Ledger;

namespace Brivero.Financial.Ledger
{
	/// <summary>
	/// Contains work breakdown accounts.
	/// </summary>
	[Serializable()]
	[Description("Contains work breakdown accounts.")]
	[CategoryAttribute("Details")]
	public class WBSCollection : BriveroBaseCollection
	{
		public WorkBreakDown this[int index]
		{
			// Throws InvalidCastException if the slot holds an item that is not a WorkBreakDown.
			get { return (WorkBreakDown)List[index]; }
			set { List[index] = value; }
		}

		public WBSCollection()
		{
		}

		public int Add(WorkBreakDown value)
		{
			return List.Add(value);
		}

		public void Remove(WorkBreakDown value)
		{
			List.Remove(value);
		}

		public bool Contains(WorkBreakDown value)
		{
			return List.Contains(value);
		}

		public int IndexOf(WorkBreakDown value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		/// <summary>
		/// Deserialising constructor; every stored value is handled by the base.
		/// </summary>
		protected WBSCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
