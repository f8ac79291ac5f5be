using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using DropFolderFaxBL;
using log4net;
using Microsoft.Win32;

namespace FenroRix
{
    /// <summary>
    /// Helpers shared by the presenters, forms and settings.
    /// </summary>
    public static class Utils
    {
        private static ILog log = LogManager.GetLogger("Utils");

        /// <summary>
        /// HKEY_CURRENT_USER keys under which the mail profiles are kept, newest mail client first.
        /// </summary>
        private static readonly string[] outlookProfileLocations =
        {
            @"Software\Microsoft\Office\16.0\Outlook\Profiles",
            @"Software\Microsoft\Office\15.0\Outlook\Profiles",
            @"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles"
        };

        public static string AssemblyTitle
        {
            get
            {
                AssemblyTitleAttribute title = GetAssemblyAttribute<AssemblyTitleAttribute>();
                if (title != null && title.Title != "")
                {
                    return title.Title;
                }
                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public static string AssemblyProduct
        {
            get
            {
                AssemblyProductAttribute product = GetAssemblyAttribute<AssemblyProductAttribute>();
                return product == null ? "" : product.Product;
            }
        }

        public static string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        private static T GetAssemblyAttribute<T>() where T : Attribute
        {
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(T), false);
            return attributes.Length == 0 ? null : (T)attributes[0];
        }

        /// <summary>
        /// Keeps only the digits, e.g. "(555) 123-4567" gives "5551234567". Null gives "".
        /// </summary>
        public static string NumericOnly(string text)
        {
            StringBuilder digits = new StringBuilder();
            foreach (char c in text ?? "")
            {
                if (c >= '0' && c <= '9')
                {
                    digits.Append(c);
                }
            }
            return digits.ToString();
        }

        /// <summary>
        /// An empty table with the recipients' columns, in the order the recipient grid uses.
        /// </summary>
        public static DataTable CreateRecipientsRequestedDataTable()
        {
            DataTable recipients = new DataTable("RecipientsRequested");
            recipients.Columns.Add("Name");
            recipients.Columns.Add("Company");
            recipients.Columns.Add("Fax Number");
            return recipients;
        }

        /// <summary>
        /// Encrypts for the current user with the platform's data protection and returns Base64.
        /// </summary>
        public static string Encrypt(string text)
        {
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        public static string Decrypt(string encryptedText)
        {
            byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(encryptedText), null, DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// True when the installed mail client is the 64-bit build, whose MAPI a 32-bit program
        /// cannot load.
        /// </summary>
        public static bool IsOutlook64Bit()
        {
            foreach (string version in new string[] { "16.0", "15.0", "14.0" })
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\" + version + @"\Outlook"))
                {
                    if (key != null)
                    {
                        return "x64".Equals(key.GetValue("Bitness") as string, StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
            return false;
        }

        public static List<string> GetOutlookProfileLocations()
        {
            return new List<string>(outlookProfileLocations);
        }

        /// <summary>
        /// Deletes the files. Several messages share one printed file, so a file that is already
        /// gone is no error; a file that cannot be deleted is logged and left.
        /// </summary>
        public static void CleanupFiles(IEnumerable<string> files)
        {
            foreach (string file in files)
            {
                try
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception ex)
                {
                    log.Warn("Unable to delete file " + file, ex);
                }
            }
        }

        /// <summary>
        /// Maps a transport setting ("emailclient", "emapi", "webserviceclient", any case) to the
        /// message type that sends through it.
        /// </summary>
        public static MessageType ConvertToMessageType(string transportType)
        {
            switch ((transportType ?? "").ToLower())
            {
                case "emailclient":
                    return MessageType.EmailClientMessage;
                case "emapi":
                    return MessageType.EMapiMessage;
                case "webserviceclient":
                    return MessageType.WebServiceMessage;
                default:
                    throw new ArgumentException("Unknown transport type: " + transportType, "transportType");
            }
        }
    }
}
