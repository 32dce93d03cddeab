using jallaza.project.jyq.JyqControls;
using System;
using System.Windows.Forms;

namespace jallaza.project.jyq.Controls.Dialog
{
    /// <summary>
    /// Borderless dialog window holding one control of type T, sized to it; shown with
    /// ShowDialog(owner) it is modal over its owner.
    /// </summary>
    public class CFormDialog<T> : Form where T : Control, new()
    {
        protected CFormMenu<T>.shadowFlag m_shadowFlag;
        protected T m_ctrChild;

        public CFormDialog(CFormMenu<T>.shadowFlag flag)
        {
            m_shadowFlag = flag;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            m_ctrChild = new T();
            Controls.Add(m_ctrChild);
            ClientSize = m_ctrChild.Size;
            m_ctrChild.SizeChanged += ctrChild_SizeChanged;
        }

        void ctrChild_SizeChanged(object sender, EventArgs e)
        {
            ClientSize = m_ctrChild.Size;
        }

        public T ctrChild()
        {
            return m_ctrChild;
        }
    }
}
