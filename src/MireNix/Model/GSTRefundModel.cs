using System;

namespace MireNix.Model
{
	/// <summary>
	/// One consumption tax refund of a project: the date it is paid, the period it was worked out
	/// for, and the amount (tax paid less tax collected). The project keeps lists of these per
	/// reporting period type.
	/// </summary>
	[Serializable]
	public class GSTRefundModel
	{
		/// <summary>
		/// Date the refund is paid.
		/// </summary>
		public DateTime PaymentDate { get; set; }

		/// <summary>
		/// Start of the time period the refund was worked out in.
		/// </summary>
		public DateTime CurrentDate { get; set; }

		/// <summary>
		/// Amount refunded; negative when more tax was collected than paid.
		/// </summary>
		public decimal Value { get; set; }
	}
}
