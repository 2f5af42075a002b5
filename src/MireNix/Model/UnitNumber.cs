/*
 * Represents an item whose own data is a single unit count, which defaults to 1.0. Every
 * assignment to that count runs Calculate. ToString and ClassName provide display text. The count
 * is saved under "UnitNumberUnits" through custom ISerializable serialization, and a missing entry
 * on load falls back to 1.0.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;

using MireNix.Base;

namespace MireNix.Model {
    /// <summary>
    /// Summary description for UnitNumber.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(BriveroDCFConverter))]
    [Description("Enter facility amount for this loan.")]
    [Category("Details")]
    public class UnitNumber : BriveroBaseItemClass
    {
        #region " Properties "

        /// <summary>
        /// The initial 1.0 matches the DefaultValue attribute below, so a property grid treats an
        /// unchanged count as the default.
        /// </summary>
        protected Double numberOfUnits = 1.0;
        [Description("Enter unit amount for this item")]
        [Category("Details")]
        [DefaultValue(typeof(Double), "1.0")]
        public Double Units
        {
            get { return this.numberOfUnits; }
            set
            {
                this.numberOfUnits = value;
                // Calculate runs on every assignment, including one that sets the same value
                // again.
                this.Calculate();
            }
        }
        #endregion

        public UnitNumber() 
        {
        }

        public override String ToString()
        {
            // Shows the inherited description field only; the unit count does not appear in the
            // text.
            return this.description.ToString();
        }

       public override String ClassName()
        {
            return "Unit Number";
        }
       
        #region " Serialization & Deserialization "
       /// <summary>
        /// Needed to serialize this object
        /// </summary>
        protected UnitNumber(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            String thisType = (this.GetType()).Name.ToString();
            try
            {
                // The field is set directly rather than through Units, so Calculate is not run
                // while deserializing.
                this.numberOfUnits = info.GetDouble("UnitNumberUnits");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                // Falling back to 1.0 keeps a loaded object equal to a newly constructed one when
                // the entry is absent.
                this.numberOfUnits = 1.0;
                System.Console.WriteLine("Missing parameter : '" + thisType + " - Units' : " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Needed to serialize this object
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        override public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            String thisType = (this.GetType()).Name.ToString();
           try
            {
                // Written as a double, matching the GetDouble call in the protected constructor.
                info.AddValue("UnitNumberUnits", this.numberOfUnits);
            }
            catch (System.ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + thisType + " - Units' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + thisType + " - Units' : " + e.Message.ToString());
            }
        }

       /// <summary>
        /// Needed to serialize this object
        /// </summary>
        override public void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion

    }
}
