using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Tools;
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace jallaza.project.jyq
{
    public class TagEditor : TextBox
    {
        #region    构造函数
        public TagEditor()
            : base()
        {
            //设置鼠标左键事件
            this.SetStyle(ControlStyles.StandardClick, true);
            //设置鼠标双击事件
            this.SetStyle(ControlStyles.StandardDoubleClick, true);
            //重写keypress
            this.KeyPress += ctr_KeyPress;
        }
        #endregion
        public void ctr_KeyPress(object sender, KeyPressEventArgs e)
        {
            //只允许输入汉字
            Regex reg = new Regex("^[\u4e00-\u9fa5]$");
            // Carriage return passes this filter so Enter does not show the tip; the check below
            // still handles it.
            if (!reg.IsMatch(e.KeyChar.ToString()) && e.KeyChar != (char)8 && e.KeyChar != '\r')//e.KeyChar 8是退格键不能加入
            {
                e.Handled = true;
                CTips ctips = new CTips("标签只能输入汉字");
                // The tip sits at the parent's location, shifted down by TagsControl.m_TagsStartY.
                ctips.Location = this.Parent.Location + new Size(0, TagsControl.m_TagsStartY);
                ctlCommFun.showTips(FormFactory.getMainForm(), ctips, 0);
            }

            if (e.KeyChar == '\n' || e.KeyChar == '\r')
            {
                //回车时通知订阅者
                e.Handled = true;
                // With no subscribers, Enter is only swallowed.
                if (eveReturnPress != null)
                {
                    eveReturnPress();
                }
            }
        }
        /// <summary>
        /// Set only through setDisble and read by WndProc on every message.
        /// </summary>
        bool m_bBlock;
        public void setDisble(bool bDis)
        {
            m_bBlock = bDis;
        }

        protected override void WndProc(ref Message m)
        {
            if (m_bBlock)
            {
                switch (m.Msg)
                {
                    case 0x21:  // WM_MOUSEACTIVATE
                        // Dropping activation keeps clicks from focusing the box while blocked.
                        return;
                }

                // 屏蔽鼠标消息
                if (m.Msg >= 0x200 && m.Msg <= 0x20A)
                    return;
            }

            base.WndProc(ref m);
        }

        public event Action eveReturnPress;
    }
}
