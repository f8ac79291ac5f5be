namespace FenroRix
{
    using System;
    using System.Security.Principal;
    using System.ComponentModel;
    using System.Configuration.Install;
    using System.IO;
    using System.Security.AccessControl;
    using System.Collections;
    using Microsoft.Win32;
    using Native;

    /// <summary>
    /// CustomActionInstaller installer as configured in setup project
    /// </summary>
    [RunInstaller(true)]
    public class CustomActionInstaller : Installer
    {
        private IContainer components;

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CustomActionInstaller() : base()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Installer overrides

        /// <summary>
        /// Perform install step of setup custom action
        /// </summary>
        /// <param name="stateSaver">Saver for data from install step that can be used in later steps</param>
        public override void Install(IDictionary stateSaver)
        {
            // Base Install runs first. A missing DP_TargetDir gives null and the Remove below
            // throws. A value with no backslash gives -1 from LastIndexOf, and Remove throws then
            // too.
            base.Install(stateSaver);

            // The INSTALLDIR has an ending backslash
            string installDir = this.Context.Parameters["DP_TargetDir"];
            
            // Remove backslash from INSTALLDIR path
            installDir = installDir.Remove(installDir.LastIndexOf("\\"));
            
            // Add reference to the install directory for the Commit state
            stateSaver.Add("DP_TargetDir", installDir);
            
            // Get Directory info where the logs will be deposited
            installDir = installDir + "\\logs";
            // The logs folder must already exist, or SetAccessControl throws.
            DirectoryInfo dirInfo = new DirectoryInfo(installDir);
            
            // Create new directory permissions
            DirectorySecurity dirSecurity = new DirectorySecurity();
            
            // Get NTAccount instance of 'everyone'
            NTAccount ntAccount = new NTAccount("everyone");
            
            // Set logs folder permissions 
            dirSecurity.SetAccessRule(new FileSystemAccessRule(ntAccount, FileSystemRights.Modify, AccessControlType.Allow));
            
            // Set log folder's permissions
            dirInfo.SetAccessControl(dirSecurity);
        }

        /// <summary>
        /// Perform commit step of setup custom action
        /// </summary>
        /// <param name="savedState">Name value collection with data saved by previous steps</param>
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);

            // This is the folder Install saved. Commit runs only after every Install step has
            // succeeded.
            string pathToExe = savedState["DP_TargetDir"] + "\\FenroRix.exe";
            string regPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Print\Printers\FenroRix\PrinterDriverData";
            // CreateSubKey opens the key if it exists, so reinstalling overwrites the value.
            // Writing under LocalMachine needs administrator rights.
            RegistryKey key = Registry.LocalMachine.CreateSubKey(regPath);
            key.SetValue("FenroRixExe", pathToExe);
            key.Close();
        }
        #endregion

        #region Overrides inherited Component

        /// <summary>
        /// Clean any resources being used. This method overrides Component.Dispose
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources</param>
        protected override void Dispose(bool disposing)
        {
            // disposing is false on the finalizer path, where other managed objects must not be
            // touched.
            if (disposing && components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
