namespace FenroRix
{
    partial class Preferences
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Preferences));
            this.PreferencesOKButton = new System.Windows.Forms.Button();
            this.PreferencesCancelButton = new System.Windows.Forms.Button();
            this.PreferencesApplyButton = new System.Windows.Forms.Button();
            this.PreferencesTabExtendedEmailPage = new System.Windows.Forms.TabPage();
            this.radioButtonUseProfile = new System.Windows.Forms.RadioButton();
            this.radioButtonAlwaysPrompt = new System.Windows.Forms.RadioButton();
            this.comboBoxProfiles = new System.Windows.Forms.ComboBox();
            this.panelProfiles = new System.Windows.Forms.Panel();
            this.PreferencesTabGeneralPage = new System.Windows.Forms.TabPage();
            this.panel5 = new System.Windows.Forms.Panel();
            this.textBoxCoverPageName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.checkBoxValidateFaxNumber = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.PreferencesGeneralDisplaySendingDialogCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.PreferencesGeneralSendFaxCoverPagecheckBox = new System.Windows.Forms.CheckBox();
            this.PreferencesGeneralSendFaxCoverPageLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton = new System.Windows.Forms.RadioButton();
            this.PreferencesGeneralDisplayDialogAlwaysRadioButton = new System.Windows.Forms.RadioButton();
            this.PreferencesGeneralDisplayDialogLabel = new System.Windows.Forms.Label();
            this.PreferencesGeneralIdentificationLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.PreferencesGeneralActiveTransportTechnologyLabel = new System.Windows.Forms.Label();
            this.PreferencesGeneralActiveTransportTechnologyComboBox = new System.Windows.Forms.ComboBox();
            this.tabControlPreferences = new System.Windows.Forms.TabControl();
            this.PreferencesTabWebService = new System.Windows.Forms.TabPage();
            this.panelNotificationEmailAddress = new System.Windows.Forms.Panel();
            this.buttonWebServiceValidate = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.checkBoxIncludeImage = new System.Windows.Forms.CheckBox();
            this.textBoxWebServicePassword = new System.Windows.Forms.TextBox();
            this.textBoxWebServiceUsername = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxWebServiceNotificationEmailAddress = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.PreferencesTabCover = new System.Windows.Forms.TabPage();
            this.panelSenderInfo = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxSenderFax = new System.Windows.Forms.TextBox();
            this.textBoxSenderCompany = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxSenderPhone = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxSenderName = new System.Windows.Forms.TextBox();
            this.PreferencesImportButton = new System.Windows.Forms.Button();
            this.PreferencesExportButton = new System.Windows.Forms.Button();
            this.PreferencesTabExtendedEmailPage.SuspendLayout();
            this.PreferencesTabGeneralPage.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabControlPreferences.SuspendLayout();
            this.PreferencesTabWebService.SuspendLayout();
            this.panelNotificationEmailAddress.SuspendLayout();
            this.PreferencesTabCover.SuspendLayout();
            this.panelSenderInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // PreferencesOKButton
            // 
            this.PreferencesOKButton.Location = new System.Drawing.Point(412, 332);
            this.PreferencesOKButton.Name = "PreferencesOKButton";
            this.PreferencesOKButton.Size = new System.Drawing.Size(75, 23);
            this.PreferencesOKButton.TabIndex = 8;
            this.PreferencesOKButton.Text = "OK";
            this.PreferencesOKButton.UseVisualStyleBackColor = true;
            this.PreferencesOKButton.Click += new System.EventHandler(this.PreferencesOKButton_Click);
            // 
            // PreferencesCancelButton
            // 
            this.PreferencesCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.PreferencesCancelButton.Location = new System.Drawing.Point(493, 332);
            this.PreferencesCancelButton.Name = "PreferencesCancelButton";
            this.PreferencesCancelButton.Size = new System.Drawing.Size(75, 23);
            this.PreferencesCancelButton.TabIndex = 9;
            this.PreferencesCancelButton.TabStop = false;
            this.PreferencesCancelButton.Text = "Cancel";
            this.PreferencesCancelButton.UseVisualStyleBackColor = true;
            this.PreferencesCancelButton.Click += new System.EventHandler(this.PreferencesCancelButton_Click);
            // 
            // PreferencesApplyButton
            // 
            this.PreferencesApplyButton.Location = new System.Drawing.Point(574, 332);
            this.PreferencesApplyButton.Name = "PreferencesApplyButton";
            this.PreferencesApplyButton.Size = new System.Drawing.Size(75, 23);
            this.PreferencesApplyButton.TabIndex = 7;
            this.PreferencesApplyButton.Text = "Apply";
            this.PreferencesApplyButton.UseVisualStyleBackColor = true;
            this.PreferencesApplyButton.Click += new System.EventHandler(this.PreferencesApplyButton_Click);
            // 
            // PreferencesTabExtendedEmailPage
            // 
            this.PreferencesTabExtendedEmailPage.Controls.Add(this.radioButtonUseProfile);
            this.PreferencesTabExtendedEmailPage.Controls.Add(this.radioButtonAlwaysPrompt);
            this.PreferencesTabExtendedEmailPage.Controls.Add(this.comboBoxProfiles);
            this.PreferencesTabExtendedEmailPage.Controls.Add(this.panelProfiles);
            this.PreferencesTabExtendedEmailPage.Location = new System.Drawing.Point(4, 22);
            this.PreferencesTabExtendedEmailPage.Name = "PreferencesTabExtendedEmailPage";
            this.PreferencesTabExtendedEmailPage.Padding = new System.Windows.Forms.Padding(3);
            this.PreferencesTabExtendedEmailPage.Size = new System.Drawing.Size(629, 288);
            this.PreferencesTabExtendedEmailPage.TabIndex = 2;
            this.PreferencesTabExtendedEmailPage.Text = "Extended Email";
            this.PreferencesTabExtendedEmailPage.UseVisualStyleBackColor = true;
            // 
            // radioButtonUseProfile
            // 
            this.radioButtonUseProfile.AutoSize = true;
            this.radioButtonUseProfile.Location = new System.Drawing.Point(18, 38);
            this.radioButtonUseProfile.Name = "radioButtonUseProfile";
            this.radioButtonUseProfile.Size = new System.Drawing.Size(128, 17);
            this.radioButtonUseProfile.TabIndex = 6;
            this.radioButtonUseProfile.TabStop = true;
            this.radioButtonUseProfile.Text = "Always use this profile";
            this.radioButtonUseProfile.UseVisualStyleBackColor = true;
            this.radioButtonUseProfile.CheckedChanged += new System.EventHandler(this.radioButtonUseProfile_CheckedChanged);
            // 
            // radioButtonAlwaysPrompt
            // 
            this.radioButtonAlwaysPrompt.AutoSize = true;
            this.radioButtonAlwaysPrompt.Location = new System.Drawing.Point(18, 15);
            this.radioButtonAlwaysPrompt.Name = "radioButtonAlwaysPrompt";
            this.radioButtonAlwaysPrompt.Size = new System.Drawing.Size(201, 17);
            this.radioButtonAlwaysPrompt.TabIndex = 5;
            this.radioButtonAlwaysPrompt.TabStop = true;
            this.radioButtonAlwaysPrompt.Text = "Always prompt for a profile to be used";
            this.radioButtonAlwaysPrompt.UseVisualStyleBackColor = true;
            this.radioButtonAlwaysPrompt.CheckedChanged += new System.EventHandler(this.radioButtonAlwaysPrompt_CheckedChanged);
            // 
            // comboBoxProfiles
            // 
            this.comboBoxProfiles.FormattingEnabled = true;
            this.comboBoxProfiles.Location = new System.Drawing.Point(39, 61);
            this.comboBoxProfiles.Name = "comboBoxProfiles";
            this.comboBoxProfiles.Size = new System.Drawing.Size(170, 21);
            this.comboBoxProfiles.TabIndex = 4;
            this.comboBoxProfiles.SelectedIndexChanged += new System.EventHandler(this.comboBoxProfiles_SelectedIndexChanged);
            // 
            // panelProfiles
            // 
            this.panelProfiles.Location = new System.Drawing.Point(7, 4);
            this.panelProfiles.Name = "panelProfiles";
            this.panelProfiles.Size = new System.Drawing.Size(616, 144);
            this.panelProfiles.TabIndex = 7;
            // 
            // PreferencesTabGeneralPage
            // 
            this.PreferencesTabGeneralPage.Controls.Add(this.panel5);
            this.PreferencesTabGeneralPage.Controls.Add(this.panel4);
            this.PreferencesTabGeneralPage.Controls.Add(this.panel3);
            this.PreferencesTabGeneralPage.Controls.Add(this.panel2);
            this.PreferencesTabGeneralPage.Controls.Add(this.panel1);
            this.PreferencesTabGeneralPage.Controls.Add(this.PreferencesGeneralIdentificationLabel);
            this.PreferencesTabGeneralPage.Controls.Add(this.pictureBox1);
            this.PreferencesTabGeneralPage.Controls.Add(this.PreferencesGeneralActiveTransportTechnologyLabel);
            this.PreferencesTabGeneralPage.Controls.Add(this.PreferencesGeneralActiveTransportTechnologyComboBox);
            this.PreferencesTabGeneralPage.Location = new System.Drawing.Point(4, 22);
            this.PreferencesTabGeneralPage.Name = "PreferencesTabGeneralPage";
            this.PreferencesTabGeneralPage.Padding = new System.Windows.Forms.Padding(3);
            this.PreferencesTabGeneralPage.Size = new System.Drawing.Size(629, 288);
            this.PreferencesTabGeneralPage.TabIndex = 0;
            this.PreferencesTabGeneralPage.Text = "General";
            this.PreferencesTabGeneralPage.UseVisualStyleBackColor = true;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.textBoxCoverPageName);
            this.panel5.Controls.Add(this.label3);
            this.panel5.Location = new System.Drawing.Point(9, 236);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(614, 26);
            this.panel5.TabIndex = 9;
            // 
            // textBoxCoverPageName
            // 
            this.textBoxCoverPageName.Location = new System.Drawing.Point(156, 3);
            this.textBoxCoverPageName.Name = "textBoxCoverPageName";
            this.textBoxCoverPageName.Size = new System.Drawing.Size(455, 20);
            this.textBoxCoverPageName.TabIndex = 1;
            this.textBoxCoverPageName.TextChanged += new System.EventHandler(this.textBoxCoverPageName_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(103, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Hosted Cover Page:";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.checkBoxValidateFaxNumber);
            this.panel4.Controls.Add(this.label6);
            this.panel4.Location = new System.Drawing.Point(9, 200);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(614, 29);
            this.panel4.TabIndex = 8;
            // 
            // checkBoxValidateFaxNumber
            // 
            this.checkBoxValidateFaxNumber.AutoSize = true;
            this.checkBoxValidateFaxNumber.Location = new System.Drawing.Point(157, 6);
            this.checkBoxValidateFaxNumber.Name = "checkBoxValidateFaxNumber";
            this.checkBoxValidateFaxNumber.Size = new System.Drawing.Size(320, 17);
            this.checkBoxValidateFaxNumber.TabIndex = 1;
            this.checkBoxValidateFaxNumber.Text = "Always validate domestic numbers to ensure they start with a 1";
            this.checkBoxValidateFaxNumber.UseVisualStyleBackColor = true;
            this.checkBoxValidateFaxNumber.CheckedChanged += new System.EventHandler(this.checkBoxValidateFaxNumber_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 9);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(108, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Validate Fax Number:";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.PreferencesGeneralDisplaySendingDialogCheckBox);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Location = new System.Drawing.Point(9, 125);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(614, 31);
            this.panel3.TabIndex = 6;
            // 
            // PreferencesGeneralDisplaySendingDialogCheckBox
            // 
            this.PreferencesGeneralDisplaySendingDialogCheckBox.AutoSize = true;
            this.PreferencesGeneralDisplaySendingDialogCheckBox.Location = new System.Drawing.Point(156, 8);
            this.PreferencesGeneralDisplaySendingDialogCheckBox.Name = "PreferencesGeneralDisplaySendingDialogCheckBox";
            this.PreferencesGeneralDisplaySendingDialogCheckBox.Size = new System.Drawing.Size(15, 14);
            this.PreferencesGeneralDisplaySendingDialogCheckBox.TabIndex = 1;
            this.PreferencesGeneralDisplaySendingDialogCheckBox.UseVisualStyleBackColor = true;
            this.PreferencesGeneralDisplaySendingDialogCheckBox.CheckedChanged += new System.EventHandler(this.PreferencesGeneralDisplaySendingDialogCheckBox_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(141, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Display Transmission Status:";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.PreferencesGeneralSendFaxCoverPagecheckBox);
            this.panel2.Controls.Add(this.PreferencesGeneralSendFaxCoverPageLabel);
            this.panel2.Location = new System.Drawing.Point(9, 162);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(614, 31);
            this.panel2.TabIndex = 5;
            // 
            // PreferencesGeneralSendFaxCoverPagecheckBox
            // 
            this.PreferencesGeneralSendFaxCoverPagecheckBox.AutoSize = true;
            this.PreferencesGeneralSendFaxCoverPagecheckBox.Location = new System.Drawing.Point(156, 8);
            this.PreferencesGeneralSendFaxCoverPagecheckBox.Name = "PreferencesGeneralSendFaxCoverPagecheckBox";
            this.PreferencesGeneralSendFaxCoverPagecheckBox.Size = new System.Drawing.Size(15, 14);
            this.PreferencesGeneralSendFaxCoverPagecheckBox.TabIndex = 1;
            this.PreferencesGeneralSendFaxCoverPagecheckBox.UseVisualStyleBackColor = true;
            this.PreferencesGeneralSendFaxCoverPagecheckBox.CheckedChanged += new System.EventHandler(this.PreferencesGeneralSendFaxCoverPagecheckBox_CheckedChanged);
            // 
            // PreferencesGeneralSendFaxCoverPageLabel
            // 
            this.PreferencesGeneralSendFaxCoverPageLabel.AutoSize = true;
            this.PreferencesGeneralSendFaxCoverPageLabel.Location = new System.Drawing.Point(5, 9);
            this.PreferencesGeneralSendFaxCoverPageLabel.Name = "PreferencesGeneralSendFaxCoverPageLabel";
            this.PreferencesGeneralSendFaxCoverPageLabel.Size = new System.Drawing.Size(130, 13);
            this.PreferencesGeneralSendFaxCoverPageLabel.TabIndex = 0;
            this.PreferencesGeneralSendFaxCoverPageLabel.Text = "Always Send Cover Page:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton);
            this.panel1.Controls.Add(this.PreferencesGeneralDisplayDialogAlwaysRadioButton);
            this.panel1.Controls.Add(this.PreferencesGeneralDisplayDialogLabel);
            this.panel1.Location = new System.Drawing.Point(9, 88);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(614, 31);
            this.panel1.TabIndex = 4;
            // 
            // PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton
            // 
            this.PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton.AutoSize = true;
            this.PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton.Location = new System.Drawing.Point(265, 7);
            this.PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton.Name = "PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton";
            this.PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton.Size = new System.Drawing.Size(291, 17);
            this.PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton.TabIndex = 2;
            this.PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton.TabStop = true;
            this.PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton.Text = "Only if required (no fax number was available from token)";
            this.PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton.UseVisualStyleBackColor = true;
            this.PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton.CheckedChanged += new System.EventHandler(this.PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton_CheckedChanged);
            // 
            // PreferencesGeneralDisplayDialogAlwaysRadioButton
            // 
            this.PreferencesGeneralDisplayDialogAlwaysRadioButton.AutoSize = true;
            this.PreferencesGeneralDisplayDialogAlwaysRadioButton.Location = new System.Drawing.Point(156, 7);
            this.PreferencesGeneralDisplayDialogAlwaysRadioButton.Name = "PreferencesGeneralDisplayDialogAlwaysRadioButton";
            this.PreferencesGeneralDisplayDialogAlwaysRadioButton.Size = new System.Drawing.Size(58, 17);
            this.PreferencesGeneralDisplayDialogAlwaysRadioButton.TabIndex = 1;
            this.PreferencesGeneralDisplayDialogAlwaysRadioButton.TabStop = true;
            this.PreferencesGeneralDisplayDialogAlwaysRadioButton.Text = "Always";
            this.PreferencesGeneralDisplayDialogAlwaysRadioButton.UseVisualStyleBackColor = true;
            this.PreferencesGeneralDisplayDialogAlwaysRadioButton.CheckedChanged += new System.EventHandler(this.PreferencesGeneralDisplayDialogAlwaysRadioButton_CheckedChanged);
            // 
            // PreferencesGeneralDisplayDialogLabel
            // 
            this.PreferencesGeneralDisplayDialogLabel.AutoSize = true;
            this.PreferencesGeneralDisplayDialogLabel.Location = new System.Drawing.Point(5, 9);
            this.PreferencesGeneralDisplayDialogLabel.Name = "PreferencesGeneralDisplayDialogLabel";
            this.PreferencesGeneralDisplayDialogLabel.Size = new System.Drawing.Size(97, 13);
            this.PreferencesGeneralDisplayDialogLabel.TabIndex = 0;
            this.PreferencesGeneralDisplayDialogLabel.Text = "Display Fax Dialog:";
            // 
            // PreferencesGeneralIdentificationLabel
            // 
            this.PreferencesGeneralIdentificationLabel.AutoSize = true;
            this.PreferencesGeneralIdentificationLabel.Location = new System.Drawing.Point(116, 24);
            this.PreferencesGeneralIdentificationLabel.Name = "PreferencesGeneralIdentificationLabel";
            this.PreferencesGeneralIdentificationLabel.Size = new System.Drawing.Size(474, 13);
            this.PreferencesGeneralIdentificationLabel.TabIndex = 3;
            this.PreferencesGeneralIdentificationLabel.Text = "You can choose the active delivery method, and change settings for the Harborline Fax Printer dialog";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(9, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 50);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // PreferencesGeneralActiveTransportTechnologyLabel
            // 
            this.PreferencesGeneralActiveTransportTechnologyLabel.AutoSize = true;
            this.PreferencesGeneralActiveTransportTechnologyLabel.Location = new System.Drawing.Point(6, 64);
            this.PreferencesGeneralActiveTransportTechnologyLabel.Name = "PreferencesGeneralActiveTransportTechnologyLabel";
            this.PreferencesGeneralActiveTransportTechnologyLabel.Size = new System.Drawing.Size(147, 13);
            this.PreferencesGeneralActiveTransportTechnologyLabel.TabIndex = 1;
            this.PreferencesGeneralActiveTransportTechnologyLabel.Text = "Active Transport Technology:";
            // 
            // PreferencesGeneralActiveTransportTechnologyComboBox
            // 
            this.PreferencesGeneralActiveTransportTechnologyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PreferencesGeneralActiveTransportTechnologyComboBox.FormattingEnabled = true;
            this.PreferencesGeneralActiveTransportTechnologyComboBox.Location = new System.Drawing.Point(161, 61);
            this.PreferencesGeneralActiveTransportTechnologyComboBox.Name = "PreferencesGeneralActiveTransportTechnologyComboBox";
            this.PreferencesGeneralActiveTransportTechnologyComboBox.Size = new System.Drawing.Size(462, 21);
            this.PreferencesGeneralActiveTransportTechnologyComboBox.TabIndex = 0;
            this.PreferencesGeneralActiveTransportTechnologyComboBox.SelectedIndexChanged += new System.EventHandler(this.PreferencesGeneralActiveTransportTechnologyComboBox_SelectedIndexChanged);
            this.PreferencesGeneralActiveTransportTechnologyComboBox.SelectionChangeCommitted += new System.EventHandler(this.PreferencesGeneralActiveTransportTechnologyComboBox_SelectionChangeCommitted);
            // 
            // tabControlPreferences
            // 
            this.tabControlPreferences.Controls.Add(this.PreferencesTabGeneralPage);
            this.tabControlPreferences.Controls.Add(this.PreferencesTabExtendedEmailPage);
            this.tabControlPreferences.Controls.Add(this.PreferencesTabWebService);
            this.tabControlPreferences.Controls.Add(this.PreferencesTabCover);
            this.tabControlPreferences.Location = new System.Drawing.Point(12, 12);
            this.tabControlPreferences.Name = "tabControlPreferences";
            this.tabControlPreferences.SelectedIndex = 0;
            this.tabControlPreferences.Size = new System.Drawing.Size(637, 314);
            this.tabControlPreferences.TabIndex = 0;
            // 
            // PreferencesTabWebService
            // 
            this.PreferencesTabWebService.Controls.Add(this.panelNotificationEmailAddress);
            this.PreferencesTabWebService.Location = new System.Drawing.Point(4, 22);
            this.PreferencesTabWebService.Name = "PreferencesTabWebService";
            this.PreferencesTabWebService.Padding = new System.Windows.Forms.Padding(3);
            this.PreferencesTabWebService.Size = new System.Drawing.Size(629, 288);
            this.PreferencesTabWebService.TabIndex = 3;
            this.PreferencesTabWebService.Text = "Sender Information";
            this.PreferencesTabWebService.UseVisualStyleBackColor = true;
            // 
            // panelNotificationEmailAddress
            // 
            this.panelNotificationEmailAddress.Controls.Add(this.buttonWebServiceValidate);
            this.panelNotificationEmailAddress.Controls.Add(this.label11);
            this.panelNotificationEmailAddress.Controls.Add(this.checkBoxIncludeImage);
            this.panelNotificationEmailAddress.Controls.Add(this.textBoxWebServicePassword);
            this.panelNotificationEmailAddress.Controls.Add(this.textBoxWebServiceUsername);
            this.panelNotificationEmailAddress.Controls.Add(this.label5);
            this.panelNotificationEmailAddress.Controls.Add(this.label4);
            this.panelNotificationEmailAddress.Controls.Add(this.textBoxWebServiceNotificationEmailAddress);
            this.panelNotificationEmailAddress.Controls.Add(this.label2);
            this.panelNotificationEmailAddress.Location = new System.Drawing.Point(9, 6);
            this.panelNotificationEmailAddress.Name = "panelNotificationEmailAddress";
            this.panelNotificationEmailAddress.Size = new System.Drawing.Size(614, 154);
            this.panelNotificationEmailAddress.TabIndex = 10;
            // 
            // buttonWebServiceValidate
            // 
            this.buttonWebServiceValidate.Enabled = false;
            this.buttonWebServiceValidate.Location = new System.Drawing.Point(194, 112);
            this.buttonWebServiceValidate.Name = "buttonWebServiceValidate";
            this.buttonWebServiceValidate.Size = new System.Drawing.Size(75, 23);
            this.buttonWebServiceValidate.TabIndex = 9;
            this.buttonWebServiceValidate.Text = "Validate";
            this.buttonWebServiceValidate.UseVisualStyleBackColor = true;
            this.buttonWebServiceValidate.Click += new System.EventHandler(this.buttonWebServiceValidate_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(3, 82);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(171, 13);
            this.label11.TabIndex = 8;
            this.label11.Text = "Include document with notification:";
            // 
            // checkBoxIncludeImage
            // 
            this.checkBoxIncludeImage.AutoSize = true;
            this.checkBoxIncludeImage.Location = new System.Drawing.Point(194, 82);
            this.checkBoxIncludeImage.Name = "checkBoxIncludeImage";
            this.checkBoxIncludeImage.Size = new System.Drawing.Size(15, 14);
            this.checkBoxIncludeImage.TabIndex = 7;
            this.checkBoxIncludeImage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxIncludeImage.UseVisualStyleBackColor = true;
            this.checkBoxIncludeImage.CheckedChanged += new System.EventHandler(this.checkBoxIncludeImage_CheckedChanged);
            // 
            // textBoxWebServicePassword
            // 
            this.textBoxWebServicePassword.Location = new System.Drawing.Point(194, 29);
            this.textBoxWebServicePassword.Name = "textBoxWebServicePassword";
            this.textBoxWebServicePassword.PasswordChar = '*';
            this.textBoxWebServicePassword.Size = new System.Drawing.Size(426, 20);
            this.textBoxWebServicePassword.TabIndex = 5;
            this.textBoxWebServicePassword.TextChanged += new System.EventHandler(this.textBoxWebServicePassword_TextChanged);
            // 
            // textBoxWebServiceUsername
            // 
            this.textBoxWebServiceUsername.Location = new System.Drawing.Point(194, 4);
            this.textBoxWebServiceUsername.Name = "textBoxWebServiceUsername";
            this.textBoxWebServiceUsername.Size = new System.Drawing.Size(417, 20);
            this.textBoxWebServiceUsername.TabIndex = 4;
            this.textBoxWebServiceUsername.TextChanged += new System.EventHandler(this.textBoxWebServiceUsername_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(118, 32);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Password:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(116, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Username:";
            // 
            // textBoxWebServiceNotificationEmailAddress
            // 
            this.textBoxWebServiceNotificationEmailAddress.Location = new System.Drawing.Point(194, 55);
            this.textBoxWebServiceNotificationEmailAddress.Name = "textBoxWebServiceNotificationEmailAddress";
            this.textBoxWebServiceNotificationEmailAddress.Size = new System.Drawing.Size(417, 20);
            this.textBoxWebServiceNotificationEmailAddress.TabIndex = 6;
            this.textBoxWebServiceNotificationEmailAddress.TextChanged += new System.EventHandler(this.textBoxWebServiceNotificationEmailAddress_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(42, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(132, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Notification Email Address:";
            // 
            // PreferencesTabCover
            // 
            this.PreferencesTabCover.Controls.Add(this.panelSenderInfo);
            this.PreferencesTabCover.Location = new System.Drawing.Point(4, 22);
            this.PreferencesTabCover.Name = "PreferencesTabCover";
            this.PreferencesTabCover.Padding = new System.Windows.Forms.Padding(3);
            this.PreferencesTabCover.Size = new System.Drawing.Size(629, 288);
            this.PreferencesTabCover.TabIndex = 4;
            this.PreferencesTabCover.Text = "Cover Defaults";
            this.PreferencesTabCover.UseVisualStyleBackColor = true;
            // 
            // panelSenderInfo
            // 
            this.panelSenderInfo.Controls.Add(this.label7);
            this.panelSenderInfo.Controls.Add(this.textBoxSenderFax);
            this.panelSenderInfo.Controls.Add(this.textBoxSenderCompany);
            this.panelSenderInfo.Controls.Add(this.label8);
            this.panelSenderInfo.Controls.Add(this.label9);
            this.panelSenderInfo.Controls.Add(this.textBoxSenderPhone);
            this.panelSenderInfo.Controls.Add(this.label10);
            this.panelSenderInfo.Controls.Add(this.textBoxSenderName);
            this.panelSenderInfo.Location = new System.Drawing.Point(6, 6);
            this.panelSenderInfo.Name = "panelSenderInfo";
            this.panelSenderInfo.Size = new System.Drawing.Size(617, 107);
            this.panelSenderInfo.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(3, 8);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(91, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "Sender Company:";
            // 
            // textBoxSenderFax
            // 
            this.textBoxSenderFax.Location = new System.Drawing.Point(112, 84);
            this.textBoxSenderFax.Name = "textBoxSenderFax";
            this.textBoxSenderFax.Size = new System.Drawing.Size(145, 20);
            this.textBoxSenderFax.TabIndex = 3;
            // 
            // textBoxSenderCompany
            // 
            this.textBoxSenderCompany.Location = new System.Drawing.Point(112, 5);
            this.textBoxSenderCompany.Name = "textBoxSenderCompany";
            this.textBoxSenderCompany.Size = new System.Drawing.Size(296, 20);
            this.textBoxSenderCompany.TabIndex = 0;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(29, 84);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(64, 13);
            this.label8.TabIndex = 22;
            this.label8.Text = "Sender Fax:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(15, 56);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(78, 13);
            this.label9.TabIndex = 20;
            this.label9.Text = "Sender Phone:";
            // 
            // textBoxSenderPhone
            // 
            this.textBoxSenderPhone.Location = new System.Drawing.Point(112, 57);
            this.textBoxSenderPhone.Name = "textBoxSenderPhone";
            this.textBoxSenderPhone.Size = new System.Drawing.Size(145, 20);
            this.textBoxSenderPhone.TabIndex = 2;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(19, 32);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(75, 13);
            this.label10.TabIndex = 18;
            this.label10.Text = "Sender Name:";
            // 
            // textBoxSenderName
            // 
            this.textBoxSenderName.Location = new System.Drawing.Point(112, 31);
            this.textBoxSenderName.Name = "textBoxSenderName";
            this.textBoxSenderName.Size = new System.Drawing.Size(296, 20);
            this.textBoxSenderName.TabIndex = 1;
            // 
            // PreferencesImportButton
            // 
            this.PreferencesImportButton.Location = new System.Drawing.Point(12, 332);
            this.PreferencesImportButton.Name = "PreferencesImportButton";
            this.PreferencesImportButton.Size = new System.Drawing.Size(75, 23);
            this.PreferencesImportButton.TabIndex = 10;
            this.PreferencesImportButton.Text = "Import";
            this.PreferencesImportButton.UseVisualStyleBackColor = true;
            this.PreferencesImportButton.Click += new System.EventHandler(this.PreferencesImportButton_Click);
            // 
            // PreferencesExportButton
            // 
            this.PreferencesExportButton.Location = new System.Drawing.Point(96, 332);
            this.PreferencesExportButton.Name = "PreferencesExportButton";
            this.PreferencesExportButton.Size = new System.Drawing.Size(75, 23);
            this.PreferencesExportButton.TabIndex = 11;
            this.PreferencesExportButton.Text = "Export";
            this.PreferencesExportButton.UseVisualStyleBackColor = true;
            this.PreferencesExportButton.Click += new System.EventHandler(this.PreferencesExportButton_Click);
            // 
            // Preferences
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.PreferencesCancelButton;
            this.ClientSize = new System.Drawing.Size(661, 367);
            this.Controls.Add(this.PreferencesExportButton);
            this.Controls.Add(this.PreferencesImportButton);
            this.Controls.Add(this.PreferencesApplyButton);
            this.Controls.Add(this.PreferencesCancelButton);
            this.Controls.Add(this.PreferencesOKButton);
            this.Controls.Add(this.tabControlPreferences);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Preferences";
            this.Text = "Preferences";
            this.PreferencesTabExtendedEmailPage.ResumeLayout(false);
            this.PreferencesTabExtendedEmailPage.PerformLayout();
            this.PreferencesTabGeneralPage.ResumeLayout(false);
            this.PreferencesTabGeneralPage.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabControlPreferences.ResumeLayout(false);
            this.PreferencesTabWebService.ResumeLayout(false);
            this.panelNotificationEmailAddress.ResumeLayout(false);
            this.panelNotificationEmailAddress.PerformLayout();
            this.PreferencesTabCover.ResumeLayout(false);
            this.panelSenderInfo.ResumeLayout(false);
            this.panelSenderInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button PreferencesOKButton;
        private System.Windows.Forms.Button PreferencesCancelButton;
        private System.Windows.Forms.Button PreferencesApplyButton;
        private System.Windows.Forms.TabPage PreferencesTabExtendedEmailPage;
        private System.Windows.Forms.TabPage PreferencesTabGeneralPage;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.CheckBox PreferencesGeneralDisplaySendingDialogCheckBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox PreferencesGeneralSendFaxCoverPagecheckBox;
        private System.Windows.Forms.Label PreferencesGeneralSendFaxCoverPageLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton PreferencesGeneralDisplayDialogOnlyIfRequiredRadioButton;
        private System.Windows.Forms.RadioButton PreferencesGeneralDisplayDialogAlwaysRadioButton;
        private System.Windows.Forms.Label PreferencesGeneralDisplayDialogLabel;
        private System.Windows.Forms.Label PreferencesGeneralIdentificationLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label PreferencesGeneralActiveTransportTechnologyLabel;
        private System.Windows.Forms.ComboBox PreferencesGeneralActiveTransportTechnologyComboBox;
        private System.Windows.Forms.TabControl tabControlPreferences;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox textBoxCoverPageName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton radioButtonUseProfile;
        private System.Windows.Forms.RadioButton radioButtonAlwaysPrompt;
        private System.Windows.Forms.ComboBox comboBoxProfiles;
        private System.Windows.Forms.TabPage PreferencesTabWebService;
        private System.Windows.Forms.Panel panelNotificationEmailAddress;
        private System.Windows.Forms.TextBox textBoxWebServicePassword;
        private System.Windows.Forms.TextBox textBoxWebServiceUsername;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxWebServiceNotificationEmailAddress;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panelProfiles;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox checkBoxValidateFaxNumber;
        private System.Windows.Forms.CheckBox checkBoxIncludeImage;
        private System.Windows.Forms.TabPage PreferencesTabCover;
        private System.Windows.Forms.Panel panelSenderInfo;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxSenderFax;
        private System.Windows.Forms.TextBox textBoxSenderCompany;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBoxSenderPhone;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxSenderName;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button buttonWebServiceValidate;
        private System.Windows.Forms.Button PreferencesImportButton;
        private System.Windows.Forms.Button PreferencesExportButton;
    }
}
