/*
 * Backs the address book form. Initialize binds the view to ConfigSettings.AddressBook and gives
 * it an empty RecipientsRequested table. AddSelectedRecipient checks each selected row and copies
 * it into that table before closing the form. The FirstLoad flag, set in Initialize and cleared in
 * AddressBookBindingComplete, removes the grid's default selection once after the first bind.
 * Every added or removed row saves Properties.Settings.Default, and ExportAddressBook writes the
 * address book to a CSV file.
 */
using System;
using System.Configuration.Install;
using System.Data;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace FenroRix
{
    public class AddressBookPresenter
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("AddressBookPresenter");
        private IAddressBookView view;

        public AddressBookPresenter(IAddressBookView view)
        {
            if (view == null) throw new ArgumentNullException("view");
            this.view = view;
        }

        public void Initialize()
        {
            view.AddressBookData = ConfigSettings.AddressBook;
            view.BindAddressBook();
            view.RecipientsRequested = Utils.CreateRecipientsRequestedDataTable();
            view.FirstLoad = true;
        }

        /// <summary>
        /// The fax number is passed through Utils.NumericOnly before storing, so the requested
        /// recipients hold the form that utility returns.
        /// </summary>
        public void AddRecipient(string name, string company, string faxNumber)
        {
            DataRow recipient = view.RecipientsRequested.NewRow();
            recipient["Name"] = name;
            recipient["Company"] = company;
            recipient["Fax Number"] = Utils.NumericOnly(faxNumber);
            view.RecipientsRequested.Rows.Add(recipient);
        }

        /// <summary>
        /// Validation is all or nothing: the first invalid row clears every recipient already added
        /// in this pass and returns without closing, so the form closes only after all selected
        /// rows pass.
        /// </summary>
        public void AddSelectedRecipient()
        {
            if (view.SelectedRecipientRowsCount > 0)
            {
                foreach (int index in view.GetSelectedRows())
                {
                    string recipientName;
                    string company;
                    string faxNumber;
                    view.GetRowValues(index, out recipientName, out company, out faxNumber);

                    if (String.IsNullOrEmpty(recipientName))
                    {
                        view.ShowMessage("Contact selected in row: " + index + " does not have a Name");
                        view.RecipientsRequested.Rows.Clear();
                        return;
                    }
    
                    if (String.IsNullOrEmpty(faxNumber))
                    {
                        view.ShowMessage("Contact selected in row: " + index + " does not have a Fax Number");
                        view.RecipientsRequested.Rows.Clear();
                        return;
                    }
                    
                    // Lengths are measured on the value returned by GetRowValues, before
                    // AddRecipient applies NumericOnly; for example "1234567" has 7 characters and
                    // is rejected unless ConfigSettings.ValidateDomestic is true.
                    if (faxNumber.Length < 8 && !ConfigSettings.ValidateDomestic)
                    {
                        view.ShowMessage("Fax Number should be at least 8 digits or longer");
                        view.RecipientsRequested.Rows.Clear();
                        return;
                    }
                    
                    // This check runs whatever ValidateDomestic is set to: "1555123" starts with 1
                    // and has 7 characters, so it is rejected, while an 11-character value
                    // starting with 1 passes.
                    if (faxNumber.StartsWith("1") && faxNumber.Length < 11)
                    {
                        view.ShowMessage("Domestic fax numbers must be 11 digits in length. Please correct fax number");
                        view.RecipientsRequested.Rows.Clear();
                        return;
                    }

                    AddRecipient(recipientName, company, faxNumber);
                 }
                 view.CloseForm();
            }
            else
            {
                view.ShowMessage("No Contact Selected");
            }
        }

        /// <summary>
        /// The grid may select a row when it first binds, so the selection is cleared once; later
        /// rebinds keep the user's selection.
        /// </summary>
        public void AddressBookBindingComplete()
        {
            // make sure the selected row is clear at 1st load
            if (view.FirstLoad)
            {
                view.ClearSelectedRows();
                view.FirstLoad = false;
            }   
        }

        /// <summary>
        /// Saves the settings on every row removal, so changes are written at once instead of when
        /// the form closes.
        /// </summary>
        public void RowsRemoved()
        {
            Properties.Settings.Default.Save();
        }

        public void RowsAdded()
        {
            Properties.Settings.Default.Save();
        }

        public void Cancel()
        {
            view.CloseForm();
        }

        public void Export()
        {
            view.ShowAddressBookExport();
        }

        internal void Import()
        {
            view.ShowAddressBookImport();
        }

        /// <summary>
        /// An empty file name, as from a cancelled save dialog, only writes a log entry and shows
        /// no message.
        /// </summary>
        public void ExportAddressBook(String fileName)
        {
            try
            {
                if (!String.IsNullOrEmpty(fileName))
                {
                    log.InfoFormat("Exporting addresses to file: {0}", fileName);
                    DataTable addressBook = ConfigSettings.AddressBook;
                    if (addressBook == null || addressBook.Rows.Count == 0)
                    {
                        view.ShowMessage("No records found to export");
                        return; // exit
                    }
                    // The message reports the row count of the table that was passed to the
                    // writer.
                    new AddressBookCSVWriter(fileName).WriteRecords(addressBook);
                    view.ShowMessage(addressBook.Rows.Count + " records exported");
                }
                else
                {
                    log.DebugFormat("No file selected, clearing bindings");
                }
            }
            catch (Exception e)
            {
                log.Error("Unhandled error while attempting export address book",e);
                view.ShowMessage("Unhandled error while attempting export export address book: " + e.Message);
            }
            finally
            {
                log.DebugFormat("<<< {0}", "ExportAddressBook");
            }        
        }
    }
}
