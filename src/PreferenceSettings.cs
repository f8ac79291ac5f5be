/*
 * Holds a snapshot of the application's preference values as a plain object with public get/set
 * properties, so it can be written and read with XmlSerializer. The internal constructor fills it
 * property by property from a Properties.Settings instance. ApplyButtonEnabled is the one property
 * that is not taken from those settings, and it is left out of the XML.
 */
using System.Xml.Serialization;

namespace FenroRix
{
    public class PreferenceSettings
    {
        

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object when it
        /// deserializes. Every property keeps its default value until the serializer assigns it.
        /// </summary>
        public PreferenceSettings(){}

        /// <summary>
        /// Copies each stored setting onto the property with the same name. ApplyButtonEnabled is
        /// not copied, so it stays false. Any property added to the class must also be assigned
        /// here, or it will never be loaded from the settings.
        /// </summary>
        internal PreferenceSettings(FenroRix.Properties.Settings settings)
        {
            this.TransportType = settings.TransportType;
            this.AlwaysPromptForProfile = settings.AlwaysPromptForProfile;
            this.MAPIProfile = settings.MAPIProfile;
            this.AlwaysIncludeCoverPage = settings.AlwaysIncludeCoverPage;
            this.AlwaysDisplayFaxDialog = settings.AlwaysDisplayFaxDialog;
            this.DisplaySendingDialog = settings.DisplaySendingDialog;
            this.RequiresCaseMatter = settings.RequiresCaseMatter;
            this.ValidateDomestic = settings.ValidateDomestic;
            this.IncludeDeliveredImageWithNotificationEmail = settings.IncludeDeliveredImageWithNotificationEmail;
            this.ServerSideCoverPageName = settings.ServerSideCoverPageName;
            this.SenderName = settings.SenderName;
            this.SenderCompany = settings.SenderCompany;
            this.SenderFax = settings.SenderFax;
            this.SenderPhone = settings.SenderPhone;
            this.WebServiceUrl = settings.WebServiceUrl;
            this.WebServiceUsername = settings.WebServiceUsername;
            this.WebServicePassword = settings.WebServicePassword;
            this.WebServiceNotifiationEmailAddress = settings.WebServiceNotifiationEmailAddress;
        }

        #region Properties
        /// <summary>
        /// XmlIgnore keeps this UI state out of the serialized output, so it is neither written nor
        /// restored.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool ApplyButtonEnabled { get; set; }
        #region TransportType
        public string TransportType { get; set; }
        #endregion
        #region Recipient profile info
        public bool AlwaysPromptForProfile { get; set; }
        public string MAPIProfile { get; set; }

        #endregion
        #region Cover Page Info
        public bool AlwaysIncludeCoverPage { get; set; }
        #endregion
        #region Display Info
        public bool AlwaysDisplayFaxDialog { get; set; }
        public bool DisplaySendingDialog { get; set; }
        #endregion
        #region Web Service Items
        public bool RequiresCaseMatter { get; set; }
        public bool ValidateDomestic { get; set; }
        public bool IncludeDeliveredImageWithNotificationEmail { get; set; }
        public string ServerSideCoverPageName { get; set; }
        public string SenderName { get; set; }
        public string SenderCompany { get; set; }
        public string SenderFax { get; set; }
        public string SenderPhone { get; set; }
        public string WebServiceUrl { get; set; }
        public string WebServiceUsername { get; set; }
        public string WebServicePassword { get; set; }
        public string WebServiceNotifiationEmailAddress { get; set; }
        #endregion
        #endregion
    }
}
