/*
 * Tests the address book and its import by showing the real forms with ShowDialog. A Modal object
 * answers each window that opens, in order, with a Form action or by clicking a button with the
 * given text, and Seen keeps the text of each window it answered. Each test first writes a known
 * book through UseBook, and Dispose puts back the table that was stored when the test began.
 * Clicking and Choosing build the answers, and Rows flattens a table into pipe-joined strings so
 * it can be compared with the contact constants.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FenroRix.Tests
{
    /// <summary>
    /// The address book and its import, through the real forms shown as dialogs.
    /// </summary>
    public class AddressBookTests : IDisposable
    {
        /// <summary>
        /// Contacts are written as Name|Company|Fax Number, the form UseBook splits and Rows
        /// produces, so these constants compare directly against stored rows.
        /// </summary>
        private const string Support = "Fax Support|Example Fax Services|15555550100";
        private const string Ann = "Ann Lee|Lee, Dental|15555550123";
        private const string Bob = "Bob Ray|Ray and Sons|15555550145";

        /// <summary>
        /// xUnit creates a new instance for each test, so this captures the stored book as it stood
        /// before that test ran.
        /// </summary>
        private readonly DataTable saved = Properties.Settings.Default.AddressBook;

        public AddressBookTests()
        {
            // Mono's file dialogs open on the desktop folder and, where it is missing, say so first.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
        }

        public void Dispose()
        {
            Properties.Settings.Default.AddressBook = saved;
            // Saving persists the restored table, so a book written by a test does not remain in
            // the stored settings.
            Properties.Settings.Default.Save();
        }

        private static void UseBook(params string[] contacts)
        {
            DataTable book = new DataTable("AddressBook");
            book.Columns.Add("Name");
            book.Columns.Add("Company");
            book.Columns.Add("Fax Number");
            foreach (string contact in contacts)
            {
                // Each split part fills one column, in order: Name, Company, Fax Number.
                book.Rows.Add(contact.Split('|'));
            }
            ConfigSettings.AddressBook = book;
        }

        private static string[] Rows(DataTable table)
        {
            // Row order is kept, so assertions check both which contacts are stored and their
            // order.
            return table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray();
        }

        /// <summary>
        /// Clicks a button, after the first action if one is given.
        /// </summary>
        private static Action<Form> Clicking(string button, Action<Form> first = null)
        {
            return f =>
            {
                // The optional first action runs before the click, so selections and edits are in
                // place when the button handler reads the grid.
                first?.Invoke(f);
                Modal.Find<Button>(f, button).PerformClick();
            };
        }

        /// <summary>
        /// Answers Mono's open or save file dialog with a path.
        /// </summary>
        private static Action<Form> Choosing(string path)
        {
            return f =>
            {
                // The file name box is taken to be the dialog's first editable drop-down combo
                // box. The path typed there is accepted by whichever button reads Open or Save.
                Modal.AllControls(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Modal.AllControls(f).OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            };
        }

        private static string DataFile(string name)
        {
            // Sample import files are read from a Data folder beside the test assembly.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        [Fact]
        public void ChosenContactsBecomeTheRecipientsRequested()
        {
            UseBook(Support, Ann, Bob);
            AddressBook book = new AddressBook();
            using (new Modal(Clicking("buttonSelect", f =>
            {
                DataGridView grid = Modal.Find<DataGridView>(f, "dataGridViewAddressBook");
                grid.Rows[2].Selected = true;
                // Bob's row is selected before Ann's, yet the assertion expects Ann then Bob, so
                // the recipients follow grid order rather than selection order.
                grid.Rows[1].Selected = true;
            })))
            {
                book.ShowDialog();
            }
            Assert.Equal(new[] { Ann, Bob }, Rows(book.RecipientsRequested));
        }

        [Fact]
        public void ShortDomesticNumberIsRefusedAndNothingChosen()
        {
            UseBook(Support, "Cal Roe|Roe Ltd|1555012");
            AddressBook book = new AddressBook();
            using (Modal modal = new Modal(Clicking("buttonSelect", f =>
            {
                DataGridView grid = Modal.Find<DataGridView>(f, "dataGridViewAddressBook");
                grid.Rows[0].Selected = true;
                grid.Rows[1].Selected = true;
            }), "OK", Clicking("buttonCancel")))
            {
                book.ShowDialog();
                Assert.Contains("Domestic fax numbers must be 11 digits", modal.Seen[1]);
            }
            // Because one chosen number was refused, no recipient is kept, not even the valid
            // Support contact.
            Assert.Empty(book.RecipientsRequested.Rows);
        }

        [Fact]
        public void RemovedAndEditedContactsAreSaved()
        {
            UseBook(Support, Ann, Bob);
            int shownRows = 0;
            using (new Modal(Clicking("buttonCancel", f =>
            {
                // As the user does: Delete on a selected row, and nothing after it.
                DataGridView grid = Modal.Find<DataGridView>(f, "dataGridViewAddressBook");
                shownRows = grid.Rows.Count;
                grid.Rows[0].Selected = true;
                // ProcessDeleteKey is not public, so it is invoked by reflection to act as the
                // Delete key on the selected first row.
                typeof(DataGridView).GetMethod("ProcessDeleteKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { Keys.Delete });
            })))
            {
                new AddressBook().ShowDialog();
            }
            // The grid offers no new row to type into.
            Assert.Equal(3, shownRows);
            // Reload replaces the in-memory settings with the stored values, so the following
            // check sees what the dialog actually saved.
            Properties.Settings.Default.Reload();
            Assert.Equal(new[] { Ann, Bob }, Rows(ConfigSettings.AddressBook));

            using (new Modal(Clicking("buttonCancel", f =>
            {
                // An edit in place, then another row.
                DataGridView grid = Modal.Find<DataGridView>(f, "dataGridViewAddressBook");
                grid.CurrentCell = grid.Rows[0].Cells["Company"];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "Lee Dental Care";
                grid.NotifyCurrentCellDirty(true);
                grid.EndEdit();
                // Moving to another row ends editing of the first row, which is what a user does
                // after typing.
                grid.CurrentCell = grid.Rows[1].Cells["Name"];
            })))
            {
                new AddressBook().ShowDialog();
            }
            Properties.Settings.Default.Reload();
            Assert.Equal(new[] { "Ann Lee|Lee Dental Care|15555550123", Bob }, Rows(ConfigSettings.AddressBook));
        }

        [Fact]
        public void ExportedCsvImportsBackSkippingDuplicates()
        {
            string file = Path.Combine(Path.GetTempPath(), "fenrorix-addressbook-export.csv");
            // The file is deleted first so that a copy left by an earlier run cannot satisfy the
            // export; File.Delete does not throw when the file is missing.
            File.Delete(file);
            UseBook(Support, Ann);
            // Export is clicked, the save dialog gets the path, OK dismisses the count message
            // (Seen[2]), and Cancel closes the book.
            using (Modal modal = new Modal(Clicking("buttonExport"), Choosing(file), "OK", Clicking("buttonCancel")))
            {
                new AddressBook().ShowDialog();
                Assert.Contains("2 records exported", modal.Seen[2]);
            }

            UseBook(Support);
            using (Modal modal = new Modal(Clicking("buttonBrowse"), Choosing(file), Clicking("buttonImport"), "OK"))
            {
                new AddressBookImport().ShowDialog();
                // The book now holds only Support, so the exported Support row counts as the one
                // duplicate and Ann is the one import.
                Assert.Contains("1 records imported, 1 duplicate records skipped", modal.Seen.Last());
            }
            Assert.Equal(new[] { Support, Ann }, Rows(ConfigSettings.AddressBook));
            File.Delete(file);
        }

        [Theory]
        [InlineData("AddressBookImport.csv", null)]
        [InlineData("AddressBookImport.xlsx", "Contacts$")]
        [InlineData("AddressBookImport.xls", "'Fax Contacts$'")]
        public void ImportAddsNewContactsWithTheDomesticFixup(string file, string worksheet)
        {
            UseBook(Support);
            using (Modal modal = new Modal(
                Clicking("buttonBrowse"),
                Choosing(DataFile(file)),
                Clicking("buttonImport", f =>
                {
                    if (worksheet != null)
                    {
                        Modal.Find<ComboBox>(f, "comboBoxWorksheets").SelectedItem = worksheet;
                    }
                    Modal.Find<CheckBox>(f, "checkBoxFixupDomestic").Checked = true;
                }),
                "OK"))
            {
                new AddressBookImport().ShowDialog();
                Assert.Contains("2 records imported, 1 duplicate records skipped", modal.Seen.Last());
            }
            Assert.Equal(new[] { Support, Ann, Bob }, Rows(ConfigSettings.AddressBook));
        }

        [Fact]
        public void FileWithoutAFaxNumberColumnIsReportedAndNothingImported()
        {
            UseBook(Support);
            // The answers are: browse, choose the file, OK the missing-column message (Seen[2]),
            // import, OK the nothing-to-import message (Seen[4]), then cancel.
            using (Modal modal = new Modal(Clicking("buttonBrowse"), Choosing(DataFile("AddressBookWrongColumn.csv")), "OK", Clicking("buttonImport"), "OK", Clicking("buttonCancel")))
            {
                new AddressBookImport().ShowDialog();
                Assert.Contains("Fax Number column required was not found", modal.Seen[2]);
                Assert.Contains("No records found to import", modal.Seen[4]);
            }
            Assert.Equal(new[] { Support }, Rows(ConfigSettings.AddressBook));
        }
    }
}
