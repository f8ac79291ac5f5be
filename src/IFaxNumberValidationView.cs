/*
 * Fax number under validation, with add-one and don't-warn choices.
 */
namespace FenroRix
{
    public interface IFaxNumberValidationView
    {
        bool AddOneToNumber { get; set; }
        bool DontWarn { get; }
        string FaxNumber { get; set;}
        void FormClose();
    }
}
