/*
 * Holds the recipient, cover page, sender and service settings that a fax message needs, and
 * leaves the sending itself to each transport subclass through Send.
 */
using System.Collections.Generic;

namespace DropFolderFaxBL
{
    /// <summary>
    /// The fields that every transport's message carries.
    /// </summary>
    public abstract class Message : IMessage
    {
        /// <summary>
        /// Both lists are created once and never replaced, and the getter-only properties hand out
        /// these same instances, so callers fill them in place and never see null.
        /// </summary>
        private List<string> fileList = new List<string>();
        private List<string> jobIdList = new List<string>();

        public string RecipientName { get; set; }
        public string RecipientCompany { get; set; }
        public string FaxNumber { get; set; }
        public bool TestModeEnabled { get; set; }
        public string ServiceUserName { get; set; }
        public string ServicePassword { get; set; }
        public string ServiceLocation { get; set; }
        public string EmailNotificationAddress { get; set; }
        public string CoverName { get; set; }
        public string CoverSubject { get; set; }
        public string CoverText { get; set; }
        public string SenderCompany { get; set; }
        public string SenderCSID { get; set; }
        public string SenderFax { get; set; }
        public string SenderName { get; set; }
        public string SenderPhone { get; set; }
        public string ReferenceId { get; set; }
        public string JobExpiryDate { get; set; }
        /// <summary>
        /// Only subclasses can set this, so it reports what their own Send found.
        /// </summary>
        public string LastError { get; protected set; }

        public List<string> FileList
        {
            get { return fileList; }
        }

        public List<string> JobIdList
        {
            get { return jobIdList; }
        }

        /// <summary>
        /// Each transport sends in its own way; LastError is the place to leave the reason for a
        /// failure.
        /// </summary>
        public abstract bool Send();
    }
}
