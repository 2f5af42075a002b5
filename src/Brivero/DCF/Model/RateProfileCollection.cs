using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the dated percentages of a rate.
	/// </summary>
	[Serializable()]
	[Description("Contains the dated percentages of a rate.")]
	[CategoryAttribute("Details")]
	public class RateProfileCollection : BriveroBaseCollection
	{
		public RateProfile this[int index]
		{
			get { return (RateProfile)List[index]; }
			set { List[index] = value; }
		}

		public RateProfileCollection()
		{
		}

		public int Add(RateProfile value)
		{
			return List.Add(value);
		}

		public void Remove(RateProfile value)
		{
			List.Remove(value);
		}

		public bool Contains(RateProfile value)
		{
			return List.Contains(value);
		}

		public int IndexOf(RateProfile value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// The profile in force on date: the one with the latest effective date on or before it;
		/// null when every profile starts later.
		/// </summary>
		public RateProfile LastestRateProfile(DateTime date)
		{
			RateProfile latest = null;
			foreach (RateProfile profile in List)
			{
				if (profile.effectiveDate <= date && (latest == null || profile.effectiveDate > latest.effectiveDate))
				{
					latest = profile;
				}
			}
			return latest;
		}
		#region Serialize/Deserialize
		protected RateProfileCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
