/*
 * Holds a person's last, first and middle names and initials as plain strings. Each property
 * setter stores the value and then calls the inherited TextItemChanged(), so every edit goes
 * through that call. ToString joins only the first and last names for display. The four strings
 * are written and read under fixed keys in custom serialization, each time after the base class's
 * own data, and a missing key on read leaves that name null.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Data.SqlClient;
using MireNix.Base;

namespace MireNix.Model
{
    /// <summary>
    /// Person
    /// </summary>
    [Serializable()]
    [Description("Who is responsible for producing or overseeing this work?")]
    [Category("Details")]
    [TypeConverter(typeof(PersonConverter))]
    public class Person : BriveroBaseClass
    {
        #region "Variables"

        /// <summary>
        /// Stores the Last Name, some people have hyphenated suffix's, so keep that in mind.
        /// </summary>
        protected string lastName;

        /// <summary>
        /// Stores this persons first name.
        /// </summary>
        protected string firstName;

        /// <summary>
        /// Stores this persons middle name.
        /// </summary>
        protected string middleName;

        /// <summary>
        /// Stores this people initalis.
        /// </summary>
        protected string initalis;

        #endregion

        #region "Constructors"

        /// <summary>
        /// Initialise a new instance of the Person class
        /// </summary>
        public Person()
        { }

        #endregion

        #region "Public Properties"
        #region "Details"

        /// <summary>
        /// Gets or sets the persons Last Name.
        /// </summary>
		[Description("Enter your last name.")]
        [Category("Details")]
		public string LastName
        {
            get { return this.lastName; }
            // No check is made here, so null or empty names are stored as given before
            // TextItemChanged() runs.
            set
            {
                this.lastName = value;
                this.TextItemChanged();
            }
        }

        /// <summary>
        /// Gets or sets the persons First Name.
        /// </summary>
		[Description("Enter your first name.")]
        [Category("Details")]
		public string FirstName
        {
            get { return this.firstName; }
            // Same order as LastName: the value is stored first, then TextItemChanged() is called.
            set
            {
                this.firstName = value;
                this.TextItemChanged();

            }
        }

        /// <summary>
        /// Gets or sets the persons Initalis.
        /// </summary>
		[Description("Enter initals used to identify yourself.")]
        [Category("Details")]
		public string Initalis
        {
            // Initials are free text with no length or format check.
            get { return this.initalis; }
            set
            {
                this.initalis = value;
                this.TextItemChanged();
            }
        }

        /// <summary>
        /// Gets or sets the persons Middle Name
        /// </summary>
        [Browsable(false)]
        public string MiddleName
        {
            // Browsable(false) hides this from property browsing, but it is otherwise handled like
            // the other names, including serialization.
            get { return this.middleName; }
            set
            {
                this.middleName = value;
                this.TextItemChanged();

            }
        }



        #endregion
        #endregion

        #region "Public Methods"

        /// <summary>
        /// Uses only the first and last names with one space between them: "Jo" and "Smith" give
        /// "Jo Smith". A null first name gives " Smith" because null concatenates as empty, and two
        /// nulls give a single space.
        /// </summary>
        public override string ToString()
        {
            return this.firstName + " " + this.lastName;
        }
        #endregion

        #region "ISerializable Members"

        /// <summary>
        /// Initialises a new instance of the Person class using the SerialiseationInfo and
        /// SteamingContext.
        /// </summary>
        /// <param name="info">SerialisationInfo</param>
        /// <param name="context">StreamingContext</param>
        protected Person(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Each key is read in its own try, so one missing name does not stop the others from
            // loading.
            try
            {
                // On a missing key the field stays null, and the message uses the fixed label
                // 'Person' rather than the runtime type name.
                this.lastName = info.GetString("PersonLastName");
            }
            catch (SerializationException ex)
            {
                System.Console.WriteLine("Missing parameter : 'Person - LastName' : " + ex.Message.ToString());
            }

            try
            {
                this.firstName = info.GetString("PersonFirstName");
            }
            catch (SerializationException ex)
            {
                System.Console.WriteLine("Missing parameter : 'Person - FirstName' : " + ex.Message.ToString());
            }

            try
            {
                this.middleName = info.GetString("PersonMiddleName");
            }
            catch (SerializationException ex)
            {
                System.Console.WriteLine("Missing parameter : 'Person - MiddleName' : " + ex.Message.ToString());
            }

            try
            {
                // The key spelling must match the one written in GetObjectData exactly, or the
                // initials stay null on every load.
                this.initalis = info.GetString("PersonInitalis");
            }
            catch (SerializationException ex)
            {
                System.Console.WriteLine("Missing parameter : 'Person - Initalis' : " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Serialises this instance of the Person class
        /// </summary>
        /// <param name="info">SerialisationInfo</param>
        /// <param name="context">StreamingContext</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, in the same order as the constructor, which calls the
            // base constructor before reading these keys.
            base.GetObjectData(info, context);

            try
            {
                // AddValue accepts a null string value, so a null name is written and comes back
                // as null.
                info.AddValue("PersonLastName", this.lastName);
            }
            catch (ArgumentNullException ex)
            {
                // ArgumentNullException comes from a null key name, which these literal keys never
                // are; other failures fall to the general catch.
                System.Console.WriteLine("Argument null exception : 'Person - LastName' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception : 'Person - LastName' : " + ex.Message.ToString());
            }

            try
            {
                info.AddValue("PersonFirstName", this.firstName);
            }
            catch (ArgumentNullException ex)
            {
                System.Console.WriteLine("Argument null exception : 'Person - FirstName' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception : 'Person - FirstName' : " + ex.Message.ToString());
            }

            try
            {
                // The middle name is written even though it is hidden from browsing.
                info.AddValue("PersonMiddleName", this.middleName);
            }
            catch (ArgumentNullException ex)
            {
                System.Console.WriteLine("Argument null exception : 'Person - MiddleName' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception : 'Person - MiddleName' : " + ex.Message.ToString());
            }

            try
            {
                // A failure here is logged to the console and not rethrown, so serialization
                // finishes with whatever values were added.
                info.AddValue("PersonInitalis", this.initalis);
            }
            catch (ArgumentNullException ex)
            {
                System.Console.WriteLine("Argument null exception : 'Person - Initalis' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception : 'Person - Initalis' : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fires on deserialisation
        /// </summary>
        /// <param name="sender"></param>
        public override void OnDeserialization(Object sender)
        {
            // Adds nothing to the base callback.
            base.OnDeserialization(sender);
        }

        #endregion
    }
}
