using System;

namespace DropFolderFaxBL
{
    /// <summary>
    /// Direct submission to the fax web service at ServiceLocation.
    /// </summary>
    public class WebServiceMessage : Message
    {
        public bool IncludeDeliveredImage { get; set; }

        public string ValidateCredentials()
        {
            throw new NotImplementedException();
        }

        public override bool Send()
        {
            throw new NotImplementedException();
        }
    }
}
