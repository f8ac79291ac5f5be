/*
 * A document manager window that binds a list of TIF documents, reports the selected index and
 * file path, shows a preview image and page counters, and enables or disables previous and next.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace FenroRix
{
    /// <summary>
    /// Interface for the ManageDocuments view
    /// </summary>
    public interface IManageDocumentsView
    {
        void FormClose();
        Image PreviewBackgroundImage { set; }
        Collection<string> DocumentList { get; set; }
        /// <summary>
        /// Both page counters are write-only strings, so the caller formats them.
        /// </summary>
        string CurrentPage { set; }
        string TotalPages { set; }        
        int SelectedDocumentIndex { get; }
        string SelectedDocumentFileAndPath { get; }
        void BindDocuments(List<DropFolderFaxBL.TifDocument> list);
        bool PreviousEnabled { set; }
        bool NextEnabled { set; }
        void ShowMessage(string message);
    }
}
