using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Brivero;

namespace MireNix.Model
{
	/// <summary>
	/// Contains the links between the transactions of a project.
	/// </summary>
	[Serializable()]
	[Description("Contains the links between the transactions of a project.")]
	[CategoryAttribute("Details")]
	public class TransactionTimeLinks : BriveroBaseCollection
	{
		public TransactionTimeLink this[int index]
		{
			get { return (TransactionTimeLink)List[index]; }
			set { List[index] = value; }
		}

		public TransactionTimeLinks()
		{
		}

		public int Add(TransactionTimeLink value)
		{
			return List.Add(value);
		}

		public void Remove(TransactionTimeLink value)
		{
			List.Remove(value);
		}

		public bool Contains(TransactionTimeLink value)
		{
			return List.Contains(value);
		}

		public int IndexOf(TransactionTimeLink value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		protected TransactionTimeLinks(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
