using System;
using log4net;

namespace DropFolderFaxBL
{
    /// <summary>
    /// Simple Email: hands the fax to the user's mail client through Simple MAPI, with its window.
    /// </summary>
    public class EmailClientMessage : Message
    {
        private static ILog log = LogManager.GetLogger(typeof(EmailClientMessage).Name);

        public override bool Send()
        {
            // No session: the mail client logs on itself (asking the user if it must) and shows
            // the mail in its window before it goes.
            uint result = SimpleMapi.SendMail(IntPtr.Zero, this, SimpleMapi.MAPI_LOGON_UI | SimpleMapi.MAPI_DIALOG);
            if (result != SimpleMapi.SUCCESS_SUCCESS)
            {
                LastError = SimpleMapi.ErrorText(result);
                log.ErrorFormat("MAPISendMail failed: {0}", LastError);
                return false;
            }
            return true;
        }
    }
}
