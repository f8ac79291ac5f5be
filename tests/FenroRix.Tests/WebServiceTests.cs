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
    /// Job 15 and Preferences' Validate (job 12) against the fax web service stand-in.
    /// </summary>
    public class WebServiceTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "faxservice-" + Guid.NewGuid().ToString("N"));
        private readonly Process service;
        private readonly string url;

        public WebServiceTests()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            url = "http://127.0.0.1:" + port + "/fax";
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs/faxservice/faxservice.py")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            service = Process.Start(new ProcessStartInfo("python3",
                string.Format("\"{0}\" {1} faxuser s3cret \"{2}\"", Path.Combine(dir, "stubs/faxservice/faxservice.py"), port, folder)) { UseShellExecute = false });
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
            if (!service.HasExited)
            {
                service.Kill();
                service.WaitForExit();
            }
            Directory.Delete(folder, true);
        }

        private WebServiceMessage NewMessage(string password, string file)
        {
            // Filled as SendFaxPresenter.SendFax fills a web service message.
            IMessage message = MessageFactory.GetMessageInstance(MessageType.WebServiceMessage);
            message.RecipientName = "Ann Reader";
            message.RecipientCompany = "Reader Ltd";
            message.FaxNumber = "15555550123";
            message.ServiceUserName = "faxuser";
            message.ServicePassword = password;
            message.ServiceLocation = url;
            message.TestModeEnabled = true;
            ((WebServiceMessage)message).IncludeDeliveredImage = true;
            message.CoverName = "Cover:Standard";
            message.CoverSubject = "Quarterly figures";
            message.SenderName = "Sam Sender";
            message.SenderCSID = "FENRO";
            if (file != null)
            {
                message.FileList.Add(file);
            }
            return (WebServiceMessage)message;
        }

        [Fact]
        public void SendStoresTheFaxAndReturnsItsJobId()
        {
            string file = Path.Combine(Path.GetTempPath(), "ws-" + Guid.NewGuid().ToString("N") + ".tif");
            byte[] tiff = new byte[] { 0x49, 0x49, 0x2A, 0x00, 8, 0, 0, 0, 0xFF, 0x00, 0x7F };
            File.WriteAllBytes(file, tiff);
            DropFolderFaxBL.ConfigSettings.SoftwareClientVersion = "P2F1.0.0.0";
            try
            {
                WebServiceMessage message = NewMessage("s3cret", file);

                Assert.True(message.Send(), message.LastError);

                string jobId = Assert.Single(message.JobIdList);
                string job = Path.Combine(folder, jobId);
                Assert.Equal(tiff, File.ReadAllBytes(Path.Combine(job, Path.GetFileName(file))));
                XElement fax;
                using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(File.ReadAllBytes(Path.Combine(job, "fax.json")), XmlDictionaryReaderQuotas.Max))
                {
                    fax = XElement.Load(reader);
                }
                Assert.Equal("15555550123", (string)fax.Element("FaxNumber"));
                Assert.Equal("Cover:Standard", (string)fax.Element("CoverName"));
                Assert.Equal("Quarterly figures", (string)fax.Element("CoverSubject"));
                Assert.Equal("Sam Sender", (string)fax.Element("SenderName"));
                Assert.Equal("True", (string)fax.Element("IncludeDeliveredImage"));
                Assert.Equal("P2F1.0.0.0", (string)fax.Element("SoftwareClientVersion"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void WrongPasswordFailsWithTheServiceError()
        {
            WebServiceMessage message = NewMessage("wrong", null);

            Assert.False(message.Send());

            Assert.Equal("Invalid user name or password", message.LastError);
            Assert.Empty(Directory.GetDirectories(folder));
        }

        [Fact]
        public void UnreachableServiceGivesTheExceptionMessage()
        {
            WebServiceMessage message = NewMessage("s3cret", null);
            service.Kill();
            service.WaitForExit();

            Assert.False(message.Send());

            Assert.False(string.IsNullOrEmpty(message.LastError));
            Assert.Equal(message.LastError, message.ValidateCredentials());
        }

        [Fact]
        public void PreferencesValidateReachesTheService()
        {
            Properties.Settings settings = Properties.Settings.Default;
            string[] names = { "WebServiceUsername", "WebServicePassword", "WebServiceUrl", "TransportType" };
            object[] saved = names.Select(n => settings[n]).ToArray();
            // ConfigSettings.WebServiceUrl caches its first read; clearing the cache makes it read the setting.
            FieldInfo cachedUrl = typeof(ConfigSettings).GetField("webServiceUrl", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                settings["WebServiceUrl"] = url;
                cachedUrl.SetValue(null, null);
                ConfigSettings.TransportType = "webserviceclient";
                ConfigSettings.WebServiceUsername = "faxuser";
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
                settings.Save();
                cachedUrl.SetValue(null, null);
            }
        }
    }
}
