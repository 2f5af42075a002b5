using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the transactions of a project or of an account.
	/// </summary>
	[Serializable()]
	[Description("Contains the transactions of a project or of an account.")]
	[CategoryAttribute("Details")]
	public class TransactionCollection : BriveroBaseCollection
	{
		public Transaction this[int index]
		{
			get { return (Transaction)List[index]; }
			set { List[index] = value; }
		}

		public TransactionCollection()
		{
		}

		public int Add(Transaction value)
		{
			return List.Add(value);
		}

		public void Remove(Transaction value)
		{
			List.Remove(value);
		}

		public bool Contains(Transaction value)
		{
			return List.Contains(value);
		}

		public int IndexOf(Transaction value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Recalculates every transaction. Each one raises its calculate event, so callers turn
		/// this collection's events off around the call and recalculate the project once after.
		/// </summary>
		public void RecalculateAll()
		{
			foreach (Transaction transaction in List)
			{
				transaction.Calculate();
			}
		}
		#region Serialize/Deserialize
		protected TransactionCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
