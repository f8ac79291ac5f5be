/*
 * A profile picker: it binds profile names, gets and sets the selection, warns and closes.
 */
namespace FenroRix
{
    public interface IProfilesView
    {
        int ProfilesSelectedIndex { get; set; }
        string ProfilesSelectedText { get; }
        int FindProfileIndex();
        void BindProfiles(string[] profileList);
        void ShowWarningMessage(string message);
        void CloseForm();
    }
}
