/*
 * Members cover choosing an import file, listing and choosing a worksheet, binding its rows
 * through a DataTable, showing messages, a domestic fix-up flag and closing the window.
 */
using System.Collections.Generic;
using System.Data;

namespace FenroRix
{
    public interface IAddressBookImportView
    {
        void ShowOpenFileDialog();
        void DisplayMessage(string message);
        void DisplayWorksheetNames();
        void BindRecords();
        string ImportFile { get; }
        string WorksheetName { get; }
        bool WorksheetGroupEnabled { set; }
        void CloseWindow();
        DataTable Records { get; set; }
        bool FixupDomestic { get; }
        List<string> WorksheetNames { get; set; }
    }
}
