using System;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Borderless pop-up window holding one control of type T, placed under a parent control. It
    /// takes the size of the control and hides when it loses focus or a press lands outside it and
    /// outside the parent control.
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
        private CMouseHook m_mouseHook = new CMouseHook();

        public CFormMenu(shadowFlag flag)
        {
            m_shadowFlag = flag;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            m_ctrChild = new T();
            Controls.Add(m_ctrChild);
            ClientSize = m_ctrChild.Size;
            TopMost = true;
            m_ctrChild.SizeChanged += ctrChild_SizeChanged;
            m_mouseHook.OnMouseActivity += mouse_OnMouseActivity;
            Deactivate += ctr_Deactivate;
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

        void ctrChild_SizeChanged(object sender, EventArgs e)
        {
            ClientSize = m_ctrChild.Size;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                m_mouseHook.Start();
            }
            else
            {
                m_mouseHook.Stop();
            }
        }

        void ctr_Deactivate(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// A press on the parent control leaves the window to the parent's own click handler. The
        /// hide is posted so that the message filter is not removed while it is being called.
        /// </summary>
        void mouse_OnMouseActivity(object sender, MouseEventArgs e)
        {
            if (Visible && !Bounds.Contains(e.Location)
                && (m_ctrParent == null || !m_ctrParent.RectangleToScreen(m_ctrParent.ClientRectangle).Contains(e.Location)))
            {
                BeginInvoke((Action)Hide);
            }
        }
    }
}
