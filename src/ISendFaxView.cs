/*
 * Describes the main send window as its caller uses it: the fields for adding a recipient, the
 * recipients table, window state and taskbar control, and message boxes. The Show methods for
 * child dialogs return their views, so the caller can read the results. Sending runs through
 * SendThreadedMessage, SendThreadedMessages or SendMergeMessage.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using DropFolderFaxBL;

namespace FenroRix
{
    public interface ISendFaxView
    {
        string RecipientNameToAdd { get; set; }
        string RecipientCompanyToAdd { get; set; }
        string RecipientFaxNumberToAdd { get; set; }
        bool AddRecipientEnabled { get; set; }
        bool RemoveButtonEnabled { get; set; }
        /// <summary>
        /// Number of rows in the recipients table, for checks such as whether anyone has been
        /// added.
        /// </summary>
        int RecipientRowCount { get; }
        bool FormMinimized { get; }
        bool FormNormalized { get; }
        /// <summary>
        /// Set while Windows is ending the session, so closing does not ask or hide.
        /// </summary>
        bool EndSessionPending { get; }
        bool ShowApplicationInTaskBar { set; }
        Image PanelImagePreviewBackgroundImage { set; }
        void MinimizeForm();
        void NormalizeForm();
        void HideForm();
        void ShowForm();
        void ActivateForm();
        /// <summary>
        /// Marks the window so that a second start of the program finds it.
        /// </summary>
        void SetWindowOptions();
        void ApplicationExitThread();
        void BindRecipients(DataTable recipients);
        void RemoveSelectedRows();
        /// <summary>
        /// Returns the user's choice, true for Yes.
        /// </summary>
        bool ShowYesNoWarningDialog(string message);
        void ShowRequiredMessageBox(string message);
        void ShowWarningMessageBox(string message);
        void ShowMessageBox(string message);
        /// <summary>
        /// Opens the cover page dialog already filled with the current values and returns its view,
        /// so the edited values can be read afterwards.
        /// </summary>
        ICoverPageView ShowCoverPageView(bool includeCoverPage, string coverPageName, string coverPageSubject, string coverPageBody);
        ICoverPageHtmView ShowCoverPageHtmlView(bool includeCoverPage, string coverPageName, string coverPageSubject, string coverPageBody, string senderCompany, string senderName, string senderFax, string senderPhone);
        /// <summary>
        /// Returns the dialog view, so its AddOneToNumber and DontWarn answers can be read.
        /// </summary>
        IFaxNumberValidationView ShowFaxNumberValidator(string faxNumber);
        IClientMatterCodeView ShowClientMatterCode();
        IAddressBookView ShowAddressBook();
        IPreferencesView ShowPreferences();
        void ShowManageDocuments(Collection<string> documents);
        void ShowAbout();
        void SendThreadedMessage(IMessage message);
        /// <summary>
        /// Takes a list, so that several messages, for example one per recipient, go through one
        /// call.
        /// </summary>
        void SendThreadedMessages(List<IMessage> messages);
        void SendMergeMessage(string groupFileName);
    }
}
