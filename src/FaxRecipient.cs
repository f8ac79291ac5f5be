/*
 * Holds an immutable fax recipient whose display text is built once in the constructor from the
 * name and fax number.
 */
namespace FenroRix
{
    public class FaxRecipient
    {
        private string name;
        private string faxNumber;
        private string display;

        public FaxRecipient(string name, string faxNumber)
        {
            this.name = name;
            this.faxNumber = faxNumber;
            // For name "A" and number "1" this gives "A   ( 1 )", with three spaces before the
            // bracket.
            display = name + "   ( " + faxNumber + " )";
        }

        public string Name
        {
            get { return name; }
        }
        public string FaxNumber
        {
            get { return faxNumber; }
        }
        public string Display
        {
            get { return display; }
        }
    }
}
