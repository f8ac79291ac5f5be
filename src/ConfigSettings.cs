/*
 * Exposes the application's settings as static properties, most of them thin wrappers over
 * Properties.Settings.Default that save the whole settings store on every assignment. A few
 * getters do more. AddressBook and TransportType write corrected defaults back before returning.
 * ApplicationPath, ServiceUserName and WebServiceUrl cache their value in static fields after the
 * first read. The password is stored through Utils.Encrypt and returned through Utils.Decrypt.
 * ApplicationPath is also copied into DropFolderFaxBL.ConfigSettings, so both classes hold the
 * same path.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DropFolderFaxBL;
using log4net;

namespace FenroRix
{
    public static class ConfigSettings
    {
        /// <summary>
        /// Cached application folder; once the getter has filled it, it ends with a backslash.
        /// </summary>
        private static string applicationPath = null;
        /// <summary>
        /// Filled on first read from the app settings; null until then.
        /// </summary>
        private static string serviceUserName;
        /// <summary>
        /// Filled on first read; later changes to the stored setting are not seen while the process
        /// runs.
        /// </summary>
        private static string webServiceUrl;
        private static ILog log = LogManager.GetLogger("Configuration");

        public static string GetApplicationPath()
        {
            // Uses the running executable's folder, returned without a trailing separator.
            return Path.GetDirectoryName(Application.ExecutablePath);
        }

        /// <summary>
        /// When no address book has been stored yet, the getter builds and saves a one-row table
        /// with Name, Company and Fax Number columns, so a fresh install never returns null here.
        /// The setter saves the given table as is, with no column check.
        /// </summary>
        public static DataTable AddressBook
        {
            get
            {
                if (Properties.Settings.Default.AddressBook == null)
                {
                    DataTable addressBook = new DataTable("AddressBook");
                    addressBook.Columns.Add("Name");
                    addressBook.Columns.Add("Company");
                    addressBook.Columns.Add("Fax Number");

                    DataRow row = addressBook.NewRow();
                    row["Name"] = "Fax Support";
                    row["Company"] = "Example Fax Services";
                    row["Fax Number"] = "15555550100";

                    addressBook.Rows.Add(row);

                    Properties.Settings.Default.AddressBook = addressBook;
                    Properties.Settings.Default.Save();
                }
                return Properties.Settings.Default.AddressBook;

            }
            set
            {
                Properties.Settings.Default.AddressBook = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// The first read while unset or empty logs a warning, takes the folder from the executable
        /// path and adds a trailing backslash, so file names can be appended directly. The value,
        /// computed or assigned, is also copied to DropFolderFaxBL.ConfigSettings.ApplicationPath.
        /// </summary>
        public static string ApplicationPath
        {
            get
            {
                if (string.IsNullOrEmpty(applicationPath))
                {
                    log.Warn("Application Path is not set. Attempting to get application path");
                    applicationPath = GetApplicationPath();
                    if (!applicationPath.EndsWith(@"\"))
                    {
                        applicationPath += @"\";
                    }
                    log.DebugFormat("Application path returned {0}", applicationPath);
                    DropFolderFaxBL.ConfigSettings.ApplicationPath = applicationPath;
                }
                return applicationPath;
            }
            set
            {
                applicationPath = value;
                // No trailing backslash is added here, so an assigned value is stored exactly as
                // given.
                DropFolderFaxBL.ConfigSettings.ApplicationPath = applicationPath;
            }
        }

        public static bool DisplaySendDialog
        {
            get
            {
                return Properties.Settings.Default.DisplaySendingDialog;
            }
            set
            {
                Properties.Settings.Default.DisplaySendingDialog = value;
                Properties.Settings.Default.Save();
            }
        }

        public static bool FirstRun
        {
            get { return Properties.Settings.Default.FirstRun; }
            set
            {
                Properties.Settings.Default.FirstRun = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Reading can change the stored value. An empty setting becomes "emailclient". "emapi", in
        /// any letter case, also becomes "emailclient" when Utils.IsOutlook64Bit returns true. Each
        /// correction is saved and logged before the value is returned, so later reads skip it.
        /// </summary>
        public static string TransportType
        {
            get
            {
                if (string.IsNullOrEmpty(Properties.Settings.Default.TransportType))
                {
                    log.Warn("TransportType not set in config.");
                    Properties.Settings.Default.TransportType = "emailclient";
                    Properties.Settings.Default.Save();
                    log.InfoFormat("TransportType set to {0}", Properties.Settings.Default.TransportType);
                }
                else if (Properties.Settings.Default.TransportType.ToLower() == "emapi" && Utils.IsOutlook64Bit())
                {
                    log.Warn("TransportType set to emapi in config when outlook is 64bit, switching to simple email.");
                    Properties.Settings.Default.TransportType = "emailclient";
                    Properties.Settings.Default.Save();
                    log.InfoFormat("TransportType set to {0}", Properties.Settings.Default.TransportType);
                }
                return Properties.Settings.Default.TransportType;
            }
            set
            {
                Properties.Settings.Default.TransportType = value;
                Properties.Settings.Default.Save();
            }
        }

        public static bool AlwaysDisplayFaxDialog
        {
            get { return Properties.Settings.Default.AlwaysDisplayFaxDialog; }
            set
            {
                Properties.Settings.Default.AlwaysDisplayFaxDialog = value;
                Properties.Settings.Default.Save();
            }
        }

        public static bool AlwaysIncludeCoverPage
        {
            get { return Properties.Settings.Default.AlwaysIncludeCoverPage; }
            set
            {
                Properties.Settings.Default.AlwaysIncludeCoverPage = value;
                Properties.Settings.Default.Save();
            }
        }

        public static bool AlwaysPromptForProfile
        {
            get
            {
                return Properties.Settings.Default.AlwaysPromptForProfile;
            }
            set
            {
                Properties.Settings.Default.AlwaysPromptForProfile = value;
                Properties.Settings.Default.Save();
            }
        }

        public static string MAPIProfile
        {
            get
            {
                return Properties.Settings.Default.MAPIProfile;
            }
            set
            {
                Properties.Settings.Default.MAPIProfile = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Read-only. The app settings key wins when present; otherwise a built-in fallback is
        /// used. Because the cache test is IsNullOrEmpty, an empty configured value is read again
        /// on every call.
        /// </summary>
        public static string ServiceUserName
        {
            get
            {
                if (string.IsNullOrEmpty(serviceUserName))
                {
                    if (ConfigurationManager.AppSettings["ServiceUserName"] != null)
                    {
                        serviceUserName = ConfigurationManager.AppSettings["ServiceUserName"];
                    }
                    else
                        serviceUserName = "@faxsend.example";
                }
                return serviceUserName;
            }
        }

        public static string ServerSideCoverPageName
        {
            get { return Properties.Settings.Default.ServerSideCoverPageName; }
            set
            {
                Properties.Settings.Default.ServerSideCoverPageName = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Backed by the stored setting WebServiceNotifiationEmailAddress, whose spelling differs
        /// from this property's name.
        /// </summary>
        public static string WebServiceNotificationEmailAddress
        {
            get { return Properties.Settings.Default.WebServiceNotifiationEmailAddress; }
            set
            {
                Properties.Settings.Default.WebServiceNotifiationEmailAddress = value;
                Properties.Settings.Default.Save();
            }
        }

        public static string WebServiceUsername
        {
            get { return Properties.Settings.Default.WebServiceUsername; }
            set
            {
                Properties.Settings.Default.WebServiceUsername = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Any Mode value other than exactly "Production", including a missing key, counts as test
        /// mode. The comparison is case-sensitive, so "production" also enables it. An exception
        /// while reading returns false.
        /// </summary>
        public static bool TestModeEnabled
        {
            get
            {
                try
                {
                    return ConfigurationManager.AppSettings["Mode"] != "Production";
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// An empty stored value is returned as is; anything else goes through Utils.Decrypt. The
        /// setter mirrors this: it stores empty input unchanged and passes other input through
        /// Utils.Encrypt.
        /// </summary>
        public static string WebServicePassword
        {
            get
            {
                if (string.IsNullOrEmpty(Properties.Settings.Default.WebServicePassword))
                {
                    return Properties.Settings.Default.WebServicePassword;
                }
                else
                {
                    return Utils.Decrypt(Properties.Settings.Default.WebServicePassword);
                }
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Properties.Settings.Default.WebServicePassword = value;
                }
                else
                {
                    Properties.Settings.Default.WebServicePassword = Utils.Encrypt(value);
                }
                Properties.Settings.Default.Save();
            }
        }

        public static bool ValidateDomestic
        {
            get { return Properties.Settings.Default.ValidateDomestic; }
            set
            {
                Properties.Settings.Default.ValidateDomestic = value;
                Properties.Settings.Default.Save();
            }
        }

        public static bool IncludeDeliveredImageWithNotificationEmail
        {
            get { return Properties.Settings.Default.IncludeDeliveredImageWithNotificationEmail; }
            set
            {
                Properties.Settings.Default.IncludeDeliveredImageWithNotificationEmail = value;
                Properties.Settings.Default.Save();
            }
        }


        /// <summary>
        /// Read-only and cached after the first call; a null stored value falls back to the
        /// built-in default. The setting is read through the string indexer, not a typed property.
        /// </summary>
        public static string WebServiceUrl
        {
            get
            {
                if (webServiceUrl == null)
                {
                    if (Properties.Settings.Default["WebServiceUrl"] != null)
                    {
                        webServiceUrl = (string)Properties.Settings.Default["WebServiceUrl"];
                    }
                    else
                    {
                        webServiceUrl = "https://ws.faxservice.example/fax/v5";
                    }
                }
                return webServiceUrl;
            }
        }

        /// <summary>
        /// Read-only here, with no setter that saves it, so the value comes only from the stored
        /// settings.
        /// </summary>
        public static bool RequiresCaseMatter
        {
            get { return Properties.Settings.Default.RequiresCaseMatter; }
        }

        public static string SenderCompany
        {
            get { return Properties.Settings.Default.SenderCompany; }
            set
            {
                Properties.Settings.Default.SenderCompany = value;
                Properties.Settings.Default.Save();
            }
        }

        public static string SenderName
        {
            get { return Properties.Settings.Default.SenderName; }
            set
            {
                Properties.Settings.Default.SenderName = value;
                Properties.Settings.Default.Save();
            }
        }

        public static string SenderFax
        {
            get { return Properties.Settings.Default.SenderFax; }
            set
            {
                Properties.Settings.Default.SenderFax = value;
                Properties.Settings.Default.Save();
            }
        }

        public static string SenderPhone
        {
            get { return Properties.Settings.Default.SenderPhone; }
            set
            {
                Properties.Settings.Default.SenderPhone = value;
                Properties.Settings.Default.Save();
            }
        }

    }
}
