/*
 * Maps each MessageType value to a new instance of its message class; any other value, such as a
 * cast integer 3, throws ArgumentOutOfRangeException naming messageType.
 */
using System;

namespace DropFolderFaxBL
{
    public static class MessageFactory
    {
        public static IMessage GetMessageInstance(MessageType messageType)
        {
            switch (messageType)
            {
                case MessageType.EmailClientMessage:
                    return new EmailClientMessage();
                case MessageType.EMapiMessage:
                    return new EMapiMessage();
                case MessageType.WebServiceMessage:
                    return new WebServiceMessage();
                default:
                    throw new ArgumentOutOfRangeException("messageType");
            }
        }
    }
}
