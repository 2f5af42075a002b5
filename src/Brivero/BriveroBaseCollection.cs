using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;

using MireNix;
using MireNix.Base;

namespace Brivero
{
    /// <summary>
    /// The base class for all calmevia collections. It relays the events of its items to whoever
    /// registered the collection (see BriveroBaseClass.RegisterCollection), keeps the parent
    /// relationships of the items, and serialises and clones its items. The typed collections only
    /// add their typed indexer and methods.
    /// </summary>
    [Serializable]
    public class BriveroBaseCollection : CollectionBase, ICalmeviaEvents, ICloneable, ISerializable, IDeserializationCallback, ICustomTypeDescriptor
    {
        #region local variables

        internal bool disableEvents;
        internal object parent;
        internal object rootParent;

        /// <summary>
        /// When false, items added are not registered, so their events do not flow through this
        /// collection (used for the working lists a calculation rebuilds).
        /// </summary>
        internal bool canEventsBeRegistered = true;

        #endregion

        #region Events

        /// <summary>
        /// event raised when an item of the collection raises its textual event.
        /// </summary>
        public event System.EventHandler TextualEvent;

        /// <summary>
        /// event raised when an item of the collection needs recalculating.
        /// </summary>
        public event System.EventHandler CalculateEvent;

        /// <summary>
        /// event raised when an item of the collection needs recalculating because of a date.
        /// </summary>
        public event System.EventHandler DateEvent;

        /// <summary>
        /// event raised when an item of the collection only needs its display refreshed.
        /// </summary>
        public event System.EventHandler RefreshDisplayEvent;

        #endregion

        #region Constructors

        public BriveroBaseCollection()
        {
        }

        #endregion

        #region props

        /// <summary>
        /// The item at index, untyped; the typed collections hide it with a typed indexer.
        /// </summary>
        public object this[int index]
        {
            get { return List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// The owner of this collection, which is also the parent of its items: setting it
        /// restores the parent link of every item (the items do not save it), and items added
        /// later get it too. Only the link is set, so the items' parent hooks do not run.
        /// </summary>
        [Browsable(false)]
        public object Parent
        {
            get { return this.parent; }
            set
            {
                this.parent = value;
                foreach (object item in InnerList)
                {
                    SetParentLink(item);
                }
            }
        }

        /// <summary>
        /// The consolidated root owner of this collection.
        /// </summary>
        [Browsable(false)]
        public object RootParent
        {
            get { return this.rootParent; }
            set { this.rootParent = value; }
        }

        [Browsable(false)]
        public bool CanEventsBeRegistered
        {
            get { return this.canEventsBeRegistered; }
            set { this.canEventsBeRegistered = value; }
        }

        /// <summary>
        /// The live inner list; changes made through it bypass the registration of the items.
        /// </summary>
        [Browsable(false)]
        public ArrayList InnerItems
        {
            get { return InnerList; }
        }

        #endregion

        #region public methods

        public int Add(object value)
        {
            return List.Add(value);
        }

        public void Remove(object value)
        {
            List.Remove(value);
        }

        public bool Contains(object value)
        {
            return List.Contains(value);
        }

        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        public void Sort(IComparer comparer)
        {
            InnerList.Sort(comparer);
        }

        /// <summary>
        /// The first item whose description or text (ToString, which the drop-down lists show) is
        /// key. Throws an ArgumentException when there is none, which the drop-down converters
        /// turn into their conversion message.
        /// </summary>
        public object GetItem(string key)
        {
            foreach (object item in List)
            {
                if (ItemText(item) == key || (item != null && item.ToString() == key))
                {
                    return item;
                }
            }
            throw new ArgumentException("'" + key + "' is not in the collection");
        }

        /// <summary>
        /// The descriptions of the items separated by ", "; an empty collection gives "".
        /// </summary>
        public string ItemsDisplay()
        {
            StringBuilder sb = new StringBuilder();
            foreach (object item in List)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(ItemText(item));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gives this collection and every item the parent and root parent; each item then passes
        /// them on to its own children (AfterParentRelationShip).
        /// </summary>
        public void ResetParentRelationships(object parent, object rootParent)
        {
            this.parent = parent;
            this.rootParent = rootParent;
            foreach (object item in List)
            {
                if (item is BriveroBaseClass)
                {
                    ((BriveroBaseClass)item).UpdateParentRelationships(parent, rootParent);
                }
            }
        }

        /// <summary>
        /// Registers every item once more, so that items read from a file or added through
        /// InnerItems pass their events on. Raises no event.
        /// </summary>
        public void Refresh()
        {
            foreach (object item in List)
            {
                RegisterItem(false, item);
                RegisterItem(canEventsBeRegistered, item);
            }
        }

        public void Calculate()
        {
            if (!disableEvents && CalculateEvent != null)
            {
                CalculateEvent(this, new System.EventArgs());
            }
        }

        public void DateItemChanged()
        {
            if (!disableEvents && DateEvent != null)
            {
                DateEvent(this, new System.EventArgs());
            }
        }

        public void TextItemChanged()
        {
            if (!disableEvents && TextualEvent != null)
            {
                TextualEvent(this, new System.EventArgs());
            }
        }

        #endregion

        #region item event handlers

        // The relays pass the item that raised the event on as the sender, like BriveroBaseClass.

        private void Value_TextualEvent(object sender, EventArgs e)
        {
            if (!disableEvents && TextualEvent != null)
            {
                TextualEvent(sender, e);
            }
        }

        private void Value_CalculateEvent(object sender, EventArgs e)
        {
            if (!disableEvents && CalculateEvent != null)
            {
                CalculateEvent(sender, e);
            }
        }

        private void Value_DateEvent(object sender, EventArgs e)
        {
            if (!disableEvents && DateEvent != null)
            {
                DateEvent(sender, e);
            }
        }

        private void Value_RefreshDisplayEvent(object sender, EventArgs e)
        {
            if (!disableEvents && RefreshDisplayEvent != null)
            {
                RefreshDisplayEvent(sender, e);
            }
        }

        /// <summary>
        /// Subscribes (register true) or unsubscribes this collection's relays to an item's events.
        /// Items that are not calmevia classes are left alone.
        /// </summary>
        private void RegisterItem(bool register, object item)
        {
            BriveroBaseClass value = item as BriveroBaseClass;
            if (value == null)
                return;

            if (register)
            {
                value.CalculateEvent += new EventHandler(Value_CalculateEvent);
                value.DateEvent += new EventHandler(Value_DateEvent);
                value.TextualEvent += new EventHandler(Value_TextualEvent);
                value.RefreshDisplayEvent += new EventHandler(Value_RefreshDisplayEvent);
            }
            else
            {
                value.CalculateEvent -= new EventHandler(Value_CalculateEvent);
                value.DateEvent -= new EventHandler(Value_DateEvent);
                value.TextualEvent -= new EventHandler(Value_TextualEvent);
                value.RefreshDisplayEvent -= new EventHandler(Value_RefreshDisplayEvent);
            }
        }

        /// <summary>
        /// Gives an item this collection's parent and, when there is one, its root parent.
        /// </summary>
        private void SetParentLink(object item)
        {
            BriveroBaseClass value = item as BriveroBaseClass;
            if (value == null || this.parent == null)
                return;

            value.parent = this.parent;
            if (this.rootParent != null)
            {
                value.rootParent = this.rootParent;
            }
        }

        private static string ItemText(object item)
        {
            if (item is BriveroBaseItemClass)
            {
                return ((BriveroBaseItemClass)item).Description;
            }
            return item == null ? "" : item.ToString();
        }

        #endregion

        #region CollectionBase hooks

        // Adding or removing an item raises no event: the owners rebuild some collections inside
        // their own calculation, which would otherwise start again.

        protected override void OnInsertComplete(int index, object value)
        {
            SetParentLink(value);
            if (canEventsBeRegistered)
            {
                RegisterItem(true, value);
            }
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            RegisterItem(false, value);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            SetParentLink(newValue);
            RegisterItem(false, oldValue);
            if (canEventsBeRegistered)
            {
                RegisterItem(true, newValue);
            }
        }

        protected override void OnClear()
        {
            foreach (object item in InnerList)
            {
                RegisterItem(false, item);
            }
        }

        #endregion

        #region Cloning

        /// <summary>
        /// An independent deep copy through a binary serialise round-trip: the items are copied,
        /// the parents and event subscribers are not. Returns null after showing the error when it
        /// fails.
        /// </summary>
        public object Clone()
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ms = new MemoryStream();
                bf.Serialize(ms, this);
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                bf.Binder = new CalmeviaVersionToBriveroVersionDeserializationBinder();
                return bf.Deserialize(ms);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Serialization constructor: reads the items; their events are registered in
        /// OnDeserialization, once they are complete.
        /// </summary>
        protected BriveroBaseCollection(SerializationInfo info, StreamingContext context)
        {
            // Each item is kept under its own name: a reference held straight in the info is
            // resolved before this constructor runs, whereas the elements of a stored array may
            // not be filled in yet.
            try
            {
                int count = info.GetInt32("BriveroBaseCollectionCount");
                for (int i = 0; i < count; i++)
                {
                    InnerList.Add(info.GetValue("BriveroBaseCollectionItem" + i.ToString(), typeof(object)));
                }
            }
            catch (SerializationException x)
            {
                Console.WriteLine("Missing parameter : 'BriveroBaseCollection - Items' : " + x.Message.ToString());
            }
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                info.AddValue("BriveroBaseCollectionCount", InnerList.Count);
                for (int i = 0; i < InnerList.Count; i++)
                {
                    info.AddValue("BriveroBaseCollectionItem" + i.ToString(), InnerList[i], typeof(object));
                }
            }
            catch (Exception x)
            {
                Console.WriteLine("Exception : 'BriveroBaseCollection - Items' : " + x.Message.ToString());
            }
        }

        #endregion

        #region IDeserialisationCallback Members

        public virtual void OnDeserialization(object sender)
        {
            Refresh();
        }

        #endregion

        #region ICustomTypeDescriptor Members

        // A property grid showing the collection lists its items, one row "#index" each.

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public PropertyDescriptorCollection GetProperties()
        {
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);
            for (int i = 0; i < List.Count; i++)
            {
                pds.Add(new BriveroBasePropertyDescriptor(this, i));
            }
            return pds;
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion
    }
}
