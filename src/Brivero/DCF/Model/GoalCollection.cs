/*
 * Typed list of Goal items built on the base collection, which relays the items' events and sets
 * their parent.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the goals a project is measured against.
	/// </summary>
	[Serializable()]
	[Description("Contains the goals a project is measured against.")]
	[CategoryAttribute("Details")]
	public class GoalCollection : BriveroBaseCollection
	{
		public Goal this[int index]
		{
			get { return (Goal)List[index]; }
			set { List[index] = value; }
		}

		public GoalCollection()
		{
		}

		public int Add(Goal value)
		{
			// A null value throws ArgumentNullException from CollectionBase validation; otherwise
			// the base hook sets the parent link and registers events, and the new index is
			// returned.
			return List.Add(value);
		}

		public void Remove(Goal value)
		{
			List.Remove(value);
		}

		public bool Contains(Goal value)
		{
			return List.Contains(value);
		}

		public int IndexOf(Goal value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		protected GoalCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
