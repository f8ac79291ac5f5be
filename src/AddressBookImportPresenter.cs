/*
 * Drives the address book import dialog through IAddressBookImportView. The user picks a file, and
 * its extension decides the next step: for Excel the worksheet names are listed and records load
 * once a worksheet is chosen, while for CSV or TXT the records load at once. Both paths leave a
 * DataTable in view.Records. ImportNumbers then appends those rows to ConfigSettings.AddressBook,
 * skipping rows that match on fax number, name and company. Calls run in the order SelectFile,
 * then WorksheetSelected for Excel files, then ImportNumbers, and every failure is logged and
 * shown through view.DisplayMessage instead of being thrown.
 */
using System;
using System.Configuration.Install;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections.Generic;

namespace FenroRix
{
    public class AddressBookImportPresenter
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("AddressBookImportPresenter");
        private IAddressBookImportView view;
        public AddressBookImportPresenter(IAddressBookImportView view)
        {
            if (view == null) throw new ArgumentNullException("view");
            this.view = view;
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Entry point after the user chooses to browse; the open-file dialog sets view.ImportFile,
        /// which later methods read.
        /// </summary>
        public void SelectFile()
        {
            try
            {
                log.DebugFormat(">>> {0}", "SelectFile");
                view.ShowOpenFileDialog();
                // An empty or null ImportFile, as when the dialog is cancelled, resets both the
                // worksheet list and the record grid.
                if (!String.IsNullOrEmpty(view.ImportFile))
                {
                    log.InfoFormat("Importing addresses from file: {0}",view.ImportFile);
                    // The extension is lower-cased, so ".XLSX" matches too; a file without an
                    // extension gives an empty string and reaches the default branch.
                    switch (Path.GetExtension(view.ImportFile).ToLower())
                    {
                        case ".xls":
                        case ".xlsx":
                            log.DebugFormat("Document is excel, binding worksheet names");
                            BindWorksheetNames();
                            break;

                        case ".csv":
						case ".txt":
                            log.DebugFormat("Document is csv, binding records");
                            BindCSVRecords();
                            break;

                        default:
                            log.WarnFormat("File type selected not supported. Extension must end in .xls, .xlsx, .txt, .csv");
                            view.DisplayMessage("File type selected not supported. Extension must end in .xls, .xlsx, .txt, .csv");
                            break;
                    }
                }
                else
                {
                    log.DebugFormat("No file selected, clearing bindings");
                    ClearBindings();
                }
            }
            catch (Exception e)
            {
                log.Error("Unhandled error while attempting import",e);
                view.DisplayMessage("Unhandled error while attempting import: " + e.Message);
            }
            finally
            {
                log.DebugFormat("<<< {0}", "SelectFile");
            }
        }

        /// <summary>
        /// Each property is set before its display or bind call, because the view refreshes from
        /// the property values.
        /// </summary>
        private void ClearBindings()
        {
            view.WorksheetNames = null;
            view.DisplayWorksheetNames();
            view.Records = null;
            view.BindRecords();
        }

        /// <summary>
        /// Only lists the worksheets and enables the worksheet group; records are not read until
        /// WorksheetSelected calls BindExcelRecords.
        /// </summary>
        public void BindWorksheetNames()
        {
            try
            {
                ExcelReader reader = new ExcelReader(view.ImportFile);
                view.WorksheetNames = reader.WorksheetNames;
                view.DisplayWorksheetNames();
                view.WorksheetGroupEnabled = true;
            }
            catch (Exception e)
            {
                log.Error("Unhandled error while binding excel worksheet names",e);
                view.DisplayMessage("Unhandled error while binding excel worksheet names: " + e.Message);
            }
        }

        public void BindExcelRecords()
        {
            try
            {
                // Records load only once a worksheet name is set, so no read happens while no
                // worksheet is chosen.
                if (view.WorksheetName != String.Empty)
                {
                    ExcelReader reader = new ExcelReader(view.ImportFile);
                    // FixupDomestic is copied from the view on every load, so toggling it takes
                    // effect on the next worksheet selection or file pick.
                    reader.FixupDomestic = view.FixupDomestic;
                    view.Records = reader.GetRecords(view.WorksheetName, true);
                    view.BindRecords();
                }
            }
            catch (Exception e)
            {
                log.Error("Unhandled error while binding excel records", e);
                view.DisplayMessage("Unhandled error while bind excel records: " + e.Message);
            }
        }
        /// <summary>
        /// CSV and TXT files have no worksheets, so after binding the records this clears the
        /// worksheet list and disables its group, undoing any state left by an earlier Excel file.
        /// </summary>
        public void BindCSVRecords()
        {
            try
            {
                AddressBookCSVReader reader = new AddressBookCSVReader(view.ImportFile);
                reader.FixupDomestic = view.FixupDomestic;
                view.Records = reader.GetRecords();
                view.BindRecords();
                view.WorksheetNames = null;
                view.DisplayWorksheetNames();
                view.WorksheetGroupEnabled = false;
            }
            catch (Exception e)
            {
                log.Error("Unhandled error while binding csv records",e);
                view.DisplayMessage("Unhandled error while binding csv records: " + e.Message);
            }
        }

        public void WorksheetSelected()
        {
            BindExcelRecords();
        }

        public void Cancel()
        {
            view.CloseWindow();
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted DataTable.Select literal; for
        /// example A'B becomes A''B, which the filter reads back as A'B.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Copies the loaded records into the address book table; empty or missing records stop
        /// with a message and leave the window open.
        /// </summary>
        public void ImportNumbers()
        {
            try
            {
                if (view.Records == null || view.Records.Rows.Count == 0)
                {
                    view.DisplayMessage("No records found to import");
                    return; // exit
                }
                DataTable addressBook = ConfigSettings.AddressBook;
                int addedCount = 0;
                int dupCount = 0;
                foreach (DataRow row in view.Records.Rows)
                {
                    // The fax number goes through Utils.NumericOnly before both the duplicate
                    // check and the insert, so both see the same form.
                    String faxNumber = Utils.NumericOnly(row["Fax Number"].ToString());
                    String name = row["Name"].ToString();
                    String company = row["Company"].ToString();

                    // correct numbers missing fax codes
                    if (faxNumber.StartsWith("11")) faxNumber = "0" + faxNumber;

                    // if existing in address book don't add it
                    if (addressBook.Select("[Fax Number] = '" + EscapeFilterValue(faxNumber) + "' AND Name = '" + EscapeFilterValue(name) + "' AND Company = '" + EscapeFilterValue(company) + "'").Length > 0)
                    {
                        // The duplicate test needs all three fields to match; a row with the same
                        // fax number but a different name is still added.
                        dupCount++;
                        continue;
                    }

                    if (row["Fax Number"] != DBNull.Value && row["Fax Number"] != null)
                    {
                        // Values are positional, so they go into the address book's columns in the
                        // order name, company, fax number.
                        addressBook.Rows.Add(name, company, faxNumber);
                        addedCount++;
                    }
                }
                // The summary names skipped duplicates only when there were any, for example "3
                // records imported, 2 duplicate records skipped".
                if (dupCount > 0)
                {
                    view.DisplayMessage(addedCount + " records imported, " + dupCount + " duplicate records skipped");
                }
                else
                {
                    view.DisplayMessage(addedCount + " records imported");
                }
                // The window closes only after the whole loop succeeds; on an exception it stays
                // open with the error shown.
                view.CloseWindow();
            }
            catch (Exception e)
            {
                log.Error("Unhandled exception while importing numbers",e);
                view.DisplayMessage("Unhandled exception while importing numbers: " + e.Message);
            }
        }

    }
}
