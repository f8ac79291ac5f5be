/*
 * Sends faxes end to end from the Send Fax dialog over the two e-mail transports, then checks the
 * mails in the folder named by MAPI_OUTBOX. Each mail there has its own subfolder holding mail.txt
 * with the attachment beside it. The constructor points MAPI_OUTBOX at a per-test folder, creates
 * a mail profile under the current user's profiles key, and sets DisplaySendDialog to false;
 * Dispose undoes the folder, variable and key. Sending happens on another thread, so Mails polls
 * until the expected count of mails appears.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DropFolderFaxBL;
using FenroRix.Properties;
using Microsoft.Win32;
using Xunit;

namespace FenroRix.Tests
{
    /// <summary>
    /// Sending from the Send Fax dialog over the e-mail transports, whose mails the Win32
    /// stand-in's MAPI32 writes to MAPI_OUTBOX.
    /// </summary>
    public class SendingTests : IDisposable
    {
        /// <summary>
        /// Mail profiles are read from subkeys of this per-user key; Dispose deletes the whole key.
        /// </summary>
        private const string ProfilesKey = @"Software\Microsoft\Office\16.0\Outlook\Profiles";
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string outbox;

        public SendingTests()
        {
            Settings.Default.Reset();
            outbox = Path.Combine(folder, "outbox");
            Directory.CreateDirectory(folder);
            // Process-wide, so every send in the test reaches this folder. The folder does not
            // exist until the first mail, which the unknown-profile test checks.
            Environment.SetEnvironmentVariable("MAPI_OUTBOX", outbox);
            // A profile named Fax Profile, matching the MAPIProfile the theory sets; Close
            // releases the key handle at once.
            Registry.CurrentUser.CreateSubKey(ProfilesKey + @"\Fax Profile").Close();
            ConfigSettings.DisplaySendDialog = false;
        }

        public void Dispose()
        {
            Settings.Default.Reset();
            // The false argument means a key that is already gone raises no error.
            Registry.CurrentUser.DeleteSubKeyTree(ProfilesKey, false);
            Environment.SetEnvironmentVariable("MAPI_OUTBOX", null);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The mails' texts, once count of them have arrived from the send thread.
        /// </summary>
        private string[] Mails(int count)
        {
            // Up to 200 tries 100 ms apart, about 20 seconds. The outbox may not exist yet, so
            // that is checked before searching; on timeout the loop returns whatever has arrived
            // and the caller's assertions fail.
            for (int i = 0; i < 200 && (!Directory.Exists(outbox) || Directory.GetFiles(outbox, "mail.txt", SearchOption.AllDirectories).Length < count); i++)
            {
                Thread.Sleep(100);
            }
            // Sorting by text keeps the order independent of which send finished first; the theory
            // expects Ann's mail before Bob's.
            return Directory.GetFiles(outbox, "mail.txt", SearchOption.AllDirectories).Select(File.ReadAllText).OrderBy(m => m).ToArray();
        }

        private static void AddRecipient(SendFax form, string name, string faxNumber)
        {
            form.RecipientNameToAdd = name;
            form.RecipientFaxNumberToAdd = faxNumber;
            Modal.Find<Button>(form, "buttonAddRecipient").PerformClick();
        }

        [Theory]
        [InlineData("emailclient", "Dialog: yes")]
        [InlineData("emapi", "Profile: Fax Profile")]
        public void EmailTransportsSendOneMailPerRecipientWithThePrintedFileAndTheOptions(string transport, string sentAs)
        {
            // Both transports should produce the same mails; only the line telling how each was
            // sent differs, and it is matched case-insensitively.
            ConfigSettings.TransportType = transport;
            ConfigSettings.MAPIProfile = "Fax Profile";
            string tiff = SendFaxTests.PrintTiff(folder, "page.tif");
            using (SendFax form = new SendFax())
            using (new Modal((Action<Form>)(options =>
            {
                Modal.Find<TextBox>(options, "textBoxPin").Text = "2468";
                Modal.Find<TextBox>(options, "textBoxReferenceId").Text = "REF-7";
                Modal.Find<Button>(options, "buttonOk").PerformClick();
            }), (Action<Form>)(cover =>
            {
                Modal.Find<CheckBox>(cover, "checkBoxIncludeCoverPage").Checked = true;
                Modal.Find<TextBox>(cover, "textBoxSubject").Text = "Quarterly figures";
                Modal.Find<TextBox>(cover, "textBoxBody").Text = "Two pages follow.";
                Modal.Find<Button>(cover, "buttonOk").PerformClick();
            })))
            {
                form.Show();
                SendFaxTests.Deliver(form, "1", "1", tiff);
                AddRecipient(form, "Ann Lee", "15555550101");
                AddRecipient(form, "Bob Roe", "15555550102");
                // Options is clicked before Cover Page, the order in which the Modal's two
                // handlers were given.
                Modal.Find<Button>(form, "buttonOptions").PerformClick();
                Modal.Find<Button>(form, "buttonCoverPage").PerformClick();
                Modal.Find<Button>(form, "buttonSend").PerformClick();
                // Send hides the dialog at once. The send thread then writes one mail per
                // recipient, each with the PIN, reference, cover subject and body, and with
                // page.tif attached.
                Assert.False(form.Visible);

                string[] mails = Mails(2);
                Assert.Equal(2, mails.Length);
                Assert.Contains("To: Ann Lee <15555550101@faxsend.example>", mails[0]);
                Assert.Contains("To: Bob Roe <15555550102@faxsend.example>", mails[1]);
                Assert.All(mails, m => Assert.Contains(sentAs, m, StringComparison.OrdinalIgnoreCase));
                Assert.All(mails, m => Assert.Contains("Subject: Quarterly figures", m));
                Assert.All(mails, m => Assert.Contains("Two pages follow.", m));
                Assert.All(mails, m => Assert.Contains("PIN: 2468", m));
                Assert.All(mails, m => Assert.Contains("Reference Id: REF-7", m));
                Assert.All(Directory.GetDirectories(outbox), mail => Assert.True(File.Exists(Path.Combine(mail, "page.tif"))));
            }
            // The printed TIFF may be deleted only after the form is disposed, so the test waits
            // up to five seconds for it to go.
            for (int i = 0; i < 50 && File.Exists(tiff); i++)
            {
                Thread.Sleep(100);
            }
            Assert.False(File.Exists(tiff));
        }

        [Fact]
        public void ExtendedEmailWithAnUnknownProfileFailsWithTheLoginFailureAndNoMail()
        {
            // No dialog is involved: the unknown profile makes Send return false with the MAPI
            // login failure in LastError, and no outbox folder is made.
            IMessage message = MessageFactory.GetMessageInstance(MessageType.EMapiMessage);
            message.ServiceLocation = "No Such Profile";
            message.FaxNumber = "15555550100";
            Assert.False(message.Send());
            Assert.Contains("MAPI_E_LOGIN_FAILURE", message.LastError);
            Assert.False(Directory.Exists(outbox));
        }

        [Fact]
        public void ClientMatterCodeIsAskedBeforeSendingAndBecomesTheReferenceId()
        {
            ConfigSettings.TransportType = "emailclient";
            // Set through the indexer and cleared in finally, as well as by the reset in Dispose.
            Settings.Default["RequiresCaseMatter"] = true;
            try
            {
                using (SendFax form = new SendFax())
                using (Modal modal = new Modal(
                    (Action<Form>)(code => Modal.Find<Button>(code, "buttonOk").PerformClick()),
                    "OK",
                    (Action<Form>)(code =>
                    {
                        Modal.Find<TextBox>(code, "textBoxClientMatterCode").Text = "CM-77";
                        Modal.Find<Button>(code, "buttonOk").PerformClick();
                    })))
                {
                    form.Show();
                    SendFaxTests.Deliver(form, "1", "1", SendFaxTests.PrintTiff(folder, "page.tif"));
                    form.RecipientFaxNumberToAdd = "15555550101";
                    Modal.Find<Button>(form, "buttonSend").PerformClick();
                    Assert.Contains("You must supply a client case matter", modal.Seen[1]);
                }
                // Read after the form is disposed; the code typed in becomes the mail's Reference
                // Id.
                Assert.Contains("Reference Id: CM-77", Mails(1).Single());
            }
            finally
            {
                Settings.Default["RequiresCaseMatter"] = false;
            }
        }

        [Fact]
        public void GroupJobWithAKnownNumberIsSentAtOnceWhenTheDialogIsNotForced()
        {
            ConfigSettings.TransportType = "emailclient";
            // With the dialog not forced, a group job whose recipient file already gives a number
            // is sent without the form ever showing.
            ConfigSettings.AlwaysDisplayFaxDialog = false;
            using (SendFax form = new SendFax())
            {
                form.Show();
                SendFaxTests.Deliver(form, "1", "2", SendFaxTests.PrintGroup(folder, SendFaxTests.PrintTiff(folder, "job.tif"), "15555550100"));
                Assert.False(form.Visible);
                Assert.Contains("To: Ann Lee <15555550100@faxsend.example>", Mails(1).Single());
            }
        }

        [Fact]
        public void GroupJobWithSeveralRecipientsOverExtendedEmailOpensSendMerge()
        {
            ConfigSettings.TransportType = "emapi";
            string grp = SendFaxTests.PrintGroup(folder, SendFaxTests.PrintTiff(folder, "job.tif"), "15555550100");
            // The job claims two recipients though only Job0001.TXT exists; over extended e-mail
            // that sends the job to the SendMerge window rather than the dialog.
            File.WriteAllText(grp, File.ReadAllText(grp).Replace("Recipients In Document=1", "Recipients In Document=2"));
            using (SendFax form = new SendFax())
            {
                form.Show();
                SendFaxTests.Deliver(form, "1", "2", grp);
                Assert.False(form.Visible);
                Form merge = null;
                // SendMerge is polled in OpenForms for up to ten seconds, and its list box is read
                // through Invoke on the window's own thread.
                for (int i = 0; i < 100 && merge == null; i++)
                {
                    Thread.Sleep(100);
                    merge = Application.OpenForms.OfType<SendMerge>().FirstOrDefault();
                }
                string[] status = new string[0];
                // Waits for the first two status lines: the recipient count with the GRP path,
                // then the number taken from Job0001.TXT.
                for (int i = 0; i < 100 && status.Length < 2; i++)
                {
                    Thread.Sleep(100);
                    status = (string[])merge.Invoke((Func<string[]>)(() => Modal.Find<ListBox>(merge, "listBoxSendStatus").Items.Cast<string>().ToArray()));
                }
                // The window is closed on its own thread before the assertions, so a failed
                // assertion does not leave it open.
                merge.Invoke((MethodInvoker)(() => merge.Close()));
                Assert.Equal("Initializing 2 recipients, with " + grp, status[0]);
                Assert.Equal("Processing fax to: 15555550100", status[1]);
            }
        }
    }
}
