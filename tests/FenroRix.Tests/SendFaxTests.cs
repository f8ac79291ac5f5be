/*
 * Drives the Send Fax dialog the way the print path does. Helpers write a printed TIFF, or a GRP
 * job with its recipient file, into a per-test temporary folder. Deliver then hands the paths to
 * the form's WndProc in a WM_COPYDATA message built by hand in unmanaged memory. Private handlers
 * and fields are reached by reflection, and controls are found by name through Modal.Find, so the
 * tests press the same buttons a user would. Each test starts with default settings and its own
 * folder, and Dispose restores or removes both. The other test classes reuse PrintTiff, PrintGroup
 * and Deliver.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FenroRix.Properties;
using Xunit;

namespace FenroRix.Tests
{
    public class SendFaxTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder under the temp path, unique to each instance because xUnit builds a
        /// new instance for every test; PrintTiff and PrintGroup write into it, and Dispose removes
        /// it with everything inside.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public SendFaxTests()
        {
            // Reset before each test so values that tests change through ConfigSettings, such as
            // ValidateDomestic, start from their defaults.
            Settings.Default.Reset();
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // Reset again so a test that turned off domestic validation or changed other settings
            // leaves nothing behind for the next test.
            Settings.Default.Reset();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A printed page as the printer leaves it.
        /// </summary>
        internal static string PrintTiff(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            // A small blank bitmap is enough: the tests only need a readable TIFF for the preview,
            // and a file whose deletion they can check after Cancel or Send.
            using (Bitmap page = new Bitmap(85, 110))
            {
                page.Save(path, ImageFormat.Tiff);
            }
            return path;
        }

        /// <summary>
        /// A GRP job for one recipient: Job.GRP and its per-recipient file Job0001.TXT, named in
        /// other case than the lower-cased name that ParseRecipient asks for, as a printer may.
        /// </summary>
        internal static string PrintGroup(string folder, string imageFile, string faxNumber)
        {
            string grp = Path.Combine(folder, "Job.GRP");
            // When imageFile is null the Print Page Appended section is left out, so the job names
            // no image; the group test relies on this to get the load error.
            File.WriteAllText(grp, "[Blice Printer]\r\nDoc Name=Letter\r\nRecipients In Document=1\r\n" +
                (imageFile == null ? "" : "[Print Page Appended]\r\nImage File Name=" + imageFile + "\r\n"));
            // The tokens carry name, company and fax number as %{Key:Value}; the group test
            // expects them to land in the name, company and fax number boxes.
            File.WriteAllText(Path.Combine(folder, "Job0001.TXT"), "[RecipientData]\r\nTokens=%{RecptName:Ann Lee}%{Company:Acme}%{FaxNumber:" + faxNumber + "}\r\n" +
                "Recipient First Page=1\r\nRecipient Last Page=1\r\n");
            return grp;
        }

        /// <summary>
        /// Delivers a WM_COPYDATA message with the packets to the form's WndProc, as the printer
        /// sends it.
        /// </summary>
        internal static void Deliver(SendFax form, params string[] packets)
        {
            // Packets are joined with NUL characters and encoded as UTF-16, so the buffer holds
            // two bytes per character of the joined string, with no terminating NUL added.
            byte[] text = Encoding.Unicode.GetBytes(string.Join("\0", packets));
            IntPtr data = Marshal.AllocHGlobal(text.Length);
            // Room for a COPYDATASTRUCT: a pointer-sized dwData, a 32-bit cbData and a pointer
            // lpData. With IntPtr.Size 8 they sit at offsets 0, 8 and 16, because cbData is padded
            // to pointer alignment; with IntPtr.Size 4 they sit at 0, 4 and 8. This is why the
            // offsets below are multiples of IntPtr.Size.
            IntPtr copyData = Marshal.AllocHGlobal(IntPtr.Size * 3);
            try
            {
                Marshal.Copy(text, 0, data, text.Length);
                Marshal.WriteIntPtr(copyData, 0, IntPtr.Zero);
                Marshal.WriteInt32(copyData, IntPtr.Size, text.Length);
                Marshal.WriteIntPtr(copyData, IntPtr.Size * 2, data);
                // The message is addressed to the form's own handle with wParam zero, and lParam
                // points at the structure.
                object[] message = { System.Windows.Forms.Message.Create(form.Handle, 0x004A, IntPtr.Zero, copyData) };
                // WndProc is protected, so it is found with NonPublic and Instance and called by
                // reflection on this thread; both blocks are freed only after it returns.
                typeof(SendFax).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, message);
            }
            finally
            {
                Marshal.FreeHGlobal(data);
                Marshal.FreeHGlobal(copyData);
            }
        }

        private static DataGridView Recipients(SendFax form)
        {
            return Modal.Find<DataGridView>(form, "dataGridViewRecipients");
        }

        /// <summary>
        /// Double-clicks the tray icon, which restores the dialog.
        /// </summary>
        internal static void Restore(SendFax form)
        {
            // The handler is private; it is called with a null sender and EventArgs.Empty, since
            // the tests need only its effect of showing the dialog.
            typeof(SendFax).GetMethod("notifyIcon_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        private static void Click(Form form, string button)
        {
            Modal.Find<Button>(form, button).PerformClick();
        }

        [Fact]
        public void StartsInTheTrayAndAPrintedTiffShowsTheDialogWithItsPreview()
        {
            using (SendFax form = new SendFax())
            {
                // Show creates the handle and runs Load, yet the form is expected to stay hidden
                // because it starts in the tray.
                form.Show();
                Assert.False(form.Visible);
                // A TIFF path goes with the packets "1", "1"; the GRP jobs below use "1", "2"
                // instead.
                Deliver(form, "1", "1", PrintTiff(folder, "page.tif"));
                Assert.True(form.Visible);
                Assert.True(form.FormNormalized);
                Assert.NotNull(Modal.Find<Panel>(form, "panelImagePreview").BackgroundImage);
            }
        }

        [Fact]
        public void PrintedGroupJobFillsInItsRecipientOrReportsAMissingImage()
        {
            using (SendFax form = new SendFax())
            using (Modal modal = new Modal("OK"))
            {
                form.Show();
                // This first job names no image file, so the single prompt, answered OK, reports
                // the load error.
                Deliver(form, "1", "2", PrintGroup(folder, null, "15555550100"));
                Assert.Contains("Error loading printed document", modal.Seen.Single());

                // The same Job.GRP and Job0001.TXT are overwritten, now with an image, and the
                // recipient's tokens fill the three add boxes.
                Deliver(form, "1", "2", PrintGroup(folder, PrintTiff(folder, "job.tif"), "15555550100"));
                Assert.Equal("Ann Lee", form.RecipientNameToAdd);
                Assert.Equal("Acme", form.RecipientCompanyToAdd);
                Assert.Equal("15555550100", form.RecipientFaxNumberToAdd);
                Assert.True(form.Visible);
            }
        }

        [Fact]
        public void RecipientsFollowTheDigitRulesAndAreRemoved()
        {
            using (SendFax form = new SendFax())
            using (Modal modal = new Modal("OK", "OK"))
            {
                form.Show();
                Restore(form);
                Assert.True(form.Visible);
                // Seven digits fall short of the minimum of ten while domestic validation is on.
                form.RecipientFaxNumberToAdd = "555-0100";
                Click(form, "buttonAddRecipient");
                Assert.Contains("at least 10 digits", modal.Seen[0]);

                // Twenty-four digits is one over the 23 allowed; after both refusals no row has
                // been added.
                form.RecipientFaxNumberToAdd = new string('1', 24);
                Click(form, "buttonAddRecipient");
                Assert.Contains("not be greater than 23 digits", modal.Seen[1]);
                Assert.Equal(0, form.RecipientRowCount);

                // With domestic validation off, an eight-digit international number is accepted
                // and no leading 1 is added. Spaces, dashes and brackets are stripped, so "44 20
                // 1234" is stored as "44201234" and "(555) 555-0101" as "5555550101".
                ConfigSettings.ValidateDomestic = false;
                form.RecipientNameToAdd = "Abroad";
                form.RecipientFaxNumberToAdd = "44 20 1234";
                Click(form, "buttonAddRecipient");
                form.RecipientFaxNumberToAdd = "(555) 555-0101";
                Click(form, "buttonAddRecipient");
                Assert.Equal(2, form.RecipientRowCount);
                Assert.Equal("44201234", Recipients(form).Rows[0].Cells["Fax Number"].Value);
                // A successful add clears the name box.
                Assert.Equal("", form.RecipientNameToAdd);

                // Removing the selected first row leaves the second. Removing the last row
                // disables the Remove button, and no prompts appear beyond the two refusals.
                Recipients(form).Rows[0].Selected = true;
                Click(form, "buttonRemoveRecipient");
                Assert.Equal(1, form.RecipientRowCount);
                Assert.Equal("5555550101", Recipients(form).Rows[0].Cells["Fax Number"].Value);
                Assert.True(form.RemoveButtonEnabled);
                Recipients(form).Rows[0].Selected = true;
                Click(form, "buttonRemoveRecipient");
                Assert.False(form.RemoveButtonEnabled);
                Assert.Equal(2, modal.Seen.Count);
            }
        }

        [Fact]
        public void DomesticNumberPromptAddsTheOneAndCanStopWarning()
        {
            using (SendFax form = new SendFax())
            using (Modal modal = new Modal((Action<Form>)(dialog =>
            {
                // The prompt is answered by ticking its only check box and pressing the button
                // whose text reads Yes once its & mnemonic marker is dropped.
                Modal.AllControls(dialog).OfType<CheckBox>().Single().Checked = true;
                Click(dialog, Modal.AllControls(dialog).OfType<Button>().Single(b => b.Text.Replace("&", "") == "Yes").Name);
            })))
            {
                form.Show();
                Restore(form);
                // Ten digits with domestic validation on brings up the prompt. Yes prefixes the 1
                // to give 15555550100, and the ticked box turns ValidateDomestic off.
                form.RecipientFaxNumberToAdd = "5555550100";
                Click(form, "buttonAddRecipient");
                Assert.Equal("15555550100", Recipients(form).Rows[0].Cells["Fax Number"].Value);
                Assert.False(ConfigSettings.ValidateDomestic);
                Assert.Single(modal.Seen);
            }
        }

        [Fact]
        public void SendWithOnlyARefusedNumberKeepsTheJobOpen()
        {
            using (SendFax form = new SendFax())
            using (Modal modal = new Modal("OK"))
            {
                form.Show();
                Deliver(form, "1", "1", PrintTiff(folder, "page.tif"));
                // The number is only in the add box, not in the grid. Send still validates it,
                // refuses it with one prompt, and leaves the job, the typed number and the preview
                // in place.
                form.RecipientFaxNumberToAdd = "555-0100";
                Click(form, "buttonSend");
                Assert.Contains("at least 10 digits", modal.Seen.Single());
                Assert.True(form.Visible);
                Assert.Equal("555-0100", form.RecipientFaxNumberToAdd);
                Assert.NotNull(Modal.Find<Panel>(form, "panelImagePreview").BackgroundImage);
            }
        }

        [Fact]
        public void CancelWithDataAsksFirstThenClears()
        {
            using (SendFax form = new SendFax())
            using (Modal modal = new Modal("No", "Yes"))
            {
                form.Show();
                Deliver(form, "1", "1", PrintTiff(folder, "page.tif"));
                form.RecipientFaxNumberToAdd = "15555550100";
                Assert.True(form.Visible);
                // The Modal answers No here, so the dialog stays open and keeps the typed number.
                Click(form, "buttonCancel");
                Assert.True(form.Visible);
                Assert.Equal("15555550100", form.RecipientFaxNumberToAdd);

                // The second Cancel is answered Yes: the dialog hides, the boxes clear and the
                // printed TIFF is deleted.
                Click(form, "buttonCancel");
                Assert.Contains("Are you sure you wish to Cancel", modal.Seen[1]);
                Assert.False(form.Visible);
                Assert.Equal("", form.RecipientFaxNumberToAdd);
                Assert.False(File.Exists(Path.Combine(folder, "page.tif")));
            }
        }

        [Fact]
        public void CloseOnlyPutsTheJobAwayAndExitEndsTheProgram()
        {
            SendFax form = null;
            // The form runs its own message loop on an STA thread, as Windows Forms needs, so the
            // test can see whether closing ends Application.Run.
            Thread program = new Thread(() =>
            {
                form = new SendFax();
                Application.Run(form);
            });
            program.SetApartmentState(ApartmentState.STA);
            program.Start();
            // Polls until the other thread has built the form and created its handle, because
            // Invoke needs the handle.
            while (form == null || !form.IsHandleCreated)
            {
                Thread.Sleep(50);
            }
            form.Invoke((MethodInvoker)(() => form.Close()));
            // Close only hides the form: the thread is still running after half a second and the
            // form is not disposed.
            Assert.False(program.Join(500));
            Assert.False(form.IsDisposed);
            // The Exit menu item is a private field, read by reflection and clicked on the form's
            // own thread; after that the loop ends and the thread finishes within five seconds.
            ToolStripMenuItem exit = (ToolStripMenuItem)typeof(SendFax).GetField("toolStripMenuItemExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            form.Invoke((MethodInvoker)(() => exit.PerformClick()));
            Assert.True(program.Join(5000));
        }
    }
}
