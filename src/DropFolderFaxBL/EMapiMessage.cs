using System;

namespace DropFolderFaxBL
{
    /// <summary>
    /// Extended Email: logs on to the mail profile in ServiceLocation and sends without a window.
    /// </summary>
    public class EMapiMessage : Message
    {
        public override bool Send()
        {
            throw new NotImplementedException();
        }
    }
}
