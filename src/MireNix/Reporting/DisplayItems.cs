/*
 * Keeps the items of a drawing surface in insertion order, paints them in that order and finds
 * which items lie under a point. Entries must be DisplayLayout instances, because the indexer and
 * both loops cast to that type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using System.Collections;
using System.Drawing.Design;

using MireNix.Base;

namespace MireNix.Reporting
{
    public class DisplayItems : System.Collections.CollectionBase
    {
        public event EventHandler BeforeItemSelection;
        public event EventHandler ItemSelected;
        public event EventHandler AfterItemSelection;

        public DisplayLayout this[int index]
        {
	        get 
            {
                // An index outside the list throws inside the try; the error is logged and shown
                // through the shared message display, and the getter returns null.
                try
                {
                    return (DisplayLayout)base.List[index];
                }
                catch (Exception ex)
                {
                    Helper.Logger.Error("DisplayItems", ex);
                    Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
                    return null;
                }
	        }
        }

        /// <summary>
        /// Goes straight to InnerList, so the insert and remove hooks of CollectionBase are not
        /// called, and any object is accepted here.
        /// </summary>
        public void Add(object item)
        {
            InnerList.Add(item);
        }

        public void Remove(object item)
        {
            InnerList.Remove(item);
        }

        public DisplayBase FindSelectedItem(int X, int Y, bool raiseEvents)
        {
            DisplayLayout foundItem = null;

            try
            {
                // Cycle through array, and check bounds of item
                foreach (DisplayLayout item in this.List)
                {
                    // Every item is tested, not only the first hit. IsItemSelected uses an inset
                    // box: with location (10,10) and size 100x50, a point matches for X from 12 to
                    // 106 and Y from 12 to 56.
                    if (item.IsItemSelected(X, Y))
                    {
                        if (raiseEvents)
                        {
                            // For each hit, the three events fire in this order with the item as
                            // sender. If a handler throws, the scan stops, and that item is not
                            // returned.
                            if (BeforeItemSelection != null) BeforeItemSelection(item, new EventArgs());
                            if (ItemSelected != null) ItemSelected(item, new EventArgs());
                            if (AfterItemSelection != null) AfterItemSelection(item, new EventArgs());
                        }

                        // Each hit overwrites the previous one, so the last matching item in the
                        // list is returned, which is the one DrawItems paints last.
                        foundItem = item;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.Logger.Error("DisplayItems", ex);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }

            return foundItem;
        }

          

        public void DrawItems(Graphics g)
        {
            if (this.InnerList.Count == 0) 
                return;

            // Cycle through array, and display item
            foreach (DisplayLayout item in this.InnerList)
            {
                item.Draw(g);
            }
        }
    }
}
