/*
 * Typed list of Rate items; the base collection links each one to the collection's parent when
 * there is one, and forwards its calculate, date, text and refresh events.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the rates, such as the CPI and cash rates.
	/// </summary>
	[Serializable()]
	[Description("Contains the rates, such as the CPI and cash rates.")]
	[CategoryAttribute("Details")]
	public class RateCollection : BriveroBaseCollection
	{
		public Rate this[int index]
		{
			get { return (Rate)List[index]; }
			set { List[index] = value; }
		}

		public RateCollection()
		{
		}

		public int Add(Rate value)
		{
			return List.Add(value);
		}

		public void Remove(Rate value)
		{
			// The base remove hook unsubscribes the item, so its later changes no longer reach
			// this collection's listeners; a Rate not in the list throws ArgumentException.
			List.Remove(value);
		}

		public bool Contains(Rate value)
		{
			return List.Contains(value);
		}

		public int IndexOf(Rate value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		protected RateCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
