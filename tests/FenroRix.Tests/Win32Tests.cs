using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DropFolderFaxBL;
using Microsoft.Win32;
using Native;
using Xunit;

namespace FenroRix.Tests
{
    /// <summary>
    /// The parts that rest on the Windows stand-in (stubs/win32): GRP recipient files (job 3), the
    /// single-instance check (job 1) and the two e-mail transports (jobs 13, 14).
    /// Needs LD_LIBRARY_PATH=stubs/win32/out.
    /// </summary>
    public class Win32Tests : IDisposable
    {
        private const string ProfilesKey = @"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles";
        private readonly string folder = Path.Combine(Path.GetTempPath(), "fenrorix-win32-" + Guid.NewGuid().ToString("N"));
        private readonly string outbox;
        private readonly string oldOutbox = Environment.GetEnvironmentVariable("MAPI_OUTBOX");

        public Win32Tests()
        {
            outbox = Path.Combine(folder, "outbox");
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("MAPI_OUTBOX", outbox);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("MAPI_OUTBOX", oldOutbox);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ParseRecipient_ReadsTheGrpJobsRecipientFile()
        {
            // This Mono maps kernel32.dll to symbols already loaded (/etc/mono/config), so, as in
            // the program, whose first native call is Program.Main's user32 check, the stand-in
            // is loaded first.
            Win32.GetDesktopWindow();
            // The printer's names may differ in case from the lower-cased name ParseRecipient asks for.
            string grp = Path.Combine(folder, "Job.GRP");
            File.WriteAllText(grp, "[Blice Printer]\r\nRecipients In Document=1\r\n");
            string recipientFile = Path.Combine(folder, "Job0001.TXT");
            File.WriteAllText(recipientFile, "[RecipientData]\r\n"
                + "Tokens=%{RecptName:Ann Lee}%{Company:Acme Corp}%{FaxNumber:15555550100}\r\n"
                + "Recipient First Page=2\r\nRecipient Last Page=3\r\n");

            ParseRecipient recipient = new ParseRecipient();
            Assert.True(recipient.ParseRecipientFile(grp, 1));
            Assert.Equal("Ann Lee", recipient.RecipientName);
            Assert.Equal("Acme Corp", recipient.Company);
            Assert.Equal("15555550100", recipient.FaxNumber);
            Assert.Equal(2, recipient.iFirstPage);
            Assert.Equal(3, recipient.iLastPage);

            Assert.Equal("Unknown", IniFiles.Read.GetIniFileString(recipientFile, "RecipientData", "Doc Name", "Unknown"));
            Assert.False(recipient.ParseRecipientFile(grp, 2));
        }

        [Fact]
        public void SingleInstance_TheMarkedWindowIsFound_AndASecondStartExits()
        {
            using (Form first = new Form())
            using (Form other = new Form())
            {
                Win32.SetProp(first.Handle, "FenroRixDialog", 1);
                IntPtr unmarked = other.Handle;

                // As Program.Main looks for a running instance.
                WindowEnumFilter.WindowEnumFilter filter = new WindowEnumFilter.WindowEnumFilter("FenroRixDialog");
                WindowsEnum.WindowsEnum windows = new WindowsEnum.WindowsEnum(filter.WindowFilterHandler);
                var found = windows.Enumerate(Win32.GetDesktopWindow());
                Assert.Contains(first.Handle, found);
                Assert.DoesNotContain(unmarked, found);

                // Another process sees the mark: the program started again exits at once.
                ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FenroRix.exe") + "\"");
                start.UseShellExecute = false;
                using (Process second = Process.Start(start))
                {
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
        public void ExtendedEmail_SendsThroughTheProfile_WithoutDialog()
        {
            string created = CreateKey(ProfilesKey + @"\FenroRix Test");
            try
            {
                EMapiMessage message = NewMessage<EMapiMessage>();
                message.ServiceLocation = "FenroRix Test";
                Assert.True(message.Send(), message.LastError);

                string mail = SingleMail();
                Assert.Contains("To: Ann Lee <15555550100@faxsend.example>\n", mail);
                Assert.Contains("Subject: Invoice 42\n", mail);
                Assert.Contains("Profile: FenroRix Test\n", mail);
                Assert.Contains("Dialog: no\n", mail);
                Assert.Contains("Attachment: fax.tif\n", mail);
                foreach (string line in new[] { "Company: Acme Corp", "Cover Page: Standard", "Reference Id: REF-7",
                    "PIN: 2468", "Test Mode: Yes", "Job Expiry: 2030-01-01T12:00:00", "Sender Name: Bob Ray",
                    "Sender CSID: FENRO 1", "Please call back." })
                {
                    Assert.Contains(line, mail);
                }
                string copy = Path.Combine(Path.GetDirectoryName(MailFiles().Single()), "fax.tif");
                Assert.Equal(File.ReadAllBytes(message.FileList[0]), File.ReadAllBytes(copy));
            }
            finally
            {
                if (created != null)
                {
                    Registry.CurrentUser.DeleteSubKeyTree(created);
                }
            }
        }

        [Fact]
        public void SimpleEmail_AsksForTheMailClientsDialog()
        {
            EmailClientMessage message = NewMessage<EmailClientMessage>();
            Assert.True(message.Send(), message.LastError);

            string mail = SingleMail();
            Assert.Contains("To: Ann Lee <15555550100@faxsend.example>\n", mail);
            Assert.Contains("Dialog: yes\n", mail);
            Assert.DoesNotContain("Profile:", mail);
            Assert.Contains("PIN: 2468", mail);
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(MailFiles().Single()), "fax.tif")));
        }

        [Fact]
        public void Failures_GiveFalse_TheMapiCode_AndNoMail()
        {
            EmailClientMessage missingFile = NewMessage<EmailClientMessage>();
            missingFile.FileList.Add(Path.Combine(folder, "gone.tif"));
            Assert.False(missingFile.Send());
            Assert.Contains("MAPI_E_ATTACHMENT_NOT_FOUND", missingFile.LastError);

            EMapiMessage noProfile = NewMessage<EMapiMessage>();
            noProfile.ServiceLocation = "No Such Profile " + Guid.NewGuid();
            Assert.False(noProfile.Send());
            Assert.Contains("MAPI_E_LOGIN_FAILURE", noProfile.LastError);

            Assert.Empty(MailFiles());
        }

        // A message as SendFaxPresenter fills it, with one TIFF-named file.
        private T NewMessage<T>() where T : DropFolderFaxBL.Message, new()
        {
            string file = Path.Combine(folder, "fax.tif");
            File.WriteAllBytes(file, new byte[] { 0x49, 0x49, 0x2A, 0x00, 1, 2, 3 });
            T message = new T();
            message.RecipientName = "Ann Lee";
            message.RecipientCompany = "Acme Corp";
            message.FaxNumber = "15555550100";
            message.ServiceUserName = "@faxsend.example";
            message.TestModeEnabled = true;
            message.CoverName = "Standard";
            message.CoverSubject = "Invoice 42";
            message.CoverText = "Please call back.";
            message.ReferenceId = "REF-7";
            message.ServicePassword = "2468";
            message.JobExpiryDate = "2030-01-01T12:00:00";
            message.SenderName = "Bob Ray";
            message.SenderCSID = "FENRO 1";
            message.FileList.Add(file);
            return message;
        }

        private string[] MailFiles()
        {
            return Directory.Exists(outbox) ? Directory.GetFiles(outbox, "mail.txt", SearchOption.AllDirectories) : new string[0];
        }

        private string SingleMail()
        {
            return File.ReadAllText(MailFiles().Single());
        }

        // Creates the key under HKCU; returns the top-most key it had to create (null: none).
        private static string CreateKey(string path)
        {
            string[] parts = path.Split('\\');
            for (int i = 1; i <= parts.Length; i++)
            {
                string part = string.Join("\\", parts, 0, i);
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(part))
                {
                    if (key == null)
                    {
                        Registry.CurrentUser.CreateSubKey(path).Close();
                        return part;
                    }
                }
            }
            return null;
        }
    }
}
