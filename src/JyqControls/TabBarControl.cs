/*
 * A Windows Forms tab strip that draws a row of text labels, underlines and whitens the selected
 * one, and reports selection changes through a callback. Label widths are measured whenever data
 * is set or the control is resized. Painting and mouse hit-testing both spread the leftover width
 * evenly across those measured labels, so the clickable slots line up with the drawn ones. A click
 * or setSel updates the selected index, raises the callback, and repaints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    public class TabBarControl : UserControl
    {
        public enum EnType
        {
            content,// 内容
            complete,// 已完成，
            log,// 日志
            manage,// 管理
        }
        /// <summary>
        /// Measured pixel width of each label, in the same order as m_data; m_widAll holds their
        /// sum.
        /// </summary>
        private List<int> m_listWid = new List<int>();
        private List<Tuple<EnType, string>> m_data;
        private int m_widAll;
        /// <summary>
        /// Index into m_data; it starts at 0, so the first label is selected until a click or
        /// setSel.
        /// </summary>
        private int m_nSel;
        private Color m_colorSel;
        private Action<EnType> m_eveSelChanged;

        #region 构  析
        public TabBarControl()
        {
            InitializeComponent();
            m_colorSel = Color.Gray;
            // 部件大小发生变化时，重置
            this.SizeChanged += new EventHandler(ctr_SizeChanged);
            // 鼠标按下时，判断位置
            this.MouseDown += new MouseEventHandler(ctr_MouseDown);
            // 设置鼠标指针类型
            this.Cursor = Cursors.Hand;
            // The order of this list must follow the enum's order, because setSel turns an enum
            // value straight into an index.
            List<Tuple<EnType, string>> listData = new List<Tuple<EnType, string>>();
            listData.Add(Tuple.Create(EnType.content, "内容"));
            listData.Add(Tuple.Create(EnType.complete, "已完成"));
            listData.Add(Tuple.Create(EnType.log, "日志"));
            listData.Add(Tuple.Create(EnType.manage, "管理"));
            setData(listData);
        }
        #endregion

        #region   绘  制
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // 抗锯齿
            g.SmoothingMode = SmoothingMode.AntiAlias;
            int nT = 10;
            int nL = 0;
            // 中间剩余空间平均分
            int wid = (this.Width - m_widAll) / m_listWid.Count();
            for (int i = 0; i < m_listWid.Count(); i++)
            {
                Color c = this.ForeColor;
                // 线段高亮
                if (i == m_nSel)
                {
                    // The underline sits 10 px above the bottom and spans the whole slot, gap plus
                    // label width.
                    Point r = new Point(nL, this.Height - 10);
                    using (Pen pen = new Pen(Color.White))
                        g.DrawLine(pen, r, r + new Size(wid + m_listWid[i], 0));
                    //改变字符的颜色
                    c = Color.White;
                }
                // 字符串显示
                nL += wid / 2;
                using (Brush brush = new SolidBrush(c))
                    g.DrawString(m_data[i].Item2, this.Font, brush, nL + 2, nT, StringFormat.GenericTypographic);

                // 下一个字符位置，还剩一半
                nL += wid + m_listWid[i] - (wid / 2);
            }
        }
        #endregion

        #region 重  置
        private void calSize()
        {
            m_listWid.Clear();
            // Widths are measured with the control's own Font, the same one OnPaint draws with.
            Graphics g = this.CreateGraphics();
            m_widAll = 0;
            foreach (var cur in m_data)
            {
                int wid = (int)Math.Ceiling(g.MeasureString(cur.Item2, this.Font).Width);
                m_listWid.Add(wid);
                m_widAll += wid;
            }
            g.Dispose();
        }

        private void ctr_SizeChanged(object o, EventArgs e)
        {
            calSize();
        }
        #endregion

        #region 鼠标按下 判断
        public void ctr_MouseDown(object o, MouseEventArgs e)
        {
            int nPos = e.Location.X;
            int nleft = 0;
            // 中间剩余空间平均分
            int wid = (this.Width - m_widAll) / m_listWid.Count();
            int n;
            for (n = 0; n < m_listWid.Count(); n++)
            {
                nleft += wid + m_listWid[n];
                if (nPos < nleft)
                {
                    // Clicking the tab that is already selected raises no event.
                    if (m_nSel == n)
                    {
                        return;
                    }
                    m_nSel = n;
                    if (m_eveSelChanged != null)
                    {
                        m_eveSelChanged(m_data[m_nSel].Item1);
                    }

                    Invalidate();
                    break;
                }
            }
        }
        #endregion

        #region 公有函数
        public void setSel(EnType enType)
        {
            // The enum value is used directly as a list index.
            int n = (int)enType;
            if (m_nSel != n)
            {
                m_nSel = n;
                if (m_eveSelChanged != null)
                {
                    m_eveSelChanged(m_data[m_nSel].Item1);
                }
                Invalidate();
            }
        }
        /// <summary>
        /// Replaces the labels and remeasures them; m_nSel is left unchanged.
        /// </summary>
        public void setData(List<Tuple<EnType, string>> listData)
        {
            m_data = listData;
            calSize();
        }
        #endregion

        #region 事件
        /// <summary>
        /// Handlers are combined into m_eveSelChanged, which both ctr_MouseDown and setSel invoke.
        /// </summary>
        public event Action<EnType> eveSelChanged
        {
            add
            {
                m_eveSelChanged = (Action<EnType>)Delegate.Combine(m_eveSelChanged, value);
            }
            remove
            {
                m_eveSelChanged = (Action<EnType>)Delegate.Remove(m_eveSelChanged, value);
            }
        }
        #endregion

        #region  销  毁
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "TabBarControl";
            this.Size = new Size(271, 37);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
