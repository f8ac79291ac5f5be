using System.Windows.Forms;
namespace FenroRix
{
    // PLACEHOLDER: replaced by the real form.
    public class FenroRixSplash : Form
    {
    }
}
