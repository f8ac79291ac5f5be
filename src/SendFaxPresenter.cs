/*
 * Drives a fax-sending form from behind an ISendFaxView: the presenter holds the pending
 * recipients, printed files, cover page settings and sender settings, and the view only shows them
 * and reports user actions. Documents arrive through ProcessWindowCopyDataMessages, which adds a
 * file and may fill the entry boxes from a parsed recipient file. It then either brings the form
 * up or calls SendFax at once. SendFax checks the inputs, turns each recipient row into one
 * IMessage for the configured transport, and hands the list to a new STA thread through
 * SendThreaded. Initialize must run before anything touches the recipient table, and ClearControls
 * resets all per-fax state afterwards.
 */
using log4net;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using DropFolderFaxBL;

namespace FenroRix
{
    /// <summary>
    /// Holds all per-fax state between form events, and each public method handles one user or
    /// window action. Each action is wrapped in entry and exit debug logging, and the exit line is
    /// written even when the action throws.
    /// </summary>
    public class SendFaxPresenter
    {
        #region Fields
        /// <summary>
        /// Set once by the constructor and never null after it; every dialog and every control
        /// change goes through this view.
        /// </summary>
        private ISendFaxView view;
        /// <summary>
        /// Stays null until Initialize builds it, so the recipient methods and SendFax need
        /// Initialize to have run first. Its columns are Name, Company and Fax Number, in that
        /// order.
        /// </summary>
        private DataTable faxRecipients;
        /// <summary>
        /// Set from the Options dialog or the client matter prompt, sent as each message's
        /// ReferenceId, and emptied by ClearControls.
        /// </summary>
        private string referenceId;
        /// <summary>
        /// Set only from the Options dialog. It is sent as ServicePassword on emailclient and emapi
        /// messages and emptied by ClearControls.
        /// </summary>
        private string pin;
        private string coverPageSubject;
        /// <summary>
        /// Starts from ConfigSettings.AlwaysIncludeCoverPage and can be changed by the cover page
        /// dialogs or by Preferences. When no file is printed, it decides whether a cover-only fax
        /// is allowed.
        /// </summary>
        private bool includeCoverPage;
        private string coverPageName;
        private string coverPageBody;
        /// <summary>
        /// Only a starting value: Initialize overwrites it with ConfigSettings.SenderName.
        /// </summary>
        private string senderName = Environment.UserName; 
        private string senderCompany;
        private string senderFax;
        /// <summary>
        /// Filled only by the advanced cover page view under the webserviceclient transport, and
        /// emptied by ClearControls; Initialize leaves it null.
        /// </summary>
        private string senderCSID;
        private string senderPhone;
        /// <summary>
        /// Paths of the printed documents for the current fax, in arrival order. The first path is
        /// the source of the preview image, and every outgoing message gets the whole list.
        /// </summary>
        private Collection<string> fileNames = new Collection<string>();
        private static ILog log = LogManager.GetLogger(typeof(SendFaxPresenter).Name);
        #endregion

        /// <summary>
        /// Rejects a null view at once, so the other methods can use it without checks; nothing
        /// else is set up until Initialize runs.
        /// </summary>
        public SendFaxPresenter(ISendFaxView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            this.view = view;
        }

        /// <summary>
        /// Builds the empty recipient table and copies the cover page and sender defaults from
        /// configuration. ClearControls sets the same defaults again, so every new fax starts from
        /// them.
        /// </summary>
        public void Initialize()
        {
            try
            {
                log.DebugFormat(">>> {0}", "Initialize");
                this.CreateFaxRecipientsDataTable();
                this.includeCoverPage = ConfigSettings.AlwaysIncludeCoverPage;
                this.coverPageName = ConfigSettings.ServerSideCoverPageName;
                this.senderCompany = ConfigSettings.SenderCompany;
                this.senderFax = ConfigSettings.SenderFax;
                this.senderName = ConfigSettings.SenderName;
                this.senderPhone = ConfigSettings.SenderPhone;
            }
            finally
            {
                log.DebugFormat("<<< {0}", "Initialize");
            }
        }

        /// <summary>
        /// Puts the form into its starting state: minimized and hidden, with the window options
        /// applied by the view.
        /// </summary>
        public void Load()
        {
            try
            {
                log.DebugFormat(">>> {0}", "Load");
                view.MinimizeForm();
                view.HideForm();
                view.SetWindowOptions();
            }
            finally
            {
                log.DebugFormat("<<< {0}", "Load");
            }
        }

        /// <summary>
        /// Acts only when the resize left the form minimized. If there is pending data and the user
        /// answers No, the form is restored and stays visible; otherwise it is hidden. Unlike
        /// Cancel, hiding here keeps the data for the next time the form is shown.
        /// </summary>
        public void Resize()
        {
            try
            {
                log.DebugFormat(">>> {0}", "Resize");
                if (view.FormMinimized)
                {
                    // Text in any of the three entry boxes, or any printed file, counts as pending
                    // data; recipients already in the table do not.
                    if (view.RecipientNameToAdd.Length > 0 ||
                       view.RecipientCompanyToAdd.Length > 0 ||
                       view.RecipientFaxNumberToAdd.Length > 0 ||
                       fileNames.Count > 0)
                    {
                        if (!view.ShowYesNoWarningDialog("Are you sure you wish to Cancel, the dialog has data inserted?"))
                        {
                            view.ShowForm();
                            view.NormalizeForm();
                            return;
                        }
                    }
                    view.HideForm();
                }
            }
            finally
            {
                log.DebugFormat("<<< {0}", "Resize");
            }
        }

        /// <summary>
        /// Brings the form back only when it is not already in the normal state, making it visible
        /// in the taskbar first. A double click on a normal form does nothing.
        /// </summary>
        public void TaskBarDoubleClick()
        {
            try
            {
                log.DebugFormat(">>> {0}", "TaskBarDoubleClick");
                if (!view.FormNormalized)
                {
                    view.ShowApplicationInTaskBar = true;
                    view.ShowForm();
                    view.NormalizeForm();
                }
            }
            finally
            {
                log.DebugFormat("<<< {0}", "TaskBarDoubleClick");
            }
        }

        /// <summary>
        /// Returns true when the form has been cleared and hidden, and false when nothing was done.
        /// With an end-session pending it returns false at once without asking. Otherwise pending
        /// data needs a Yes before the reset, and a No returns false with the data left in place.
        /// </summary>
        public bool Closing()
        {
            bool ret = false;
            try
            {
                log.DebugFormat(">>> {0}", "Closing");
                if (!view.EndSessionPending)
                {
                    ret = true;
                    if (view.RecipientNameToAdd.Length > 0 ||
                        view.RecipientCompanyToAdd.Length > 0 ||
                        view.RecipientFaxNumberToAdd.Length > 0 ||
                        fileNames.Count > 0)
                    {
                        if (!view.ShowYesNoWarningDialog("Are you sure you wish to Cancel, the dialog has data inserted?"))
                        {
                            ret = false;
                        }
                    }

                    if (ret)
                    {
                        // A confirmed close resets everything, including CleanupFiles on the
                        // printed files, before the form is hidden.
                        ClearControls();
                        view.MinimizeForm();
                        view.HideForm();
                    }
                }
            }
            finally
            {
                log.DebugFormat("<<< {0}", "Closing");
            }

            return ret;
        }

        /// <summary>
        /// Shows the options dialog with the current pin and reference id. The values are copied
        /// back only when the dialog was not cancelled, so a cancel keeps the old ones.
        /// </summary>
        public void Options()
        {
            try
            {
                log.DebugFormat(">>> {0}", "Options");
                Options options = new Options();
                options.Pin = this.pin;
                options.ReferenceId = this.referenceId;
                options.ShowDialog();

                if (!options.CancelledForm)
                {
                    this.pin = options.Pin;
                    this.referenceId = options.ReferenceId;
                    log.InfoFormat("ReferenceId: {0}", this.referenceId);
                }
            }
            finally
            {
                log.DebugFormat("<<< {0}", "Options");
            }
        }

        /// <summary>
        /// Chooses the cover page dialog by transport: emapi (in any case) and exactly
        /// webserviceclient get the HTML view with sender fields, and every other transport gets
        /// the simple view. Edits are taken only when the dialog is not cancelled.
        /// </summary>
        public void CoverPage()
        {
            try
            {
                log.DebugFormat(">>> {0}", "CoverPage");
                if (ConfigSettings.TransportType.ToLower() == "emapi" || ConfigSettings.TransportType == "webserviceclient")
                {
                    log.InfoFormat("Displaying advanced cover page view and populating the following settings - Cover Name: {0}, Cover Subject: {1}, Sender Company: {2}, Sender Name: {3}, Sender Fax: {4}, Sender Phone: {5}, Include Cover: {6}",
                       this.coverPageName, this.coverPageSubject, this.senderCompany, this.senderName, this.senderFax, this.senderPhone, this.includeCoverPage);
                    
                    ICoverPageHtmView coverPageHtmView = this.view.ShowCoverPageHtmlView(this.includeCoverPage, this.coverPageName, this.coverPageSubject, this.coverPageBody, this.senderCompany, this.senderName, this.senderFax, this.senderPhone);
                    if (!coverPageHtmView.CancelledForm)
                    {
                        this.includeCoverPage = coverPageHtmView.IncludeCoverPage;
                        log.InfoFormat("Include Coverpage: {0}", this.includeCoverPage);
                        this.coverPageSubject = coverPageHtmView.CoverPageSubject;
                        log.InfoFormat("Coverpage Subject: {0}", this.coverPageSubject);
                        this.coverPageBody = coverPageHtmView.CoverPageBody;
                        this.coverPageName = coverPageHtmView.CoverPageName;
                        log.InfoFormat("Coverpage Name: {0}", this.coverPageName);
	                    // Sender details, including the CSID, come back from the dialog only for
	                    // webserviceclient. Under emapi the dialog shows them, but the presenter
	                    // keeps its own values.
	                    if (ConfigSettings.TransportType == "webserviceclient")
					    {
                            log.InfoFormat("Transport type set to direct submission, grabbing additional cover page values");
                            this.senderCompany = coverPageHtmView.SenderCompany;
                            log.InfoFormat("Sender Company: {0}", this.senderCompany);
                            this.senderCSID = coverPageHtmView.SenderCSID;
                            log.InfoFormat("Sender CSID: {0}", this.senderCSID);
                            this.senderFax = coverPageHtmView.SenderFax;
                            log.InfoFormat("Sender Fax: {0}", this.senderFax);
                            this.senderName = coverPageHtmView.SenderName;
                            log.InfoFormat("Sender Name: {0}", this.senderName);
                            this.senderPhone = coverPageHtmView.SenderPhone;
                            log.InfoFormat("Sender Phone: {0}", this.senderPhone);
					    }
                    }
                }
                else
                {
                    log.InfoFormat("Displaying cover page view and populating the following settings - Cover Name: {0}, Cover Subject: {1}, Include Cover: {2}",
                        this.coverPageName, this.coverPageSubject, this.includeCoverPage);
                    ICoverPageView coverPageView = this.view.ShowCoverPageView(this.includeCoverPage, this.coverPageName, this.coverPageSubject, this.coverPageBody);
                    if (!coverPageView.CancelledForm)
                    {
                        this.includeCoverPage = coverPageView.IncludeCoverPage;
                        log.InfoFormat("Include cover page: {0}", this.includeCoverPage);
                        this.coverPageSubject = coverPageView.CoverPageSubject;
                        log.InfoFormat("Cover page subject: {0}", this.coverPageSubject);
                        this.coverPageBody = coverPageView.CoverPageBody;
                        this.coverPageName = coverPageView.CoverPageName;
                        log.InfoFormat("Cover page name: {0}", this.coverPageName);
                    }
                }
            }
            finally
            {
                log.DebugFormat("<<< {0}", "CoverPage");
            }
        }

        /// <summary>
        /// Checks the inputs, builds one message per recipient row for the configured transport,
        /// starts the send on a new thread, and then resets and hides the form. The checks run in
        /// order; the first one that fails shows a message and returns, leaving everything as
        /// entered.
        /// </summary>
        public void SendFax()
        {
            try
            {
                log.DebugFormat(">>> {0}", "SendFax");
                // Passes when a number is waiting in the entry box or the table already has a row.
                // For example, an empty box with two table rows goes on to the file checks.
                if (String.IsNullOrEmpty(view.RecipientFaxNumberToAdd) && faxRecipients.Rows.Count < 1)
                {
                    log.Warn("You must supply a fax number");
                    view.ShowRequiredMessageBox("You must supply a fax number");
                    return;
                }
                else if (this.fileNames.Count < 1 && !this.includeCoverPage)
                {
                    // Having no printed file is allowed only when a cover page is included, which
                    // makes a cover-only fax.
                    log.Warn("No document printed. Please print the document you would like to fax.");
                    view.ShowWarningMessageBox("No document printed. Please print the document you would like to fax.");
                    return;
                }
                else if (this.fileNames.Count < 1 && this.includeCoverPage && String.IsNullOrEmpty(this.coverPageBody))
				{
				    // A cover-only fax also needs body text. With none, webserviceclient shows the
				    // plain no-document message, and the other transports show one that asks for
				    // cover text.
				    if (ConfigSettings.TransportType == "webserviceclient")
                {
                        log.Warn("No document printed");
                        view.ShowWarningMessageBox("No document printed. Please print the document you would like to fax.");
                }
				    else
                {
                        log.Warn("You must supply a cover page body when sending a cover page only fax");
                        view.ShowWarningMessageBox("No document printed. If you are attempting to send a cover page only document then please supply text in the cover page body.");
				    }

                    return;
                }

                // When configuration requires a client matter code and none is set, the user is
                // prompted. Whatever the prompt returns is used, and sending continues.
                if (ConfigSettings.RequiresCaseMatter)
                {
                    ValidateClientCaseMatter();
                }  

                // A non-empty entry box is added as a recipient row here; a number that AddRecipient
                // rejects stays in the box, and nothing is sent.
                if (!(String.IsNullOrEmpty(view.RecipientFaxNumberToAdd)))
                {
                    AddRecipient();
                    if (!String.IsNullOrEmpty(view.RecipientFaxNumberToAdd))
                    {
                        return;
                    }
                }
                else if (ConfigSettings.ValidateDomestic)
                {
                    string faxNumber = Utils.NumericOnly(view.RecipientFaxNumberToAdd);
                    if (!String.IsNullOrEmpty(faxNumber) &&
                       !view.RecipientFaxNumberToAdd.StartsWith("1") &&
                       !view.RecipientFaxNumberToAdd.StartsWith("0"))
                    {
                        log.Warn("Warning the fax number does not appear to start with a 1");
                        IFaxNumberValidationView faxNumberValidationView = view.ShowFaxNumberValidator(faxNumber);
                        if (faxNumberValidationView.AddOneToNumber)
                        {
                            log.InfoFormat("Adding 1 to fax number: {0}", faxNumber);
                            view.RecipientFaxNumberToAdd = "1" + faxNumber;
                        }
                    }
                }

                // Filled by whichever transport branch matches and passed whole to the background
                // thread, where SendThreaded forwards it to the view as a list.
                List<IMessage> outboundMessages = new List<IMessage>();
                log.InfoFormat("Sending fax using using selected transport: {0}", ConfigSettings.TransportType);
                // emailclient and emapi are matched case-insensitively through ToLower;
                // webserviceclient matches only in exactly that spelling.
                if ("emailclient" == ConfigSettings.TransportType.ToLower())
                {
                    // One message per table row: recipients are not combined into one message.
                    // Each message carries the full file list and the same cover and reference
                    // settings.
                    foreach (DataRow row in this.faxRecipients.Rows)
                    {
                        // MessageFactory picks the message instance from the MessageType value.
                        // The three transport branches differ in that type and in the fields they
                        // fill.
                        IMessage emailClientMessage = MessageFactory.GetMessageInstance(MessageType.EmailClientMessage);

                        emailClientMessage.RecipientName = row["Name"].ToString();
                        emailClientMessage.RecipientCompany = row["Company"].ToString();
                        emailClientMessage.FaxNumber = row["Fax Number"].ToString();
                        emailClientMessage.TestModeEnabled = ConfigSettings.TestModeEnabled;
                        emailClientMessage.ServiceUserName = ConfigSettings.ServiceUserName;

                        // Cover fields are set only when a cover page is included, and an empty
                        // cover name is sent as "na".
                        if (this.includeCoverPage)
                        {
                            if (!string.IsNullOrEmpty(this.coverPageName))
                            {
                            emailClientMessage.CoverName = this.coverPageName;
                            }
                            else
                            {
                                emailClientMessage.CoverName = "na";
                            }
                            emailClientMessage.CoverSubject = this.coverPageSubject;
                            emailClientMessage.CoverText = this.coverPageBody;
                        }

                        // Reference id and pin are set on every message whether or not the user
                        // entered them, so unset or empty values go out as they are.
                        emailClientMessage.ReferenceId = this.referenceId;
                        emailClientMessage.ServicePassword = this.pin;

                        foreach (string file in this.fileNames)
                        {
                            emailClientMessage.FileList.Add(file);
                        }

                        outboundMessages.Add(emailClientMessage);                       
                    }

                    // The apartment state must be set before Start. The send runs in a
                    // single-threaded apartment on its own thread, so the form is cleared and
                    // hidden without waiting for it.
                    Thread th = new Thread(new ParameterizedThreadStart(this.SendThreaded));
                    th.SetApartmentState(ApartmentState.STA);

                    th.Start(outboundMessages);
                }
                else if ("emapi" == ConfigSettings.TransportType.ToLower())
                {
                    foreach (DataRow row in this.faxRecipients.Rows)
                    {
                        IMessage emapiMessage = MessageFactory.GetMessageInstance(MessageType.EMapiMessage);

                        emapiMessage.RecipientName = row["Name"].ToString();
                        emapiMessage.RecipientCompany = row["Company"].ToString();
                        emapiMessage.FaxNumber = row["Fax Number"].ToString();
                        emapiMessage.TestModeEnabled = ConfigSettings.TestModeEnabled;
                        emapiMessage.ServiceUserName = ConfigSettings.ServiceUserName;

                        // The service location is set only when a MAPI profile is configured;
                        // otherwise the message keeps whatever value it already had.
                        if (!string.IsNullOrEmpty(ConfigSettings.MAPIProfile))
                        {
                            emapiMessage.ServiceLocation = ConfigSettings.MAPIProfile;
                        }

                        if (this.includeCoverPage)
                        {
                            if (!string.IsNullOrEmpty(this.coverPageName))
                            {
                                emapiMessage.CoverName = this.coverPageName;
                            }
                            else
                            {
                                emapiMessage.CoverName = "na";
                            }
                            emapiMessage.CoverSubject = this.coverPageSubject;
                            emapiMessage.CoverText = this.coverPageBody;
                        }

                        emapiMessage.ReferenceId = this.referenceId;
                        emapiMessage.ServicePassword = this.pin;

                        foreach (string file in this.fileNames)
                        {
                            emapiMessage.FileList.Add(file);
                        }

                        outboundMessages.Add(emapiMessage);                        
                    }

                    Thread th = new Thread(new ParameterizedThreadStart(this.SendThreaded));
                    th.SetApartmentState(ApartmentState.STA);

                    th.Start(outboundMessages);
                }
                else if ("webserviceclient" == ConfigSettings.TransportType)
                {
                    foreach (DataRow row in this.faxRecipients.Rows)
                    {
                        IMessage wsMessage = MessageFactory.GetMessageInstance(MessageType.WebServiceMessage);

                        wsMessage.RecipientName = row["Name"].ToString();
                        wsMessage.RecipientCompany = row["Company"].ToString();
                        wsMessage.FaxNumber = row["Fax Number"].ToString();
                        // Web service credentials, URL and notification address come from
                        // configuration, not from the pin set in Options.
                        wsMessage.ServiceUserName = ConfigSettings.WebServiceUsername;
                        wsMessage.ServicePassword = ConfigSettings.WebServicePassword;
                        wsMessage.ServiceLocation = ConfigSettings.WebServiceUrl;
                        wsMessage.EmailNotificationAddress = ConfigSettings.WebServiceNotificationEmailAddress;
                        wsMessage.TestModeEnabled = ConfigSettings.TestModeEnabled;
                        ((WebServiceMessage)wsMessage).IncludeDeliveredImage = ConfigSettings.IncludeDeliveredImageWithNotificationEmail;

                        // The cover name gets a "Cover:" prefix, or is just "Cover" when no name
                        // is set. For example, a name of Standard is sent as Cover:Standard.
                        if (this.includeCoverPage)
                        {
                            if (!string.IsNullOrEmpty(this.coverPageName))
                            {
                                wsMessage.CoverName = "Cover:" + this.coverPageName;
                            }
                            else
                            {
                                wsMessage.CoverName = "Cover";
                            }
                        }

                        // Unlike the other transports, subject, body and sender details are set
                        // whether or not a cover page is included.
                        wsMessage.CoverSubject = this.coverPageSubject;
                        wsMessage.CoverText = this.coverPageBody;
                        wsMessage.SenderCompany = this.senderCompany;
                        wsMessage.SenderCSID = this.senderCSID;
                        wsMessage.SenderFax = this.senderFax;
                        wsMessage.SenderName = this.senderName;
                        wsMessage.SenderPhone = this.senderPhone;
                        wsMessage.ReferenceId = this.referenceId;

                        foreach (string file in this.fileNames)
                        {
                            wsMessage.FileList.Add(file);
                        }
                        
                        outboundMessages.Add(wsMessage);                        
                    }

                    Thread th = new Thread(new ParameterizedThreadStart(this.SendThreaded));
                    th.SetApartmentState(ApartmentState.STA);

                    th.Start(outboundMessages);
                }
                else
                {
                    // An unrecognized transport returns before the reset below, so the recipients,
                    // files and cover settings stay in place.
                    log.Error("Unknown transport configured, returning error");
                    view.ShowWarningMessageBox("Unknown transport configured");
                    return;
                }

                // Passes false, so Utils.CleanupFiles is not called on the files that the queued
                // messages still list. The collection itself is still emptied, while each message
                // keeps the names that were added to its own FileList.
                this.ClearControls(false);
                view.MinimizeForm();
                view.HideForm();
            }
            finally
            {
                log.DebugFormat("<<< {0}", "SendFax");
            }
        }
            
        /// <summary>
        /// Asks for confirmation only when the entry boxes or the file list hold data. On Yes, or
        /// when nothing was entered, the form is fully reset, including CleanupFiles on the printed
        /// files, and then minimized and hidden.
        /// </summary>
        public void Cancel()
        {
            try
            {
                log.DebugFormat(">>> {0}", "Cancel");

                if (view.RecipientNameToAdd.Length > 0 ||
					view.RecipientCompanyToAdd.Length > 0 ||
					view.RecipientFaxNumberToAdd.Length > 0 ||
					fileNames.Count > 0)
                {
					log.DebugFormat("Displaying warning that data was inserted, are you sure you wish to cancel?");
                    if (!view.ShowYesNoWarningDialog("Are you sure you wish to Cancel, the dialog has data inserted?"))
                    {
						log.DebugFormat("User selected to not cancel, returning");
                        return;
                    }
                }

				log.DebugFormat("User selected to cancel, clearing form");
                ClearControls();                

                view.MinimizeForm();
                view.HideForm();

            }
            finally
            {
                log.DebugFormat("<<< {0}", "Cancel");
            }
        }

        /// <summary>
        /// Exits through the view's ApplicationExitThread when nothing is entered or when the user
        /// confirms. Answering No clears the entered data and files and returns with the
        /// application still running.
        /// </summary>
        public void Exit()
        {
            try
            {
				log.DebugFormat(">>> {0}", "Exit");

                if (view.RecipientNameToAdd.Length > 0 ||
					view.RecipientCompanyToAdd.Length > 0 ||
					view.RecipientFaxNumberToAdd.Length > 0 ||
					fileNames.Count > 0)
                {
					log.DebugFormat("Displaying warning that data was inserted, are you sure you wish to exit?");
                    if (!view.ShowYesNoWarningDialog("Are you sure you wish to Exit, a dialog is displayed with data inserted?"))
                    {
						log.DebugFormat("User selected to not exist, returning and clearing controls");
                        ClearControls();
                        return;
                    }
                }

				log.DebugFormat("User selected to exit, closing application");
                view.ApplicationExitThread();
            }
            finally
            {
				log.DebugFormat("<<< {0}", "Exit");
            }
        }

        /// <summary>
        /// Appends the rows picked in the address book to the recipient table and rebinds the grid;
        /// an empty selection changes nothing.
        /// </summary>
        public void AddressBook()
        {
            try
            {
				log.DebugFormat(">>> {0}", "AddressBook");
                log.DebugFormat("Displaying AddressBook");
				IAddressBookView addressBookView = view.ShowAddressBook();
				DataTable dtRecipientsRequested = addressBookView.RecipientsRequested;
                if (dtRecipientsRequested.Rows.Count > 0)
                {
					log.InfoFormat("Adding selected recipients from address book");
                    view.RemoveButtonEnabled = true;
                    foreach (DataRow AB_Row in dtRecipientsRequested.Rows)
                    {
                        // ItemArray is added by position, so the address book table must list its
                        // values in the Name, Company, Fax Number order this table uses. Rows
                        // already in the recipient table are not checked, so picking a contact
                        // twice lists it twice.
                        faxRecipients.Rows.Add(AB_Row.ItemArray);
                    }
                    view.BindRecipients(faxRecipients);
                }
                else
                {
					log.InfoFormat("No recipients selected from address book");
                }
            }
			finally
			{
				log.DebugFormat("<<< {0}", "AddressBook");
			}
        }

        /// <summary>
        /// Saves the entry boxes as an address book contact. The name is required, and the fax
        /// number, after Utils.NumericOnly, must be 10 to 23 characters long. With domestic
        /// validation the user may have a leading 1 added, and the longer number is written back to
        /// the entry box.
        /// </summary>
        public void AddToAddressBook()
        {
            try
            {
                log.DebugFormat(">>> {0}", "AddToAddressBook");
                string attentionName = view.RecipientCompanyToAdd;
                log.InfoFormat("Company Name: {0}", attentionName);
                string faxRecipientName = view.RecipientNameToAdd;
                log.InfoFormat("Contact Name: {0}", faxRecipientName);
                string faxNumber = view.RecipientFaxNumberToAdd;
                log.InfoFormat("Contact Fax Number: {0}", faxNumber);

                DataTable addressBook = ConfigSettings.AddressBook;

                // The number is put through NumericOnly before the checks, so the length limits
                // apply to NumericOnly's result, not to the typed text.
                faxNumber = Utils.NumericOnly(faxNumber);
                if (string.IsNullOrEmpty(faxRecipientName))
                {
                    log.Warn("Name needs to be supplied to add to Address Book");
                    view.ShowWarningMessageBox("Please supply a name before adding to Address Book");
                    return;
                }
                else if (faxNumber.Length < 10)
                {
                    log.Warn("Fax Number should be at least 10 digits or longer");
                    view.ShowWarningMessageBox("Fax Number should be at least 10 digits or longer");
                    return;
                }
                else if (faxNumber.Length > 23)
                {
                    log.Warn("Fax Number should not be greater than 23 digits");
                    view.ShowWarningMessageBox("Fax Number should not be greater than 23 digits");
                    return;
                }
                else if (ConfigSettings.ValidateDomestic && !faxNumber.StartsWith("1") && !faxNumber.StartsWith("0"))
                {
                    // Numbers that start with 1 or 0 pass. Any other number opens the validator,
                    // and the number stays unchanged if the user declines the offer.
                    log.Warn("Warning the fax number does not appear to start with a 1");
                    IFaxNumberValidationView faxNumberValidationView = view.ShowFaxNumberValidator(faxNumber);
                    if (faxNumberValidationView.AddOneToNumber)
                    {
                        log.InfoFormat("Adding 1 to contact fax number: {0}", faxNumber);
                        faxNumber = "1" + faxNumber;
                        view.RecipientFaxNumberToAdd = faxNumber;
                        // The 23-character limit is checked again because the added 1 can push an
                        // allowed number over it. For example, 23 characters plus the 1 makes 24,
                        // which is rejected.
                        if (faxNumber.Length > 23)
                        {
                            log.Warn("Fax Number should not be greater than 23 digits");
                            view.ShowWarningMessageBox("Fax Number should not be greater than 23 digits");
                            return;
                        }
                    }
                }

                // A contact counts as a duplicate only when both the name and the fax number
                // match. Single quotes are doubled for the filter expression, so a value a'b
                // appears in it as 'a''b'.
                DataRow[] dtRows = addressBook.Select("Name = '" + faxRecipientName.Replace("'", "''") + "' AND [Fax Number] = '" + faxNumber.Replace("'", "''") + "'");
                if (dtRows != null && dtRows.Length > 0)
                {
                    log.Warn("Address book entry already exists, skipping request");  
                    view.ShowWarningMessageBox("Address Book entry already exists.");
                    return;
                }

                // The number is stored as it stands after NumericOnly and the optional leading 1,
                // not as it was typed.
                DataRow dtRow = addressBook.NewRow();
                dtRow["Name"] = faxRecipientName;
                dtRow["Fax Number"] = faxNumber;
                dtRow["Company"] = attentionName;

                addressBook.Rows.Add(dtRow);

                // write changes to config
                FenroRix.Properties.Settings.Default.Save();

                view.ShowMessageBox("Address Book entry added.");
            }
            finally
            {
                log.DebugFormat("<<< {0}", "AddToAddressBook");
            }
        }

        /// <summary>
        /// Checks the entry-box number and appends one row to the recipient table. On any rejection
        /// it returns with the boxes untouched. On success it clears all three boxes, which is how
        /// SendFax tells that the add went through.
        /// </summary>
        public void AddRecipient()
        {
            try
            {
                log.DebugFormat(">>> {0}", "AddRecipient");
                string company = this.view.RecipientCompanyToAdd;
                log.InfoFormat("Company Name: {0}", company);
                string name = this.view.RecipientNameToAdd;
                log.InfoFormat("Contact Name: {0}", name);
                string faxNumber = Utils.NumericOnly(this.view.RecipientFaxNumberToAdd);
                log.InfoFormat("Contact Fax Number: {0}", faxNumber);
                
                // The minimum length depends on domestic validation: without it 8 characters are
                // enough, and with it 10 are needed. For example, a 9-character number passes when
                // validation is off and is rejected when it is on.
                if (faxNumber.Length < 8 && !ConfigSettings.ValidateDomestic)
                {
                    log.Warn("Fax Number should be at least 8 digits or longer");
                    view.ShowWarningMessageBox("Fax Number should be at least 8 digits or longer");
                    return;
                }
                else if (faxNumber.Length < 10 && ConfigSettings.ValidateDomestic)
                {
                    log.Warn("Fax Number should be at least 10 digits or longer");
                    view.ShowWarningMessageBox("Fax Number should be at least 10 digits or longer");
                    return;
                }
                else if (ConfigSettings.ValidateDomestic && !faxNumber.StartsWith("1") && !faxNumber.StartsWith("0"))
                {
                    // For example, 5551234567 (10 characters, no leading 1) opens the validator,
                    // and accepting the offer gives 15551234567.
                    log.Warn("Warning the fax number does not appear to start with a 1");
                    IFaxNumberValidationView faxNumberValidationView = view.ShowFaxNumberValidator(faxNumber);
                    if (faxNumberValidationView.AddOneToNumber)
                    {
                        log.InfoFormat("Adding 1 to fax number: {0}", faxNumber);
                        faxNumber = "1" + faxNumber;
                    }
                }

                // The upper limit is checked after the optional 1 is added, so the extra digit
                // counts toward it.
                if (faxNumber.Length > 23)
                {
                    log.Warn("Fax Number should not be greater than 23 digits");
                    view.ShowWarningMessageBox("Fax Number should not be greater than 23 digits");
                    return;
                }

                log.InfoFormat("Adding new recipient to fax recipients data table");
                // Values are given in column order: name, company, number.
                faxRecipients.Rows.Add(name, company, faxNumber);

                if (!this.view.RemoveButtonEnabled)
                {
                    this.view.RemoveButtonEnabled = true;
                }

                // The grid is rebound after every add so it shows the new row.
                view.BindRecipients(faxRecipients);

                view.RecipientCompanyToAdd = "";
                view.RecipientFaxNumberToAdd = "";
                view.RecipientNameToAdd = "";
                
            }
            finally
            {
                log.DebugFormat("<<< {0}", "AddRecipient");
            }
        }

        /// <summary>
        /// The view removes the selected grid rows. Afterwards the remove button is disabled once
        /// no rows remain.
        /// </summary>
        public void RemoveRecipient()
        {
            try
            {
                log.DebugFormat(">>> {0}", "RemoveRecipient");
                
                log.Info("Removing selected recipients");

                view.RemoveSelectedRows();

                if (view.RecipientRowCount < 1)
                {
                    log.DebugFormat("No remaining recipients, disabling remove button");
                    this.view.RemoveButtonEnabled = false;
                }
            }
            finally
            {
                log.DebugFormat("<< {0}", "RemoveRecipient");
            }
        }

        /// <summary>
        /// Any edit of an entry box enables the add button. Neither this handler nor the fax number
        /// and company handlers below ever disables it.
        /// </summary>
        public void RecipientNameChanged()
        {
            if (!view.AddRecipientEnabled)
            {
                view.AddRecipientEnabled = true;
            }
        }

        public void RecipientFaxNumberChanged()
        {
            if (!view.AddRecipientEnabled)
            {
                view.AddRecipientEnabled = true;
            }
        }

        public void RecipientCompanyChanged()
        {
            if (!view.AddRecipientEnabled)
            {
                view.AddRecipientEnabled = true;
            }
        }

        /// <summary>
        /// The view gets the live file collection, so files it removes or reorders change what will
        /// be sent. The preview is then rebuilt from whatever is now first, or cleared if the list
        /// is empty.
        /// </summary>
        public void ManageDocuments()
        {
            try
            {
                log.DebugFormat(">>> {0}", "ManageDocuments");

                this.view.ShowManageDocuments(this.fileNames);
                CreatePreviewImage(true);

            }
            finally
            {
                log.DebugFormat("<<< {0}", "ManageDocuments");
            }
        }

        /// <summary>
        /// Sender details and the cover page flag are taken from the preferences dialog only when
        /// its transport selection index is 2; for any other index the presenter keeps its values.
        /// </summary>
        public void Preferences()
        {
            try
            {
                log.DebugFormat(">>> {0}", "Preferences");
                IPreferencesView preferencesView = this.view.ShowPreferences();

                if (preferencesView.ActiveTransportTechnologySelectedIndex == 2)
                {
                    log.InfoFormat("Active Transport Technology is current set to 2, setting sender preferences");
                    log.InfoFormat("Sender Company: {0}", preferencesView.SenderCompany);
                    this.senderCompany = preferencesView.SenderCompany;
                    log.InfoFormat("Sender Fax: {0}", preferencesView.SenderFax);
                    this.senderFax = preferencesView.SenderFax;
                    log.InfoFormat("Sender Name: {0}", preferencesView.SenderName);
                    this.senderName = preferencesView.SenderName;
                    log.InfoFormat("Sender Phone: {0}", preferencesView.SenderPhone);
                    this.senderPhone = preferencesView.SenderPhone;
                    log.InfoFormat("Always Include Cover: {0}", preferencesView.AlwaysIncludeCoverPage);
                    this.includeCoverPage = preferencesView.AlwaysIncludeCoverPage;
                }

            }
            finally
            {
                log.DebugFormat("<<< {0}", "Preferences");
            }
        }

        public void ShowAbout()
        {
            try
            {
                log.DebugFormat(">>> {0}", "ShowAbout");
                this.view.ShowAbout();
            }
            finally
            {
                log.DebugFormat("<<< {0}", "ShowAbout");
            }
        }

	    /// <summary>
	    /// Entry point of the send thread started by SendFax, so the view's send methods run off
	    /// the form's thread. A single IMessage is sent on its own; anything else is passed on as a
	    /// list through an as cast.
	    /// </summary>
	    public void SendThreaded(object param)
		{
			try
			{
				log.DebugFormat(">>> {0}", "SendThreaded");
                if (param is IMessage)
                {
                    view.SendThreadedMessage(param as IMessage);
                }
                else
                {
				    view.SendThreadedMessages(param as List<IMessage>);
                }
			}
            finally
			{
				log.DebugFormat("<<< {0}", "SendThreaded");
			}
		}
        
        /// <summary>
        /// Send from TiffMerge file
        /// </summary>
        public void SendMergeThreaded(object param)
        {
            try
            {
                log.DebugFormat(">>> {0}", "SendMergeThreaded");
                // The parameter must be the path string that ProcessWindowCopyDataMessages passes
                // in, because the cast throws on any other type.
                view.SendMergeMessage((string)param);
            }
            finally
			{
				log.DebugFormat("<<< {0}", "SendMergeThreaded");
			}

        }

        /// <summary>
        /// Handles a message made of string packets: packets[0] picks the action, packets[1] the
        /// file kind and packets[2] the path, so an action of "1" needs at least three entries.
        /// After any file handling it decides between showing the form and sending at once.
        /// </summary>
        public void ProcessWindowCopyDataMessages(String[] packets)
        {
            // Set once a merge job thread is started, so the form is not shown for a job that the
            // thread sends by itself.
            bool processing_MergeJobThread = false;

            // Get the first packet and determine action
            if ("1" == packets[0])
            {
                if ("1" == packets[1]) // TIFF
                {
                    AddFile(packets[2]);
                }

                else if ("2" == packets[1]) // GRP
                {
                    // Each INI value has a default for a missing key. The image path default is a
                    // marker value checked just below, and the recipient count defaults to "1".
                    string docName = IniFiles.Read.GetIniFileString(packets[2], "Blice Printer", "Doc Name", "Unknown");
                    String imageFileName = IniFiles.Read.GetIniFileString(packets[2], "Print Page Appended", "Image File Name", @"C:\?.?");
                    string recipientsInDocument = IniFiles.Read.GetIniFileString(packets[2], "Blice Printer", "Recipients In Document", "1");
                    // Convert.ToInt16 throws on a value that is not a whole number within the
                    // Int16 range.
                    int recipientCount = Convert.ToInt16(recipientsInDocument);

                    // The marker value means the INI file gave no image path, so nothing is added
                    // and the form is not shown.
                    if (imageFileName == @"C:\?.?")
                    {
                        view.ShowWarningMessageBox("Error loading printed document");
                        return;
                    }

                    // More than one recipient per print job is handled only under emapi, by
                    // passing the INI path to SendMergeThreaded on a new STA thread. The other
                    // transports log an error and add nothing.
                    if (("emapi" == ConfigSettings.TransportType.ToLower() ) && (recipientCount > 1))
                    {
                        Thread th = new Thread(new ParameterizedThreadStart(this.SendMergeThreaded));
						th.SetApartmentState(ApartmentState.STA);

						th.Start(packets[2]);
                        processing_MergeJobThread = true;
                    }
                    else if (("emapi" != ConfigSettings.TransportType.ToLower()) && (recipientCount > 1))
                    {
                        string msg = String.Format("{0:T} SORRY but ONLY EMapi configuration supports fax merging with multiple recipients per print job", DateTime.Now, packets[2]);
                            msg += Environment.NewLine;
                            msg += String.Format("                 UNABLE TO ADD GRP {0}", docName);

                        log.Error(msg);
                    }
                    
                    else // process .GRP file for a single recipient
                    {
                        // With one recipient, the image file joins the file list and recipient 1
                        // from the INI file fills the entry boxes.
                        string traceMessage = String.Format("{0:T} Adding GRP {1}", DateTime.Now, packets[2]);
                            traceMessage += Environment.NewLine;
                            traceMessage += String.Format("                 {0}", docName);
                            traceMessage += Environment.NewLine;
                            traceMessage += String.Format("                 TIF {0}", imageFileName);
                        log.Info(traceMessage);

                        // The image path read from the INI file joins the file list, not the INI
                        // path itself.
                        AddFile(imageFileName);

                        // pop recipient
                        ParseRecipient recipient = new ParseRecipient();
                        // If the recipient cannot be parsed, the boxes keep what they held, so an
                        // empty fax box later leads to the form being shown.
                        if (recipient.ParseRecipientFile(packets[2], 1))
                        {
                            view.RecipientNameToAdd = recipient.RecipientName;

                            view.RecipientCompanyToAdd = recipient.Company;
                            
                            view.RecipientFaxNumberToAdd = recipient.FaxNumber;
                        }
                    }
                }
            }

            // The form comes up when configuration asks for it always, or when no fax number is
            // waiting; otherwise SendFax runs straight away. For example, a single-recipient print
            // with a parsed number and AlwaysDisplayFaxDialog off is sent without showing the
            // form.
            if ( ConfigSettings.AlwaysDisplayFaxDialog || (!ConfigSettings.AlwaysDisplayFaxDialog && view.RecipientFaxNumberToAdd.Length == 0))
            {
                if (!processing_MergeJobThread)
                {
            // A form already in the normal state is only activated; otherwise it is put in the
            // taskbar, shown and restored.
            if (view.FormNormalized)
            {
                view.ActivateForm();
            }
            else
            {
                view.ShowApplicationInTaskBar = true;
                view.ShowForm();
                view.NormalizeForm();
            }
                }
            }
            else
            {
                SendFax();
            }
        }

        #region Private methods

        /// <summary>
        /// Column order matters: AddRecipient adds values by position, and AddressBook copies
        /// ItemArray by position.
        /// </summary>
        private void CreateFaxRecipientsDataTable()
        {
            log.DebugFormat("Creating empty fax recipients data table");
            this.faxRecipients = new DataTable("FaxRecipients");
            this.faxRecipients.Columns.Add("Name");
            this.faxRecipients.Columns.Add("Company");
            this.faxRecipients.Columns.Add("Fax Number");
        }

        private void CreatePreviewImage()
        {
            this.CreatePreviewImage(false); 
        }

        /// <summary>
        /// The preview is built only when exactly one file is present or a rebuild is forced, so
        /// later files leave the first file's thumbnail in place. With no files the preview is
        /// cleared.
        /// </summary>
        private void CreatePreviewImage(bool recreateImage)
        {
            try
            {
                log.DebugFormat(">>> {0}", "CreatePreviewImage");
                if (this.fileNames.Count == 0)
                {
                    log.DebugFormat("File count is zero, setting image preview background to null");
                    this.view.PanelImagePreviewBackgroundImage = null;
                }
                else if (this.fileNames.Count == 1 || recreateImage)
                {
                    // The source image is disposed after use. GetThumbnailImage returns a new 150
                    // by 194 image, and the view keeps that one.
                    using (Image image = Image.FromFile(this.fileNames[0]))
                    {
                        log.InfoFormat("Creating image preview background from file: {0}", this.fileNames[0]);
                        this.view.PanelImagePreviewBackgroundImage = image.GetThumbnailImage(150, 194, null, IntPtr.Zero);
                    }
                }
            }
            finally
            {
                log.DebugFormat("<<< {0}", "CreatePreviewImage");
            }
        }

        private void ClearControls()
        {
            ClearControls(true);
        }

        /// <summary>
        /// Resets all per-fax state to the Initialize defaults and empties the pin, reference id,
        /// CSID, cover subject and cover text. With cleanupFiles false, Utils.CleanupFiles is
        /// skipped and the paths are only dropped from the list.
        /// </summary>
        private void ClearControls(bool cleanupFiles)
        {
            try
            {
                log.DebugFormat(">>> {0}({1})", "ClearControls", cleanupFiles);
                if (cleanupFiles)
                {
                    Utils.CleanupFiles(this.fileNames);
                }

                if (fileNames.Count > 0)
                {
                    this.fileNames.Clear();
                }

                view.RecipientNameToAdd = "";
                view.RecipientCompanyToAdd = "";
                view.RecipientFaxNumberToAdd = "";

                view.PanelImagePreviewBackgroundImage = null;

                // These defaults match the ones Initialize sets, so a cleared form starts the next
                // fax like a fresh one.
                this.includeCoverPage = ConfigSettings.AlwaysIncludeCoverPage;
                this.coverPageName = ConfigSettings.ServerSideCoverPageName;
                this.senderCompany = ConfigSettings.SenderCompany;
                this.senderFax = ConfigSettings.SenderFax;
                this.senderName = ConfigSettings.SenderName;
                this.senderPhone = ConfigSettings.SenderPhone;
                this.coverPageBody = "";
                this.coverPageSubject = "";
                this.senderCSID = "";
                this.pin = "";
                this.referenceId = "";

                // Clear removes the rows but keeps the three columns, so the table is reused for
                // the next fax; the grid is unbound by passing null.
                this.faxRecipients.Clear();
                view.BindRecipients(null);

            }
            finally
            {
                log.DebugFormat("<< {0}", "ClearControls");
            }
        }

        /// <summary>
        /// Prompts only when no reference id is set, so a value from Options is used as it is.
        /// </summary>
        private void ValidateClientCaseMatter()
        {
            try
            {
                log.DebugFormat(">>> {0}", "ValidateClientCaseMatter");
                if (string.IsNullOrEmpty(this.referenceId))
                {
                    log.InfoFormat("Client case matter code required but not provided, displaying client matter code form");
                    IClientMatterCodeView clientMatterCodeView = this.view.ShowClientMatterCode();
                    // Whatever the prompt returns becomes the reference id, with no further check
                    // here.
                    this.referenceId = clientMatterCodeView.ClientMatterCodeString;
                    log.InfoFormat("Client case matter code set: {0}", this.referenceId);
                }
            }
            finally
            {
                log.DebugFormat("<<< {0}", "ValidateClientCaseMatter");
            }
        }

        /// <summary>
        /// Public, and called for each printed TIFF or GRP image. Each call refreshes the preview,
        /// which changes only while the list holds one file.
        /// </summary>
        public void AddFile(string fileName)
        {
            try
            {
                log.DebugFormat(">>> {0}", "AddFile");
                log.InfoFormat("Adding file: {0}", fileName);
                fileNames.Add(fileName);
                this.CreatePreviewImage(); // create preview of fax
            }
            finally
            {
                log.DebugFormat("<<< {0}", "AddFile");
            }
        }
        #endregion
    }
}
