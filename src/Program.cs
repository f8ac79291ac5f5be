/*
 * Starts the desktop fax client. Main installs global exception handlers, resolves the application
 * path, configures log4net from the Logging.xml file beside it, and exits if another instance's
 * window is found. It then shows a modal splash screen, runs the mail profile check and runs the
 * SendFax form as the main window. Because handlers and logging come first, any later step can log
 * its failures and have them reported.
 */
using System;
using System.Windows.Forms;
using DropFolderFaxBL;
using System.Threading;
using System.IO;
using log4net;
using log4net.Config;
using WindowEnumFilter;
using WindowsEnum;
using Native;

namespace FenroRix
{
    class Program
    {
        private static ILog log = LogManager.GetLogger("Program");

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                //Install exception handling for unhandled windows and background exceptions
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
                // CatchException sends unhandled UI-thread exceptions to
                // Application_ThreadException. Windows Forms accepts this setting only before any
                // window exists, so it comes before the splash.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                // This is set first because the logging configuration path below is built from it.
                ConfigSettings.ApplicationPath = ConfigSettings.GetApplicationPath();

                //Initialize logging
                XmlConfigurator.ConfigureAndWatch(new FileInfo(ConfigSettings.ApplicationPath + "\\Logging.xml"));
                log.DebugFormat("Application Path {0} ", ConfigSettings.ApplicationPath);

                //scan for existing instances of app and exit if found.
                WindowEnumFilter.WindowEnumFilter windowFilter = new WindowEnumFilter.WindowEnumFilter("FenroRixDialog");
                WindowsEnum.WindowsEnum windowEnumerator = new WindowsEnum.WindowsEnum(new WindowsEnum.WindowsEnum.WindowFilterHandler(windowFilter.WindowFilterHandler));
                // Any window that passes the "FenroRixDialog" filter means another instance is
                // running, so this one exits on the first match.
                foreach (IntPtr windowHandle in windowEnumerator.Enumerate(Win32.GetDesktopWindow()))
                {
                    log.Warn("Found existing application. Closing Application");
                    Application.Exit();
                    return;
                }                

                // Both visual style calls must come before the first form, the splash screen, is
                // created.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // The submit client tag is P2F followed by whatever Utils.AssemblyVersion returns.
                DropFolderFaxBL.ConfigSettings.SoftwareClientVersion = GetSoftwareSubmitClient();

                log.Debug("Displaying splash screen");
                FenroRixSplash splash = new FenroRixSplash();
                // ShowDialog blocks until the splash closes, so the profile check runs only
                // afterwards.
                splash.ShowDialog();

                // check MAPI profile
                CheckProfile();

                log.Debug("Launching SendFax form");
                // Application.Run keeps the message loop going until the SendFax form closes, and
                // then Main returns.
                Application.Run(new SendFax());
            }
            catch (Exception ex) 
            {
                // This catches failures raised synchronously during startup. The user sees a
                // generic box, and the details go to the log.
                MessageBox.Show("Unhandled Exception Occurred", "Unhandled Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Error("Unhandled Exception caught by Global Exception Handler",ex);
            }
        }

        private static string GetSoftwareSubmitClient()
        {
            return "P2F" + Utils.AssemblyVersion;
        }

        /// <summary>
        /// Handles exceptions that escape any thread. It logs the message and then the full
        /// exception before asking the user to send the log files.
        /// </summary>
        private static void CurrentDomain_UnhandledException(Object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            log.ErrorFormat("Unhandled Exception: {0}", ex.Message);
            log.Error("Exception Details", ex);
            MessageBox.Show("Unhandled Exception Occurred. Please forward your log files to Dornerel Customer Service.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error); 
        }

        /// <summary>
        /// Receives UI-thread exceptions because of the CatchException mode set in Main. It logs
        /// the same way as the domain handler.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Exception ex = e.Exception;
            log.ErrorFormat("Unhandled Exception: {0}", ex.Message);
            log.Error("Exception Details", ex);
            MessageBox.Show("Unhandled Thread Exception Occurred. Please forward your log files to Dornerel Customer Service.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error); 
        }

        /// <summary>
        /// Settles the mail transport before the main form opens. If no MAPI profile is stored,
        /// prompting is off and the transport is emapi, it looks for profiles. Finding none on the
        /// first run silently switches the transport to emailclient; on later runs the user is
        /// warned instead. If AlwaysPromptForProfile is set, the Profiles dialog is shown modally.
        /// </summary>
        private static void CheckProfile()
        {
            if(!ConfigSettings.AlwaysPromptForProfile
                && string.IsNullOrEmpty(ConfigSettings.MAPIProfile) && ConfigSettings.TransportType == "emapi")
            {
                string[] profiles = null;
                try
                {
                    profiles = ProfileManager.GetProfileList();
                }
                catch (Exception ex)
                {
                    log.Warn("Unable to load profiles: " + ex.Message);
                }

                if (profiles==null || profiles.Length<1)
                {
                    if (ConfigSettings.FirstRun)
                    {
                        ConfigSettings.TransportType = "emailclient";
                    }
                    else
                    {
                        MessageBox.Show("No e-mail profiles found. You must have at least one Mail profile to use Extended Email Options");
                    }
                }
            }
            else if(ConfigSettings.AlwaysPromptForProfile)
            {
                Profiles profileForm = new Profiles();
                profileForm.ShowDialog();
            }
            // Cleared on every path, so the silent switch to emailclient can happen only on the
            // first launch.
            ConfigSettings.FirstRun = false;
        }
    }
}
