/*
 * Get and set access to an about box's title, product and version labels.
 */
namespace FenroRix
{
    public interface IAboutBoxView
    {
        string FormTitle { get; set; }
        string ProductNameLabel { get; set; }
        string ProductVersionLabel { get; set; }
    }
}
