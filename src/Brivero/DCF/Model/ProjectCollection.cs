using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Base;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the projects of a master project.
	/// </summary>
	[Serializable()]
	[Description("Contains the projects of a master project.")]
	[CategoryAttribute("Details")]
	public class ProjectCollection : BriveroBaseCollection
	{
		public Project this[int index]
		{
			get { return (Project)List[index]; }
			set { List[index] = value; }
		}

		public ProjectCollection()
		{
		}

		public int Add(Project value)
		{
			return List.Add(value);
		}

		public void Remove(Project value)
		{
			List.Remove(value);
		}

		public bool Contains(Project value)
		{
			return List.Contains(value);
		}

		public int IndexOf(Project value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Copies the gantt links of every project into its time links, so that they are saved.
		/// A project that was never shown has no gantt and keeps the links it was read with.
		/// </summary>
		public void SaveGanttLinkDetails()
		{
			foreach (Project project in List)
			{
				if (project.gantt != null)
				{
					project.RebuildTransactionTimeLinksFromTimeItemLinks();
				}
			}
		}
		#region Serialize/Deserialize
		protected ProjectCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
