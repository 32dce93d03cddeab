using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Borderless pop-up window holding one control of type T, placed under a parent control.
    /// </summary>
    public class CFormMenu<T> : Form where T : Control, new()
    {
        public enum shadowFlag
        {
            no
        }

        protected shadowFlag m_shadowFlag;
        protected T m_ctrChild;
        protected Control m_ctrParent;

        public CFormMenu(shadowFlag flag)
        {
            m_shadowFlag = flag;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            m_ctrChild = new T();
            Controls.Add(m_ctrChild);
            ClientSize = m_ctrChild.Size;
        }

        public T ctrChild()
        {
            return m_ctrChild;
        }

        public void setCtrParent(Control ctr)
        {
            m_ctrParent = ctr;
        }

        /// <summary>
        /// Shows the window below the parent control, moved x pixels to the right of its left
        /// edge.
        /// </summary>
        public void Show(int x)
        {
            Location = m_ctrParent.PointToScreen(new Point(x, m_ctrParent.Height));
            Show();
        }
    }
}
