/*
 * Covers start-up paths. Program.CheckProfile, reached by reflection, picks the mail transport and
 * profile from the per-user profiles key. A second copy of the executable finds a shown Send Fax
 * window and exits. The installer's Commit writes the executable's path for the printer. Settings
 * are reset and the profiles key deleted both before and after each test, so every test begins
 * with no profiles.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenroRix.Properties;
using Microsoft.Win32;
using Xunit;

namespace FenroRix.Tests
{
    public class StartTests : IDisposable
    {
        private const string ProfilesKey = @"Software\Microsoft\Office\16.0\Outlook\Profiles";

        public StartTests()
        {
            Settings.Default.Reset();
            // The false argument means a missing key is not an error.
            Registry.CurrentUser.DeleteSubKeyTree(ProfilesKey, false);
        }

        public void Dispose()
        {
            Settings.Default.Reset();
            Registry.CurrentUser.DeleteSubKeyTree(ProfilesKey, false);
        }

        private static void CheckProfile()
        {
            // CheckProfile is a private static method of Program, so it is invoked with no target
            // and no arguments.
            typeof(SendFax).Assembly.GetType("FenroRix.Program").GetMethod("CheckProfile", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        [Fact]
        public void FirstRunWithoutMailProfilesFallsBackToSimpleEmail()
        {
            // The transport defaults to extended e-mail; with no profiles present, CheckProfile
            // falls back to the e-mail client and clears FirstRun.
            Assert.Equal("emapi", ConfigSettings.TransportType);
            CheckProfile();
            Assert.Equal("emailclient", ConfigSettings.TransportType);
            Assert.False(ConfigSettings.FirstRun);
        }

        [Fact]
        public void AlwaysPromptForProfileSavesTheChosenRegistryProfile()
        {
            Registry.CurrentUser.CreateSubKey(ProfilesKey + @"\Home").Close();
            Registry.CurrentUser.CreateSubKey(ProfilesKey + @"\Work").Close();
            // Two profiles exist, and AlwaysPromptForProfile forces the chooser to appear anyway.
            ConfigSettings.AlwaysPromptForProfile = true;
            string[] listed = null;
            using (Modal modal = new Modal((Action<Form>)(form =>
            {
                // The combo box is bound to a string array of profile names, captured for the
                // check below; Work is then chosen by exact text.
                ComboBox profiles = Modal.Find<ComboBox>(form, "comboBoxProfiles");
                listed = ((string[])profiles.DataSource);
                profiles.SelectedIndex = profiles.FindStringExact("Work");
                Modal.Find<Button>(form, "buttonOk").PerformClick();
            })))
            {
                CheckProfile();
            }
            // Mono's registry keeps key names in lower case.
            Assert.Equal(new[] { "home", "work" }, listed.OrderBy(p => p));
            // The chosen name is saved as the MAPI profile, in the case the registry reports.
            Assert.Equal("work", ConfigSettings.MAPIProfile);
        }

        [Fact]
        public void ASecondStartFindsTheMarkedSendFaxWindowAndExits()
        {
            using (SendFax form = new SendFax())
            {
                // Loading marks the window with the property that Program.Main's check looks for.
                form.Show();
                // The second copy runs under mono from the test's base directory while this form
                // is shown; it should find the marked window and exit with code 0.
                ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FenroRix.exe") + "\"");
                start.UseShellExecute = false;
                using (Process second = Process.Start(start))
                {
                    // Waits up to a minute. A copy that keeps running is killed so the test does
                    // not hang, and the assertion then fails.
                    bool exited = second.WaitForExit(60000);
                    if (!exited)
                    {
                        second.Kill();
                    }
                    Assert.True(exited, "the second instance kept running");
                    Assert.Equal(0, second.ExitCode);
                }
            }
        }

        [Fact]
        public void InstallerCommitRecordsTheExePathForThePrinter()
        {
            string regPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Print\Printers\FenroRix\PrinterDriverData";
            CustomActionInstaller installer = new CustomActionInstaller();
            // A context with no parameters; Commit gets the saved state directly.
            installer.Context = new InstallContext();
            Hashtable state = new Hashtable();
            // As Install saves it: the target folder without its trailing backslash.
            state["DP_TargetDir"] = @"C:\Program Files\FenroRix";
            // Commit appends a backslash and FenroRix.exe to DP_TargetDir and stores the result as
            // FenroRixExe under the printer's driver data key in HKLM.
            installer.Commit(state);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regPath))
            {
                Assert.Equal(@"C:\Program Files\FenroRix\FenroRix.exe", key.GetValue("FenroRixExe"));
            }
            // Removes the whole printer key that Commit created.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Print\Printers\FenroRix");
        }
    }
}
