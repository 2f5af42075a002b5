/*
 * A typed front over the inherited List for TaxDutyEffectiveness items, the payment terms of a tax
 * or duty; each member hands its call straight to List and the indexer casts on the way out.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the payment terms of a tax or duty.
	/// </summary>
	[Serializable()]
	[Description("Contains the payment terms of a tax or duty.")]
	[CategoryAttribute("Details")]
	public class TaxDutyEffectivenessCollection : BriveroBaseCollection
	{
		public TaxDutyEffectiveness this[int index]
		{
			// The cast throws InvalidCastException if the slot holds anything other than a
			// TaxDutyEffectiveness.
			get { return (TaxDutyEffectiveness)List[index]; }
			set { List[index] = value; }
		}

		public TaxDutyEffectivenessCollection()
		{
		}

		public int Add(TaxDutyEffectiveness value)
		{
			return List.Add(value);
		}

		public void Remove(TaxDutyEffectiveness value)
		{
			List.Remove(value);
		}

		public bool Contains(TaxDutyEffectiveness value)
		{
			return List.Contains(value);
		}

		public int IndexOf(TaxDutyEffectiveness value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		/// <summary>
		/// The formatter calls this when loading; the class keeps no fields of its own, so all
		/// stored state is left to the base constructor.
		/// </summary>
		protected TaxDutyEffectivenessCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
