using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Dialog that shows its BackgroundImage, a picture with transparency.
    /// </summary>
    public class CFormAlphaPic : Form
    {
    }
}
