using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Window that hosts a panel control.
    /// </summary>
    public class CForm : Form
    {
    }
}
