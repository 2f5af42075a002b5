/*
 * Adds three notifications to the display hierarchy: item changed, item selected and all selected.
 * Each has two raisers. One sends this item with new empty arguments. The other forwards a given
 * sender and arguments, so another object can relay its own event through this item. Property
 * setters further down the hierarchy call RaiseItemChanged after each change.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace MireNix.Reporting
{
    /// <summary>
    /// Reference to standard layout settings.
    /// </summary>
    [Category("Settings"), Description("Reference to standard layout settings.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DisplayEvents : DisplayBase
    {
        public event EventHandler ItemChanged;
        public event EventHandler ItemSelected;
        public event EventHandler AllSelected;

        public DisplayEvents()
            : base()
        {

        }

        #region Event Invoker Methods

        public void RaiseItemChanged()
        {
            // The null check skips the call when there are no subscribers; invoking an event with
            // no handlers would throw NullReferenceException.
            if (ItemChanged != null)
                ItemChanged(this, new EventArgs());
        }

        /// <summary>
        /// Forwarding variant, so subscribers see the caller's sender and arguments rather than
        /// this item.
        /// </summary>
        public void RaiseItemChanged(object sender, EventArgs e)
        {
            if (ItemChanged != null)
                ItemChanged(sender, e);
        }

        public void RaiseItemSelected()
        {
            if (ItemSelected != null)
                ItemSelected(this, new EventArgs());
        }

        public void RaiseItemSelected(object sender, EventArgs e)
        {
            if (ItemSelected != null)
                ItemSelected(sender, e);
        }

        public void RaiseAllSelected()
        {
            if (AllSelected != null)
                AllSelected(this, new EventArgs());
        }

        public void RaiseAllSelected(object sender, EventArgs e)
        {
            if (AllSelected != null)
                AllSelected(sender, e);
        }
        #endregion

        public virtual void OnItemChanged()
        {

        }

        public virtual void OnItemSelected()
        {

        }

        public virtual void OnAllSelected()
        {

        }
    }
}
