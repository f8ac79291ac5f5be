/*
 * Read-only client matter code entry with message display and close.
 */
namespace FenroRix
{
    public interface IClientMatterCodeView
    {
        string ClientMatterCodeString
        {
            get;
        }

        void CloseForm();
        void ShowMessage(string message);
    }
}
