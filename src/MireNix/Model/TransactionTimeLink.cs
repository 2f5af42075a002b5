/*
 * Holds a link between a master object and a client object, together with a link style and an
 * integer lag, and saves and restores these through custom ISerializable serialization. A new
 * instance starts with the StopToStart style from the TimeItemLinkStyle enum. After
 * deserialization, the style is restored as a string instead. Each value is written and read
 * inside its own try block, so a missing or failing entry is logged to the console and the
 * remaining values are still processed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;

using PlexityHide.GTP;

using MireNix.Base;

namespace MireNix.Model
{
    /// <summary>
    /// Summary description for TransactionTimeLink.
    /// </summary>
    [Serializable()]
    public class TransactionTimeLink : BriveroBaseClass
    {
        /// <summary>
        /// Master and client are typed as plain object and are stored and restored as such, so
        /// whatever the caller assigns goes through the formatter unchanged.
        /// </summary>
        private Object master = null;
        private Object client = null;
        /// <summary>
        /// Holds the TimeItemLinkStyle value set by the default constructor, or a string when the
        /// object came from deserialization, so code reading Linking must allow for either runtime
        /// type.
        /// </summary>
        private Object linking = null;
        /// <summary>
        /// The lag is 0 by default and is also set to 0 when the serialized entry is missing.
        /// </summary>
        private int lag = 0;

        public TransactionTimeLink()
        {
            linking = TimeItemLinkStyle.StopToStart;
        }

        #region " Properties "
        public Object Master
        {
            get { return master; }
            set { master = value; }
        }
        public Object Client
        {
            get { return client; }
            set { client = value; }
        }
        public Object Linking
        {
            get { return linking; }
            set { linking = value; }
        }
        public int Lag
        {
            get { return lag; }
            set { lag = value; }
        }

        #endregion

        #region " Serialization & Deserialization "
        /// <summary>
        /// Needed to serialize this object
        /// </summary>
        protected TransactionTimeLink(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The type name only labels the console messages written when an entry cannot be read.
            String thisType = (this.GetType()).Name.ToString();
            try
            {
                // Read back with object as the target type, so the value comes back as whatever
                // type was stored. If the entry is missing, the field stays null.
                this.master = info.GetValue("TransactionTimeLinkMaster", (new Object()).GetType());
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                System.Console.WriteLine("Missing parameter : '" + thisType + " - Master' : " + e.Message.ToString());
            }

            try
            {
                this.client = info.GetValue("TransactionTimeLinkClient", (new Object()).GetType());
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                System.Console.WriteLine("Missing parameter : '" + thisType + " - Client' : " + e.Message.ToString());
            }

            try
            {
                // The style is read as a string. If the entry is missing, the fallback is the text
                // "StopToStart" rather than the enum value, so Linking holds a string after any
                // deserialization.
                this.linking = info.GetString("TransactionTimeLinkTransactionLinkStyle");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                this.linking = "StopToStart";
                System.Console.WriteLine("Missing parameter : '" + thisType + " - Client' : " + e.Message.ToString());
            }
            try
            {
                // A missing lag entry falls back to 0, which matches the default of a new
                // instance.
                this.lag = info.GetInt32("TransactionTimeLinkLag");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                this.lag = 0;
                System.Console.WriteLine("Missing parameter : '" + thisType + " - Client' : " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Needed to serialize this object
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        override public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base values go into the same SerializationInfo first. The keys below must match
            // exactly the names the protected constructor reads, or those values fall back to
            // their defaults on load.
            base.GetObjectData(info, context);
            String thisType = (this.GetType()).Name.ToString();
            try
            {
                info.AddValue("TransactionTimeLinkMaster", master);
            }
            catch (System.ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + thisType + " - Master' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + thisType + " - Master' : " + e.Message.ToString());
            }

            try
            {
                info.AddValue("TransactionTimeLinkClient", client);
            }
            catch (System.ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + thisType + " - Client' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + thisType + " - Client' : " + e.Message.ToString());
            }

            try
            {
                // Linking is written as whatever object it currently holds: the enum from the
                // constructor, or the string from an earlier deserialization.
                info.AddValue("TransactionTimeLinkTransactionLinkStyle", linking);
            }
            catch (System.ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + thisType + " - Linking' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + thisType + " - Linking' : " + e.Message.ToString());
            }

            try
            {
                // Lag is an int, so this entry pairs with the GetInt32 call in the constructor.
                info.AddValue("TransactionTimeLinkLag", lag);
            }
            catch (System.ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + thisType + " - Lag' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + thisType + " - Lag' : " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Needed to serialize this object
        /// </summary>
        override public void OnDeserialization(object sender)
        {
            // Adds nothing beyond the base class; no field here needs fixing up after load.
            base.OnDeserialization(sender);
        }
        #endregion
    }
}
