/*
 * Starts the fax web service script under python3 on a free loopback port for each test. The tests
 * send to it both from the Send Fax dialog and from a WebServiceMessage directly. The service
 * stores each accepted job in its own numbered folder under this class's folder, as fax.json plus
 * the page; StoredFax reads the JSON back as XML. ConfigSettings keeps the service URL in a
 * private static field once read, so tests that set WebServiceUrl clear that field by reflection
 * before and after. The Sending window is polled through Invoke until it reports Finished.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using DropFolderFaxBL;
using Xunit;

namespace FenroRix.Tests
{
    /// <summary>
    /// Sending through the fax web service, and Preferences' Validate, against its stand-in.
    /// </summary>
    public class WebServiceTests : IDisposable
    {
        /// <summary>
        /// The folder passed to the service for its jobs; Dispose deletes it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "faxservice-" + Guid.NewGuid().ToString("N"));
        private readonly Process service;
        private readonly string url;

        public WebServiceTests()
        {
            // Binding to port 0 lets the system pick a free port; the listener is stopped at once
            // so the service can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            url = "http://127.0.0.1:" + port + "/fax";
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test's base directory until the script's relative path exists.
            // TrimEnd('/') makes GetDirectoryName drop a whole level when the path ends in a
            // slash.
            while (!File.Exists(Path.Combine(dir, "stubs/faxservice/faxservice.py")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            // The arguments are the script path, port, user name, password and job folder; the
            // tests log in with faxuser and s3cret.
            service = Process.Start(new ProcessStartInfo("python3",
                string.Format("\"{0}\" {1} faxuser s3cret \"{2}\"", Path.Combine(dir, "stubs/faxservice/faxservice.py"), port, folder)) { UseShellExecute = false });
            // Waits until the service accepts a connection, trying every 50 ms. On the 101st
            // failure the SocketException is rethrown, after roughly five seconds in all.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) { }
                    break;
                }
                catch (SocketException)
                {
                    if (i == 100) throw;
                    System.Threading.Thread.Sleep(50);
                }
            }
        }

        public void Dispose()
        {
            // UnreachableServiceGivesTheExceptionMessage has already killed the service, hence the
            // check.
            if (!service.HasExited)
            {
                service.Kill();
                service.WaitForExit();
            }
            Directory.Delete(folder, true);
        }

        private static XElement StoredFax(string job)
        {
            // The JSON reader maps the object to XML, so each property becomes a child element of
            // the returned root.
            using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(File.ReadAllBytes(Path.Combine(job, "fax.json")), XmlDictionaryReaderQuotas.Max))
            {
                return XElement.Load(reader);
            }
        }

        /// <summary>
        /// The Sending window's lines once it has finished; the window is then closed.
        /// </summary>
        private static string[] SendingWindowStatus()
        {
            // Up to 200 polls 100 ms apart; before the window exists the status is empty.
            for (int i = 0; i < 200; i++)
            {
                SendThreaded window = Application.OpenForms.OfType<SendThreaded>().FirstOrDefault();
                // The list box belongs to the window's own thread, so its items are copied out
                // through Invoke.
                string[] status = window == null ? new string[0] : (string[])window.Invoke((Func<string[]>)(() => Modal.Find<ListBox>(window, "listBoxStatus").Items.Cast<string>().ToArray()));
                if (status.Contains("Finished"))
                {
                    // Close is clicked so that a later send opens a new window instead of this
                    // finished one being found again.
                    window.Invoke((MethodInvoker)(() => Modal.Find<Button>(window, "buttonClose").PerformClick()));
                    return status;
                }
                System.Threading.Thread.Sleep(100);
            }
            throw new TimeoutException("The Sending window did not finish");
        }

        private static void PrintAndAddRecipient(SendFax form, string folder, string name, string faxNumber)
        {
            // Writes page.tif into the given folder, delivers it to the form and adds one
            // recipient to the grid.
            SendFaxTests.Deliver(form, "1", "1", SendFaxTests.PrintTiff(folder, "page.tif"));
            form.RecipientNameToAdd = name;
            form.RecipientFaxNumberToAdd = faxNumber;
            Modal.Find<Button>(form, "buttonAddRecipient").PerformClick();
        }

        [Fact]
        public void SendingWindowListsEachRecipientsJobIdOrTheServiceError()
        {
            FieldInfo cachedUrl = typeof(ConfigSettings).GetField("webServiceUrl", BindingFlags.NonPublic | BindingFlags.Static);
            // Printed pages go to a separate folder so the service's folder holds only job
            // folders; the count at the end relies on this.
            string printed = Path.Combine(Path.GetTempPath(), "ws-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(printed);
            try
            {
                Properties.Settings.Default.Reset();
                Properties.Settings.Default["WebServiceUrl"] = url;
                // Clears the cached URL so the new setting is read.
                cachedUrl.SetValue(null, null);
                ConfigSettings.TransportType = "webserviceclient";
                ConfigSettings.WebServiceUsername = "faxuser";
                ConfigSettings.WebServicePassword = "s3cret";
                ConfigSettings.WebServiceNotificationEmailAddress = "notify@example.com";
                using (SendFax form = new SendFax())
                using (new Modal((Action<Form>)(cover =>
                {
                    Modal.Find<CheckBox>(cover, "checkBoxIncludeCoverPage").Checked = true;
                    Modal.Find<TextBox>(cover, "textBoxSubject").Text = "Quarterly figures";
                    Modal.Find<TextBox>(cover, "textBoxSenderName").Text = "Sam Sender";
                    Modal.Find<Button>(cover, "buttonOk").PerformClick();
                })))
                {
                    form.Show();
                    PrintAndAddRecipient(form, printed, "Ann Reader", "15555550123");
                    // Bob is only typed into the add boxes, yet the status shows him sent as the
                    // second job.
                    form.RecipientNameToAdd = "Bob Reader";
                    form.RecipientFaxNumberToAdd = "15555550124";
                    Modal.Find<Button>(form, "buttonCoverPage").PerformClick();
                    Modal.Find<Button>(form, "buttonSend").PerformClick();

                    string[] status = SendingWindowStatus();
                    // The service numbers the jobs 1 and 2 in order. Each recipient's name and
                    // number, Submitted and Job Id appear before Finished.
                    Assert.Equal(new[] { "Submitting faxes", "Name: Ann Reader Fax Number: 15555550123", "Submitted", "Job Id: 1",
                        "Name: Bob Reader Fax Number: 15555550124", "Submitted", "Job Id: 2", "Finished" }, status);
                    foreach (string job in new[] { "1", "2" })
                    {
                        XElement fax = StoredFax(Path.Combine(folder, job));
                        // Each job stores the cover page dialog's subject and sender name, the
                        // notification address from settings, and Cover as CoverName.
                        Assert.Equal("Cover", (string)fax.Element("CoverName"));
                        Assert.Equal("Quarterly figures", (string)fax.Element("CoverSubject"));
                        Assert.Equal("Sam Sender", (string)fax.Element("SenderName"));
                        Assert.Equal("notify@example.com", (string)fax.Element("EmailNotificationAddress"));
                        Assert.True(File.Exists(Path.Combine(folder, job, "page.tif")));
                    }
                    // The printed page is deleted once it has been sent.
                    Assert.False(File.Exists(Path.Combine(printed, "page.tif")));

                    // With a wrong password the Sending window shows the service's refusal, and no
                    // third job folder appears.
                    ConfigSettings.WebServicePassword = "wrong";
                    PrintAndAddRecipient(form, printed, "Ann Reader", "15555550123");
                    Modal.Find<Button>(form, "buttonSend").PerformClick();
                    Assert.Contains("Fax Failed: Invalid user name or password", SendingWindowStatus());
                    Assert.Equal(2, Directory.GetDirectories(folder).Length);
                }
            }
            finally
            {
                // Restores settings and the URL cache even when an assertion fails, then removes
                // the printed folder.
                Properties.Settings.Default.Reset();
                cachedUrl.SetValue(null, null);
                Directory.Delete(printed, true);
            }
        }

        [Fact]
        public void UnreachableServiceGivesTheExceptionMessage()
        {
            WebServiceMessage message = (WebServiceMessage)MessageFactory.GetMessageInstance(MessageType.WebServiceMessage);
            message.ServiceUserName = "faxuser";
            message.ServicePassword = "s3cret";
            message.ServiceLocation = url;
            // The service is killed after the message is set up, so Send meets a closed port.
            service.Kill();
            service.WaitForExit();

            Assert.False(message.Send());

            Assert.False(string.IsNullOrEmpty(message.LastError));
            // ValidateCredentials returns the same error text that Send left in LastError.
            Assert.Equal(message.LastError, message.ValidateCredentials());
        }

        [Fact]
        public void PreferencesValidateReachesTheService()
        {
            Properties.Settings settings = Properties.Settings.Default;
            string[] names = { "WebServiceUsername", "WebServicePassword", "WebServiceUrl", "TransportType" };
            // The four settings this test changes are saved here and put back in finally.
            object[] saved = names.Select(n => settings[n]).ToArray();
            // ConfigSettings.WebServiceUrl caches its first read; clearing the cache makes it read the setting.
            FieldInfo cachedUrl = typeof(ConfigSettings).GetField("webServiceUrl", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                settings["WebServiceUrl"] = url;
                cachedUrl.SetValue(null, null);
                ConfigSettings.TransportType = "webserviceclient";
                ConfigSettings.WebServiceUsername = "faxuser";
                // One round with the right password and one with a wrong one, each on a new
                // Preferences form; Validate must show exactly one message.
                foreach (string password in new[] { "s3cret", "wrong" })
                {
                    ConfigSettings.WebServicePassword = password;
                    using (Preferences form = new Preferences())
                    using (Modal modal = new Modal("OK"))
                    {
                        form.Show();
                        form.SelectWebServiceTab();
                        Modal.Find<Button>(form, "buttonWebServiceValidate").PerformClick();
                        Assert.Contains(password == "s3cret" ? "Credentials Validated" : "Invalid user name or password", Assert.Single(modal.Seen));
                    }
                }
            }
            finally
            {
                for (int i = 0; i < names.Length; i++)
                {
                    settings[names[i]] = saved[i];
                }
                // Save persists the restored values.
                settings.Save();
                cachedUrl.SetValue(null, null);
            }
        }
    }
}
