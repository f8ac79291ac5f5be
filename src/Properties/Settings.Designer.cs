using System;
using System.Data;
using System.Diagnostics;
using System.CodeDom.Compiler;
using System.Configuration;
namespace FenroRix.Properties
{

	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
	[SettingsManageability(SettingsManageability.Roaming)]
	internal sealed class Settings : ApplicationSettingsBase
	{

		private static Settings defaultInstance = ((Settings)(SettingsBase.Synchronized(new Settings())));

		public Settings()
		{
			this.SettingsSaving += this.SettingsSavingEventHandler;
			if (ShouldUpgrade)
			{
				Upgrade();
				EncryptPasswordIfNecessary();
				ShouldUpgrade = false;
				this.Save();
			}
		}

		private void EncryptPasswordIfNecessary()
		{
			if (string.IsNullOrEmpty(WebServicePassword))
				return;
			if (WebServicePassword.Length > 23 && (WebServicePassword.EndsWith("==") || WebServicePassword.EndsWith("=")))
				return;

			WebServicePassword = Utils.Encrypt(WebServicePassword);
		}

		private void SettingChangingEventHandler(object sender, System.Configuration.SettingChangingEventArgs e)
		{
		}

		/// <summary>
		/// The address book is edited in place, which marks nothing changed; assigning it marks it,
		/// so Save writes the edits.
		/// </summary>
		private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this["AddressBook"] = this["AddressBook"];
		}

		public static Settings Default {
			get { return defaultInstance; }
		}

        #region Advanced Settings

        [System.Configuration.DefaultSettingValue("emapi")]
		[DebuggerNonUserCode()]
		[System.Configuration.UserScopedSetting()]
		public string TransportType {
			get { return ((string)(this["TransportType"])); }
			set { this["TransportType"] = value; }
		}

        [DebuggerNonUserCode()]
		[System.Configuration.DefaultSettingValue("False")]
		[System.Configuration.UserScopedSetting()]
		public bool AlwaysIncludeCoverPage {
			get { return ((bool)(this["AlwaysIncludeCoverPage"])); }
			set { this["AlwaysIncludeCoverPage"] = value; }
		}

        [DebuggerNonUserCode()]
		[System.Configuration.DefaultSettingValue("True")]
		[System.Configuration.UserScopedSetting()]
		public bool AlwaysDisplayFaxDialog {
			get { return ((bool)(this["AlwaysDisplayFaxDialog"])); }
			set { this["AlwaysDisplayFaxDialog"] = value; }
		}

        [DebuggerNonUserCode()]
        [System.Configuration.DefaultSettingValue("True")]
        [System.Configuration.UserScopedSetting()]
        public bool DisplaySendingDialog
        {
            get { return ((bool)(this["DisplaySendingDialog"])); }
            set { this["DisplaySendingDialog"] = value; }
        }

        [DebuggerNonUserCode()]
	    [System.Configuration.DefaultSettingValue("")]
	    [System.Configuration.UserScopedSetting()]
	    public string MAPIProfile
	    {
	        get { return ((string)(this["MAPIProfile"])); }
	        set { this["MAPIProfile"] = value; }
	    }
	    
        [DebuggerNonUserCode()]
	    [System.Configuration.DefaultSettingValue("")]
	    [System.Configuration.UserScopedSetting()]
	    public string ServerSideCoverPageName {
            get { return ((string)(this["ServerSideCoverPageName"])); }
            set { this["ServerSideCoverPageName"] = value; }
	    }

	    [DebuggerNonUserCode()]
	    [System.Configuration.DefaultSettingValue("False")]
	    [System.Configuration.UserScopedSetting()]
	    public bool AlwaysPromptForProfile
	    {
	        get { return ((bool)(this["AlwaysPromptForProfile"])); }
	        set { this["AlwaysPromptForProfile"] = value; }
	    }
        #endregion

        [DebuggerNonUserCode()]
		[System.Configuration.DefaultSettingValue("")]
		[System.Configuration.UserScopedSetting()]
		public string WebServiceNotifiationEmailAddress {
			get { return ((string)(this["WebServiceNotifiationEmailAddress"])); }
			set { this["WebServiceNotifiationEmailAddress"] = value; }
		}

        [DebuggerNonUserCode()]
        [System.Configuration.DefaultSettingValue("")]
        [System.Configuration.UserScopedSetting()]
        public string WebServiceUsername {
			get { return ((string)(this["WebServiceUsername"])); }
			set { this["WebServiceUsername"] = value; }
		}

        [DebuggerNonUserCode()]
        [System.Configuration.DefaultSettingValue("")]
        [System.Configuration.UserScopedSetting()]
        public string WebServicePassword {
			get { return ((string)(this["WebServicePassword"])); }
			set { this["WebServicePassword"] = value; }
		}

        [DebuggerNonUserCode()]
        [System.Configuration.ApplicationScopedSetting()]
        [System.Configuration.DefaultSettingValue("https://ws.faxservice.example/fax/v5")]
        public string WebServiceUrl {
			get { return ((string)(this["WebServiceUrl"])); }
		}

        [DebuggerNonUserCode()]
		[System.Configuration.DefaultSettingValue("True")]
		[System.Configuration.UserScopedSetting()]
		public bool ShouldUpgrade {
			get { return ((bool)(this["ShouldUpgrade"])); }
			set { this["ShouldUpgrade"] = value; }
		}

        [DebuggerNonUserCode()]
		[System.Configuration.DefaultSettingValue("True")]
		[System.Configuration.UserScopedSetting()]
		public bool ValidateDomestic {
			get { return ((bool)(this["ValidateDomestic"])); }
			set { this["ValidateDomestic"] = value; }
		}

        [DebuggerNonUserCode()]
        [System.Configuration.DefaultSettingValue("False")]
        [System.Configuration.UserScopedSetting()]
        public bool IncludeDeliveredImageWithNotificationEmail {
			get { return ((bool)(this["IncludeDeliveredImageWithNotificationEmail"])); }
			set { this["IncludeDeliveredImageWithNotificationEmail"] = value; }
		}

        [DebuggerNonUserCode()]
        [System.Configuration.DefaultSettingValue(@"<?xml version=""1.0"" encoding=""utf-16""?>
<DataTable>
  <xs:schema id=""NewDataSet"" xmlns="""" xmlns:xs=""http://www.w3.org/2001/XMLSchema"" xmlns:msdata=""urn:schemas-microsoft-com:xml-msdata"">
    <xs:element name=""NewDataSet"" msdata:IsDataSet=""true"" msdata:MainDataTable=""AddressBook"" msdata:UseCurrentLocale=""true"">
      <xs:complexType>
        <xs:choice minOccurs=""0"" maxOccurs=""unbounded"">
          <xs:element name=""AddressBook"">
            <xs:complexType>
              <xs:sequence>
                <xs:element name=""Name"" type=""xs:string"" minOccurs=""0"" />
                <xs:element name=""Company"" type=""xs:string"" minOccurs=""0"" />
                <xs:element name=""Fax_x0020_Number"" type=""xs:string"" minOccurs=""0"" />
              </xs:sequence>
            </xs:complexType>
          </xs:element>
        </xs:choice>
      </xs:complexType>
    </xs:element>
  </xs:schema>
  <diffgr:diffgram xmlns:msdata=""urn:schemas-microsoft-com:xml-msdata"" xmlns:diffgr=""urn:schemas-microsoft-com:xml-diffgram-v1"">
    <DocumentElement>
      <AddressBook diffgr:id=""AddressBook1"" msdata:rowOrder=""0"" diffgr:hasChanges=""inserted"">
        <Name>Dornerel Support</Name>
        <Company>Dornerel Technologies</Company>
        <Fax_x0020_Number>15555550100</Fax_x0020_Number>
      </AddressBook>
    </DocumentElement>
  </diffgr:diffgram>
</DataTable>")]
        [System.Configuration.UserScopedSetting()]
        public System.Data.DataTable AddressBook {
			get { return ((System.Data.DataTable)(this["AddressBook"])); }
			set { this["AddressBook"] = value; }
		}

        [DebuggerNonUserCode()]
        [System.Configuration.DefaultSettingValue("False")]
        [System.Configuration.ApplicationScopedSetting()]
        public bool RequiresCaseMatter {
			get { return ((bool)(this["RequiresCaseMatter"])); }
		}

        [DebuggerNonUserCode()]
        [System.Configuration.DefaultSettingValue("")]
        [System.Configuration.UserScopedSetting()]
        public string SenderCompany {
			get { return ((string)(this["SenderCompany"])); }
			set { this["SenderCompany"] = value; }
		}

        [DebuggerNonUserCode()]
        [System.Configuration.DefaultSettingValue("")]
        [System.Configuration.UserScopedSetting()]
        public string SenderName {
			get { return ((string)(this["SenderName"])); }
			set { this["SenderName"] = value; }
		}

        [DebuggerNonUserCode()]
        [System.Configuration.DefaultSettingValue("")]
        [System.Configuration.UserScopedSetting()]
        public string SenderFax {
			get { return ((string)(this["SenderFax"])); }
			set { this["SenderFax"] = value; }
		}

        [DebuggerNonUserCode()]
        [System.Configuration.DefaultSettingValue("")]
        [System.Configuration.UserScopedSetting()]
        public string SenderPhone {
			get { return ((string)(this["SenderPhone"])); }
			set { this["SenderPhone"] = value; }
		}

        [DebuggerNonUserCode()]
        [System.Configuration.DefaultSettingValue("True")]
        [System.Configuration.UserScopedSetting()]
        public bool FirstRun {
			get { return ((bool)(this["FirstRun"])); }
			set { this["FirstRun"] = value; }
		}
	}
}
