/*
 * Cover page name, subject, body, inclusion flag and cancel state, without sender fields.
 */
namespace FenroRix
{
    public interface ICoverPageView
    {
        bool CancelledForm { get; set;}
        string CoverPageBody { get; set; }
        string CoverPageSubject { get; set; }
        string CoverPageName { get; set; }
        bool IncludeCoverPage { get; set; }
        void CloseForm();
    }
}
