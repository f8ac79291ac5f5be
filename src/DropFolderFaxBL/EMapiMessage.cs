using System;
using log4net;

namespace DropFolderFaxBL
{
    /// <summary>
    /// Extended Email: logs on to the mail profile in ServiceLocation and sends without a window.
    /// </summary>
    public class EMapiMessage : Message
    {
        private static ILog log = LogManager.GetLogger(typeof(EMapiMessage).Name);

        public override bool Send()
        {
            // An empty ServiceLocation logs on to the default profile.
            IntPtr session;
            uint result = SimpleMapi.MAPILogon(IntPtr.Zero, ServiceLocation, null, SimpleMapi.MAPI_NEW_SESSION, 0, out session);
            if (result == SimpleMapi.SUCCESS_SUCCESS)
            {
                try
                {
                    result = SimpleMapi.SendMail(session, this, 0);
                }
                finally
                {
                    SimpleMapi.MAPILogoff(session, IntPtr.Zero, 0, 0);
                }
            }
            if (result != SimpleMapi.SUCCESS_SUCCESS)
            {
                LastError = SimpleMapi.ErrorText(result);
                log.ErrorFormat("Sending through profile '{0}' failed: {1}", ServiceLocation, LastError);
                return false;
            }
            return true;
        }
    }
}
