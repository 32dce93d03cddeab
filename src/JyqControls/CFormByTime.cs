using jallaza.project.jyq.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Reminders listed by their time, shown on the by-time tab of FormLogDateLine: every line of
    /// the personal tags with a reminder set, soonest first, each with its reminder text under it;
    /// the Wi-Fi reminders, which have no time, come last.
    /// </summary>
    public class CFormByTime : UserControl
    {
        private FlowLayoutPanel m_panel;

        public CFormByTime()
        {
            m_panel = new FlowLayoutPanel();
            m_panel.Location = Point.Empty;
            m_panel.Margin = new Padding(0);
            m_panel.AutoScroll = true;
            m_panel.FlowDirection = FlowDirection.TopDown;
            m_panel.WrapContents = false;
            m_panel.BackColor = Color.Transparent;
            Controls.Add(m_panel);
        }

        public void init()
        {
            List<Tuple<DateTime, DataLine, string>> listRemind = new List<Tuple<DateTime, DataLine, string>>();
            foreach (ModelTagAndData item in ModelData.modelMain.data)
            {
                foreach (DataLine line in item.data.listLines)
                {
                    if (line.remindSetting != null && line.remindSetting.actionType != 3
                        && (!string.IsNullOrEmpty(line.remindSetting.remindRealDateTime) || !string.IsNullOrEmpty(line.remindSetting.connectWifiIds)))
                    {
                        DateTime dt = line.remindSetting.getDelayOrRealTime();
                        listRemind.Add(Tuple.Create(dt == DateTime.MinValue ? DateTime.MaxValue : dt, line, item.tag.id));
                    }
                }
            }
            m_panel.SuspendLayout();
            foreach (Control ctr in m_panel.Controls.Cast<Control>().ToList())
            {
                ctr.Dispose();
            }
            foreach (var remind in listRemind.OrderBy(m => m.Item1))
            {
                CLineSearch lineCtr = new CLineSearch();
                lineCtr.Width = Width;
                lineCtr.Tag = new FormSearch.CSearchResult(remind.Item2.id, remind.Item3, remind.Item2.text);
                lineCtr.setData((FormSearch.CSearchResult)lineCtr.Tag, null);
                lineCtr.setTime(remind.Item2.strTimer);
                m_panel.Controls.Add(lineCtr);
            }
            m_panel.ResumeLayout();
        }

        /// <summary>
        /// Goes back to the top of the list each time the timeline window is shown.
        /// </summary>
        public void initInterB()
        {
            m_panel.AutoScrollPosition = Point.Empty;
        }

        public void removeById(string id)
        {
            remove(m => m.id == id);
        }

        public void removeByClassId(string idClass)
        {
            remove(m => m.idClass == idClass);
        }

        private void remove(Func<FormSearch.CSearchResult, bool> match)
        {
            foreach (Control ctr in m_panel.Controls.Cast<Control>().ToList())
            {
                if (match((FormSearch.CSearchResult)ctr.Tag))
                {
                    ctr.Dispose();
                }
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
