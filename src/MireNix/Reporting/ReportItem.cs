using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.Serialization;

using Brivero.DCF;
using MireNix.Ledger;
using MireNix.Helper;
using MireNix.Base;
using Brivero;

namespace MireNix.Reporting
{
    /// <summary>
    /// A ReportItem class, that holds details on the general information for all reporting items, includes
    /// references to all of the items within, but does make use of an abstract class, to force the derived 
    /// items to contain specific methods for calculation.
    /// </summary>
    [Serializable()]
    [Description("Contains a list of current reporting items to display.")]
    [Category("Details")]
    public abstract class ReportItem : BriveroBaseItemClass
    {
        #region " Collections & Delegates "

        /// <summary>
        /// a collection of reporitem
        /// </summary>
        internal ReportItemCollection reportItems = null;

        /// <summary>
        /// type referece to data
        /// </summary>
        internal Type dataType = null;

        #endregion

        #region " Declaration "

        /// <summary>
        /// a ref to the format type for this entry, defines whether this is a decimal or a string, makes use 
        /// of the FormatTypeEnum type, and auto sets the dataType variable
        /// </summary>
        internal FormatTypeEnum formatType;

        /// <summary>
        /// reference to the displaytotals flag, determines if we must calculate the totals on screen
        /// </summary>
        internal bool displayTotals;

        /// <summary>
        /// reference to teh account treatment flag, currently only either make use of positive, or negative 
        /// values, in this method we can further define how we want to evaluate the impact on our totals
        /// </summary>
        internal AccountTreatmentEnum accountTreatment;

        /// <summary>
        /// Setting that defines how this item must be interpreted by  the byte converter while summing up
        /// for pie chart calculations
        /// </summary>
        internal ReportGroupClassificationEnum rptGrpClassification;

        #endregion

        #region " Constructors "

        /// <summary>
        /// constructor, to invoke a new instance of this class
        /// </summary>
        public ReportItem()
        {
            // Every item starts with an empty child collection, which the recursion in
            // ReInitaliseRootParent and the sums in the derived classes rely on.
            this.reportItems = new ReportItemCollection();
            this.dataType = typeof(decimal);
            this.formatType = FormatTypeEnum.Dollar;
            this.displayTotals = true;
            this.rptGrpClassification = ReportGroupClassificationEnum.None;
        }

        #endregion

        #region " Public properties "

        /// <summary>
        /// get/set method to expose the collection on screen and on codebase
        /// </summary>
        [Editor(typeof(DerivedCollectionEditor), typeof(UITypeEditor))]
        public ReportItemCollection ReportItems
        {
            set
            {
                this.reportItems = value;
            }
            get
            {
                return this.reportItems;
            }
        }

        /// <summary>
        /// get/set method for the classification for pie charts
        /// </summary>
        [Description("Defines how the system should calculate Pie charts.")]
        [Category("Settings")]
        [DefaultValue(ReportGroupClassificationEnum.None)]
        public ReportGroupClassificationEnum PieCalculation
        {
            get
            {
                return this.rptGrpClassification;
            }
            set
            {
                this.rptGrpClassification = value;
            }
        }

        /// <summary>
        /// get/set method for the formattype value, used to define how this grid should format this value
        /// </summary>
        [Description("Defines how the system with format this item in reports")]
        [Category("Details")]
        [DefaultValue(FormatTypeEnum.Dollar)]
        public FormatTypeEnum FormatType
        {
            set
            {
                // The data type must always follow the format: Decimal and Percentage map to
                // double, String to string, and Dollar or anything else to decimal.
                switch (value)
                {
                    case FormatTypeEnum.Decimal:
                        this.formatType = value;
                        this.dataType = typeof(double);
                        break;

                    case FormatTypeEnum.String:
                        this.formatType = value;
                        this.dataType = typeof(string);
                        break;

                    case FormatTypeEnum.Percentage:
                        this.formatType = value;
                        this.dataType = typeof(Double);
                        break;

                    default:
                        this.formatType = value;
                        this.dataType = typeof(decimal);
                        break;
                }
            }
            get
            {
                return this.formatType;
            }
        }

        /// <summary>
        /// get/set method for the displayTotals flag
        /// </summary>
        [Description("Determines if totals should be displayed on screen.")]
        [Category("Details")]
        [DefaultValue(true)]
        public bool DisplayTotals
        {
            get
            {
                return this.displayTotals;
            }
            set
            {
                this.displayTotals = value;
            }
        }

        /// <summary>
        /// get/set method for the account treatment flag
        /// </summary>
        [Description("Determines how calculates should be treaded by the system.")]
        [Category("Details")]
        [DefaultValue(AccountTreatmentEnum.Positive)]
        public AccountTreatmentEnum AccountTreatment
        {
            get
            {
                return this.accountTreatment;
            }
            set
            {
                this.accountTreatment = value;
            }
        }

        #endregion

        #region " Public/private/protected methods "

        /// <summary>
        /// method to return the class name
        /// </summary>
        /// <returns>string, class name</returns>
        public override string ClassName()
        {
            return "Report Item";
        }

        /// <summary>
        /// method to re-initalise rootparents - due to new rules on serialization on firm project tree in version 4.4.060
        /// </summary>
        /// <param name="rootParent">project reference</param>
        public void ReInitaliseRootParent(Object rootParent)
        {
            // The root parent is not carried through loading, so this must run afterwards or group
            // calculations cannot reach the Project and return 0.
            try
            {
                // set root parent of own record
                this.rootParent = rootParent;

                // set root parent of collection
                this.reportItems.rootParent = rootParent;

                // check if we have any items in our collection
                if (this.reportItems.Count > 0)
                {
                    // Each child and its collection are set here, and the call recurses only into
                    // children that have their own items, reaching every level of the tree.
                    foreach (ReportItem line in this.reportItems)
                    {
                        // set rootparent
                        line.rootParent = rootParent;

                        // set rootparent of container
                        line.reportItems.rootParent = rootParent;

                        // check for value
                        if (line.reportItems.Count > 0)
                        {
                            // recurse method
                            line.ReInitaliseRootParent(rootParent);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Logger.Error("ReportItem", err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }
        #endregion
        #region " Serialization implementation "

        /// <summary>
        /// Serialization Constructor for ReportItem.  
        /// Since we have inherited from BriveroBaseItemClass we also call base()
        /// </summary>
        /// <param name="info">The data that was serialized earlier</param>
        /// <param name="context">Streaming context.  Options are ignored here</param>
        protected ReportItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                // A missing collection is replaced with an empty one so later loops and totals
                // never meet a null list.
                this.reportItems = (ReportItemCollection)info.GetValue("ReportItemReportItems", new ReportItemCollection().GetType());
            }
            catch (SerializationException err)
            {
                this.reportItems = new ReportItemCollection();
                Console.WriteLine("Missing parameter : 'ReportItem - ReportItems' : " + err.Message.ToString());
            }
            try
            {
                Type test = typeof(decimal);
                this.dataType = (Type)info.GetValue("ReportItemDataType", test.GetType());
            }
            catch (SerializationException err)
            {
                this.dataType = typeof(decimal);
                Console.WriteLine("Missing parameter : 'ReportItem - DataType' : " + err.Message.ToString());
            }
            try
            {
                // If the format, totals flag or treatment is missing, the field keeps its type
                // default rather than the constructor defaults, so displayTotals ends up false.
                this.formatType = (FormatTypeEnum)info.GetInt32("ReportItemFormatType");
            }
            catch (SerializationException err)
            {
                Console.WriteLine("Missing parameter : 'ReportItem - FormatType' : " + err.Message.ToString());
            }
            try
            {
                this.displayTotals = info.GetBoolean("ReportItemDisplayTotals");
            }
            catch (SerializationException err)
            {
                Console.WriteLine("Missing parameter : 'ReportItem - DisplayTotals' : " + err.Message.ToString());
            }
            try
            {
                this.accountTreatment = (AccountTreatmentEnum)info.GetInt32("ReportItemAccountTreatmentEnum");
            }
            catch (SerializationException err)
            {
                Console.WriteLine("Missing parameter : 'ReportItem - AccountTreatmentEnum' : " + err.Message.ToString());
            }
            try
            {
                this.rptGrpClassification = (ReportGroupClassificationEnum)info.GetInt32("ReportItemReportGroupClassification") ;
            }
            catch (SerializationException err)
            {
                this.rptGrpClassification = ReportGroupClassificationEnum.None;
                Console.WriteLine("Missing parameter : 'ReportItem - ReportGroupClassification' : " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Serialization Function
        /// </summary>
        /// <param name="info">The data to be serialized</param>
        /// <param name="context">Streaming context.  Options are ignored here</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Add properties to serialization object
            try
            {
                info.AddValue("ReportItemReportItems", this.reportItems, this.reportItems.GetType());
            }
            catch (ArgumentNullException err)
            {
                Console.WriteLine("Argument null exception : 'ReportItem - ReportItems' : " + err.Message.ToString());
            }
            catch (Exception err)
            {
                Console.WriteLine("Exception : 'ReportItem - ReportItems' : " + err.Message.ToString());
            }
            try
            {
                // The Type object is stored with its own runtime type, matching the
                // typeof(decimal).GetType() used when it is read back.
                info.AddValue("ReportItemDataType", this.dataType, this.dataType.GetType());
            }
            catch (ArgumentNullException err)
            {
                Console.WriteLine("Argument null exception : 'ReportItem - DataType' : " + err.Message.ToString());
            }
            catch (Exception err)
            {
                Console.WriteLine("Exception : 'ReportItem - DataType' : " + err.Message.ToString());
            }
            try
            {
                info.AddValue("ReportItemFormatType", this.formatType);
            }
            catch (ArgumentNullException err)
            {
                Console.WriteLine("Argument null exception : 'ReportItem - FormatType' : " + err.Message.ToString());
            }
            catch (Exception err)
            {
                Console.WriteLine("Exception : 'ReportItem - FormatType' : " + err.Message.ToString());
            }
            try
            {
                info.AddValue("ReportItemDisplayTotals", this.displayTotals);
            }
            catch (ArgumentNullException err)
            {
                Console.WriteLine("Argument null exception : 'ReportItem - DisplayTotals' : " + err.Message.ToString());
            }
            catch (Exception err)
            {
                Console.WriteLine("Exception : 'ReportItem - DisplayTotals' : " + err.Message.ToString());
            }
            try
            {
                info.AddValue("ReportItemAccountTreatmentEnum", this.accountTreatment);
            }
            catch (ArgumentNullException err)
            {
                Console.WriteLine("Argument null exception : 'ReportItem - AccountTreatmentEnum' : " + err.Message.ToString());
            }
            catch (Exception err)
            {
                Console.WriteLine("Exception : 'ReportItem - AccountTreatmentEnum' : " + err.Message.ToString());
            }
            try
            {
                info.AddValue("ReportItemReportGroupClassification", this.rptGrpClassification);
            }
            catch (ArgumentNullException err)
            {
                Console.WriteLine("Argument null exception : 'ReportItem - ReportItemClassification' : " + err.Message.ToString());
            }
            catch (Exception err)
            {
                Console.WriteLine("Exception : 'ReportItem - ReportItemClassification' : " + err.Message.ToString());
            }
        }
        #endregion
        #region " OnDeserialization implementation "

        /// <summary>
        /// OnDeserialization Function
        /// We need to do this so that we can initialize non-serialized members
        /// </summary>
        /// <param name="sender">Who called this function - not implemented in this version of the .NET framework</param>
        public override void OnDeserialization(Object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion

        #region " Abstract Methods "

        /// <summary>
        /// abstract method, to return the total of the reporting item
        /// </summary>
        /// <returns>decimal, representing the totals for this report item</returns>
        public abstract decimal Total();

        /// <summary>
        /// abstract method, to return the total of the reporting item
        /// </summary>
        /// <param name="start">start date</param>
        /// <param name="end">end date</param>
        /// <returns>decimal, representing the totals for this report item between the two dates</returns>
        public abstract decimal Total(DateTime start, DateTime end);

        #endregion

    }
}
