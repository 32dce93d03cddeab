using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Watches the mouse presses in the program's windows and raises OnMouseActivity with the
    /// pointer's screen position. There is no low-level Windows mouse hook under Mono, so the
    /// presses are read from the message loop; presses in other programs are not seen.
    /// </summary>
    public class CMouseHook : IMessageFilter
    {
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_MBUTTONDOWN = 0x0207;
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int WM_NCRBUTTONDOWN = 0x00A4;

        public event MouseEventHandler OnMouseActivity;
        private bool m_bStart;

        public void Start()
        {
            if (!m_bStart)
            {
                Application.AddMessageFilter(this);
                m_bStart = true;
            }
        }

        public void Stop()
        {
            if (m_bStart)
            {
                Application.RemoveMessageFilter(this);
                m_bStart = false;
            }
        }

        /// <summary>
        /// Never swallows the message: the press still reaches its window.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            MouseButtons button;
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN:
                case WM_NCLBUTTONDOWN:
                    button = MouseButtons.Left;
                    break;
                case WM_RBUTTONDOWN:
                case WM_NCRBUTTONDOWN:
                    button = MouseButtons.Right;
                    break;
                case WM_MBUTTONDOWN:
                    button = MouseButtons.Middle;
                    break;
                default:
                    return false;
            }
            if (OnMouseActivity != null)
            {
                Point p = Control.MousePosition;
                OnMouseActivity(this, new MouseEventArgs(button, 1, p.X, p.Y, 0));
            }
            return false;
        }
    }
}
