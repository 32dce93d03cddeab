using jallaza.project.jyq.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Completed entries, shown on the complete tab of FormLogDateLine: the newest page of
    /// ModelData.completeData, after the server's new completions are merged in, newest first
    /// with the time each was completed. Rows are added 50 at a time as the list scrolls down.
    /// </summary>
    public class CFormComplete : UserControl
    {
        private const int c_nPage = 50;
        private FlowLayoutPanel m_panel;
        private List<CCompleteItem> m_datas = new List<CCompleteItem>();

        public CFormComplete()
        {
            m_panel = new FlowLayoutPanel();
            m_panel.Location = Point.Empty;
            m_panel.Margin = new Padding(0);
            m_panel.AutoScroll = true;
            m_panel.FlowDirection = FlowDirection.TopDown;
            m_panel.WrapContents = false;
            m_panel.BackColor = Color.Transparent;
            m_panel.Scroll += (sender, e) => addPageAtEnd();
            m_panel.MouseWheel += (sender, e) => addPageAtEnd();
            Controls.Add(m_panel);
        }

        public void init()
        {
            if (ModelData.completeData == null)
            {
                ModelData.completeData = CCompleteData.getLastDataFromFile();
            }
            if (ModelData.completeData.combinServ())
            {
                ModelData.completeData.setDataToFile();
            }
            m_datas = new List<CCompleteItem>(ModelData.completeData.datas);
            foreach (Control ctr in m_panel.Controls.Cast<Control>().ToList())
            {
                ctr.Dispose();
            }
            addPage();
        }

        private void addPage()
        {
            m_panel.SuspendLayout();
            foreach (CCompleteItem item in m_datas.Skip(m_panel.Controls.Count).Take(c_nPage))
            {
                CLineSearch lineCtr = new CLineSearch();
                lineCtr.Width = Width;
                FormSearch.CSearchResult result = new FormSearch.CSearchResult(item.cId, item.classId, item.content, item.completedTime);
                lineCtr.setData(result, null);
                lineCtr.setTime(result.createTime);
                m_panel.Controls.Add(lineCtr);
            }
            m_panel.ResumeLayout();
        }

        /// <summary>
        /// Adds the next page once the bottom of the rows comes within a screen of the view.
        /// </summary>
        private void addPageAtEnd()
        {
            if (m_panel.Controls.Count < m_datas.Count
                && m_panel.DisplayRectangle.Bottom < m_panel.ClientSize.Height * 2)
            {
                addPage();
            }
        }

        /// <summary>
        /// The list is 20 px wider than the control, so its vertical scroll bar falls outside.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            m_panel.Size = Size + new Size(20, 0);
            foreach (Control ctr in m_panel.Controls)
            {
                ctr.Width = Width;
                ((CLineSearch)ctr).updateText();
            }
        }
    }
}
