using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace DropFolderFaxBL
{
    /// <summary>
    /// Direct submission to the fax web service at ServiceLocation: plain HTTP form posts to
    /// ServiceLocation + "/validate" and "/send".
    /// </summary>
    public class WebServiceMessage : Message
    {
        public bool IncludeDeliveredImage { get; set; }

        /// <summary>
        /// Returns "success" or the error text: the service's answer, or the exception's message
        /// when the service can't be reached.
        /// </summary>
        public string ValidateCredentials()
        {
            NameValueCollection form = new NameValueCollection();
            form.Add("user", ServiceUserName);
            form.Add("password", ServicePassword);
            try
            {
                return Post("/validate", form);
            }
            catch (WebException ex)
            {
                return ErrorText(ex);
            }
        }

        /// <summary>
        /// Sends every field and each file as base64; the service answers the new job ids, one
        /// a line, or an error status whose text becomes LastError.
        /// </summary>
        public override bool Send()
        {
            NameValueCollection form = new NameValueCollection();
            form.Add("user", ServiceUserName);
            form.Add("password", ServicePassword);
            form.Add("RecipientName", RecipientName);
            form.Add("RecipientCompany", RecipientCompany);
            form.Add("FaxNumber", FaxNumber);
            form.Add("TestModeEnabled", TestModeEnabled.ToString());
            form.Add("EmailNotificationAddress", EmailNotificationAddress);
            form.Add("IncludeDeliveredImage", IncludeDeliveredImage.ToString());
            form.Add("CoverName", CoverName);
            form.Add("CoverSubject", CoverSubject);
            form.Add("CoverText", CoverText);
            form.Add("SenderCompany", SenderCompany);
            form.Add("SenderCSID", SenderCSID);
            form.Add("SenderFax", SenderFax);
            form.Add("SenderName", SenderName);
            form.Add("SenderPhone", SenderPhone);
            form.Add("ReferenceId", ReferenceId);
            form.Add("JobExpiryDate", JobExpiryDate);
            form.Add("SoftwareClientVersion", ConfigSettings.SoftwareClientVersion);
            for (int i = 0; i < FileList.Count; i++)
            {
                form.Add("FileName" + (i + 1), Path.GetFileName(FileList[i]));
                form.Add("FileData" + (i + 1), Convert.ToBase64String(File.ReadAllBytes(FileList[i])));
            }

            JobIdList.Clear();
            try
            {
                string answer = Post("/send", form);
                foreach (string line in answer.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    JobIdList.Add(line.Trim());
                }
                return true;
            }
            catch (WebException ex)
            {
                LastError = ErrorText(ex);
                return false;
            }
        }

        private string Post(string action, NameValueCollection form)
        {
            using (WebClient client = new WebClient())
            {
                return Encoding.UTF8.GetString(client.UploadValues(ServiceLocation + action, form));
            }
        }

        /// <summary>
        /// The body of the service's error answer, or the exception's message when there is none.
        /// </summary>
        private static string ErrorText(WebException ex)
        {
            if (ex.Response == null)
            {
                return ex.Message;
            }
            using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
