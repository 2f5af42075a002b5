// Stand-in for Infragistics' value list items (Infragistics.Win; the real library can't be had
// here): an item pairs a data value with the text shown for it; combo editors and option sets
// list them and give back the data value of the chosen one.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win
{
    /// <summary>An entry of a value list: DataValue plus the DisplayText shown for it.</summary>
    public class ValueListItem
    {
        private string displayText;
        private Appearance appearance;

        public ValueListItem() { }
        public ValueListItem(object dataValue) { DataValue = dataValue; }
        public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; this.displayText = displayText; }

        public object DataValue { get; set; }
        public object Tag { get; set; }

        /// <summary>The shown text; the data value's text when none was given.</summary>
        public string DisplayText
        {
            get { return displayText ?? (DataValue == null ? string.Empty : DataValue.ToString()); }
            set { displayText = value; }
        }

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set { appearance = value; }
        }

        public override string ToString() { return DisplayText; }
    }

    /// <summary>The items of a value list. Owners listen to <see cref="Changed"/>.</summary>
    public class ValueListItemsCollection : IList
    {
        private readonly List<ValueListItem> items = new List<ValueListItem>();

        /// <summary>Raised after any change of the list.</summary>
        public event EventHandler Changed;

        private void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }

        public ValueListItem Add(ValueListItem item)
        {
            items.Add(item);
            OnChanged();
            return item;
        }

        public ValueListItem Add(object dataValue)
        {
            ValueListItem item = dataValue as ValueListItem;
            return Add(item ?? new ValueListItem(dataValue));
        }

        public ValueListItem Add(object dataValue, string displayText)
        {
            return Add(new ValueListItem(dataValue, displayText));
        }

        public void AddRange(ValueListItem[] range)
        {
            items.AddRange(range);
            OnChanged();
        }

        public void Insert(int index, ValueListItem item)
        {
            items.Insert(index, item);
            OnChanged();
        }

        public void Remove(ValueListItem item)
        {
            if (items.Remove(item)) OnChanged();
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
            OnChanged();
        }

        public void Clear()
        {
            items.Clear();
            OnChanged();
        }

        public int Count { get { return items.Count; } }

        public ValueListItem this[int index] { get { return items[index]; } }

        public int IndexOf(ValueListItem item) { return items.IndexOf(item); }

        public bool Contains(ValueListItem item) { return items.Contains(item); }

        /// <summary>Index of the first item whose DataValue equals <paramref name="dataValue"/>, or -1.</summary>
        public int IndexOfDataValue(object dataValue)
        {
            for (int i = 0; i < items.Count; i++)
                if (Equals(items[i].DataValue, dataValue)) return i;
            return -1;
        }

        /// <summary>Sorts the items by their text.</summary>
        public void Sort(ValueListSortStyle style)
        {
            if (style == ValueListSortStyle.None) return;
            List<ValueListItem> sorted = new List<ValueListItem>(items);
            sorted.Sort((a, b) => string.Compare(a.DisplayText, b.DisplayText, StringComparison.CurrentCultureIgnoreCase));
            if (style == ValueListSortStyle.Descending) sorted.Reverse();
            items.Clear();
            items.AddRange(sorted);
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

        #region IList
        object IList.this[int index] { get { return items[index]; } set { items[index] = (ValueListItem)value; OnChanged(); } }
        int IList.Add(object value) { Add(value); return items.Count - 1; }
        bool IList.Contains(object value) { return items.Contains(value as ValueListItem); }
        int IList.IndexOf(object value) { return items.IndexOf(value as ValueListItem); }
        void IList.Insert(int index, object value) { Insert(index, value as ValueListItem ?? new ValueListItem(value)); }
        void IList.Remove(object value) { Remove(value as ValueListItem); }
        bool IList.IsFixedSize { get { return false; } }
        bool IList.IsReadOnly { get { return false; } }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        #endregion
    }
}
