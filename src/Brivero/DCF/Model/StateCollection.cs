/*
 * Typed list of State items with no logic of its own; membership changes run the base hooks for
 * parent links and event registration.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the states and regions with their taxes and duties.
	/// </summary>
	[Serializable()]
	[Description("Contains the states and regions with their taxes and duties.")]
	[CategoryAttribute("Details")]
	public class StateCollection : BriveroBaseCollection
	{
		public State this[int index]
		{
			get { return (State)List[index]; }
			// Replacing an entry stops the events from the old State and starts those from the new
			// one when registration is enabled.
			set { List[index] = value; }
		}

		public StateCollection()
		{
		}

		public int Add(State value)
		{
			return List.Add(value);
		}

		public void Remove(State value)
		{
			List.Remove(value);
		}

		public bool Contains(State value)
		{
			return List.Contains(value);
		}

		public int IndexOf(State value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		protected StateCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
