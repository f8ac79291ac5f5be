/*
 * Tests the preferences dialog, mostly shown modelessly with Show and checked through its controls
 * and properties, while Modal answers any message boxes it raises. The shared settings are reset
 * before and after every test, so each one starts from the defaults. ChooseTransport imitates a
 * user picking a transport, which drives which tabs appear. The tests cover tab visibility,
 * refusal of a bad notification address, saving versus cancelling, and the export and import of
 * settings together with profiles created in the current user's registry.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenroRix.Properties;
using Microsoft.Win32;
using Xunit;

namespace FenroRix.Tests
{
    /// <summary>
    /// Settings.Default is shared by every test, so it is reset in both the constructor and
    /// Dispose.
    /// </summary>
    public class PreferencesTests : IDisposable
    {
        /// <summary>
        /// Profile subkeys are created under this key for the export test and removed with it in
        /// the finally block.
        /// </summary>
        private const string ProfilesKey = @"Software\Microsoft\Office\16.0\Outlook\Profiles";

        public PreferencesTests()
        {
            Settings.Default.Reset();
        }

        public void Dispose()
        {
            Settings.Default.Reset();
        }

        private static string[] Tabs(Preferences form)
        {
            // The tab texts come back in display order, so assertions check both which tabs are
            // present and their order.
            return Modal.Find<TabControl>(form, "tabControlPreferences").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray();
        }

        private static void ChooseTransport(Preferences form, string transport)
        {
            ComboBox combo = Modal.Find<ComboBox>(form, "PreferencesGeneralActiveTransportTechnologyComboBox");
            combo.SelectedValue = transport;
            // Setting SelectedValue in code does not raise SelectionChangeCommitted, so the
            // protected raiser is invoked by reflection to run the form's handler as a user pick
            // would.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void OpensOnTheSavedTransportAndItsTabsFollowTheChoice()
        {
            // With the saved transport set to emailclient, the form opens with only the General
            // tab.
            ConfigSettings.TransportType = "emailclient";
            using (Preferences form = new Preferences())
            {
                form.Show();
                Assert.Equal(new[] { "General" }, Tabs(form));
                ChooseTransport(form, "webserviceclient");
                Assert.Equal(new[] { "General", "Sender Information", "Cover Defaults" }, Tabs(form));
                ChooseTransport(form, "emapi");
                Assert.Equal(new[] { "General", "Extended Email" }, Tabs(form));
            }
        }

        [Fact]
        public void OkRefusesAWebServiceWithoutAValidNotificationAddress()
        {
            // Two OK answers dismiss the two refusals that follow: the first for an empty address,
            // the second for an invalid one.
            using (Preferences form = new Preferences())
            using (Modal modal = new Modal("OK", "OK"))
            {
                form.Show();
                ChooseTransport(form, "webserviceclient");
                TextBox address = Modal.Find<TextBox>(form, "textBoxWebServiceNotificationEmailAddress");
                Modal.Find<Button>(form, "PreferencesOKButton").PerformClick();
                Assert.Contains("You must set a notification email address", modal.Seen[0]);

                address.Text = "NOT AN ADDRESS";
                Modal.Find<Button>(form, "PreferencesOKButton").PerformClick();
                Assert.Contains("Please supply a valid email address", modal.Seen[1]);
                Assert.Equal(System.Drawing.Color.Yellow, address.BackColor);
                // A refused OK leaves the form open and marked cancelled.
                Assert.True(form.FormCancelled);
                Assert.True(form.Visible);
            }
            // Neither refused OK saved anything, so the transport is still the default left by
            // Reset, which is emapi.
            Assert.Equal("emapi", Settings.Default.TransportType);
        }

        [Fact]
        public void OkSavesForTheNextOpeningAndCancelKeepsTheOldValues()
        {
            using (Preferences form = new Preferences())
            {
                form.Show();
                ChooseTransport(form, "webserviceclient");
                Modal.Find<TextBox>(form, "textBoxWebServiceNotificationEmailAddress").Text = "fax@example.com";
                Modal.Find<TextBox>(form, "textBoxWebServiceUsername").Text = "user";
                Modal.Find<TextBox>(form, "textBoxWebServicePassword").Text = "secret";
                Assert.Equal('*', Modal.Find<TextBox>(form, "textBoxWebServicePassword").PasswordChar);
                Modal.Find<TextBox>(form, "textBoxSenderName").Text = "Ann Sender";
                Modal.Find<Button>(form, "PreferencesOKButton").PerformClick();
                Assert.False(form.Visible);
            }
            Settings.Default.Reload();
            Assert.Equal("secret", ConfigSettings.WebServicePassword);
            // ConfigSettings returns the typed password while the raw setting holds something
            // else, so the password is not stored as typed.
            Assert.NotEqual("secret", Settings.Default.WebServicePassword);

            using (Preferences form = new Preferences())
            {
                form.Show();
                Assert.Equal("webserviceclient", form.ActiveTransportTechnologySelectedValue);
                Assert.Equal("Ann Sender", form.SenderName);
                // On reopening, the form shows a fixed mask of ten asterisks rather than the
                // stored password.
                Assert.Equal("**********", form.WebServicePassword);
                form.SenderName = "Someone Else";
                Modal.Find<Button>(form, "PreferencesCancelButton").PerformClick();
            }
            // Cancel discards the changed sender name, and the masked password is not written back
            // over the real one.
            Assert.Equal("Ann Sender", ConfigSettings.SenderName);
            Assert.Equal("secret", ConfigSettings.WebServicePassword);
        }

        [Fact]
        public void ExportedSettingsImportIntoTheDialogWithTheirProfileAndPassword()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            // Home and Work profiles exist in the registry so that the exported profile, work, has
            // an entry to select on import.
            Registry.CurrentUser.CreateSubKey(ProfilesKey + @"\Home").Close();
            Registry.CurrentUser.CreateSubKey(ProfilesKey + @"\Work").Close();
            ConfigSettings.TransportType = "webserviceclient";
            ConfigSettings.WebServiceNotificationEmailAddress = "fax@example.com";
            ConfigSettings.WebServiceUsername = "user";
            ConfigSettings.WebServicePassword = "exported";
            ConfigSettings.MAPIProfile = "work";
            ConfigSettings.SenderCompany = "Exported Co";
            ConfigSettings.ValidateDomestic = false;
            try
            {
                using (Preferences form = new Preferences())
                {
                    new PreferencesPresenter(form).ExportSettings(file);
                }
                // After Reset, the profile and password are changed so that only the import can
                // bring back the exported values.
                Settings.Default.Reset();
                ConfigSettings.MAPIProfile = "home";
                ConfigSettings.WebServicePassword = "changed";
                using (Preferences form = new Preferences())
                {
                    form.Show();
                    // Reset restored the default, true, while the exported file carries false, so
                    // the later check shows the import took effect.
                    Assert.True(form.ValidateFaxNumber);
                    // The form's own presenter, which its OK button saves through.
                    PreferencesPresenter presenter = (PreferencesPresenter)typeof(Preferences).GetField("presenter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    presenter.ImportSettings(file);
                    Assert.Equal("Exported Co", form.SenderCompany);
                    Assert.False(form.ValidateFaxNumber);
                    // After the import the Apply button is enabled, so the imported values count
                    // as unsaved changes until OK.
                    Assert.True(form.PreferencesApplyButtonEnabled);
                    Assert.Equal("work", form.ProfilesSelectedText);
                    Modal.Find<Button>(form, "PreferencesOKButton").PerformClick();
                    Assert.False(form.Visible);
                }
                // OK saved the imported password over the value changed before the import.
                Assert.Equal("exported", ConfigSettings.WebServicePassword);
            }
            finally
            {
                // Passing false means no exception is thrown if the key is already gone, and the
                // whole Profiles key is removed.
                Registry.CurrentUser.DeleteSubKeyTree(ProfilesKey, false);
                File.Delete(file);
            }
        }
    }
}
