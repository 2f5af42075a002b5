/*
 * Holds a project's UnitNumber items in the inherited List; the methods forward to List without
 * checks, and the indexer casts each read back to UnitNumber.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the unit numbers of a project.
	/// </summary>
	[Serializable()]
	[Description("Contains the unit numbers of a project.")]
	[CategoryAttribute("Details")]
	public class UnitNumberCollection : BriveroBaseCollection
	{
		public UnitNumber this[int index]
		{
			// If the slot holds a non-UnitNumber item, this cast throws InvalidCastException.
			get { return (UnitNumber)List[index]; }
			set { List[index] = value; }
		}

		public UnitNumberCollection()
		{
		}

		public int Add(UnitNumber value)
		{
			return List.Add(value);
		}

		public void Remove(UnitNumber value)
		{
			List.Remove(value);
		}

		public bool Contains(UnitNumber value)
		{
			return List.Contains(value);
		}

		public int IndexOf(UnitNumber value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		/// <summary>
		/// Deserialisation goes wholly to the base, as this class adds no stored fields.
		/// </summary>
		protected UnitNumberCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
