/*
 * Typed list of DutyBase items; the base collection does the work: adding an item links it to the
 * collection's parent and subscribes to its events, and removing it unsubscribes them.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the thresholds of a tax or duty.
	/// </summary>
	[Serializable()]
	[Description("Contains the thresholds of a tax or duty.")]
	[CategoryAttribute("Details")]
	public class DutyCollection : BriveroBaseCollection
	{
		public DutyBase this[int index]
		{
			// The cast throws InvalidCastException for an item of another type put in through the
			// untyped Add or InnerItems.
			get { return (DutyBase)List[index]; }
			set { List[index] = value; }
		}

		public DutyCollection()
		{
		}

		public int Add(DutyBase value)
		{
			return List.Add(value);
		}

		public void Remove(DutyBase value)
		{
			List.Remove(value);
		}

		public bool Contains(DutyBase value)
		{
			return List.Contains(value);
		}

		public int IndexOf(DutyBase value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		protected DutyCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
