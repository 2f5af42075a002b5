/*
 * Typed list of IrregularBase items whose insert, remove and set all go through CollectionBase, so
 * the base collection keeps parent links and event subscriptions in step.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the irregular payments of a transaction.
	/// </summary>
	[Serializable()]
	[Description("Contains the irregular payments of a transaction.")]
	[CategoryAttribute("Details")]
	public class IrregularCollection : BriveroBaseCollection
	{
		public IrregularBase this[int index]
		{
			get { return (IrregularBase)List[index]; }
			set { List[index] = value; }
		}

		public IrregularCollection()
		{
		}

		public int Add(IrregularBase value)
		{
			return List.Add(value);
		}

		public void Remove(IrregularBase value)
		{
			List.Remove(value);
		}

		public bool Contains(IrregularBase value)
		{
			return List.Contains(value);
		}

		public int IndexOf(IrregularBase value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		/// <summary>
		/// Needed for binary serialisation, which Clone also uses; the base reads the items, and
		/// their events are registered only when OnDeserialization runs.
		/// </summary>
		protected IrregularCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
