/*
 * Checks the product licence on this machine against a key file in the application's startup
 * folder. CheckSecurty reads the machine's network address with GetMACAddress and loads the key
 * with GetSerialKey, which reads the file through DeSerialize. It then compares the key's stored
 * address against the Ethernet adapters with CheckMACAddress and its expiry date against today,
 * and shows a message box when the key is invalid, expired or near expiry. If the user answers OK,
 * it copies the licensee and machine id to the clipboard and removes the key file with DeleteKey.
 * Every file method builds the same path from Application.StartupPath plus the key file name.
 */
using System;
using System.Net.Sockets;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using MireNix.Base;


namespace MireNix.Helper
{
    /// <summary>
    /// Provide helper methods for security purposes
    /// </summary>
    public class SecurityHelper
    {
        private const string mstrCOMPANY_EMAIL  = "info@vendor.example";
        private const string mstrCOMPANY_NAME   = "Sample Software Company";
               
        public static string GenerateUserCode()
        {
            string key = string.Empty;

            return key;
        }
        

        /// <summary>
        /// Returns the physical address of the first Ethernet adapter, or of the first
        /// Wireless80211 adapter if there is no Ethernet address, or an empty string if neither
        /// exists. PhysicalAddress.ToString gives hex digits with no separators, such as
        /// 001122AABBCC.
        /// </summary>
        public static string GetMACAddress()
        {
            
            string macAddress = string.Empty;
            try
            {

                // The break keeps the first matching adapter in enumeration order, so with two
                // Ethernet adapters the first one listed wins.
                foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (n.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        macAddress = n.GetPhysicalAddress().ToString();
                        break;
                    }
                }
            }
            catch(Exception ex)
            {
                // Enumeration errors are shown to the user and not rethrown, so the method falls
                // through with whatever address it has found so far.
                MessageBox.Show(ex.Message);
            }
            // The wireless pass runs only when the Ethernet pass found nothing, including when
            // that pass threw.
            if (macAddress == "")
            {
                try
                {

                    foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if (n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                        {
                            macAddress = n.GetPhysicalAddress().ToString();
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

            return macAddress;
             
        }
        
        /// <summary>
        /// True when any Ethernet adapter's address string equals the input exactly
        /// (case-sensitive), so the key must store the address in PhysicalAddress.ToString form.
        /// Wireless adapters are not checked here. A null input throws inside the lambda once an
        /// Ethernet adapter is present, and the catch turns that into false.
        /// </summary>
        private static bool CheckMACAddress(string inputMACAddress)
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces()
                    .Any(nic => nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet &&
                        inputMACAddress.Equals(nic.GetPhysicalAddress().ToString()));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Returns true only when the key's address matches an Ethernet adapter and the expiry date
        /// is at least one whole day after today. Warnings for 1 to 14 days left still return true.
        /// </summary>
        public static bool CheckSecurty()
        {
            string macAddress = SecurityHelper.GetMACAddress();
            bool result = false;
            // Step 1 : Read Key.          
            SerialKeyModel key = SecurityHelper.GetSerialKey();
            // Overwrites the flag on the loaded key, because the flag is not kept in the file.
            key.IsValidatSerialKey = SecurityHelper.CheckMACAddress(key.MacAddress);                        
            DialogResult rs = DialogResult.None;

            if (key.IsValidatSerialKey == true) // If second Rule passed --> Verify Date
            {
                
                DateTime expireDate = key.ExpireDate;
                // Days counts whole days and truncates the fraction. With ExpireDate ten days
                // ahead, Days is 10 and the "within 10 days" warning appears. An ExpireDate of
                // today at 18:00 gives 0.75 days, so Days is 0 and the expired branch runs.
                TimeSpan diffResult = expireDate.Subtract(DateTime.Today);
                if (diffResult.Days > 0)
                {
                    result = true;
                    // Warnings cover 1 to 14 days left. With 15 or more days no dialog appears, rs
                    // stays None, and the clipboard and delete step below is skipped.
                    if (diffResult.Days < 15)
                    {

                        if (diffResult.Days == 1)
                        {
                            rs = MessageBox.Show("Your licence expires tomorrow.\r\r\n" +
                          "You need to contact Sample Software Company via email (info@vendor.example) to renew your licence. You must provide the following information to obtain a valid license:\r\r\n" +
                          @"Machine Id = " + macAddress.ToString() + "\n\nClick OK button to copy to clipboard",
                           string.Empty,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            rs = MessageBox.Show("Your licence will expire within " + diffResult.Days.ToString() + " days.\r\r\n" +
                           "Please contact Sample Software Company via email (info@vendor.example) to renew your licence. You must provide the following information to obtain a valid license:\r\r\n" +
                           @"Machine Id = " + macAddress.ToString() + "\n\nClick OK button to copy to clipboard",
                           string.Empty ,
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    
                }
                else 
                {                                        
                    rs = MessageBox.Show("Your licence has expired on the " + (expireDate.ToShortDateString()).ToString() + ".\r\r\n" +
                                         "You need to contact Sample Software Company via email (info@vendor.example) to renew your licence. You must provide the following information to obtain a valid license:\r\r\n" +
                                         @"Machine Id = " + macAddress.ToString() + "\n\nClick OK button to copy to clipboard",
                                         string.Empty,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            else
            {
                // An invalid key goes through the shared message display rather than MessageBox,
                // and its result feeds the same OK check below.
                rs = BriveroState.MessageDisplay.ErrorMessage("Your serial key is invalid. Please contact Sample Software Company via email (info@vendor.example) to renew your licence. You must provide the following information to obtain a valid license:\r\r\n" +
                "Machine Id = " + macAddress.ToString() + "\n\nClick OK button to copy to clipboard");
            }

            // Any dialog answered OK leads here, including the near-expiry warnings. The key file
            // is deleted after copying, so the next GetSerialKey returns the placeholder key.
            if (rs == DialogResult.OK)
            {                
                string licenseTo = string.Empty;
                if (key != null)
	            { 
                    licenseTo = key.LicenceTo;                      
                }
                // The clipboard gets two lines, "Licensed To: name" and "Machine ID: address".
                // Clipboard access needs an STA thread.
                Clipboard.SetText(string.Format("Licensed To: {0}\r\nMachine ID: {1}", licenseTo, SecurityHelper.GetMACAddress()));                
                SecurityHelper.DeleteKey();
            }

            return result;
           
        }
        
        /// <summary>
        /// A missing key file gives a placeholder key with DateTime.MinValue, an empty address and
        /// an empty licensee, so CheckSecurty still gets an object to test. Errors while reading an
        /// existing file are not caught here.
        /// </summary>
        public static SerialKeyModel GetSerialKey()
        {            
            string file = @"\feaso.key";
          
            if (System.IO.File.Exists(Application.StartupPath + file) == false){
                return new SerialKeyModel(DateTime.MinValue, string.Empty,string.Empty);
            }
            else{
                return DeSerialize();
            }
            
        }

        private static SerialKeyModel  DeSerialize()
        {
            string file = @"\feaso.key";
            string content = string.Empty;

            // The file name literal starts with a backslash so it joins directly onto StartupPath.
            FileStream stream = new FileStream(Application.StartupPath + file, FileMode.Open, FileAccess.Read);
           // Construct a BinaryFormatter and use it to deserialize the data from the stream.
           BinaryFormatter formatter = new BinaryFormatter();
           // BinaryFormatter rebuilds the key through SerialKeyModel's protected serialization
           // constructor. The cast throws if the file holds some other type.
           SerialKeyModel sk = (SerialKeyModel)formatter.Deserialize(stream);               
           
           stream.Close();

           return sk;

        }


        /// <summary>
        /// Uses the same existence test as GetSerialKey, so true here means GetSerialKey will try
        /// to deserialize the file.
        /// </summary>
        public static bool isExistSerialKey()
        {
            string file = @"\feaso.key";

            if (System.IO.File.Exists(Application.StartupPath + file) == false)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        
        /// <summary>
        /// Removes the key file if it is there and does nothing otherwise.
        /// </summary>
        public static void DeleteKey()
        {
            string file = @"\feaso.key";               
            string filepath = string.Empty;

            filepath = Application.StartupPath  + file;

            if (System.IO.File.Exists(filepath))
            {
                File.Delete(filepath);
            }
        }
        
                
    }
}
