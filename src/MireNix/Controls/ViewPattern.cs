/*
 * Panel base for recurrence views that holds a recurrence item and a display style. Each setter
 * runs virtual Before and After hooks around the assignment, which subclasses may override; here
 * the hooks, the initialiser and SetRecurrenceDisplay are empty.
 */
using System.ComponentModel;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;
using Brivero;


namespace MireNix.Controls
{
    public class ViewPattern : System.Windows.Forms.Panel
    {
		internal MireNix.Model.RecurrenceStyleBase recurrenceItem = null;
		private System.ComponentModel.Container components = null;
		internal MireNix.Model.Transaction transaction;
		internal RecurrenceDisplayEnum displayStyle = RecurrenceDisplayEnum.Expanded;

		public ViewPattern()
		{
			InitaliseRecurrence();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitaliseRecurrence()
		{
		}

		#region RecurrenceItem
		public virtual void BeforeRecurrenceItem()
		{
		}

		public virtual void AfterRecurrenceItem()
		{
		}

		public RecurrenceStyleBase RecurrenceItem
		{
			get
			{
				return(recurrenceItem);
			}
			set
			{
				// The Before hook runs while the old item is still stored, and the After hook sees
				// the new one.
				BeforeRecurrenceItem();
				recurrenceItem = value;
				AfterRecurrenceItem();
			}
		}
		#endregion

		#region Display
		public virtual void BeforeDisplay()
		{
		}

		public virtual void AfterDisplay()
		{
		}
		public RecurrenceDisplayEnum Display
		{
			get
			{
				return(displayStyle);
			}
			set
			{
				BeforeDisplay();
				displayStyle = value;
				AfterDisplay();
			}
		}
		#endregion

		/// <summary>
		/// Empty here; subclasses may override it.
		/// </summary>
		public virtual void SetRecurrenceDisplay()
		{
		}
    }
}
