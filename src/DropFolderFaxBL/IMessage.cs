using System.Collections.Generic;

namespace DropFolderFaxBL
{
    /// <summary>
    /// One fax to one recipient, sent through the transport of its class.
    /// </summary>
    public interface IMessage
    {
        string RecipientName { get; set; }
        string RecipientCompany { get; set; }
        string FaxNumber { get; set; }
        bool TestModeEnabled { get; set; }
        /// <summary>
        /// The e-mail transports append it to the fax number as the recipient address; the web
        /// service takes it as the account name.
        /// </summary>
        string ServiceUserName { get; set; }
        string ServicePassword { get; set; }
        /// <summary>
        /// The mail profile for Extended Email, the service URL for the web service.
        /// </summary>
        string ServiceLocation { get; set; }
        string EmailNotificationAddress { get; set; }
        string CoverName { get; set; }
        string CoverSubject { get; set; }
        string CoverText { get; set; }
        string SenderCompany { get; set; }
        string SenderCSID { get; set; }
        string SenderFax { get; set; }
        string SenderName { get; set; }
        string SenderPhone { get; set; }
        string ReferenceId { get; set; }
        string JobExpiryDate { get; set; }
        /// <summary>
        /// Paths of the files to fax.
        /// </summary>
        List<string> FileList { get; }
        /// <summary>
        /// The job ids the transport returned for the last successful Send.
        /// </summary>
        List<string> JobIdList { get; }
        /// <summary>
        /// Why the last Send failed.
        /// </summary>
        string LastError { get; }
        bool Send();
    }
}
