/*
 * Typed list of LoanBase items; the base collection supplies parent linking, event relaying,
 * serialisation and cloning, and this class only narrows the types.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the loans and equity of a financier.
	/// </summary>
	[Serializable()]
	[Description("Contains the loans and equity of a financier.")]
	[CategoryAttribute("Details")]
	public class LoanCollection : BriveroBaseCollection
	{
		public LoanBase this[int index]
		{
			// Items stored through the untyped base members come back through this cast, so a
			// non-LoanBase entry throws InvalidCastException here.
			get { return (LoanBase)List[index]; }
			set { List[index] = value; }
		}

		public LoanCollection()
		{
		}

		public int Add(LoanBase value)
		{
			return List.Add(value);
		}

		public void Remove(LoanBase value)
		{
			List.Remove(value);
		}

		public bool Contains(LoanBase value)
		{
			return List.Contains(value);
		}

		public int IndexOf(LoanBase value)
		{
			// Returns -1 when the item is not in the list.
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		protected LoanCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
