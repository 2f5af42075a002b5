using System;
using System.IO;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using System.Windows.Forms;

using System.Globalization;

using System.ComponentModel;
using Brivero;

// The Feasibilty Base for classes used in Feasibilty

// This module is used quite extensively by this DLL as it digests all events
// raised by the system, making the interface easier to mainatain and more
// robust, and simpler to implement future changes


namespace MireNix.Base
{
    [Serializable]
    public abstract class BriveroBase
    {
        /// <summary>
        /// Returns a fresh en-US currency format with no decimals each time, so callers may change
        /// it without affecting one another.
        /// </summary>
        public static NumberFormatInfo CurrencyNoCents
        {
            get
            {
                NumberFormatInfo numberFormatInfo = new CultureInfo("en-US", false).NumberFormat;

                numberFormatInfo.CurrencyDecimalDigits = 0;
                return numberFormatInfo;
            }
        }
    }


    #region Calmevia|Brivero Feasibilty base classes

    /// <summary>
    /// The base class for all calmevia classes, this class gives security over resuse and implemenation,
    /// and it enables events to flow automatically through the system to respond consistently.
    /// </summary>
    [Serializable]
    public class BriveroBaseClass : BriveroBase, ICalmeviaEvents, IRegister, IRegisterCollection, ICloneable, ISerializable, IDeserializationCallback
    {

        #region local variables

        internal bool disableEvents;
        internal object parent;
        internal object rootParent;

        #endregion

        #region CalmeviaERP Events that are raised automatically by consumer of methods

        /// <summary>
        /// event to update when the new textual data is entered into Brivero.
        /// this will typically happen where a grid is being edited and only
        /// update the workings to the data where a textual patch of data
        /// is entered.
        /// </summary>
        public event System.EventHandler TextualEvent;


        /// <summary>
        /// event to update when the data needs recalculating.
        /// usually when you affect an underlying class you raise this type
        /// of event.
        /// </summary>
        public event System.EventHandler CalculateEvent;

        /// <summary>
        /// event to update when the data needs recalculating scaling to the date.
        /// usually when you affect an underlying class based on dates you raise this type
        /// of event.
        /// </summary>
        public event System.EventHandler DateEvent;

        /// <summary>
        /// event raised when this item is disposed.
        /// </summary>
        public event System.EventHandler DisposeEvent;

        /// <summary>
        /// event to update the display grid or grids only, to reflect current data, 
        /// dispose event or calculate event are never raised.
        /// </summary>
        public event System.EventHandler RefreshDisplayEvent;

        #endregion

        #region Constructors

        /// <summary>
        /// default constructor for a CalmeviaERP Base Class.
        /// </summary>
        public BriveroBaseClass()
        {}
        #endregion

        #region props
        
        [Browsable(false)]
        public bool DisableEvents
        {
            get { return disableEvents; }
            // Turning events back on raises a single Calculate, so any changes made while they
            // were off get recalculated.
            set
            {
                disableEvents = value;
                if (!value)
                    Calculate();
            }
        }

        /// <summary>
        /// internal flag to deterine if the calculate event is registed.
        /// </summary>
        [Browsable(false)]
        public bool IsRegistered
        {
            get
            {
                if (CalculateEvent == null)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// internal flag to deterine if the date event is registed.
        /// </summary>
        [Browsable(false)]
        public bool IsDateRegistered
        {
            get
            {
                if (DateEvent == null)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// internal flag to deterine if the textual events is registed.
        /// </summary>
        [Browsable(false)]
        public bool IsTextRegistered
        {
            get
            {
                if (TextualEvent == null)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// The owner of this calmevia property
        /// </summary>
        [Browsable(false)]
        public object Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                // The OnParentSet hook runs while the old parent is still in place; AfterParentSet
                // sees the new one.
                OnParentSet();
                this.parent = value;
                AfterParentSet();
            }
        }

        /// <summary>
        /// The owner of this calmevia consolidated property root
        /// </summary>
        [Browsable(false)]
        public object RootParent
        {
            get
            {
                return this.rootParent;
            }
            set
            {
                this.rootParent = value;
            }

        }

        #endregion

        #region public methods

        /// <summary>
        /// event is raised when this item is disposed, this is specifically for the items that
        /// have subscribed to this event.
        /// </summary>
        public void DisposeItem()
        {
            // OnDisposeItem and the event both run only when someone has subscribed.
            if (DisposeEvent != null)
            {
                OnDisposeItem();
                DisposeEvent((object)this, new System.EventArgs());
            }
        }

        /// <summary>
        /// event is raised when this item is updated, 
        /// this is the broadcast method that is used by
        /// all base calculate events.
        /// </summary>
        public void Calculate()
        {
            // OnEventRaised runs even with no subscribers, but the On and After hooks run only
            // around an actual broadcast. Exceptions are shown to the user and never propagate.
            if (!disableEvents)
            {
                try
                {
                    OnEventRaised();
                    if (CalculateEvent != null)
                    {
                        OnCalculate();
                        CalculateEvent((object)this, new System.EventArgs());
                        AfterCalculate();
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
        }


        /// <summary>
        /// event is raised when this item is updated, 
        /// this is the broadcast method that is used by
        /// all base date events such as payment periods.
        /// </summary>
        public void DateItemChanged()
        {
            if (!disableEvents)
            {
                try
                {
                    OnEventRaised();
                    if (DateEvent != null)
                    {
                        OnDateItemChanged();
                        DateEvent((object)this, new System.EventArgs());
                        AfterDateItemChanged();
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
        }


        /// <summary>
        /// event is raised when this item is updated, 
        /// textually and a calculation is not needed
        /// </summary>
        public void TextItemChanged()
        {
            if (!disableEvents)
            {
                try
                {
                    OnEventRaised();
                    if (TextualEvent != null)
                    {
                        OnTextItemChanged();
                        TextualEvent((object)this, new System.EventArgs());
                        AfterTextItemChanged();
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
        }


        /// <summary>
        /// event is raised when this item is updated, need to update
        /// display only, usually after calculations have taken place for
        /// ie. markup changed, display on screen of revenue changed.
        /// </summary>
        public void RefreshDisplay()
        {
            if (!disableEvents)
            {
                try
                {
                    OnEventRaised();
                    if (RefreshDisplayEvent != null)
                    {
                        OnRefreshDisplay();
                        RefreshDisplayEvent((object)this, new System.EventArgs());
                        AfterRefreshDipslay();
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
        }

        #endregion

        #region child event handlers
        
        /// <summary>
        /// the textual event that is caught by the current class is
        /// raised when ever any member variable textual 'Event'
        /// is raised in the underlying classes members.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">textual EventArgs</param>

        public void Value_TextualEvent(object sender, EventArgs e)
        {

            if (!disableEvents)
            {
                try
                {
                    OnEventRaised();
                    if (TextualEvent != null)
                    {
                        OnTextItemChanged();
                        // The original sender is passed up unchanged, so the top-level handler
                        // sees the child that changed. Unlike the other relays, this one calls no
                        // After hook.
                        TextualEvent(sender, e);
                    }
                }
                catch (Exception x)
                {
                    MessageBox.Show(x.Message);
                }
            }
        }

        /// <summary>
        /// the calculate event that is caught by the current class is
        /// raised when ever any member variable calculate 'Event'
        /// is raised in the underlying classes members.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">calculate EventArgs</param>
        public void Value_CalculateEvent(object sender, EventArgs e)
        {

            if (!disableEvents)
            {
                try
                {
                    OnEventRaised();
                    if (CalculateEvent != null)
                    {
                        OnCalculate();
                        CalculateEvent(sender, e);
                        AfterCalculate();
                    }
                }
                catch (Exception x)
                {
                    MessageBox.Show(x.Message);
                }
            }
        }


        /// <summary>
        /// the date event that is caught by the current class is
        /// raised when ever any member variable Date 'Event'
        /// is raised in the underlying classes members.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">date EventArgs</param>
        public void Value_DateEvent(object sender, EventArgs e)
        {

            if (!disableEvents)
            {
                try
                {
                    OnEventRaised();
                    if (DateEvent != null)
                    {
                        OnDateItemChanged();
                        DateEvent(sender, e);
                        AfterDateItemChanged();
                    }
                }
                catch (Exception x)
                {
                    MessageBox.Show(x.Message);
                }
            }
        }

        /// <summary>
        /// the refresh event that is caught by the current class is
        /// raised when ever any member variable refresh 'event'
        /// is raised in the underlying classes members.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">refresh EventArgs</param>
        public void Value_RefreshDisplayEvent(object sender, EventArgs e)
        {
            if (!disableEvents)
            {
                try
                {
                    OnEventRaised();
                    if (RefreshDisplayEvent != null)
                    {
                        OnRefreshDisplay();
                        RefreshDisplayEvent(sender, e);
                        AfterRefreshDipslay();
                    }
                }
                catch (Exception x)
                {
                    MessageBox.Show(x.Message);
                }
            }
        }
        #endregion

        #region Properties that need changing for flag Bug reports

        private void RaisEventNotification(string message)
        {
            MessageBox.Show(message);
            Console.WriteLine(message);
        }

        #endregion

        #region Object overriden methods and overloaded methods

        /// <summary>
        /// Connection to the parent and ROOT parent, this is usually set
        /// when the CalmeviaRitem class is all dressed up and ready to go
        /// </summary>
        /// <param name="parent">direct parent this item is inherited from.</param>
        /// <param name="rootParent">more distant parent this object.</param>
        
        public void UpdateParentRelationships(object parent, object rootParent)
        {

            // Fields are set directly here, so the OnParentSet and AfterParentSet hooks of the
            // Parent setter are skipped.
            try
            {
                this.parent = parent;
                this.rootParent = rootParent;
                AfterParentRelationShip(rootParent);
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message);
            }
        }

        #endregion

        #region  ICalmeviaRitemEvents
        public virtual void AfterParentRelationShip(object rootParent)
        {
        }

        public virtual void AfterCalculate()
        {
        }

        public virtual void AfterParentSet()
        {
        }

        public virtual void AfterDateItemChanged()
        {
        }

        public virtual void AfterTextItemChanged()
        {
        }

        public virtual void AfterRefreshDipslay()
        {
        }

        public virtual string ClassName()
        {
            return string.Concat("Calmevia Base Class");
        }

        public virtual void OnCalculate()
        {
        }

        public virtual void OnDateItemChanged()
        {
        }

        public virtual void OnParentSet()
        {
        }

        public virtual void OnTextItemChanged()
        {
        }

        public virtual void OnDisposeItem()
        {
        }
        public virtual void OnRefreshDisplay()
        {
        }

        public virtual void OnEventRaised()
        {
        }

        public virtual void BeforeClone()
        {
        }

        public virtual void AfterClone()
        {
        }
        #endregion

        #region Event Handler registration


        /// <summary>
        /// This method registers events, raised by this calmevia ritem ,or deregisters
        /// events when the base class is killed, it also deregisteres events for a 
        /// member variable to automatically flow from members to owners.
        /// </summary>
        /// <param name="register">If true register the events, false deregister the event</param>
        /// <param name="value">the child Calmevia variable to de/register against the current items events</param>

        public void Register(bool register, BriveroBaseClass value)
        {

            // Subscribes this item's relay handlers to all four child events. Call it with false
            // using the same child to unsubscribe; the disposal event is never relayed.
            if (value == null)
                return;

            if (register)
            {
                value.CalculateEvent +=
                    new EventHandler(Value_CalculateEvent);
                value.DateEvent +=
                    new EventHandler(Value_DateEvent);
                value.TextualEvent +=
                    new EventHandler(Value_TextualEvent);
                value.RefreshDisplayEvent +=
                    new EventHandler(Value_RefreshDisplayEvent);
            }
            else
            {
                // Removing works with a new delegate because delegate equality compares the target
                // and method.
                value.CalculateEvent -=
                    new EventHandler(Value_CalculateEvent);
                value.DateEvent -=
                    new EventHandler(Value_DateEvent);
                value.TextualEvent -=
                    new EventHandler(Value_TextualEvent);
                value.RefreshDisplayEvent -=
                    new EventHandler(Value_RefreshDisplayEvent);
            }
        }

        /// <summary>
        /// This method registers events, raised by this calmevia ritem ,or deregisters
        /// events when the base class is killed, it also deregisteres events for a 
        /// member variable to automatically flow from members to owners.
        /// </summary>
        /// <param name="register">If true register the events, false deregister the event</param>
        /// <param name="value">the child Calmevia variable to de/register against the current items events</param>

        public void RegisterCollection(bool register, BriveroBaseCollection value)
        {

            if (value == null)
                return;

            if (register)
            {
                value.CalculateEvent +=
                    new EventHandler(Value_CalculateEvent);
                value.DateEvent +=
                    new EventHandler(Value_DateEvent);
                value.TextualEvent +=
                    new EventHandler(Value_TextualEvent);
                value.RefreshDisplayEvent +=
                    new EventHandler(Value_RefreshDisplayEvent);
            }
            else
            {
                value.CalculateEvent -=
                    new EventHandler(Value_CalculateEvent);
                value.DateEvent -=
                    new EventHandler(Value_DateEvent);
                value.TextualEvent -=
                    new EventHandler(Value_TextualEvent);
                value.RefreshDisplayEvent -=
                    new EventHandler(Value_RefreshDisplayEvent);
            }
        }

        #endregion

        #region Cloning

        /// <summary>
        /// create a base clone by serialising our works
        /// the base handler is to the var object.
        /// </summary>
        public object Clone()
        {

            // Deep copy through a binary serialise round-trip. Types must be serialisable, and
            // event subscribers come along only if the formatter reaches them. Returns null after
            // showing the error when it fails.
            try
            {
                BeforeClone();

                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ms = new MemoryStream();
                bf.Serialize(ms, this);
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                // The binder is set only before deserialising, so it can map type names when the
                // stream is read back.
                bf.Binder = new CalmeviaVersionToBriveroVersionDeserializationBinder();
                object returnObj = bf.Deserialize(ms);

                AfterClone();

                return returnObj;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Use this method to call Clone() on a field value that is your user-defined type.
        /// </summary>
        /// <param name="value">The value to deep copy.</param>
        /// <returns>The Clone of Value.</returns>
        public static object DeepClone(object value)
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ms = new MemoryStream();

                bf.Serialize(ms, value);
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
        /// Serialization constructor
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected BriveroBaseClass(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// implementation of ISerializable.GetObjectData
        /// </summary>
        /// <param name="info">Info required to serialize</param>
        /// <param name="context">Streaming Context</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        #endregion

        #region IDeserialisationCallback Members
        public virtual void OnDeserialization(object sender)
        {
        }
        #endregion

    }

    [Serializable]
    [DefaultProperty("Description")]
    public class BriveroBaseItemClass : BriveroBaseClass
    {

        [Description("Short description outlining the function for this item.")]
        [Category("Details")]
        [DefaultValue(typeof(string), "new item")]
        public virtual string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                if (IsTextRegistered)
                    TextItemChanged();
            }
        }

        protected string description = "new item";

        #region Constructors

        public BriveroBaseItemClass()
            : base()
        {
        }

        protected BriveroBaseItemClass(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

            try
            {
                // Older streams without this entry keep the default "new item" and only log the
                // problem.
                description = (string)info.GetValue("CalmeviaBaseItemClassDescription", typeof(string));
            }
            catch (SerializationException x)
            {
                Console.WriteLine("Missing parameter : 'BriveroBaseItemClass - Description' : " + x.Message.ToString());
            }
        }
        #endregion

        #region ISerializable Memebers

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            try
            {
                // The key name has to match the one read by the serialisation constructor.
                info.AddValue("CalmeviaBaseItemClassDescription", description);
            }
            catch (ArgumentNullException x)
            {
                Console.WriteLine("Argument null exception : 'BriveroBaseItemClass - Description' : " + x.Message.ToString());
            }
            catch (Exception x)
            {
                Console.WriteLine("Exception : 'BriveroBaseItemClass - Description' : " + x.Message.ToString());
            }
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion

    }

    #endregion

}// namespace MireNix.Base
