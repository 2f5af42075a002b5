/*
 * Holds a licence record (expiry date, machine address, licensee) that is stored in the key file
 * with BinaryFormatter. Save serializes the object to the startup-folder path that SecurityHelper
 * reads. GetObjectData writes the base class's entries and then three named entries, and the
 * protected constructor reads those names back. Each entry is read on its own, so a missing entry
 * falls back to an empty string or DateTime.MinValue instead of failing the load.
 */
using System;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;
using MireNix.Base;
using System.Runtime.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

namespace MireNix.Helper
{
    [Serializable]
    public class SerialKeyModel:BriveroBaseClass
    {
        /// <summary>
        /// Not written by GetObjectData or read by the serialization constructor, so a loaded key
        /// starts false until SecurityHelper.CheckSecurty sets it.
        /// </summary>
        public bool IsValidatSerialKey { get; set; }
        public DateTime ExpireDate { get; set; }
        public string MacAddress { get; set; }
        public string LicenceTo { get; set; }

        /// <summary>
        /// Field initializers run in every constructor, including the serialization one, so this
        /// path is set on loaded objects too, even though it is never written to the file.
        /// </summary>
        string file = @"\feaso.key";
        
        /// <summary>
        /// IsValidatSerialKey is left false, and only the three stored values are set.
        /// </summary>
        public SerialKeyModel(DateTime expireDate, string macAddress, string licenceTo)
        {
            this.ExpireDate  = expireDate;
            this.MacAddress = macAddress;
            this.LicenceTo = licenceTo;
        }

        /// <summary>
        /// The entry names written through GetObjectData must match the ones the protected
        /// constructor reads, or a saved key loads with default values.
        /// </summary>
        public void Save()
        {            
            string filepath = string.Empty;

            // To create a file with an existing file name replaces the existing file
            FileStream stream = new FileStream(Application.StartupPath + file, FileMode.Create, FileAccess.ReadWrite);
            // Construct a BinaryFormatter and use it to serialize the data to the stream.
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, this);
            stream.Close();
        }

        

        /// <summary>
        /// Each read is wrapped on its own so that one missing entry does not stop the other two
        /// from loading.
        /// </summary>
        protected SerialKeyModel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {                        
            try
            {
                // The entry name "MACAddress" differs in case from the property name, and it must
                // match the name used in GetObjectData.
                this.MacAddress = info.GetString("MACAddress");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                this.MacAddress = string.Empty;
                Console.WriteLine(e.Message);
            }

            try
            {
                this.ExpireDate = info.GetDateTime("ExpireDate");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                this.ExpireDate = DateTime.MinValue;
                Console.WriteLine(e.Message);
            }

            try
            {
                this.LicenceTo = info.GetString("LicenceTo");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                this.LicenceTo = string.Empty;
                Console.WriteLine(e.Message);
            }
            
            }

        /// <summary>
        /// Writes the base entries first, then MACAddress, ExpireDate and LicenceTo. Each entry has
        /// its own try so that a failure on one does not skip the others.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
           
            try
            {
                info.AddValue("MACAddress",this.MacAddress );
            }
            catch (System.ArgumentNullException e)
            {
                info.AddValue("MACAddress", string.Empty);
                Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                info.AddValue("MACAddress", string.Empty);
                Console.WriteLine(e.Message);
            }

            try
            {
                info.AddValue("ExpireDate", this.ExpireDate);
            }
            catch (System.ArgumentNullException e)
            {
                info.AddValue("ExpireDate", DateTime.MinValue);
                Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                info.AddValue("ExpireDate", DateTime.MinValue);
                Console.WriteLine(e.Message);
            }

            try
            {
                info.AddValue("LicenceTo", this.LicenceTo);
            }
            catch (System.ArgumentNullException e)
            {
                info.AddValue("LicenceTo", string.Empty);
                Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                info.AddValue("LicenceTo", string.Empty);
                Console.WriteLine(e.Message);
            }
        

        }

        /// <summary>
        /// Adds nothing of its own. It only passes the callback to the base class.
        /// </summary>
        public override void OnDeserialization(Object sender)
        {
            // Call the parent OnDeserialization 
            base.OnDeserialization(sender);
        }
    }
}
