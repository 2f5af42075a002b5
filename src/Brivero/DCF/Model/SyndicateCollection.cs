/*
 * Typed list of Syndicate items; the base collection gives each added item this collection's
 * parent and, when set, its root parent, and relays the item's events.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the financiers of a project.
	/// </summary>
	[Serializable()]
	[Description("Contains the financiers of a project.")]
	[CategoryAttribute("Details")]
	public class SyndicateCollection : BriveroBaseCollection
	{
		public Syndicate this[int index]
		{
			get { return (Syndicate)List[index]; }
			set { List[index] = value; }
		}

		public SyndicateCollection()
		{
		}

		public int Add(Syndicate value)
		{
			return List.Add(value);
		}

		public void Remove(Syndicate value)
		{
			List.Remove(value);
		}

		public bool Contains(Syndicate value)
		{
			return List.Contains(value);
		}

		public int IndexOf(Syndicate value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		/// <summary>
		/// Required by the binary round trip in Clone and when items are read back from a file; the
		/// base reads the items back by index.
		/// </summary>
		protected SyndicateCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
