using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Drop-down variant of CFormMenu, placed by the caller through Location.
    /// </summary>
    public class CFormMenuDown<T> : CFormMenu<T> where T : Control, new()
    {
        public CFormMenuDown(shadowFlag flag) : base(flag)
        {
        }
    }
}
