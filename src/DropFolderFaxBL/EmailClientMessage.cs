using System;

namespace DropFolderFaxBL
{
    /// <summary>
    /// Simple Email: hands the fax to the user's mail client through Simple MAPI, with its window.
    /// </summary>
    public class EmailClientMessage : Message
    {
        public override bool Send()
        {
            throw new NotImplementedException();
        }
    }
}
