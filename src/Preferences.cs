/*
 * A Windows Forms preferences dialog that serves as the view for PreferencesPresenter. The wired
 * control events are forwarded straight to the presenter. The presenter reads and writes settings
 * through the IPreferencesView properties, each of which maps onto a single control, and it also
 * drives tab visibility, focus, message boxes and closing. Import and export of settings go
 * through file dialogs that pass the chosen path back to the presenter. The constructor's order
 * matters: the presenter exists before the controls are built, and it is initialized only after
 * they exist.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DropFolderFaxBL;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using log4net;

namespace FenroRix
{
    public partial class Preferences : Form, IPreferencesView
    {
        /// <summary>
        /// presenter is assigned before InitializeComponent so that any handler firing while
        /// controls are created calls a non-null object. Initialize runs last because it needs the
        /// controls. Any value it sets that actually changes a checkbox, radio button or combo
        /// raises that control's change event, which calls back into the presenter during
        /// initialization.
        /// </summary>
        public Preferences()
        {
            presenter = new PreferencesPresenter(this);
            InitializeComponent();
            presenter.Initialize();
        }

        private static ILog log = LogManager.GetLogger("Preferences");

        private PreferencesPresenter presenter;

        /// <summary>
        /// Reads and writes the same checkbox as SendFaxCoverPage, so the two properties are always
        /// equal and setting either one changes both.
        /// </summary>
        public bool AlwaysIncludeCoverPage
        {
            get
            {
                return PreferencesGeneralSendFaxCoverPagecheckBox.Checked;
            }
            set
            {
                PreferencesGeneralSendFaxCoverPagecheckBox.Checked = value;
            }
        }

        /// <summary>
        /// Backing flag for FormCancelled. The form itself only stores it and never sets or reads
        /// it; the value is whatever callers of FormCancelled write.
        /// </summary>
        private bool formCancelled;

        public bool FormCancelled
        {
            get
            {
                return formCancelled;
            }
            set
            {
                formCancelled = value;
            }
        }

        /// <summary>
        /// Both profile radio buttons sit directly on the Extended Email tab page, so they form one
        /// exclusive group. Checking one unchecks the other, and each such switch raises
        /// CheckedChanged on both buttons, so the presenter receives two calls.
        /// </summary>
        public bool AlwaysPrompt
        {
            get
            {
                return radioButtonAlwaysPrompt.Checked;

            }
            set
            {
                radioButtonAlwaysPrompt.Checked = value;

            }
        }

        public bool UseProfile
        {
            get
            {
                return radioButtonUseProfile.Checked;

            }
            set
            {
                radioButtonUseProfile.Checked = value;

            }
        }

        public void UseProfileSetFocus()
        {
            radioButtonUseProfile.Focus();
        }

        public void WebServicePasswordSetFocus()
        {
            textBoxWebServicePassword.Focus();
        }

        public void SelectGeneralTab()
        {
            tabControlPreferences.SelectedTab = PreferencesTabGeneralPage;
        }

        public void SelectExtendedEmailTab()
        {
           tabControlPreferences.SelectedTab = PreferencesTabExtendedEmailPage;
        }

        public void SelectWebServiceTab()
        {
            tabControlPreferences.SelectedTab = PreferencesTabWebService;
        }

        public bool ValidateFaxNumber
        {
            get
            {
                return checkBoxValidateFaxNumber.Checked;
            }
            set
            {
                checkBoxValidateFaxNumber.Checked = value;
            }
        }

        /// <summary>
        /// Assigning DataSource replaces the combo's items with the array. For a non-empty array
        /// the combo normally moves to the first item, which raises SelectedIndexChanged and
        /// reaches presenter.ProfilesChanged. For an empty array SelectedIndex stays at -1.
        /// </summary>
        public void BindProfiles(string[] profileList)
        {
            comboBoxProfiles.DataSource = profileList;
        }
                
        /// <summary>
        /// -1 means nothing is selected. Setting a value outside -1 to Count-1 makes the ComboBox
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public int ProfilesSelectedIndex
        {
            set
            {
                comboBoxProfiles.SelectedIndex = value;
            }
            get
            {
                return comboBoxProfiles.SelectedIndex;
            }
        }

        /// <summary>
        /// Returns the Name of the selected Transport, because BindTransports sets ValueMember to
        /// "Name". It is null when nothing is selected. Setting it before BindTransports has set
        /// ValueMember makes the ComboBox throw InvalidOperationException.
        /// </summary>
        public string ActiveTransportTechnologySelectedValue
        {
            get
            {
                return PreferencesGeneralActiveTransportTechnologyComboBox.SelectedValue as string;
            }
            set
            {
                PreferencesGeneralActiveTransportTechnologyComboBox.SelectedValue = value;
            }
        }

        /// <summary>
        /// Indexes follow the list order built by BindTransports. With an empty incoming list on a
        /// machine where Utils.IsOutlook64Bit is false, the order is 0 emapi, 1 emailclient, 2
        /// webserviceclient. When it is true, it is 0 emailclient, 1 webserviceclient.
        /// </summary>
        public int ActiveTransportTechnologySelectedIndex
        {
            get
            {
                return PreferencesGeneralActiveTransportTechnologyComboBox.SelectedIndex;
            }
            set
            {
                PreferencesGeneralActiveTransportTechnologyComboBox.SelectedIndex = value;
            }
        }

        public bool SendFaxCoverPage
        {
            get
            {
                return PreferencesGeneralSendFaxCoverPagecheckBox.Checked;
            }
            set
            {
                PreferencesGeneralSendFaxCoverPagecheckBox.Checked = value;
            }
        }

        public bool DisplaySendingDialog
        {
            get
            {
                return PreferencesGeneralDisplaySendingDialogCheckBox.Checked;
            }
            set
            {
                PreferencesGeneralDisplaySendingDialogCheckBox.Checked = value;
            }
        }

        /// <summary>
        /// This radio button shares panel1 with the Always button. Setting one of them true clears
        /// the other, and both CheckedChanged handlers notify the presenter.
        /// </summary>
        public bool DisplayDialogOnlyIfRequired
        {
            get
            {
                return PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton.Checked;
            }
            set
            {
                PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton.Checked = value;
            }
        }

        public bool AlwaysDisplayDialog
        {
            get
            {
                return PreferencesGeneralDisplayDialogAlwaysRadioButton.Checked;
            }
            set
            {
                PreferencesGeneralDisplayDialogAlwaysRadioButton.Checked = value;
            }
        }

        public void CoverPageNameSetFocus()
        {
            textBoxCoverPageName.Focus();
        }

        /// <summary>
        /// The getter trims but the setter stores the raw value. Setting " cover " therefore reads
        /// back as "cover". The other text properties below follow the same rule.
        /// </summary>
        public string CoverPageName
        {
            get
            {
                return textBoxCoverPageName.Text.Trim();
            }
            set
            {
                textBoxCoverPageName.Text = value;
            }
        }

        /// <summary>
        /// Write-only: the presenter can tint the box, but the view offers no way to read the
        /// colour back.
        /// </summary>
        public Color CoverPageNameBackColor
        {
            set
            {
                textBoxCoverPageName.BackColor = value;
            }
        }

        public void WebServiceNotificationEmailAddressSetFocus()
        {
            textBoxWebServiceNotificationEmailAddress.Focus();
        }

        public string WebServiceNotificationEmailAddress
        {
            get
            {
                return textBoxWebServiceNotificationEmailAddress.Text.Trim();
            }
            set
            {
                textBoxWebServiceNotificationEmailAddress.Text = value;
            }
        }

        public Color WebServiceNotificationEmailAddressBackColor
        {
            set
            {
                textBoxWebServiceNotificationEmailAddress.BackColor = value;
            }
        }

        public void WebServiceUserNameSetFocus()
        {
            textBoxWebServiceUsername.Focus();
        }

        public string WebServiceUserName
        {
            get
            {
                return textBoxWebServiceUsername.Text.Trim();
            }
            set
            {
                textBoxWebServiceUsername.Text = value;
            }
        }

        public Color WebServiceUserNameBackColor
        {
            set
            {
                textBoxWebServiceUsername.BackColor = value;
            }
        }

        /// <summary>
        /// Trimming applies here too, so leading or trailing spaces typed into the password are
        /// dropped when the presenter reads it.
        /// </summary>
        public string WebServicePassword
        {
            get
            {
                return textBoxWebServicePassword.Text.Trim();
            }
            set
            {
                textBoxWebServicePassword.Text = value;
            }
        }

        public Color WebServicePasswordBackColor
        {
            set
            {
                textBoxWebServicePassword.BackColor = value;
            }
        }

        public bool IncludeDeliveredImageWithNotificationEmail
        {
            get
            {
                return checkBoxIncludeImage.Checked;
            }
            set
            {
                checkBoxIncludeImage.Checked = value;
            }
        }
        
        public bool PreferencesApplyButtonEnabled
        {
            get
            {
                return PreferencesApplyButton.Enabled;
            }
            set
            {
                PreferencesApplyButton.Enabled = value;
            }
        }

        /// <summary>
        /// The designer creates this button disabled. It stays unusable until the presenter sets
        /// this to true.
        /// </summary>
        public bool ValidateWebServiceButtonEnabled
        {
            get
            {
                return buttonWebServiceValidate.Enabled;
            }
            set
            {
                buttonWebServiceValidate.Enabled = value;
            }
        }

        /// <summary>
        /// Hides only the text box. The "Hosted Cover Page:" label and its panel stay visible.
        /// </summary>
        public bool CoverPageNameVisible
        {
            get
            {
                return textBoxCoverPageName.Visible;
            }
            set
            {
                textBoxCoverPageName.Visible = value;
            }
        }

        /// <summary>
        /// comboBoxProfiles keeps the default editable DropDown style, so Text may be typed input
        /// that matches no list item. FindProfileIndex below can check it against the bound list.
        /// </summary>
        public string ProfilesSelectedText
        {
            get
            {
                return comboBoxProfiles.Text;
            }
        }

        
            
        /// <summary>
        /// FindStringExact ignores case and returns -1 when profileName is not in the bound list.
        /// </summary>
        public int FindProfileIndex(string profileName)
        {
            return comboBoxProfiles.FindStringExact(profileName);
        }

        /// <summary>
        /// Disabling this panel disables every control inside it: username, password, notification
        /// address, the include-document checkbox and the Validate button.
        /// </summary>
        public bool PanelNotificationEmailAddressEnabled
        {
            get
            {
                return panelNotificationEmailAddress.Enabled;
            }
            set
            {
                panelNotificationEmailAddress.Enabled = value;
            }
        }

        public bool PanelProfilesEnabled
        {
            get
            {
                return panelProfiles.Enabled;
            }
            set
            {
                panelProfiles.Enabled = value;
            }
        }

        public void CloseForm()
        {
            Close();
        }

        /// <summary>
        /// Each message box is modal and blocks until OK is pressed. The three methods differ only
        /// in caption and icon.
        /// </summary>
        public void ShowMessage(string message)
        {
            MessageBox.Show(message, "INFORMATIONAL", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowWarningMessage(string message)
        {
            MessageBox.Show(message, "WARNING", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void ShowErrorMessage(string message)
        {
            MessageBox.Show(message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The IndexOf check makes repeated calls harmless. A re-added page is appended at the end.
        /// For example, hiding and then showing this tab turns General, Extended Email, Sender
        /// Information, Cover Defaults into General, Sender Information, Cover Defaults, Extended
        /// Email.
        /// </summary>
        public void ShowExtendedEmailTab()
        {
            
            if (tabControlPreferences.TabPages.IndexOf(PreferencesTabExtendedEmailPage)== -1)
            {
                tabControlPreferences.TabPages.Add(PreferencesTabExtendedEmailPage);
            }
        }

        /// <summary>
        /// Remove only detaches the page. The TabPage and its controls still exist, so the view
        /// properties keep reading and writing their values while the tab is hidden.
        /// </summary>
        public void HideExtendedEmailTab()
        {
            if (tabControlPreferences.TabPages.IndexOf(PreferencesTabExtendedEmailPage) > -1)
            {
                tabControlPreferences.TabPages.Remove(PreferencesTabExtendedEmailPage);
            }
        }

        public void ShowWebServiceTab()
        {
            if (tabControlPreferences.TabPages.IndexOf(PreferencesTabWebService) == -1)
            {
                tabControlPreferences.TabPages.Add(PreferencesTabWebService);
            }
        }

        public void HideWebServiceTab()
        {
            if (tabControlPreferences.TabPages.IndexOf(PreferencesTabWebService) > -1)
            {
                tabControlPreferences.TabPages.Remove(PreferencesTabWebService);
            }
        }

        public void ShowCoverTab()
        {
            if (tabControlPreferences.TabPages.IndexOf(PreferencesTabCover) == -1)
            {
                tabControlPreferences.TabPages.Add(PreferencesTabCover);
            }
        }

        public void HideCoverTab()
        {
            if (tabControlPreferences.TabPages.IndexOf(PreferencesTabCover) > -1)
            {
                tabControlPreferences.TabPages.Remove(PreferencesTabCover);
            }
        }

        /// <summary>
        /// The four sender text boxes have no TextChanged handler. Editing them therefore causes no
        /// presenter call, and their values are only picked up when the presenter reads these
        /// properties.
        /// </summary>
        public string SenderCompany
        {
            get
            {
                return textBoxSenderCompany.Text.Trim();
            }
            set
            {
                textBoxSenderCompany.Text = value;
            }
        }

        public string SenderName
        {
            get
            {
                return textBoxSenderName.Text.Trim();
            }
            set
            {
                textBoxSenderName.Text = value;
            }
        }

        public string SenderPhone
        {
            get
            {
                return textBoxSenderPhone.Text.Trim();
            }
            set
            {
                textBoxSenderPhone.Text = value;
            }
        }

        public string SenderFax
        {
            get
            {
                return textBoxSenderFax.Text.Trim();
            }
            set
            {
                textBoxSenderFax.Text = value;
            }
        }

        /// <summary>
        /// The Apply, OK and Cancel handlers each make a single presenter call. The Cancel button
        /// is also the form's CancelButton, so pressing Escape clicks it.
        /// </summary>
        private void PreferencesApplyButton_Click(object sender, EventArgs e)
        {
            presenter.ApplyChanges();
        }

        /// <summary>
        /// Appends to the caller's list rather than to a copy, so the list passed in grows by two
        /// or three entries. Entries already in it keep their positions ahead of the appended ones.
        /// </summary>
        public void BindTransports(List<Transport> transports)
        {
            //MAPI client not supported in 64-bit
            if (!Utils.IsOutlook64Bit())
            {
                transports.Add(new Transport("emapi", "Extended Email (does not show any Email user interface)"));
            }

            //We always show Simple Email
            transports.Add(new Transport("emailclient", "Simple Email (displays Email user interface for editing messages)"));

            //We always show direct web service submission
            transports.Add(new Transport("webserviceclient", "Direct Submission to Harborline (secure)"));
          
            //Now bind the list
            PreferencesGeneralActiveTransportTechnologyComboBox.DisplayMember = "Description";
            // DisplayMember and ValueMember are set before DataSource, so the list shows
            // Description and values resolve to Name from the moment it binds. Binding typically
            // raises SelectedIndexChanged but not SelectionChangeCommitted.
            PreferencesGeneralActiveTransportTechnologyComboBox.ValueMember = "Name";
            PreferencesGeneralActiveTransportTechnologyComboBox.DataSource = transports;
        }

        private void PreferencesOKButton_Click(object sender, EventArgs e)
        {
            presenter.Ok();
        }

        /// <summary>
        /// SelectedIndexChanged fires for both user picks and programmatic changes, including
        /// binding and the index or value setters above.
        /// </summary>
        private void PreferencesGeneralActiveTransportTechnologyComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            presenter.ActiveTransportTechnologyChanged();
        }

        private void PreferencesGeneralEmailDomainComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            presenter.GeneralEmailDomainChanged();
        }

        private void PreferencesGeneralEmailDomainComboBox_TextChanged(object sender, EventArgs e)
        {
            presenter.GeneralEmailDomainChanged();
        }

        private void PreferencesGeneralDisplayDialogAlwaysRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            presenter.DisplayDialogAlwaysChanged();
        }

        private void PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            presenter.DisplayDialogOnlyIfRequiredChanged();
        }

        private void PreferencesGeneralDisplaySendingDialogCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            presenter.DisplaySendingDialogChanged();
        }

        private void PreferencesGeneralSendFaxCoverPagecheckBox_CheckedChanged(object sender, EventArgs e)
        {
            presenter.SendFaxCoverPageChanged();
        }

        private void PreferencesCancelButton_Click(object sender, EventArgs e)
        {
            presenter.Cancel();
        }

        private void textBoxCoverPageName_TextChanged(object sender, EventArgs e)
        {
            presenter.CoverPageNameChanged();
        }

        private void textBoxWebServiceUsername_TextChanged(object sender, EventArgs e)
        {
            presenter.WebServiceUsernameChanged();
        }

        private void textBoxWebServicePassword_TextChanged(object sender, EventArgs e)
        {
            presenter.WebServicePasswordChanged();
        }
        private void textBoxWebServiceNotificationEmailAddress_TextChanged(object sender, EventArgs e)
        {
            presenter.WebServiceNotificationEmailAddressChanged();
        }

        private void checkBoxIncludeImage_CheckedChanged(object sender, EventArgs e)
        {
            presenter.IncludeDeliveredImageWithNotificationEmailChanged();
        }
        private void checkBoxValidateFaxNumber_CheckedChanged(object sender, EventArgs e)
        {
            presenter.ValidateFaxNumberChanged();
        }

        private void radioButtonAlwaysPrompt_CheckedChanged(object sender, EventArgs e)
        {
            presenter.AlwaysPromptChanged();
        }
        
        private void radioButtonUseProfile_CheckedChanged(object sender, EventArgs e)
        {
            presenter.UseProfileChanged();
        }

        private void comboBoxProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            presenter.ProfilesChanged();
        }

        /// <summary>
        /// SelectionChangeCommitted fires only when the user picks an item, never when code sets
        /// SelectedIndex, SelectedValue or DataSource. This lets the presenter tell user choices
        /// apart from changes it makes itself.
        /// </summary>
        private void PreferencesGeneralActiveTransportTechnologyComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            presenter.ActiveTransportTechnologyUserChanged();
        }
        private void buttonWebServiceValidate_Click(object sender, EventArgs e)
        {
            presenter.ValidateWebPreferences();
        }

        private void PreferencesImportButton_Click(object sender, EventArgs e)
        {
            presenter.Import();
        }

        /// <summary>
        /// The export runs inside the FileOk handler, which fires only after a name is confirmed,
        /// including any overwrite prompt. A cancelled dialog never raises FileOk and exports
        /// nothing. The ShowDialog result is not used, and DefaultExt appends ".xml" to a name
        /// typed without an extension.
        /// </summary>
        public void ShowSettingsExport()
        {
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.DefaultExt = "xml";
                saveFileDialog.FileName = "Print2Fax Settings";
                saveFileDialog.Filter = "XML | *.xml";
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.FileOk += saveFileDialog_FileOk;
                saveFileDialog.ShowDialog();
            }
        }

        /// <summary>
        /// e.Cancel is left false, so the dialog closes once ExportSettings returns.
        /// </summary>
        private void saveFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            var dialog = sender as SaveFileDialog;
            presenter.ExportSettings(dialog.FileName);
        }

        private void PreferencesExportButton_Click(object sender, EventArgs e)
        {
            presenter.Export();
        }

        /// <summary>
        /// The presenter is called only when the dialog returns OK. Any other result returns with
        /// nothing imported. OpenFileDialog checks by default that the chosen file exists before OK
        /// is accepted.
        /// </summary>
        public void ShowSettingsImport()
        {
            // Open the File Dialog
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "XML|*.xml";

                if (openFileDialog.ShowDialog() != DialogResult.OK)
                    return;

                // Load the settings file
                presenter.ImportSettings(openFileDialog.FileName);
            }
        }
    }
}
