/*
 * An address book window that binds a DataTable of entries, reports which rows are selected and
 * their name, company and fax number, holds the requested recipients and opens the import and
 * export windows.
 */
using System.Data;
using System.Collections.Generic;

namespace FenroRix
{
    public interface IAddressBookView
    {
        DataTable RecipientsRequested { get; set; }
        DataTable AddressBookData { set; }
        bool FirstLoad { get; set; }
        int SelectedRecipientRowsCount { get; }
        void BindAddressBook();
        void GetRowValues(int rowIndex, out string name, out string company, out string faxNumber);
        List<int> GetSelectedRows();
        void ShowMessage(string message);
        void ClearSelectedRows();
        void CloseForm();
        void ShowAddressBookImport();
        void ShowAddressBookExport();
    }
}
