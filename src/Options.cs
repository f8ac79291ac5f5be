using System.Windows.Forms;
namespace FenroRix
{
    // PLACEHOLDER: replaced by the real form.
    public class Options : Form
    {
        public string Pin;
        public string ReferenceId;
        public bool CancelledForm;
    }
}
