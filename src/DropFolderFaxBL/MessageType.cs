/*
 * Names the transports that MessageFactory can build, one class for each value.
 */
namespace DropFolderFaxBL
{
    public enum MessageType
    {
        EmailClientMessage,
        EMapiMessage,
        WebServiceMessage
    }
}
