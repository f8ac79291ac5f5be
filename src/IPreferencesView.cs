/*
 * Describes the preferences dialog as its presenter uses it: one property for each setting, Bind
 * methods that fill the transport and profile lists, and show, hide and select methods for the
 * tabs of each transport. Input fields that can be rejected come with a write-only BackColor
 * setter and a SetFocus method, so the caller can mark a field and move the cursor to it. Message
 * methods cover the info, warning and error levels.
 */
using System.Collections.Generic;
using System.Drawing;
using DropFolderFaxBL;

namespace FenroRix
{
    public interface IPreferencesView
    {
        /// <summary>
        /// Lets the caller learn after closing whether the dialog was dismissed without accepting.
        /// </summary>
        bool FormCancelled { get; set; }
        void BindTransports(List<Transport> transports);
        string ActiveTransportTechnologySelectedValue { get; set; }
        int ActiveTransportTechnologySelectedIndex { get; set; }
        bool AlwaysPrompt { get; set; }
        bool UseProfile { get; set; }
        void UseProfileSetFocus();
        void BindProfiles(string[] profileList);
        int ProfilesSelectedIndex { get; set; }
        string ProfilesSelectedText { get; }
        /// <summary>
        /// Looks up a profile name in the bound list, so a stored name can be turned into
        /// ProfilesSelectedIndex.
        /// </summary>
        int FindProfileIndex(string profileName);
        bool PanelProfilesEnabled { get; set; }
        bool ValidateFaxNumber { get; set; }
        bool SendFaxCoverPage { get; set; }
        bool AlwaysIncludeCoverPage { get; set; }
        bool DisplaySendingDialog { get; set; }
        bool AlwaysDisplayDialog { get; set; }
        bool DisplayDialogOnlyIfRequired { get; set; }
        string CoverPageName { get; set; }
        Color CoverPageNameBackColor { set; }
        bool CoverPageNameVisible { get; set; }
        string WebServiceNotificationEmailAddress { get; set; }
        Color WebServiceNotificationEmailAddressBackColor { set; }
        void WebServiceNotificationEmailAddressSetFocus();
        string WebServiceUserName { get; set; }
        Color WebServiceUserNameBackColor { set; }
        void WebServiceUserNameSetFocus();
        string WebServicePassword { get; set; }
        Color WebServicePasswordBackColor { set; }
        void WebServicePasswordSetFocus();
        bool IncludeDeliveredImageWithNotificationEmail { get; set; }
        bool PanelNotificationEmailAddressEnabled { get; set; }
        /// <summary>
        /// These Enabled pairs let the presenter turn buttons on and off as inputs change and read
        /// their state back.
        /// </summary>
        bool ValidateWebServiceButtonEnabled { get; set; }
        bool PreferencesApplyButtonEnabled { get; set; }
        string SenderCompany { get; set; }
        string SenderName { get; set; }
        string SenderFax { get; set; }
        string SenderPhone { get; set; }
        void ShowExtendedEmailTab();
        void HideExtendedEmailTab();
        void SelectExtendedEmailTab();
        void ShowWebServiceTab();
        void HideWebServiceTab();
        void SelectWebServiceTab();
        void ShowCoverTab();
        void HideCoverTab();
        void ShowSettingsExport();
        void ShowSettingsImport();
        void ShowMessage(string message);
        void ShowWarningMessage(string message);
        void ShowErrorMessage(string message);
        void CloseForm();
    }
}
