/*
 * Cover page name, subject, body and inclusion flag, plus sender name, company, phone, fax and
 * CSID, and whether the form was cancelled.
 */
namespace FenroRix
{
    public interface ICoverPageHtmView
    {
        bool CancelledForm { get; set;}
        void CloseForm();
        string CoverPageBody { get; set; }
        string CoverPageName { get; set; }
        string CoverPageSubject { get; set; }
        string SenderCompany { get; set; }
        string SenderCSID { get; set; }
        string SenderFax { get; set; }
        string SenderName { get; set; }
        string SenderPhone { get; set; }
        bool IncludeCoverPage { get; set; }
    }
}
